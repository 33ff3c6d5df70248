/*
 * Rebuilds the layout of a TextMeshPro UI text and its parent at the end of the frame, each time
 * the object starts or is enabled.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RefreshNeededText : MonoBehaviour
{
    /*
    Un composant qui permet de refresh le layout des TMPro Text.
    Source : https://forum.unity.com/threads/free-from-auto-sizing-game-object.845163/
     */
    void Start()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            StartCoroutine(RefreshTextHolder());
        }
    }

    private void RepeatStart()
    {
        StartCoroutine(RefreshTextHolder());
    }

    System.Collections.IEnumerator RefreshTextHolder()
    {
        yield return new WaitForEndOfFrame();
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent <RectTransform>());
        // Rebuilding the parent lets its layout follow the text's new size, so the object must
        // have a parent.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.gameObject.GetComponent<RectTransform>());
    }

    public void OnEnable()
    {
        // On first activation, OnEnable and Start both queue a rebuild.
        if (GetComponent<TextMeshProUGUI>())
        {
            RepeatStart();
        }
    }
}
