/*
 * A bag that steals handed items. A click toggles it open, and an Animate poll every 0.1 s turns
 * that into the state field and the animator's State. While the bag is open, an Item just handed
 * into the trigger is taken. That ends the game when GameManager reports IsHuman and otherwise
 * pays part of the item's value. After a theft, the next poll forces the bag shut and disables it
 * half a second later; OnEnable lifts the forced close when the bag is reactivated.
 */
using System;
using UnityEngine;

public class StealBag : MonoBehaviour
{
    [NonSerialized] public int stealAmount;
    private int state;
    private bool mouseOnBag;
    private bool clicked;
    private bool forceClose;
    private Animator animator;
    private AudioSource audioSource;

    private void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        InvokeRepeating("Animate", 0, 0.1f);
    }

    private void Update()
    {
        // Hovering the closed bag grows it by one unit per second up to 1.2, about 0.2 s from
        // scale 1; opening it or moving the pointer away shrinks it back to 1.
        if (animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "BagClose" && mouseOnBag && transform.localScale.x < 1.2f)
        {
            transform.localScale += new Vector3(Time.deltaTime, Time.deltaTime, 0);
        }
        else if ((state > 0 || !mouseOnBag) && transform.localScale.x > 1)
        {
            transform.localScale -= new Vector3(Time.deltaTime, Time.deltaTime, 0);
        }
    }

    private void OnEnable()
    {
        forceClose = false;
    }

    private void OnMouseEnter()
    {
        mouseOnBag = true;
    }

    private void OnMouseDown()
    {
        clicked = !clicked;
    }

    private void OnMouseExit()
    {
        mouseOnBag = false;
    }

    private void Animate()
    {
        if (forceClose || !clicked)
        {
            state = 0;
        }
        else
        {
            state = 1;
        }

        animator.SetInteger("State", state);

        if (stealAmount > 0)
        {
            stealAmount = 0;
            forceClose = true;
            // Runs again at once so State 0 reaches the animator now rather than on the next poll.
            Animate();
            Invoke("Close", 0.5f);
        }
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out Item item) && item.Handed && state == 1)
        {
            if (GameManager.Instance.IsHuman)
            {
                Vector3 textPos = new Vector3(transform.position.x + 1, transform.position.y, -7);
                PrintManager.Instance.Print("-$" + GameManager.Instance.Money.ToString(), 2f, textPos, Color.red, 2, 20, true);

                GameManager.Instance.GameOver(2);
            }
            else
            {
                // Example: ItemValue 500 with MoneyMultiplier 2 pays 500 / 100 * 2 = 10.
                float itemValue = item.ItemValue / 100 * GameManager.Instance.MoneyMultiplier;

                Vector3 textPos = new Vector3(transform.position.x + 1, transform.position.y, -7);
                PrintManager.Instance.Print("$" + itemValue.ToString(), 2f, textPos, Color.green, 2, 20, true);
                GameManager.Instance.Money += (int)itemValue;
            }

            StartCoroutine(item.Delete(new Vector3(transform.position.x, transform.position.y, 0)));
            audioSource.Play();
            clicked = false;
            stealAmount++;
        }
    }
}
