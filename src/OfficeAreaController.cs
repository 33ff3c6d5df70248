/*
 * Turns office clicks into camera moves by id: id 0 moves only when a new day has begun, id 3
 * always moves, and other ids do nothing.
 */
using UnityEngine;

public class OfficeAreaController : MonoBehaviour
{
    public void interactableObjClicked(int objId)
    {
        if (objId == 0)
        {
            if (RunManager.instance.NewDay)
            {
                StartCoroutine(RunManager.instance.moveCamera(0));
            }
        }else if (objId == 3)
        {
            StartCoroutine(RunManager.instance.moveCamera(3));
        }
        
    }
}
