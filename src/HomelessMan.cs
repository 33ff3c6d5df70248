/*
 * Runs a visitor who waits StandbyTime seconds under a draining timer bar and leaves as soon as
 * the first item is handed over. If it got an item, it spawns a special note with a random note
 * index at the scene object named NotePosition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

 public class HomelessMan: ItemCollecter
 {
    public float StandbyTime;
    public Image Slider;
    public GameObject MessageBox, SpecialNoteObj;
    
    private float sliderValue = 1f;

    private int itemCount = 0;
    private Animator animator;

    void Start(){
        animator = GetComponent<Animator>();
    }
    public void Arrived(){
        MessageBox.SetActive(true);
        StartCoroutine(SetSlider());
        Invoke("Leave", StandbyTime);
    }
    public override void GetItem(Item item){

        Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
        StartCoroutine(item.Delete(pos));
        itemCount++;
        // Cancelling the pending timed Leave keeps it from running a second time after this early
        // exit.
        CancelInvoke("Leave");
        Leave();
    }
    public void Leave(){
        if(itemCount > 0){
            GameObject notePosition = GameObject.Find("NotePosition");
            // Random.Range with ints excludes the upper bound, so Id falls in 0 to Notes.Count -
            // 1.
            Instantiate(SpecialNoteObj, notePosition.transform.position, Quaternion.identity).GetComponent<SpecialNote>().Id = Random.Range(0, LocalizeManager.Instance.NoteConfigList.Notes.Count);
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
            sliderValue = Mathf.Lerp(1f, 0f, elapsedTime / totalWaitTime);
            Slider.fillAmount = sliderValue;
            yield return null;
        }
        Slider.fillAmount = 0f;
    }      
}
