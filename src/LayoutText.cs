using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


// Refreshes the layout after the text changed, because TMP needs a frame before the UI is updated.
public class LayoutText : MonoBehaviour
{
    /// <summary>
    /// Waits until the end of the frame so the new text is measured, then rebuilds this element
    /// before its parent.
    /// </summary>
    IEnumerator TranslateUI()
    {
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate( GetComponent<RectTransform>());
       LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.gameObject.GetComponent<RectTransform>());
    }
    void OnEnable()
    {
        // Only text elements get the rebuild; others are left as they are.
        if (GetComponent<TextMeshProUGUI>())
        {
            StartCoroutine(TranslateUI());
        }
    }
}
