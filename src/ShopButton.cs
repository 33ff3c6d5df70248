/*
 * On mouse release, calls the ShopManager action chosen by Id (0 exit, 1 change, 2 info panel);
 * other ids do nothing.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
    public int Id;

    private void OnMouseUp()
    {
        if (Id == 0)
        {
            ShopManager.Instance.ExitBtn();
        }
        else if (Id == 1)
        {
            ShopManager.Instance.ChangeBtn();
        }
        else if (Id == 2)
        {
            ShopManager.Instance.OpenInfoPanel();
        }
    }
}
