/*
 * A visitor that waits StandbyTime seconds with a draining fill bar, then leaves. If it leaves
 * unserved, by timeout or with an item it does not like, it pushes every table item,
 * GeneralMovement object and Tool in a random direction. A liked item or PepperSpray lets it leave
 * without pushing anything. Leaving plays the Leaving animation, and Leaved deactivates the
 * object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Trouble : ItemCollecter
{
    int takenItemId = -1;
    float sliderValue = 1;
    string think;
    public float StandbyTime;
    public float MaxItemForce;
    public Image Slider;
    public GameObject MessageBox;
    public Item[] LikedItems;
    Animator animator;
    private void Start()
    {
        animator = GetComponent<Animator>();
    }
    public void Arrived()
    {
        // An empty think means unserved. Any other value makes Leave skip the scatter. It is reset
        // on each arrival, as is the id of the item last handed over.
        think = "";
        takenItemId = -1;
        MessageBox.SetActive(true);
        StartCoroutine(SetSlider());
        Invoke("Leave", StandbyTime);
    }
    public override void GetItem(Item item)
    {
        // The handed item's id is kept so that table items with that id are not pushed while it is
        // being removed.
        takenItemId = item.ItemId;
        foreach (Item itm in LikedItems)
        {
            if (item.ItemId == itm.ItemId)
            {
                think = "t";
                break;
            }
        }
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
        StartCoroutine(item.Delete(pos));
        // Cancelling the scheduled Leave stops it from running a second time after this direct
        // call.
        CancelInvoke("Leave");
        Leave();
    }
    public void Leave()
    {
        if (think == "")
        {
            GeneralMovement[] normals = FindObjectsByType<GeneralMovement>(FindObjectsSortMode.None);
            Tool[] tools = FindObjectsByType<Tool>(FindObjectsSortMode.None);
            foreach (Item item in GameManager.Instance.ItemsOnTable)
            {
                if (item.ItemId != takenItemId)
                {
                    // Each axis gets a force drawn uniformly from minus to plus MaxItemForce, so
                    // at 100 a push can reach 100 on x and 100 on y.
                    item.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(MaxItemForce * -1, MaxItemForce), Random.Range(MaxItemForce * -1, MaxItemForce)));
                    StartCoroutine(item.StopRigidbody());
                }
            }
            foreach (GeneralMovement nrm in normals)
            {
                nrm.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(MaxItemForce * -1, MaxItemForce), Random.Range(MaxItemForce * -1, MaxItemForce)));
                StartCoroutine(nrm.StopRigidbody());
            }
            foreach (Tool tool in tools)
            {
                tool.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(MaxItemForce * -1, MaxItemForce), Random.Range(MaxItemForce * -1, MaxItemForce)));
                StartCoroutine(tool.StopRigidbody());
            }
        }
        MessageBox.SetActive(false);
        animator.Play("Leaving");
    }
    public void Leaved()
    {
        gameObject.SetActive(false);
    }
    public void PepperSpray()
    {
        think = "p";
        CancelInvoke("Leave");
        Leave();
    }
    public IEnumerator SetSlider()
    {
        float totalWaitTime = StandbyTime;
        float elapsedTime = 0f;
        // The fill falls linearly from 1 to 0: with StandbyTime 10, it is 0.75 after 2.5 s. A
        // StandbyTime of 0 skips the loop and empties the bar at once.
        while (elapsedTime < totalWaitTime)
        {
            elapsedTime += Time.deltaTime;
            sliderValue = Mathf.Lerp(1f, 0f, elapsedTime / totalWaitTime);
            Slider.fillAmount = sliderValue;
            yield return null;
        }
        Slider.fillAmount = 0;
    }
}
