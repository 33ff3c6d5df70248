/*
 * Runs a speaker who, outside the tutorial, shows the first entry of Dialogues on arrival. Each
 * DialogueButton call shows the next entry. After the last entry it hides the text box and plays
 * the leaving animation. Leaved then restarts the game timer and hides the speaker.
 */
using UnityEngine;

public class SpeakerHuman: MonoBehaviour
{
    public Configurator TextBox;
    public int[] Dialogues;
    
    private int order = 0;

    public void Arrived(){
        if(GameManager.Instance.Tutorial) return;
        TextBox.Configurate(Dialogues[0]);
    }
    public void Leaved(){
        if(!GameManager.Instance.Tutorial) GameManager.Instance.SetTimerActive();
        // Once he has said his lines, GameManager lets the black marketeer, troublemaker and
        // homeless man come.
        PlayerPrefs.SetInt("Speaker", 1);
        gameObject.SetActive(false);
    }

    public void DialogueButton(){
        if(order < Dialogues.Length - 1){
            order++;
            TextBox.Configurate(Dialogues[order]); 
        }
        else{
            TextBox.transform.parent.gameObject.SetActive(false);
            GetComponent<Animator>().Play("Leaving");
        }
    }
}
