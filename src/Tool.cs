/*
 * A draggable tool used both on the shop shelf (InShop) and in play, reporting selection and
 * handling to ShopManager or GameManager. Mouse down lifts and enlarges it and remembers its pose.
 * Dragging sets a target that Movement follows each frame, while Rotate handles key and wheel
 * turning. Release drops it and marks it Handed for 0.1 s. Other code can send it back to its
 * remembered pose with TurnLastPos, or fly it toward a point and destroy it with Delete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class Tool : MonoBehaviour
{
    [BoxGroup("Settings")]
    public bool Ability;

    [Foldout("Tool")]
    public int ToolId;
    [Foldout("Tool")]
    public string ToolName;
    [Foldout("Tool")]
    public string ToolDescription;
    [Foldout("Tool")]
    public float ToolValue;
    [Foldout("Tool")]
    public Tool OldVersion;

    [Foldout("Tool")]
    public float WaitDay;

    [Space(10)]
    public GameObject ShadowObject;

    [NonSerialized] public bool Handed;
    [NonSerialized] public bool Buyed;
    [NonSerialized] public bool InShop;
    [NonSerialized] public GameObject Shadow;

    /// <summary>
    /// Set by Delete so Movement no longer pulls the tool back while it is being removed.
    /// </summary>
    private bool willDelete;
    private bool mouseDrag;
    private bool turnLastPos;
    private Rigidbody2D rig;
    private Collider2D col;

    private Vector3 curPosition;
    private Vector3 offset;
    private Vector3 realScale;
    private Vector3 lastPos;
    private Quaternion lastRot;

    private AudioSource ItemSound;

    private float moveSpeed = 500f;
    private float rotationSpeed = 300f;
    private float wheelRotationSpeed = 15000f;

    private void Start()
    {
        col = GetComponent<Collider2D>();
        rig = GetComponent<Rigidbody2D>();
        ItemSound = GetComponent<AudioSource>();
        lastPos = transform.position;

        realScale = transform.localScale;

        // Shop tools get no shadow; the shadow is a separate object and is destroyed in Delete.
        if (ShadowObject != null && !InShop)
        {
            Shadow = Instantiate(ShadowObject, transform.position, transform.rotation);
            Shadow.GetComponent<ObjShadow>().SetShadow(gameObject);
        }

        // After half a second, CloseOld clears Ability on every Tool whose ToolId matches
        // OldVersion's.
        Invoke("CloseOld", 0.5f);
    }

    void OnMouseEnter()
    {
        if (InShop)
        {
            ShopManager.Instance.SelectedTool = this;
        }
        else
        {
            GameManager.Instance.SelectedTool = this;
        }
    }

    void OnMouseDown()
    {
        // A time scale of 0 means paused, so drag input is ignored, as in the other mouse
        // handlers; OnMouseUp still puts down a tool dragged before the pause.
        if (Time.timeScale == 0)
        {
            return;
        }

        // Lifting puts the tool on the SelectedTool layer, saves the pose for TurnLastPos, scales
        // it 1.2 times and shifts z by -1; OnMouseUp undoes the scale, z and layer.
        gameObject.layer = LayerMask.NameToLayer("SelectedTool");
        lastPos = transform.position;
        lastRot = transform.rotation;
        transform.localScale = realScale * 1.2f;
        transform.position -= new Vector3(0, 0, 1);
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnMouseDrag()
    {
        if (Time.timeScale == 0)
        {
            return;
        }

        // In the shop the held tool has no gravity and a trigger collider, so it passes through
        // other colliders; OnMouseUp restores both.
        if (InShop)
        {
            rig.gravityScale = 0;
            rig.velocity = Vector3.zero;
            col.isTrigger = true;
            ShopManager.Instance.HandingTool = this;
        }
        else
        {
            GameManager.Instance.HandingTool = this;
        }

        Vector3 position = transform.position;
        Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z);

        // The grab offset is taken only on the first drag frame: with the tool at x 3 and the
        // cursor at x 2, the target stays 1 to the right of the cursor.
        if (!mouseDrag)
        {
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z));
        }

        curPosition = Camera.main.ScreenToWorldPoint(mousePosition) + offset;
        curPosition.z = position.z;

        turnLastPos = false;
        mouseDrag = true;
    }

    void OnMouseUp()
    {
        // While paused, release is handled only if a drag was in progress, so a tool already being
        // dragged is still put down.
        if (Time.timeScale == 0 && !mouseDrag)
        {
            return;
        }

        if (InShop)
        {
            rig.gravityScale = 1;
            col.isTrigger = false;
            ShopManager.Instance.HandingTool = null;
        }
        else
        {
            GameManager.Instance.HandingTool = null;
        }

        ItemSound.Play();

        Handed = true;
        mouseDrag = false;
        // Restarting the invoke keeps Handed true for a full 0.1 s after the latest release.
        CancelInvoke("CloseHanded");
        Invoke("CloseHanded", 0.1f);

        transform.localScale = realScale;
        transform.position += new Vector3(0, 0, 1);
        gameObject.layer = LayerMask.NameToLayer("Default");
    }

    void OnMouseExit()
    {
        if (InShop)
        {
            ShopManager.Instance.SelectedTool = null;
        }
        else
        {
            GameManager.Instance.SelectedTool = null;
        }
    }

    private void Update()
    {
        Movement();
        Rotate();
    }

    private void CloseHanded()
    {
        Handed = false;
    }

    private void Movement()
    {
        if (mouseDrag)
        {
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * moveSpeed);
        }
        else if (turnLastPos && !willDelete)
        {
            // While returning, the collider is a trigger, so the tool passes through things; it
            // becomes solid again within 0.1 units of lastPos, measured in x and y only.
            col.isTrigger = true;
            transform.rotation = lastRot;
            transform.position = Vector3.MoveTowards(transform.position, lastPos, Time.deltaTime * moveSpeed);

            if (Vector2.Distance(transform.position, lastPos) <= 0.1f)
            {
                turnLastPos = false;
                col.isTrigger = false;
            }
        }
    }

    private void Rotate()
    {
        if (mouseDrag)
        {
            if (Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Tab))
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }

        var scroll = Input.GetAxis("Mouse ScrollWheel");
        // Held keys turn the tool at 300 degrees per second and take priority over the wheel; the
        // wheel example is scroll 0.1 at 60 fps, which turns 0.1 * 15000 / 60 = 25 degrees that
        // frame.
        if (mouseDrag && (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.R)))
        {
            transform.Rotate(new Vector3(0, 0, rotationSpeed * -1 * Time.deltaTime));
        }
        else if (mouseDrag && Input.GetKey(KeyCode.Q))
        {
            transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
        }
        else if (mouseDrag && scroll > 0)
        {
            transform.Rotate(new Vector3(0, 0, wheelRotationSpeed * scroll * Time.deltaTime));
        }
        else if (mouseDrag && scroll < 0)
        {
            transform.Rotate(new Vector3(0, 0, wheelRotationSpeed * scroll * Time.deltaTime));
        }
    }

    public void CloseOld()
    {
        if (OldVersion == null)
        {
            return;
        }

        Tool[] objs = FindObjectsByType<Tool>(FindObjectsSortMode.None);
        foreach (var obj in objs)
        {
            if (obj.ToolId == OldVersion.ToolId)
            {
                obj.Ability = false;
            }
        }
    }

    public IEnumerator TurnLastPos()
    {
        // Waits 0.02 s before starting the return that Movement carries out.
        yield return new WaitForSeconds(0.02f);
        turnLastPos = true;
    }

    public IEnumerator Delete(Vector3 targetPos)
    {
        // The delayed Destroy ends the object after 0.8 s even if the animation below is still
        // running, for example at low frame rates.
        Destroy(Shadow);
        Destroy(gameObject, 0.8f);
        willDelete = true;
        col.enabled = false;
        var sca = transform.localScale;

        // Scale rises by 5% of the starting size for 10 steps to 150%, then falls for 14 steps to
        // 80% while the color darkens by 0.42 in total; each step moves up to 1.5 units toward
        // targetPos.
        for (int i = 0; i < 10; i++)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, 1.5f);
            transform.localScale += new Vector3(sca.x / 20, sca.y / 20, sca.z / 20);
            yield return new WaitForSeconds(0.01f);
        }

        for (int i = 0; i < 14; i++)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, 1.5f);
            transform.localScale -= new Vector3(sca.x / 20, sca.y / 20, sca.z / 20);
            GetComponent<SpriteRenderer>().color -= new Color(0.03f, 0.03f, 0.03f, 0);
            yield return new WaitForSeconds(0.01f);
        }

        Destroy(gameObject);
    }

    public IEnumerator StopRigidbody()
    {
        // Zeroes the velocity twice, at 0.5 s and 0.6 s, to stop any motion left after the first
        // reset.
        yield return new WaitForSeconds(0.5f);
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        yield return new WaitForSeconds(0.1f);
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // An unbought shop tool touching a collider tagged Space is put back at local (0, 0, -5).
        if (collision.tag == "Space" && InShop && !Buyed)
        {
            transform.localPosition = new Vector3(0, 0, -5);
        }
    }
}
