using UnityEngine;
using UnityEngine.EventSystems;
using NaughtyAttributes;

/// <summary>
/// Shows a config-driven tooltip through the cursor controller while the pointer is over this
/// element.
/// </summary>
public class HoverTooltip : MonoBehaviour,
                             IPointerEnterHandler,
                             IPointerExitHandler
{
    [SerializeField]
    private Configurator.ConfigType configType = Configurator.ConfigType.UIText;
    [SerializeField]
    private int configId;
    
    private void Start()
    {
        // This component must live on a GameObject that has a Graphic (Image, Text, etc.) to receive pointer events,
        // or on a Collider2D with "Physics2DRaycaster" on the camera.
        if (configId == 0)
        {
            Debug.LogWarning($"HoverTooltip on {gameObject.name} has no configId set!");
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Does nothing outside a run, where RunManager or its cursor controller is absent.
        if (RunManager.instance != null && RunManager.instance.cursorController != null)
        {
            // Always shows the name; the config type picks the table, so isTool is not used.
            RunManager.instance.cursorController.hoveringItem(
                configId,
                true,
                false,
                configType
            );
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (RunManager.instance != null && RunManager.instance.cursorController != null)
        {
            RunManager.instance.cursorController.baseStatus();
        }
    }

    /// <summary>
    /// Allows other scripts to programmatically update the configId at runtime.
    /// </summary>
    public void SetConfigId(int newId)
    {
        configId = newId;
    }

    /// <summary>
    /// Allows other scripts to switch between Planet/Building/Resource at runtime.
    /// </summary>
    public void SetConfigType(Configurator.ConfigType newType)
    {
        configType = newType;
    }
}
