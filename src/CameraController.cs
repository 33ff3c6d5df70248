/*
 * Moves one camera between fixed areas and, on the map or in a shop, pans it sideways by mouse
 * drag or free mouse motion. The go* methods teleport the camera and set the inMapArea, canMove
 * and inShop flags. Update reads those flags to choose the map branch, the shop branch or no
 * panning. Each panning branch turns the frame's mouse delta into a clamped target x and eases the
 * camera toward it. Nothing moves while the game-over or end-of-day screen is open.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one that others reach.
    /// </summary>
    public static CameraController Instance;

    public float Speed;
    private bool inMapArea;
    public bool inShop;
    public bool InMapArea { get { return inMapArea; } }
    public float targetX;
    public float shoptargetX;
    private float mouseSensitivity = 0.05f; // Kaydýrma hýzý

    public bool atTarget;
    public bool canMove;
    /// <summary>
    /// When on, the camera follows the mouse without a held button.
    /// </summary>
    public bool FreeformCamera;

    private Vector3 lastMousePosition;

    public float ShopMinX;
    public float ShopMaxX;

    public float MapMovementMin;
    public float MapMovementMax;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        lastMousePosition = Input.mousePosition;
    }
    private void Update()
    {
        if (!RunManager.instance.mapController.isGameOver && !RunManager.instance.mapController.isEndDayScreenOpen)
        {
            if (inMapArea && !inShop && canMove)
            {
                // The delta covers the time since this branch last ran. lastMousePosition is
                // refreshed below even when no button is held, so a later press does not jump by
                // the motion made before it.
                Vector3 mouseDelta = Input.mousePosition - lastMousePosition;

                if (FreeformCamera || Input.GetMouseButton(0))
                {
                    // Subtracting moves the view against the drag. At 0.05, a 100 pixel move to
                    // the right lowers targetX by 5, and the result is then held between
                    // MapMovementMin and MapMovementMax.
                    targetX -= mouseDelta.x * mouseSensitivity;
                    targetX = Mathf.Clamp(targetX, MapMovementMin, MapMovementMax);
                    RunManager.instance.mapController.adjustMapTexts(transform);
                }

                lastMousePosition = Input.mousePosition;

                // Kamerayý hedef noktaya doðru hareket ettir. Vector3.Lerp ile yumuþatýyoruz.
                Vector3 targetPosition = new Vector3(targetX, transform.position.y, transform.position.z);
                // Lerp clamps its t to 1. With Speed 5 at 50 fps (t 0.1), the camera closes a
                // tenth of the remaining gap each frame, and it snaps to the target once Speed
                // times deltaTime reaches 1.
                transform.position = Vector3.Lerp(transform.position, targetPosition, Speed * Time.deltaTime);

                // atTarget is refreshed only in this branch, so it keeps its last map value while
                // in a shop or elsewhere.
                if (Vector3.Distance(transform.position, targetPosition) < 0.05f)
                {
                    atTarget = true;
                }
                else
                {
                    atTarget = false;
                }
            }
            else if (canMove && inShop)
            {
                Vector3 mouseDelta = Input.mousePosition - lastMousePosition;
                if (FreeformCamera || Input.GetMouseButton(0))
                {
                    // Same drag rule as on the map, clamped to ShopMinX to ShopMaxX, with no map
                    // text update and no atTarget check.
                    shoptargetX -= mouseDelta.x * mouseSensitivity;
                    shoptargetX = Mathf.Clamp(shoptargetX, ShopMinX, ShopMaxX);
                }

                lastMousePosition = Input.mousePosition;

                // Kamerayý hedef noktaya doðru hareket ettir. Vector3.Lerp ile yumuþatýyoruz.
                Vector3 targetPosition = new Vector3(shoptargetX, transform.position.y, transform.position.z);
                transform.position = Vector3.Lerp(transform.position, targetPosition, Speed * Time.deltaTime);

            }
        }
    }

    /// <summary>
    /// The settings slider's 0.5 default gives the original 0.05 units per pixel.
    /// </summary>
    public void ChangeCameraSensitivity(float sensitivity)
    {
        mouseSensitivity = sensitivity / 10;
    }

    /// <summary>
    /// Hides the in-game canvas without deactivating it, so its input still reaches ShowUI.
    /// </summary>
    public void HideUI()
    {
        GameCanvas.instance.GetComponent<Canvas>().enabled = false;
    }

    public void ShowUI()
    {
        GameCanvas.instance.GetComponent<Canvas>().enabled = true;
    }

    public void goTruckArea()
    {
        Vector3 pos = new Vector3(-150, 150, transform.position.z);
        transform.position = pos;
        inMapArea = false;
    }

    public void goPackingArea()
    {
        Vector3 pos = new Vector3(0, 5, transform.position.z);
        transform.position = pos;
        inMapArea = false;
        // Unlike the truck and office areas, this also stops panning until goMap turns canMove
        // back on.
        canMove = false;
    }

    public void goOffice()
    {
        Vector3 pos = new Vector3(150, 5, transform.position.z);
        transform.position = pos;
        inMapArea = false;
    }

    public void goMap()
    {
        // Matches the x set below, so the first Update does not ease the camera away from where it
        // lands.
        targetX = 150;
        // Seeded again so the first delta on the map is not the mouse motion made elsewhere.
        lastMousePosition = Input.mousePosition;
        Vector3 pos = new Vector3(150, 150, transform.position.z);
        transform.position = pos;
        inMapArea = true;
        canMove = true;
    }

    public void goTransform(Transform pos, bool returningArea)
    {
        Vector3 newPos = new Vector3(pos.position.x, pos.position.y, transform.position.z);
        transform.position = newPos;
        // Only x and y are copied from the given transform. shoptargetX is left as is, so in a
        // shop the camera then eases from here toward its last shoptargetX.
        if (returningArea)
            inShop = false;
        else
            inShop = true;
    }


}
