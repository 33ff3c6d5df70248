/*
 * Moves a cat into a freshly released box and back out. goToBox locks the box's movement, lids and
 * item slot, lerps the cat over 0.5 s from its start position to an offset inside the box, parents
 * it there, unlocks box movement and schedules a stand animation. resetCat undoes the box state
 * and returns the cat to the parent and position recorded in Start. goPillow instead places the
 * cat relative to a pillow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cat : MonoBehaviour
{
    /// <summary>
    /// Recorded once in Start; goToBox starts from basePos and resetCat restores both, so Start
    /// must have run before either.
    /// </summary>
    Transform baseParent;
    Vector3 basePos;
    BoxController currentBox;

    public Animator cat;

    public bool hasPillow;
    public GameObject pillow;

    public bool canHover;

    void Start()
    {
        basePos = transform.position;
        baseParent = transform.parent;

    }

    public void goPillow()
    {
        hasPillow = true;

        Vector3 calcPos = pillow.transform.position;
        calcPos.x -= 2f;
        calcPos.y -= 2f;

        transform.position = calcPos;
    }

    public IEnumerator goToBox(BoxController box)
    {
        currentBox = box;
        currentBox.gameObject.GetComponent<ObjectMovement>().canMove = false;
        currentBox.gameObject.GetComponent<ObjectMovement>().canRotate = false;

        cat.SetBool("Jump", true);
        currentBox.hasCat = true;
        currentBox.insidesCollider.canHaveItem = false;

        for (int i = 0; i < currentBox.lids.Length; i++)
        {
            currentBox.lids[i].canClick = false;
        }




        float duration = .5f;
        float elapsed = 0f;

        Vector3 startPos = basePos;
        Vector3 targetPos = currentBox.insidesCollider.transform.position;
        // Per-type offsets place the cat inside box types 0 and 1; any other type lands on the
        // inside collider's position itself.
        if(box.boxType == 0)
        {
            targetPos.x -= 2.5f;
            targetPos.y -= 2f;
        }
        else if(box.boxType == 1)
        {
            targetPos.x -= 3f;
            targetPos.y -= 2.4f;
        }


        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;
            transform.position = Vector3.Lerp(startPos, targetPos, t);
            yield return null;
        }

        cat.SetBool("Jump", false);

        transform.parent = currentBox.insidesCollider.transform;

        currentBox.gameObject.GetComponent<ObjectMovement>().canMove = true;
        currentBox.gameObject.GetComponent<ObjectMovement>().canRotate = true;

        canHover = true;

        ChallengeManager.instance.singleAchievementControl(40);

        // The cat stands 2 s after landing, unless resetCat comes first.
        StartCoroutine(catStandControl());
    }

    public IEnumerator catStandControl()
    {
        yield return new WaitForSeconds(2f);
        cat.SetBool("Stand", true);
    }

    public void resetCat()
    {
        // Drops a stand still pending from catStandControl.
        StopAllCoroutines();
        cat.SetBool("Stand", false);
        cat.SetBool("Jump", false);
        canHover = false;
        RunManager.instance.hasCatSpawned = false;
        currentBox.hasCat = false;
        currentBox.insidesCollider.canHaveItem = true;

        for (int i = 0; i < currentBox.lids.Length; i++)
        {
            currentBox.lids[i].canClick = true;

            // Lids other than the first-to-close one stay unclickable, so closing must begin with
            // that lid.
            if (!currentBox.lids[i].firstToClose)
            {
                currentBox.lids[i].canClick = false;
            }
        }
        transform.parent = baseParent;
        transform.position = basePos;
    }
}
