/*
 * Gives trash-can feedback while an Item or a Trashable GeneralMovement overlaps the trigger: the
 * Animator's State is 1 inside and 0 after exit. For an Item it also sets Trash.SelectedItem and
 * clears it 0.05 seconds after exit unless the item comes back. One second after Start, the lid
 * plays a coloured animation if the table holds 30 or more items.
 */
using UnityEngine;

public class TrashAnimator : MonoBehaviour
{
    public GameObject Trash;
    public Animator TrashLidAnimator;
    Animator animator;
    private void Start()
    {
        animator = Trash.GetComponent<Animator>();

        // Invoke calls methods by name string, so renaming StartLidAnimation or
        // SelectedItemSetNull breaks these calls without a compile error.
        Invoke("StartLidAnimation", 1.0f);
    }

    void StartLidAnimation()
    {
        if (GameManager.Instance.ItemsOnTable.Count >= 30)
        {
            TrashLidAnimator.Play("TrashLidColored");
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out Item item))
        {
            animator.SetInteger("State", 1);
            // Cancelling the pending clear keeps an item selected when it exits and re-enters
            // within 0.05 seconds.
            CancelInvoke("SelectedItemSetNull");
            Trash.GetComponent<Trash>().SelectedItem = item;
            return;
        }

        if (collision.TryGetComponent(out GeneralMovement objMovement) && objMovement.Trashable)
        {
            animator.SetInteger("State", 1);
            return;
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out Item item))
        {
            animator.SetInteger("State", 0);
            Invoke("SelectedItemSetNull", 0.05f);
            return;
        }

        if (collision.TryGetComponent(out GeneralMovement objMovement) && objMovement.Trashable)
        {
            animator.SetInteger("State", 0);
            return;
        }
    }

    void SelectedItemSetNull()
    {
        Trash.GetComponent<Trash>().SelectedItem = null;
    }
}
