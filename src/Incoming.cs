/*
 * Tracks the items resting inside this object's trigger area and moves them between two
 * GameManager lists as they enter and leave. Entering adds an item to the local Items list and its
 * id to ItemsOnIncoming, and drops it from ItemsOnTable; leaving does the reverse and re-adds it
 * to the table. A coroutine started in Start restarts itself to prune destroyed items every 0.05
 * s. Action plays a sound and the looping Spine "action" animation, then Idle freezes it one
 * second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Incoming : MonoBehaviour
{
    public static Incoming Instance;

    public List<Item> Items;
    /// <summary>
    /// Fetched in Start, so Action and Idle must not run before Start.
    /// </summary>
    SkeletonAnimation skeletonAnimation;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        StartCoroutine(CleanNulls());
    }


    public void Action()
    {
        if (skeletonAnimation != null)
        {
            // The child's AudioSource is played at raised pitch; Shake uses the AudioSource on
            // this object instead.
            transform.GetChild(0).GetComponent<AudioSource>().pitch = 1.8f;
            transform.GetChild(0).GetComponent<AudioSource>().Play();

            skeletonAnimation.timeScale = 1f;
            skeletonAnimation.AnimationState.SetAnimation(0, "action", true);
            // Setting timeScale to 0 freezes the animation on whatever frame it has reached rather
            // than resetting it.
            Invoke("Idle", 1f);
        }
    }

    public void Idle()
    {
        skeletonAnimation.timeScale = 0f;
    }

    public void Shake()
    {
        GetComponent<AudioSource>().Play();
    }

    public void DestroyItems()
    {
        try
        {
            // Walks backwards, so an exception caught below leaves only the lower-index items
            // undeleted.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                // An item destroyed before CleanNulls removed it is skipped, not counted.
                if (Items[i] == null) continue;
                StatisticManager.Instance.DeletedItem++;
                StartCoroutine(Items[i].Delete(Items[i].transform.position));
            }
        }
        catch { }
    }

    public IEnumerator CleanNulls()
    {
        // Each pass starts a fresh copy of the coroutine at its end, so pruning keeps going until
        // the GameObject is deactivated or destroyed.
        yield return new WaitForSeconds(0.05f);

        // Destroyed Unity objects compare equal to null, so this removes items destroyed
        // elsewhere.
        GameManager.Instance.ItemsOnTable.RemoveAll(item => item == null);

        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i] == null)
            {
                Items.RemoveAt(i);
                // Removing by the same index assumes Items and ItemsOnIncoming hold matching
                // entries in the same order, as both are appended together on entry.
                GameManager.Instance.ItemsOnIncoming.RemoveAt(i);
                yield return null; // 1 frame bekle
            }
        }
        StartCoroutine(CleanNulls());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Circle colliders are ignored so that only an item's body collider counts.
        if (collision is CircleCollider2D) return; //Magnetic colliderları arıyor.

        if (collision.TryGetComponent<Item>(out Item item))
        {
            // Checking the id keeps an item that enters twice from being listed twice.
            if (!GameManager.Instance.ItemsOnIncoming.Contains(item.ItemId))
            {
                Items.Add(item);
                GameManager.Instance.ItemsOnIncoming.Add(item.ItemId);
            }

            for (int i = 0; i < GameManager.Instance.ItemsOnTable.Count; i++)
            {
                if (GameManager.Instance.ItemsOnTable[i].ItemId == item.ItemId)
                {
                    GameManager.Instance.ItemsOnTable.Remove(GameManager.Instance.ItemsOnTable[i]);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision is CircleCollider2D) return; //Magnetic colliderları arıyor.
        if (collision.TryGetComponent<Item>(out Item item))
        {
            if (GameManager.Instance.ItemsOnIncoming.Contains(item.ItemId))
            {
                Items.Remove(item);
                GameManager.Instance.ItemsOnIncoming.Remove(item.ItemId);
            }

            // Checks by id so that an item already on the table is not added a second time.
            bool contain = false;
            for (int i = 0; i < GameManager.Instance.ItemsOnTable.Count; i++)
            {
                if (GameManager.Instance.ItemsOnTable[i].ItemId == item.ItemId)
                {
                    contain = true;
                }
            }
            if (!contain)
            {
                GameManager.Instance.ItemsOnTable.Add(item);
                AchievementControl();
            }
        }
    }

    void AchievementControl()
    {
        try
        {
            // An exact match fires only on the change to 20 items, not on any later count.
            if (GameManager.Instance.ItemsOnTable.Count == 20)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_23");
            }
        }
        catch { }
    }
}
