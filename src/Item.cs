/*
 * A draggable table item. Pressing enlarges it and lifts it toward the camera, dragging moves it
 * to the cursor with a fixed grab offset, and keys or the scroll wheel rotate it while it is held.
 * Releasing opens a 0.1 s Handed window, and touching an ItemCollecter within that window delivers
 * the item once, to the selected collector or the nearest one, and records statistics and an
 * achievement. Start may pick a random sprite variation and spawns a shadow that follows the item.
 * Callers start TurnLastPos to send the item back to where its last press began, or Delete to
 * animate it away.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class Item : MonoBehaviour
{
    public int ItemId;
    public string ItemName;
    public string ItemCategory;
    public float ItemValue;
    [Space(10)]
    public GameObject ShadowObject;
    public Sprite[] Variations;
    /// <summary>
    /// -1 means Start picked no variation. Otherwise this is the index into Variations, which
    /// ForceVariation also sets.
    /// </summary>
    [System.NonSerialized]public int TakenVariation = -1;
    /// <summary>
    /// If VariationGived is already true at Start, the random pick is skipped. Handed is true only
    /// for 0.1 s after a release, and only then does a collector contact deliver the item.
    /// </summary>
    [System.NonSerialized]public bool Handed, VariationGived, CantTrash;
    [System.NonSerialized]public GameObject Shadow;
    /// <summary>
    /// Movement is in units per second and rotation in degrees per second. The wheel speed is
    /// multiplied by the scroll delta.
    /// </summary>
    float moveSpeed = 500, rotationSpeed = 300, wheelRotationSpeed = 15000;
    /// <summary>
    /// getHumanOnce blocks a second delivery. willDelete stops the return-to-last-position movement
    /// once Delete runs.
    /// </summary>
    bool willDelete, mouseDrag, turnLastPos, getHumanOnce;
    Collider2D col;
    Vector3 curPosition;
    Vector3 offset, realScale;
    Vector3 lastPos;
    Quaternion lastRot;
    AudioSource ItemSound;
    private void Start()
    {
        col = GetComponent<Collider2D>();
        ItemSound = GetComponent<AudioSource>();
        lastPos = transform.position;
        realScale = transform.localScale;
        
        // A shadow is created only when a prefab is assigned, so Shadow can stay null.
        if(ShadowObject != null)
        {
            Shadow = Instantiate(ShadowObject, transform.position, transform.rotation);
            Shadow.GetComponent<ObjShadow>().SetShadow(this.gameObject);
        }

        if(Variations.Length != 0 && VariationGived == false)
        {
            // Random.Range with ints excludes the maximum, so this draws 0 to 10 and keeps a
            // variation on 6 of 11 draws, about 55%.
            if(Random.Range(0,11) <= 5)
            {
                // The exclusive upper bound keeps the index within Variations. A null sprite entry
                // keeps the current sprite but still records the index.
                int variation = Random.Range(0,Variations.Length);
                TakenVariation = variation;
                Sprite sprite = Variations[variation];
                if(sprite != null)
                {
                    GetComponent<SpriteRenderer>().sprite = sprite;
                }
            }
        }
    }
    private void OnMouseEnter()
    {
        // Hovering publishes this item to GameManager, and OnMouseExit clears it.
        GameManager.Instance.SelectedItem = this;
    }
    private void OnMouseDown()
    {
        // Presses while the game is paused (timeScale 0) are ignored.
        if(Time.timeScale == 0)return;
        // Items on the CollectionBag layer keep that layer. Other items move to SelectedItem while
        // held and back to Default on release.
        if(gameObject.layer != LayerMask.NameToLayer("CollectionBag"))gameObject.layer = LayerMask.NameToLayer("SelectedItem");
        // The pose at this press is what TurnLastPos later returns to.
        lastPos = transform.position;
        lastRot = transform.rotation;
        // Scale 1.2 and a z one unit closer mark the held item. OnMouseUp restores realScale and
        // adds the unit back, so the two steps must stay paired.
        transform.localScale = realScale * 1.2f;
        transform.position = (transform.position - new Vector3(0, 0, 1));
        // Clearing rigidbody motion keeps the item from drifting against the drag.
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    private void OnMouseDrag()
    {
        if(Time.timeScale == 0)return;
        Vector3 trans = transform.position;
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, trans.z); 
        if(mouseDrag == false)
        {
            // The offset is captured only on the first drag frame, so the grabbed point stays
            // under the cursor instead of the pivot snapping to it.
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, trans.z));
        }
        curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
        // The target keeps the depth of the lifted item.
        curPosition.z = trans.z;
        // Dragging cancels any pending return to lastPos.
        turnLastPos = false;
        mouseDrag = true;
    }
    private void OnMouseUp()
    {
        // A release during pause still completes when a drag was in progress, so the item is not
        // left enlarged and lifted.
        if(Time.timeScale == 0 && !mouseDrag)return;
        ItemSound.Play();
        Handed = true;
        mouseDrag = false;
        // CloseHanded ends the delivery window after 0.1 s.
        Invoke("CloseHanded", 0.1f);
        transform.localScale = realScale;
        transform.position += new Vector3(0, 0, 1);
        if(gameObject.layer != LayerMask.NameToLayer("CollectionBag"))gameObject.layer = LayerMask.NameToLayer("Default");
        // Releasing an item advances tutorial step 2.
        if(GameManager.Instance.Tutorial && TutorialManager.Instance.Step == 2) TutorialManager.Instance.StepControl();
    }

    private void OnMouseExit()
    {
        GameManager.Instance.SelectedItem = null;
    }

    void Update()
    {
        Movement();
        Rotate();
    }
    void CloseHanded()
    {
        Handed = false;
    }

    void Movement()
    {
        if(mouseDrag)
        {
            // At 500 units per second the item reaches the cursor almost at once. For example, a
            // 60 fps frame allows about 8.3 units of movement.
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * moveSpeed);
        }else{
            // While returning, the item is a trigger so it passes through others. It takes back
            // its start rotation at once and becomes solid again within 0.1 units of lastPos.
            if(turnLastPos && willDelete == false)
            {   
                col.isTrigger = true;
                transform.rotation = lastRot;
                transform.position = Vector3.MoveTowards(transform.position, lastPos, Time.deltaTime * moveSpeed);
                if(Vector2.Distance(transform.position, lastPos) <= 0.1f)
                {
                    turnLastPos = false;
                    col.isTrigger = false;
                }
            }
        }
    }

    void Rotate()
    {
        if(mouseDrag)
        {
            // Middle mouse or Tab zeroes the rotation and counts the reset toward achievements.
            if(Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Tab))
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
                StatisticManager.Instance.RotationReseted += 1;
                StatisticManager.Instance.AchievementControl();
            }
        }
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if(mouseDrag)
        {
            // Only one rotation source applies per frame. E or R turns clockwise; otherwise Q
            // turns counter-clockwise; otherwise the scroll wheel turns the item.
            if(Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.R))
            {
                transform.Rotate(new Vector3(0, 0, rotationSpeed * -1 * Time.deltaTime));
                // The IsInvoking check keeps a single pending tutorial callback, which fires one
                // second after rotating starts in step 4.
                if(GameManager.Instance.Tutorial && TutorialManager.Instance.Step == 4 && !IsInvoking("TutorialRotatetionActive"))
                {
                    Invoke("TutorialRotatetionActive",1);
                }
            }
            else
            if(Input.GetKey(KeyCode.Q))
            {
                transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
                if(GameManager.Instance.Tutorial && TutorialManager.Instance.Step == 4 && !IsInvoking("TutorialRotatetionActive"))
                {
                    Invoke("TutorialRotatetionActive",1);
                }
            }
            else
            {
                if(scroll != 0)
                {
                    // For example, a scroll of 0.1 over a 0.016 s frame turns 15000 × 0.1 × 0.016
                    // = 24 degrees.
                    transform.Rotate(new Vector3(0, 0, wheelRotationSpeed * scroll * Time.deltaTime));
                    if(GameManager.Instance.Tutorial && TutorialManager.Instance.Step == 4 && !IsInvoking("TutorialRotatetionActive"))
                    {
                        Invoke("TutorialRotatetionActive",1);
                    }
                }
            }
        }
    }

    void TutorialRotatetionActive()
    {
        TutorialManager.Instance.Rotate = true;
        TutorialManager.Instance.StepControl();
    }
    
    public IEnumerator TurnLastPos()
    {
        // Movement performs the return from the next frame on, and any later drag frame clears the
        // flag again.
        yield return new WaitForSeconds(0.02f);
        turnLastPos = true;
    }

    public IEnumerator Delete(Vector3 targetPos)
    {
        // The item leaves the table list and loses its collider at once, so no further contacts or
        // returns happen. The timed Destroy removes it after 0.8 s even if the coroutine is cut
        // short.
        Destroy(Shadow);
        Destroy(this.gameObject,0.8f);
        GameManager.Instance.ItemsOnTable.Remove(this);
        willDelete = true;
        col.enabled = false;
        Vector3 sca = transform.localScale;
        // Ten steps grow the scale by 1/20 of the start scale each, reaching 1.5×. Fourteen steps
        // then shrink it to 0.8× while darkening RGB by 0.42 in total. Each step moves up to 1.5
        // units toward targetPos.
        for (int i = 0; i < 10; i++)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, 1.5f);
            transform.localScale += new Vector3(sca.x/20, sca.y/20, sca.z/20);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 14; i++)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, 1.5f);
            transform.localScale -= new Vector3(sca.x/20, sca.y/20, sca.z/20);
            GetComponent<SpriteRenderer>().color -= new Color(0.03f, 0.03f, 0.03f, 0);
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Motion is zeroed at 0.5 s and again 0.1 s later, catching any velocity gained in between.
    /// </summary>
    public IEnumerator StopRigidbody()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        yield return new WaitForSeconds(0.1f);
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    
    /// <summary>
    /// index must be within Variations. TakenVariation records it for the next save, and a null
    /// entry leaves the sprite unchanged.
    /// </summary>
    public void ForceVariation(int index)
    {
        TakenVariation = index;
        Sprite sprite = Variations[index];
        if(sprite != null)
        {
            GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }

    /// <summary>
    /// Only CircleCollider2D components are removed; colliders of other types stay.
    /// </summary>
    public void DestroyOtherColliders()
    {
        foreach (var item in GetComponents<CircleCollider2D>())
        {
            Destroy(item);
        }
    }

    void SetStatistics()
    {
        // Every delivery counts toward the total. A category that matches none of the exact
        // strings below counts only there.
        StatisticManager.Instance.TotalGivedItem += 1;
        if(ItemCategory == "Boarding Pass")
        {
            StatisticManager.Instance.GivedBoardingPass += 1;
        }
        else
        if(ItemCategory == "Accesories")
        {
            StatisticManager.Instance.GivedAccesories += 1;
        }
        else
        if(ItemCategory == "Clothing")
        {
            StatisticManager.Instance.GivedClothing += 1;
        }
        else
        if(ItemCategory == "Electronic")
        {
            StatisticManager.Instance.GivedElectronic += 1;
        }
        else
        if(ItemCategory == "Pharmacy")
        {
            StatisticManager.Instance.GivedPharmacy += 1;
        }
        else
        if(ItemCategory == "Personal")
        {
            StatisticManager.Instance.GivedPersonal += 1;
        }
        else
        if(ItemCategory == "Item")
        {
            StatisticManager.Instance.GivedOtherItem += 1;
        }
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        ItemCollecter col;
        if(collision.gameObject.TryGetComponent(out col))
        {
            // Contacts outside the 0.1 s Handed window do nothing.
            if(Handed)
            {
                // CantTrash is set on every handed contact, before the once-only guard.
                CantTrash = true;
                if(getHumanOnce) return;
                getHumanOnce = true;
                DestroyOtherColliders();
                // With no collector selected, the nearest ItemCollecter within 1000 units receives
                // the item. If none is that close, the touched collector keeps it.
                if(GameManager.Instance.SelectedCollecter == null)
                {
                    float distance = 1000;
                    foreach (ItemCollecter collecter in FindObjectsByType<ItemCollecter>(FindObjectsSortMode.None))
                    {
                        if(Vector2.Distance(collecter.transform.position, transform.position) < distance)
                        {
                            distance = Vector2.Distance(collecter.transform.position, transform.position);
                            col = collecter;
                        }
                    }
                }else{
                    col = GameManager.Instance.SelectedCollecter;
                }
                col.GetItem(this);
                AchievementControl();
                SetStatistics();
            }
        }
    }
    private void AchievementControl()
    {
        // Exceptions from the achievement call are caught and dropped, so SetStatistics still runs
        // afterwards.
        try{
            if(ItemId == 79)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_31");
            }
        }catch {}
    }
}
