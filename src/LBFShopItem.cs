/*
 * A draggable shop item that handles press, drag, release and rotation like Item, but reports
 * hover to ShopManager. It has no shadow, variations, tutorial hooks or statistics. Its Delete
 * animation grows and shrinks by fixed amounts rather than by fractions of the start scale.
 * Releasing sets Handed for 0.1 s, while TurnLastPos and Delete are started by other code.
 */
using UnityEngine;
using NaughtyAttributes;
using System.Collections;

public class LBFShopItem : MonoBehaviour
{
    [Foldout("Item")]public int ItemId;
    [Foldout("Item")]public string ItemName;
    [Foldout("Item")]public float ItemValue;

    /// <summary>
    /// True only for 0.1 s after each release; CloseHanded clears it.
    /// </summary>
    [System.NonSerialized]public bool Handed;
    float moveSpeed = 500, rotationSpeed = 300, wheelRotationSpeed = 15000;
    bool willDelete, mouseDrag, turnLastPos;
    Collider2D col;
    Vector3 curPosition;
    Vector3 offset, realScale;
    Vector3 lastPos;
    Quaternion lastRot;
    AudioSource ItemSound;
    private void Start()
    {
        col = GetComponent<Collider2D>();
        ItemSound = GetComponent<AudioSource>();
        lastPos = transform.position;
        realScale = transform.localScale;
    }
    private void OnMouseEnter()
    {
        // OnMouseExit clears this selection again.
        ShopManager.Instance.SelectedItem = this;
    }
    private void OnMouseDown()
    {
        if(Time.timeScale == 0)return;
        if(gameObject.layer != LayerMask.NameToLayer("CollectionBag"))gameObject.layer = LayerMask.NameToLayer("SelectedItem");
        lastPos = transform.position;
        lastRot = transform.rotation;
        transform.localScale = realScale * 1.2f;
        // Scale 1.2 and one unit toward the camera mark the held item, and OnMouseUp undoes both.
        // Unlike Item, this does not clear rigidbody motion.
        transform.position = (transform.position - new Vector3(0, 0, 1));
    }
    private void OnMouseDrag()
    {
        if(Time.timeScale == 0)return;
        Vector3 trans = transform.position;
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, trans.z); 
        if(mouseDrag == false)
        {
            // The grab offset is taken on the first drag frame only, which keeps the grabbed point
            // under the cursor.
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, trans.z));
        }
        curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
        curPosition.z = trans.z;
        turnLastPos = false;
        mouseDrag = true;
    }
    private void OnMouseUp()
    {
        // A release still completes during pause if a drag was under way.
        if(Time.timeScale == 0 && !mouseDrag)return;
        ItemSound.Play();
        Handed = true;
        mouseDrag = false;
        Invoke("CloseHanded", 0.1f);
        transform.localScale = realScale;
        transform.position += new Vector3(0, 0, 1);
        if(gameObject.layer != LayerMask.NameToLayer("CollectionBag"))gameObject.layer = LayerMask.NameToLayer("Default");
    }

    private void OnMouseExit()
    {
        ShopManager.Instance.SelectedItem = null;
    }

    void Update()
    {
        Movement();
        Rotate();
    }
    void CloseHanded()
    {
        Handed = false;
    }

    void Movement()
    {
        if(mouseDrag)
        {
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * moveSpeed);
        }else{
            if(turnLastPos && willDelete == false)
            {
                // The returning item acts as a trigger until it is within 0.1 units of lastPos.
                col.isTrigger = true;
                transform.rotation = lastRot;
                transform.position = Vector3.MoveTowards(transform.position, lastPos, Time.deltaTime * moveSpeed);
                if(Vector2.Distance(transform.position, lastPos) <= 0.1f)
                {
                    turnLastPos = false;
                    col.isTrigger = false;
                }
            }
        }
    }

    void Rotate()
    {
        if(mouseDrag)
        {
            if(Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Tab))
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if(mouseDrag)
        {
            if(Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.R))
            {
                transform.Rotate(new Vector3(0, 0, rotationSpeed * -1 * Time.deltaTime));
                // E or R ends the frame here, so it overrides both Q and the wheel.
                return;
            }
        }
        
        if(mouseDrag && Input.GetKey(KeyCode.Q))
        {
            transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
        } 
        else if(mouseDrag && scroll > 0)
        {
            transform.Rotate(new Vector3(0, 0, wheelRotationSpeed * scroll * Time.deltaTime));
        }
        else if(mouseDrag && scroll < 0)
        {
            transform.Rotate(new Vector3(0, 0, wheelRotationSpeed * scroll * Time.deltaTime));
        }
    }
    
    public IEnumerator TurnLastPos()
    {
        yield return new WaitForSeconds(0.02f);
        turnLastPos = true;
    }

    public IEnumerator Delete(Vector3 targetPos)
    {
        Destroy(this.gameObject,0.8f);
        // willDelete stops the return movement and the disabled collider stops further contacts.
        // The timed Destroy removes the object after 0.8 s regardless.
        willDelete = true;
        col.enabled = false;
        // Scale changes by a fixed 0.05 per step. A scale of 1 grows to 1.5 over ten steps, then
        // shrinks to 0.8 over fourteen while RGB darkens by 0.42.
        for (int i = 0; i < 10; i++)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, 1.5f);
            transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 14; i++)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, 1.5f);
            transform.localScale -= new Vector3(0.05f, 0.05f, 0.05f);
            GetComponent<SpriteRenderer>().color -= new Color(0.03f, 0.03f, 0.03f, 0);
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(this.gameObject);
    }
}
