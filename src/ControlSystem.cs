using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hands mouse input to one canvas at a time: setting Raycaster turns the previous canvas's
/// raycaster off and the new one on.
/// </summary>
public class ControlSystem : MonoBehaviour
{
    private GraphicRaycaster raycaster;

    public GraphicRaycaster Raycaster
    {
        get { return raycaster; }
        set
        {
            if (raycaster != null)
            {
                raycaster.enabled = false;
            }
            raycaster = value;
            if (raycaster != null)
            {
                raycaster.enabled = true;
            }
        }
    }
}
