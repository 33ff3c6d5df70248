/*
 * Hides the announcement by deactivating its GameObject whenever CloseMe is called.
 */
using UnityEngine;

public class DayAnnouncer : MonoBehaviour
{
    public void CloseMe()
    {
        gameObject.SetActive(false);
    }
}
