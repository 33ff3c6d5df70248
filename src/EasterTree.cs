/*
 * Turns repeated clicks on a tree into a money prize. Each press picks one of two animator bools
 * and sound effects at random. The tenth press within the timing window pays prize and sets
 * ChallengeManager.treeAnnoyed, which then blocks further presses. Update resets the count and
 * both bools when no press comes for MaxTime seconds, or when a press is held for clickHoldMaxTime
 * seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class EasterTree : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    float MaxTime = 1;
    float RemainingTime = 1;
    public int clickAmount;
    public int prize;
    public bool clicked;
    private float clickHoldMaxTime = 1;
    float clickHold = 0;
    public Animator tree;
    void Update()
    {
        // The idle countdown only runs between presses; while the pointer is held, the hold timer
        // runs instead.
        if (!clicked && clickAmount > 0)
        {
            RemainingTime -= Time.deltaTime;
            if (RemainingTime <= 0f)
            {
                // Zaman geçti, gerekli işlemleri yap
                RemainingTime = 0.0f;
                clickAmount = 0;
                tree.SetBool("click1", false);
                tree.SetBool("click2", false);
            }
        }
        else
        {
            if (clicked)
            {
                // Holding for clickHoldMaxTime seconds ends the streak while the pointer is still
                // down; with clicked false and clickAmount 0, neither branch runs again until the
                // next press.
                clickHold+=Time.deltaTime;
                if(clickHold>= clickHoldMaxTime)
                {
                    clicked = false;
                    clickAmount = 0;
                    tree.SetBool("click1", false);
                    tree.SetBool("click2", false);
                    clickHold = 0;
                }
            }

        }
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!ChallengeManager.instance.treeAnnoyed)
        {
            tree.SetBool("click1", false);//her halükarda sıfırlıyor
            tree.SetBool("click2", false);//her halükarda sıfırlıyor

            clickAmount++;
            clicked = true;
            // Random.Range(0, 100) returns 0 to 99, so each animation has a 50% chance.
            if (Random.Range(0, 100) < 50)
            {
                tree.SetBool("click1", true);
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[7]);
            }
            else
            {
                tree.SetBool("click2", true);
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[8]);
            }


            RemainingTime = MaxTime;
            if (clickAmount == 10)
            {
                PrintManager.Instance.Print("$" + prize.ToString(), 3f, transform.position, Color.green, 2f, 20, true);
                ChallengeManager.instance.treeAnnoyed = true;

                RunManager.instance.updateMoney(prize);
                
                SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
                ChallengeManager.instance.singleAchievementControl(48);

            }
        }




    }
    public void OnPointerUp(PointerEventData eventData)
    {
        clicked = false;
        clickHold = 0;
    }

}
