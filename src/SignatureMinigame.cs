/*
 * Runs the signing round. Start shows one signature at random and sets Count to its number of
 * child parts. Each left click while a signature trigger is registered drops a pencil mark at the
 * pointer. MarkControl wins once Count is zero or below.
 */
using UnityEngine;

public class SignatureMinigame : MonoBehaviour
{
    public int Count;
    public GameObject Page, Pencil, PencilsParent, SelectedSignature;
    public GameObject[] Signatures;

    void Start()
    {
        // The integer upper bound is exclusive, so any index of Signatures can be chosen.
        SelectedSignature = Signatures[Random.Range(0, Signatures.Length)];
        SelectedSignature.SetActive(true);
        Count = SelectedSignature.transform.childCount;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && MinigameManagerLBFold.Instance.SignatureItem != null)
        {
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The pencil is placed 3 units lower on z than this object.
            worldPosition.z = transform.position.z - 3f; 

            GameObject pencilInstance = Instantiate(Pencil, worldPosition, Quaternion.identity);
            pencilInstance.transform.SetParent(PencilsParent.transform);
        }
    }

    public void MarkControl()
    {
        if(Count <= 0)
        {
            PencilsParent.SetActive(false);
            // Opaque black shows the signature as finished before the page animation plays.
            SelectedSignature.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
            Page.GetComponent<Animator>().Play("Signature Open");
            Win();
        }
    }

    public void Win()
    {
        MinigameManagerLBFold.Instance.CloseAllMinigames(true);
    }
}
