/*
 * Draws a custom UI cursor that follows the mouse, swaps its icon by interaction state and shows a
 * name tooltip sized to its text. Awake hides the system cursor. Update moves this RectTransform
 * to the mouse every frame and flips the tooltip to the left near the right edge. Other objects
 * call the hovering methods to set the hover icon and fill the tooltip, holdingItem to block
 * tooltips while dragging, and baseStatus to restore the default icon and allow tooltips again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using TMPro;

public class CursorController : MonoBehaviour
{

    /// <summary>
    /// The indices used here are 0 for default, 1 for hover and 2 for holding.
    /// </summary>
    public Sprite[] statusSprites;
    public Image statusSprite;
    public GameObject toolTip;
    public TextMeshProUGUI hoverItemName;
    public Image nameBox;
    /// <summary>
    /// Gates every tooltip: holdingItem clears it, and puttingItem or baseStatus set it again.
    /// </summary>
    public bool canOpenToolTip; 
    private RectTransform rectTransform;
    private Canvas canvas;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        Cursor.visible = false;
    }

    // Update is called once per frame
    private void Update()
    {
        
        
        Vector2 mousePos = Mouse.current.position.ReadValue();
        // The +8/−15 pixel offset places the anchor beside and below the pointer.
        mousePos.x += 8;
        mousePos.y -= 15;
        // The tooltip flips when the name box would pass 80% of screen width. At 1920 wide the
        // limit is 1536, so a mouse x of 1500 with a 100-wide box (1600) shifts the tooltip 140 to
        // the left, which is the box width plus 40.
        if (mousePos.x + nameBox.rectTransform.sizeDelta.x > Screen.width * 0.8f)
        {
            toolTip.transform.localPosition = new Vector3(nameBox.rectTransform.sizeDelta.x*-1 - 40, 0, 0);
        }
        else
        {
            toolTip.transform.localPosition = new Vector3(0, 0, 0);
        }
        Vector2 localPoint;
        // Overlay canvases map screen points without a camera, so null is passed for them; other
        // render modes use the main camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            mousePos,
            canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : Camera.main,
            out localPoint
        );

        rectTransform.anchoredPosition = localPoint;
       
    }

    public void hoveringItem(int id, bool needName, bool isTool) 
    {
        // The hover icon is set even when the tooltip stays hidden.
        statusSprite.sprite = statusSprites[1];
        if (canOpenToolTip && needName)
        {
            toolTip.SetActive(true);
            var configurator = hoverItemName.gameObject.GetComponent<Configurator>();
            if (isTool) {
                configurator.Type = Configurator.ConfigType.ShipIncTools;
                
            }
            else
            {
                configurator.Type = Configurator.ConfigType.ShipIncItems;
            }
            configurator.Id = id;

            // The text is regenerated before GetPreferredValues so the box is measured on the new
            // name, with 20 added in each dimension as padding.
            configurator.Configurate(0);
            
            Vector2 size = hoverItemName.GetPreferredValues(); // preferredWidth, preferredHeight
            nameBox.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
        }
    }

    /// <summary>
    /// Works like the three-argument overload, except the config type is passed in directly and
    /// isTool is never read.
    /// </summary>
    public void hoveringItem(int id, bool needName, bool isTool, Configurator.ConfigType configType) 
    {
        statusSprite.sprite = statusSprites[1];
        if (canOpenToolTip && needName)
        {
            toolTip.SetActive(true);
            var configurator = hoverItemName.gameObject.GetComponent<Configurator>();
            configurator.Type = configType;
            configurator.Id = id;

            configurator.Configurate(0);
            
            Vector2 size = hoverItemName.GetPreferredValues(); // preferredWidth, preferredHeight
            nameBox.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
        }
    }

    public void hoveringCat() 
    {
        statusSprite.sprite = statusSprites[1];
        if (canOpenToolTip)
        {
            toolTip.SetActive(true);
            var configurator = hoverItemName.gameObject.GetComponent<Configurator>();
            configurator.Type = Configurator.ConfigType.UIText;
            // The cat tooltip always uses the fixed UI text entry 570.
            configurator.Id = 570;

            configurator.Configurate(0);
            
            Vector2 size = hoverItemName.GetPreferredValues(); // preferredWidth, preferredHeight
            nameBox.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
        }
    }

    public void hoveringShopItem(int id) 
    {
        statusSprite.sprite = statusSprites[1];
        if (canOpenToolTip)
        {
            toolTip.SetActive(true);
            var configurator = hoverItemName.gameObject.GetComponent<Configurator>();
            configurator.Type = Configurator.ConfigType.ShopItemDesc;
            configurator.Id = id;

            configurator.Configurate(0);
            
            Vector2 size = hoverItemName.GetPreferredValues(); // preferredWidth, preferredHeight
            nameBox.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
        }
    }

    public void holdingItem() 
    {
        canOpenToolTip = false;
        statusSprite.sprite = statusSprites[2];
        toolTip.SetActive(false);
    }

    /// <summary>
    /// Only allows tooltips again; the icon and tooltip visibility are left for the next hover or
    /// baseStatus call.
    /// </summary>
    public void puttingItem() 
    {
        canOpenToolTip = true;
    }

    public void baseStatus() 
    {
        canOpenToolTip = true;
        statusSprite.sprite = statusSprites[0];
        toolTip.SetActive(false);
    }

    public void hoveringDrink(string DrinkName) 
    {
        statusSprite.sprite = statusSprites[1];
        if (canOpenToolTip)
        {
            toolTip.SetActive(true);
            // Writes the given name straight into the text instead of going through the
            // Configurator.
            hoverItemName.text = DrinkName;       
            Vector2 size = hoverItemName.GetPreferredValues(); // preferredWidth, preferredHeight
            nameBox.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x + 20, size.y + 20);
        }
    }
    
    public GameObject lastClickedItem;
    public float lastClickedDelta;
}
