/*
 * Runs a visitor who waits StandbyTime seconds under a draining timer bar and takes any items
 * handed over. When it leaves, it pays 50 money and adds one black-market point if it got at least
 * one item.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class BlackMarketeer: ItemCollecter
{   
    public float StandbyTime;

    public Image Slider;

    public GameObject MessageBox;
    

    private float sliderValue = 1f;

    private int itemCount = 0;
    private Animator animator;

    void Start(){
        animator = GetComponent<Animator>();
    }
    public void Arrived(){
        MessageBox.SetActive(true);
        StartCoroutine(SetSlider());
        // Leave runs once, after StandbyTime; handing items over does not cut the wait short.
        Invoke("Leave", StandbyTime);
    }
    public override void GetItem(Item item){
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
        StartCoroutine(item.Delete(pos));
        itemCount++;
    }
    public void Leave(){
        if(itemCount > 0){
            // Paid once per visit, however many items were taken.
            GameManager.Instance.CreateMoney(50);
            StatisticManager.Instance.BlackMarketScore++;
            StatisticManager.Instance.AchievementControl();
        }
        MessageBox.SetActive(false);
        animator.Play("Leaving");
    }
    public void Leaved(){
        gameObject.SetActive(false);
    }
    public IEnumerator SetSlider(){
        float totalWaitTime = StandbyTime;
        float elapsedTime = 0f;
        while (elapsedTime < totalWaitTime)
        {
            elapsedTime += Time.deltaTime;
            // The bar drains linearly: with StandbyTime 8 the fill is 0.5 after 4 seconds.
            sliderValue = Mathf.Lerp(1f, 0f, elapsedTime / totalWaitTime);
            Slider.fillAmount = sliderValue;
            yield return null;
        }
        Slider.fillAmount = 0f;
    }    
}
