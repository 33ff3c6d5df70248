/*
 * Handles clicks on a button placed two levels below a customer; Id picks the action. The phone
 * action makes a phone number, sends the customer off through SearchTargetItem, and prints a note
 * at NotePosition with the number and the wanted item. The dialogue action forwards to
 * SpeakerHuman. The tutorial action prints a fixed number, advances the tutorial and makes the
 * customer leave.
 */
using UnityEngine;
using UnityEngine.UI;

public class HumanButton: MonoBehaviour
{
    public int Id; // 1 is phone number, 2 is dialog, 3 is tutorial phone number
    public GameObject Note;

    private GameObject notePosition;
    private void OnMouseDown(){
        // Clicks are ignored while the game is paused with timeScale 0.
        if(Time.timeScale == 0) return;
        if(Id == 1){//phone
            StatisticManager.Instance.PhoneNumberCount++;
            
            string targetPhoneNumber = CreateNumber();

            transform.parent.parent.GetComponent<Human>().SearchTargetItem();//the customer leaves, counted as a false item if the targeted object is on the table
            // The note is built after the customer leaves; Leave does not clear TargetItem, so the
            // wanted item can still be read.
            notePosition = GameObject.Find("NotePosition");
            GameObject notePiece = Instantiate(Note, notePosition.transform.position, notePosition.transform.rotation);
            
            // The note copies either the wanted item's Configurator Id or its plain name.
            if(transform.parent.parent.GetComponent<Human>().TargetItem.TryGetComponent<Configurator>(out Configurator target)){
                notePiece.GetComponent<Configurator>().Id = target.Id;
            }
            else
                notePiece.GetComponent<NameTag>().Name = transform.parent.parent.GetComponent<Human>().TargetItem.ItemName;

            notePiece.GetComponent<Note>().Text = targetPhoneNumber;
            notePiece.GetComponent<Note>().Print();            
            gameObject.SetActive(false);
        }
        else if(Id == 2){//dialogue
            transform.parent.parent.GetComponent<SpeakerHuman>().DialogueButton();
        }
        else if(Id == 3){//tutorialphone
            string targetPhoneNumber = "55-017";
            notePosition = GameObject.Find("NotePosition");
            GameObject notePiece = Instantiate(Note, notePosition.transform.position, notePosition.transform.rotation);
            if(transform.parent.parent.GetComponent<Human>().TargetItem.TryGetComponent<Configurator>(out Configurator target)){
                notePiece.GetComponent<Configurator>().Id = target.Id;
            }
            else
                notePiece.GetComponent<NameTag>().Name = transform.parent.parent.GetComponent<Human>().TargetItem.ItemName;
            
            TutorialManager.Instance.ActivateItems2();
            notePiece.GetComponent<Note>().Text = targetPhoneNumber;
            notePiece.GetComponent<Note>().Print();            
            // Leave is called directly here, so unlike the phone action no on-table check marks a
            // wrong item.
            transform.parent.parent.GetComponent<Human>().Leave();
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Numbers take the form 5d-ddd: a 5, one digit, a dash at loop index 1, then three digits,
    /// such as 53-271. A candidate is redrawn while HumanPhoneNumbers already holds it.
    /// </summary>
    private string CreateNumber(){
        string targetPhoneNumber = "-";
            while(GameManager.Instance.HumanPhoneNumbers.Contains(targetPhoneNumber)){
                targetPhoneNumber = "5";
                for(int i = 0; i < 5; i++){
                    if( i == 1){
                     targetPhoneNumber += "-";   
                    }
                    else{
                        targetPhoneNumber += Random.Range(0, 10);   
                    }
                }
            }
            // Kept under this customer's Id, the index of every per-customer list.
            GameManager.Instance.HumanPhoneNumbers[transform.parent.parent.GetComponent<Human>().Id] = targetPhoneNumber;
        return targetPhoneNumber;
    }
}
