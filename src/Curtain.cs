/*
 * Stores the last-awakened curtain as a static instance and drives its object's Animator. Open and
 * Close both activate the object before playing their clip, and CloseObj hides it again.
 */
using UnityEngine;

public class Curtain : MonoBehaviour
{
    public static Curtain Instance;
    public GameObject CurtainObj;
    void Awake()
    {
        Instance = this;
    }

    public void Open()
    {
        CurtainObj.SetActive(true);
        CurtainObj.GetComponent<Animator>().Play("Curtain Open");
    }
    
    public void Close()
    {
        CurtainObj.SetActive(true);
        CurtainObj.GetComponent<Animator>().Play("Curtain Close");
    }

    void CloseObj()
    {
        CurtainObj.SetActive(false);
    }
}
