/*
 * Resets the ScrollRect on this object to its top each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollToTop : MonoBehaviour
{
    void OnEnable()
    {
        ScrollTop(GetComponent<ScrollRect>());
    }

    public void ScrollTop(ScrollRect scrollRect)
        {scrollRect.normalizedPosition = new Vector2(0, 1);}
    
    void Update()
    {
        
    }
}
