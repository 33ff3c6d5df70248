/*
 * Drags an object with the mouse, rotates it while held, and can send it back to where the drag
 * began or play a fly-off removal. OnMouseDown saves the start position and rotation and lifts the
 * object. OnMouseDrag sets the point that Update moves it toward. OnMouseUp drops it and raises
 * Handed for 0.1 s. TurnLastPos, Delete and StopRigidbody are coroutines for callers to start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using NaughtyAttributes;
public class GeneralMovement : MonoBehaviour
{
    float moveSpeed = 500;
    float rotationSpeed = 300;
    float wheelRotationSpeed = 15000;
    bool willDelete;

    [NonSerialized]public bool Handed;
    [NonSerialized] public bool mouseDrag;
    [Foldout("Variables")] public float Speed;
    [Foldout("Variables")] public bool IsNote;
    [Foldout("Variables")] public bool Trashable;
    [Foldout("Variables")] public bool IsBox;
    bool turnLastPos;
    Collider2D col;
    Vector3 curPosition;
    Vector3 offset;
    Vector3 realScale;
    Vector3 lastPos;
    Quaternion lastRot;
    void Start()
    {
        col = GetComponent<Collider2D>();
        lastPos = transform.position;
        realScale = transform.localScale;
    }
    void OnMouseDown()
    {
        // Input is ignored while time is stopped, so the matching OnMouseUp changes are skipped
        // too, unless a drag begun before the stop is being let go.
        if (Time.timeScale == 0)
            return;
        if (IsNote) gameObject.layer = LayerMask.NameToLayer("SelectedNote");
        else gameObject.layer = LayerMask.NameToLayer("SelectedItem");
        lastPos = transform.position;
        lastRot = transform.rotation;
        if(!IsBox) transform.localScale = realScale * 1.2f;
        // The one-unit lift in z and the layer change are both undone in OnMouseUp.
        transform.position -= new Vector3(0, 0, 1);
        GetComponent<Rigidbody2D>().angularVelocity = 0f;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    void OnMouseDrag()
    {
        if (Time.timeScale == 0)
            return;
        if(IsBox) gameObject.GetComponent<BoxController>().disableLids();
        Vector3 position = transform.position;
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z);
        // The offset is taken only on the first drag frame, so the object keeps the spot where it
        // was grabbed under the cursor instead of centring on it.
        if (!mouseDrag) offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z));
        curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
        curPosition.z = position.z;
        turnLastPos = false;
        mouseDrag = true;
    }
    public void OnMouseUp()
    {
        if (Time.timeScale == 0 && !mouseDrag)
            return;
        mouseDrag = false;
        Handed = true;
        // Restarting the timer means each release keeps Handed true for a full 0.1 s after the
        // latest one.
        CancelInvoke("CloseHanded");
        Invoke("CloseHanded", 0.1f);
        transform.localScale = realScale;
        transform.position += new Vector3(0, 0, 1);
        if (IsBox) gameObject.GetComponent<BoxController>().enableLids();
        if (IsNote) gameObject.layer = LayerMask.NameToLayer("Note");
        else gameObject.layer = LayerMask.NameToLayer("Default");
    }
    void Update()
    {
        Movement();
        Rotate();
    }
    void Movement()
    {
        if (mouseDrag)
        {
            // At 500 units per second and 60 fps, the object moves up to about 8.3 units a frame
            // toward the cursor point.
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * moveSpeed);
        }
        else if (turnLastPos && !willDelete)
        {
            // While returning, the collider is a trigger so the object passes through others.
            // Rotation snaps back at once, and position moves at drag speed.
            col.isTrigger = true;
            transform.rotation = lastRot;
            transform.position = Vector3.MoveTowards(transform.position, lastPos, Time.deltaTime * moveSpeed);
            // Vector2.Distance ignores z, so the return ends once x and y are within 0.1 of the
            // start.
            if (Vector2.Distance(transform.position, lastPos) <= 0.1f)
            {
                turnLastPos = false;
                col.isTrigger = false;
            }
        }
    }
    void Rotate()
    {
        if (mouseDrag)
        {
            if (Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Tab))
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        // Only one rotation applies per frame. E or R turn at -300 degrees per second about z and
        // Q at +300. The wheel acts only without those keys: a scroll of 0.1 at 60 fps turns 15000
        // × 0.1 × 0.0167, about 25 degrees.
        if (mouseDrag && (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.R)))
        {
            transform.Rotate(new Vector3(0, 0, rotationSpeed * -1 * Time.deltaTime));
        }
        else if (mouseDrag && (Input.GetKey(KeyCode.Q)))
        {
            transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
        }
        else if (mouseDrag && scrollWheel > 0f)
        {
            transform.Rotate(new Vector3(0, 0, wheelRotationSpeed * scrollWheel * Time.deltaTime));
        }
        else if (mouseDrag && scrollWheel < 0f)
        {
            transform.Rotate(new Vector3(0, 0, wheelRotationSpeed * scrollWheel * Time.deltaTime));
        }
    }
    void CloseHanded()
    {
        Handed = false;
    }
    public IEnumerator TurnLastPos()
    {
        yield return new WaitForSeconds(0.02f);
        turnLastPos = true;
    }
    public IEnumerator Delete(Vector3 targetPos)
    {
        // The object is destroyed at 0.8 s even if the loops below have not finished. willDelete
        // blocks any return movement, and the disabled collider touches nothing.
        Destroy(gameObject, 0.8f);
        willDelete = true;
        col.enabled = false;
        Vector3 sca = transform.localScale;
        // Ten steps grow the object to 1.5 times its scale, then fourteen steps shrink it by 0.7
        // to 0.8 times. Each step moves it up to 1.5 units toward targetPos, and the last fourteen
        // steps darken its colour by 0.42 in total.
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
        // Velocities are cleared at 0.5 s and again at 0.6 s, so motion left after the first stop
        // is also removed.
        yield return new WaitForSeconds(0.5f);
        GetComponent<Rigidbody2D>().angularVelocity = 0f;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        yield return new WaitForSeconds(0.1f);
        GetComponent<Rigidbody2D>().angularVelocity = 0f;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
