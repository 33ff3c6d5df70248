/*
 * Clicking this object's collider calls WalletControl on the first WalletMinigame in the scene.
 */
using UnityEngine;

public class WalletMinigameInteract : MonoBehaviour
{
    

    private void OnMouseDown()
    {        
        FindFirstObjectByType<WalletMinigame>().WalletControl();
    }
}
