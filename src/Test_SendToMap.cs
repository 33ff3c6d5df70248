using UnityEngine;
using TMPro;

public class Test_SendToMap : MonoBehaviour
{
    private float lastClickTime = 0;
    private float doubleClickThreshold = 0.3f;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Unity only sends OnMouseDown to objects that have a Collider.
    /// </summary>
    void OnMouseDown ()
    {
        
    }
}
