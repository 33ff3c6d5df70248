/*
 * Lets the player drop handed items into a clickable bag that toggles open and closed. A repeating
 * Animate call turns Clicked, plus a short lock after each take, into the Animator's State. When
 * an item enters while the bag is open, the bag checks the holder's CollectionBarrier list. If an
 * item with the same ItemId is listed there, the new item is sent back. Otherwise it is stripped
 * of physics, parented to that holder and recorded in Items and ItemTransforms.
 */
using System;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class CollectionBag : MonoBehaviour
{
    public static CollectionBag Instance;
    public bool Clicked;
    [NonSerialized]public int StealAmount;
    public List<int> Items;
    public List<Transform> ItemTransforms;

    int state;
    bool mouseOnBag;
    bool forceClose;
    Animator animator;
    AudioSource audioSource;
    GameObject child;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        child = transform.GetChild(0).gameObject;
        // The first child is moved up to the bag's parent. Update then copies the bag's position
        // and scale onto it each frame, but not its rotation.
        child.transform.SetParent(transform.parent);
        InvokeRepeating("Animate", 0, 0.1f);
    }
    private void Update()
    {
        // Hover growth runs at one unit of scale per second, so going from 1 to 1.2 takes about
        // 0.2 s. The last frame's step can pass either bound a little.
        if(state == 0 && mouseOnBag && transform.localScale.x < 1.2f)
        {
            transform.localScale += new Vector3(Time.deltaTime, Time.deltaTime, 0);
        }
        else if(state > 0 || !mouseOnBag)
        {
            if(transform.localScale.x > 1)
            {
                transform.localScale -= new Vector3(Time.deltaTime, Time.deltaTime, 0);
            }
        }

        child.transform.position = transform.position;
        child.transform.localScale = transform.localScale;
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
        OpenOrClose();
    }
    private void OnMouseExit()
    {
        mouseOnBag = false;
    }
    void Animate()
    {
        if (forceClose || !Clicked) state = 0;
        else state = 1;
        animator.SetInteger("State", state);
        // A take since the last tick holds the bag at state 0 for 0.5 s through forceClose, and
        // the counter is cleared so the lock starts once per tick.
        if(StealAmount > 0)
        {
            StealAmount = 0;
            forceClose = true;
            Invoke("OpenLock", 0.5f);
        }
    }
    void OpenLock()
    {
        forceClose = false;

    }
    public void OpenOrClose()
    {
        Clicked = !Clicked;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Circle colliders that enter are ignored, so only other collider shapes can be taken.
        if (collision is CircleCollider2D)
            return;
        Item item;
        if (collision.TryGetComponent<Item>(out item))
        {
            if (state == 1 && item.Handed)
            {
                bool taken = false;
                // The first child of the detached child must carry a CollectionBarrier, whose List
                // is compared here by ItemId.
                foreach (Item itm in child.transform.GetChild(0).GetComponent<CollectionBarrier>().List)
                {
                    if(item.ItemId == itm.ItemId)
                    {
                        Clicked = false;
                        taken = true;
                        StartCoroutine(item.TurnLastPos());
                    }
                }
                if (!taken)
                {
                    StatisticManager.Instance.StealingItem++;
                    Items.Add(item.ItemId);
                    ItemTransforms.Add(item.transform);
                    item.gameObject.layer = LayerMask.NameToLayer("CollectionBag");
                    item.transform.position = new Vector3(item.transform.position.x, item.transform.position.y, -0.5f);
                    Destroy(item.GetComponent<Rigidbody2D>());
                    Destroy(item.GetComponent<AudioSource>());
                    Destroy(item.GetComponent<VolumeSetter>());
                    item.DestroyOtherColliders();
                    item.GetComponent<Collider2D>().isTrigger = true;
                    item.transform.SetParent(child.transform.GetChild(0));
                    // The added CollectionBarrier has Main off, so touches on the taken item are
                    // passed up to the holder's barrier.
                    item.AddComponent<CollectionBarrier>();
                    GameManager.Instance.ItemsOnTable.Remove(item);
                    // Only the Item component is removed, at the end of the frame. The object
                    // itself stays inside the bag.
                    Destroy(item);
                    audioSource.Play();
                    Clicked = false;
                    StealAmount++;
                    if (GameManager.Instance.Tutorial) TutorialManager.Instance.CloseMarketeer();
                }
            }
        }
    }
}
