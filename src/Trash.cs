/*
 * Bins released objects. An Item that is Handed and matches SelectedItem is trashed, possibly with
 * a money penalty. A GeneralMovement object that is Trashable and Handed is deleted at once with
 * the parent's sound. Hovering switches the animator State between 1 and 0, and PlaySound stays
 * silent on its first call only.
 */
using System.Collections;
using UnityEngine;

public class Trash : MonoBehaviour
{
    public Item SelectedItem;
    public AudioSource OtherAudioSource;

    private bool firstSoundPlay;

    public void PlaySound()
    {
        if (!firstSoundPlay)
        {
            firstSoundPlay = true;
            return;
        }

        OtherAudioSource.Play();
    }

    private void OnMouseEnter()
    {
        GetComponent<Animator>().SetInteger("State", 1);
    }

    private void OnMouseExit()
    {
        GetComponent<Animator>().SetInteger("State", 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out Item item) && item.Handed && item == SelectedItem)
        {
            StartCoroutine(TrashItem(item));
        }

        if (collision.TryGetComponent(out GeneralMovement objMovement) && objMovement.Trashable && objMovement.Handed)
        {
            GetComponentInParent<AudioSource>().Play();
            Vector3 pos = new Vector3(transform.position.x, transform.position.y, -1);
            StartCoroutine(objMovement.Delete(pos));
        }
    }

    private IEnumerator TrashItem(Item item)
    {
        // CantTrash is checked only after this 0.02 s wait, so a value set on the item during the
        // wait still stops the trashing.
        yield return new WaitForSeconds(0.02f);

        if (item.CantTrash)
        {
            yield break;
        }

        GetComponent<AudioSource>().Play();

        if (GameManager.Instance.SelectedDifficultyGenerator.TrashPunishment)
        {
            // The penalty is a tenth of the value, truncated, with a minimum of 1: ItemValue 250
            // costs 25 and ItemValue 7 costs 1.
            int money = (int)(item.ItemValue / 10);
            if (money < 1)
            {
                money = 1;
            }

            GameManager.Instance.Money -= money;
            // The penalty is removed from the earned-money statistic and added to the trash-money
            // one.
            StatisticManager.Instance.MoneyEarned -= money;
            StatisticManager.Instance.TrashItemMoney += money;

            Vector3 textPos = new Vector3(transform.position.x, transform.position.y, -7);
            PrintManager.Instance.Print("-$" + money.ToString(), 2f, textPos, Color.red, 2, 20, true);
        }

        StatisticManager.Instance.TrashItem++;
        AchievementControl(item);

        Vector3 pos = new Vector3(transform.position.x, transform.position.y, -1);
        // Clearing SelectedItem before the delete stops the same item from matching again.
        SelectedItem = null;
        StartCoroutine(item.Delete(pos));
    }

    private void AchievementControl(Item item)
    {
        try
        {
            if (item.ItemId == 91)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_47");
            }
        }
        catch
        {
        }
    }
}
