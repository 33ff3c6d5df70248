/*
 * Makes the object follow the mouse each frame until the left button is first released; after that
 * it stays where it was dropped and never moves again.
 */
using UnityEngine;

public class SignatureMinigamePencil : MonoBehaviour
{
    private bool moveble = true;
    void Update()
    {   if (moveble == true)
        { ControlMoveble();
        }
        if (moveble == true) //sadece tiklanirken calisir
        {           
            Move();
        }
    }

    private void ControlMoveble()//fare birakilinca tetiklenir
    {
        if (Input.GetMouseButtonUp(0)) {moveble = false; }
    }
    private void Move()//fare pozisyonunu kalem pozisyonu olarak atar
    {
        float posZ = transform.position.z;
        Vector3 targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the pencil's own depth instead of the camera-plane z from the converted point.
        targetPos.z = posZ;
        transform.position = targetPos;
    }
    
}
