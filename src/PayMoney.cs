/*
 * A clickable money pickup. ShowMoney sets the amount and label. A click makes the pickup a
 * trigger and flies it toward the Banknote instance. AddMoney then credits the amount, logs
 * earnings, prints a green popup and destroys the pickup.
 */
using TMPro;
using UnityEngine;

public class PayMoney : MonoBehaviour
{
    public TextMeshPro Text;
    public int Amount;
    public float Speed;
    bool move;

    public void ShowMoney(int amount)
    {
        Amount = amount;
        Text.text = "+" + Amount.ToString();
    }
    
    void Update()
    {
        if(move)
        {
            // Flying stops within 0.2 units of the banknote. AddMoney destroys this object, so the
            // credit happens only once.
            if(Vector2.Distance(transform.position, Banknote.Instance.transform.position) > 0.2f)
            {
                transform.position = Vector3.MoveTowards(transform.position, Banknote.Instance.transform.position, Speed * Time.deltaTime);
            }else{
                AddMoney();
            }
        }
    }

    void OnMouseDown()
    {
        move = true;
        GetComponent<Collider2D>().isTrigger = true;
    }

    public void AddMoney()
    {
        // Collecting money advances tutorial step 10.
        if(GameManager.Instance.Tutorial && TutorialManager.Instance.Step == 10) 
        {
            TutorialManager.Instance.PayMoneyGetted = true;
            TutorialManager.Instance.StepControl();
        }
        GameManager.Instance.Money += Amount; 
        StatisticManager.Instance.MoneyEarned += Amount;
        Vector3 curPos = new Vector3(transform.position.x,transform.position.y,-7);
        PrintManager.Instance.Print("$" + Amount.ToString("N0"),2,curPos,Color.green,2,20,true);
        Destroy(this.gameObject);
    }

}
