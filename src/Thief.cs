/*
 * Runs a thief whose health starts at 1 and is drawn on a bar every frame. Health falls by
 * SprayDamage per second while IsSpray is set. At zero he leaves once and, outside the tutorial,
 * grants an achievement. StealMoney takes a capped share of the money, including uncollected
 * payments, unless the cash register is safe. Delay briefly pauses his animation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;
using Cinemachine;
using Unity.VisualScripting;




public class Thief : MonoBehaviour
{   
    public float StealingMoneyPercent;
    public float SprayDamage, HandDamage;
    [NonSerialized]
    public bool IsSpray;
    public Image Slider;
    public GameObject MessageBox;

    private float health = 1f;
    private Animator animator;

    
    private bool dieOnce;

    void Start(){
        animator = GetComponent<Animator>();
    }
    void Update()
    {
        ShowHp();        
        ControlSpray();
        
    }
    void ShowHp(){

        Slider.fillAmount = health;
        // dieOnce keeps Leave and the achievement from repeating on later frames; resetting speed
        // to 1 lets a paused animation play Leaving.
        if(health <= 0 && !dieOnce){
            Leave();
            dieOnce = true;
            animator.speed = 1f;
            if(!GameManager.Instance.Tutorial) AchievementControl(8);
        }
    }
    void ControlSpray(){
        if(IsSpray)
            health -= SprayDamage * Time.deltaTime;
    }
    public void Arrived(){
        MessageBox.SetActive(true);
    }
    public IEnumerator Delay(){
        // The count is kept in PlayerPrefs, so it persists across sessions. Counts 0 to 3 pause,
        // so only the first four delays ever happen.
        int count = PlayerPrefs.GetInt("ThiefDelayCount", 0);
        if(count > 3){
            yield break;
        }
        PlayerPrefs.SetInt("ThiefDelayCount", count+1);
        
        animator.speed = 0;
        yield return new WaitForSeconds(1);
        animator.speed = 1;
    }
    public void StealMoney(){
        if(GameManager.Instance.SafeCashRegister)
            return;            
        Vector3 pos = new Vector3(transform.position.x, transform.position.y - 3, -7);
            
            float totalMoney = GameManager.Instance.Money;
            // Payments still lying as PayMoney objects raise the total, but only Money is reduced.
            foreach(PayMoney payMoney in FindObjectsByType<PayMoney>(FindObjectsSortMode.None))
            {
                totalMoney += payMoney.Amount;
            }
            
            // Total 300 at 20 percent takes 60; a total of 800 would give 160, capped to 100.
            int stolenMoney = (int)(totalMoney / 100 * StealingMoneyPercent);
            if(stolenMoney > 100)
                stolenMoney = 100;
            
            GameManager.Instance.Money -= stolenMoney;

            StatisticManager.Instance.MoneyEarned -= stolenMoney;
            StatisticManager.Instance.ThiefStolenMoney += stolenMoney;
            PrintManager.Instance.Print("-$" + stolenMoney.ToString(), 2, pos, Color.red, 2, 20, true);
            // Money can go below zero here, which grants achievement 9.
            if(GameManager.Instance.Money < 0){
                Debug.Log("Money is below zero");
                AchievementControl(9);
            }
    }
    public void Leave(){
        MessageBox.SetActive(false);
        animator.Play("Leaving");
    }
    public void Leaved(){
        if(GameManager.Instance.Tutorial)
        {
            TutorialManager.Instance.ThiefSprayyed = true;
            TutorialManager.Instance.StepControl();
        }
        gameObject.SetActive(false);
    }
    public void TutorialControl(){
            // In the tutorial the animation stays frozen until its speed is set back, as ShowHp
            // does on death.
            if(GameManager.Instance.Tutorial) animator.speed = 0;        
    }
    void AchievementControl(int id){
        try{
            if(id == 9){
                Debug.Log("achievement 9");
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_9");
            }
            if(id == 8){
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_8");
            }
        }
        catch{}
    }
}
