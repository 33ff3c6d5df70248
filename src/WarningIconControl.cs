/*
 * Toggles the attached Animator's "active" bool: on at Start, and on or off through the public
 * methods.
 */
using UnityEngine;

public class WarningIconControl : MonoBehaviour
{
    void Start()
    {
        startAnimation();
    }

    public void startAnimation()
    {
        GetComponent<Animator>().SetBool("active", true);
    }

    public void stopAnimation()
    {
        GetComponent<Animator>().SetBool("active", false);
    }
}
