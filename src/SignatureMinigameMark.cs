using UnityEngine;

public class SignatureMinigameMark : MonoBehaviour
{
    private void OnMouseOver()//mouse bu objenin uzeredeyken bi sey yapar
    {
        // Fires every frame the button is held over the mark's collider, not only on the press
        // frame.
        if (Input.GetMouseButton(0))//obje mouse altindayken(oje mouse ile miami cagrildiginda) 
        {            
            FindFirstObjectByType<SignatureMinigame>().Count--; // object uzerine tiklaninca sayaci azaltir
            FindFirstObjectByType<SignatureMinigame>().MarkControl();//mark sayisi 0sa bara dolar
            // Removes only this component so the mark is counted once; the GameObject stays.
            Destroy(this); // bu scripti siler
        }
    }
}
