/*
 * A map location button whose first child scales up while hovered and whose second child shows
 * only while hovered. Start marks Id 1 as used. After 0.2 s it locks Id 3 or 4 unless a score, an
 * unlock preference or difficulty 3 allows access, and it swaps the first child's lock graphics to
 * match. Clicking a free button sets visit and shop-mode preferences and loads scene 2, opens the
 * confirm panel, or pays debt. Clicking a locked or used button only prints an error.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapButton : MonoBehaviour
{
    /// <summary>
    /// Used blocks clicks with message 34; Lock blocks them with the UnlockMsg message.
    /// </summary>
    public bool Used, Lock;
    public int Id, UnlockMsg;
    public AudioClip ErrorSound;
    public GameObject Indicator;
    Transform chld;
    Vector3 startVec;
    Coroutine bubbleOn, bubbleOf;
    void Start()
    {
        if(Id == 1)
        {
            Used = true;
        }
        transform.GetChild(1).gameObject.SetActive(false);
        chld = transform.GetChild(0);
        startVec = chld.localScale;
        // loadedData is read 0.2 s after Start rather than at once.
        Invoke("Unlocks",0.2f);
    }

    void Unlocks()
    {
        if(Id == 3)
        {
            // Difficulty defaults to 2 when unset, and difficulty 3 unlocks both buttons. Child 0
            // of chld is the open graphic and child 1 the locked one.
            if(MapManager.Instance.loadedData.SecurityScore >= 3 || PlayerPrefs.GetInt("SecurityUnlock",0) == 1 || PlayerPrefs.GetInt("Difficulty",2) == 3)
            {
                chld.GetChild(0).gameObject.SetActive(true);
            }else{
                Lock = true;
                chld.GetChild(1).gameObject.SetActive(true);
            }
        }
        if(Id == 4)
        {
            if(MapManager.Instance.loadedData.BlackMarketScore >= 3 ||  PlayerPrefs.GetInt("BlackMarketUnlock",0) == 1 || PlayerPrefs.GetInt("Difficulty",2) == 3)
            {
                chld.GetChild(0).gameObject.SetActive(true);
            }else{
                Lock = true;
                chld.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
    void OnMouseDown()
    {
        MapManager map = MapManager.Instance;
        // Clicks are ignored while a map panel is open or the game is paused.
        if(map.PanelOpen || Time.timeScale == 0)return;
        if(Lock)
        {
            // The error text is printed 5 units to the left of the button.
            PrintManager.Instance.PrintConfig(UnlockMsg, 1, new Vector3(transform.position.x - 5, transform.position.y, -7), Color.red, 2, 9, ErrorSound);
            return;
        }else if(Used)
        {
            PrintManager.Instance.PrintConfig(34, 1, new Vector3(transform.position.x, transform.position.y, -7), Color.red, 2, 15, ErrorSound);
            return;
        }

        if(Id == 2)
        {
            PlayerPrefs.SetInt("AvmVisited", 1);
            // Ids 2, 3 and 4 all load scene 2. They differ only in the visited flag and the
            // ShopMode value of 0, 1 or 2 stored first.
            PlayerPrefs.SetInt("ShopMode", 0);
            StartCoroutine(MapManager.Instance.ChangeScene(2));
        }else if(Id == 3)
        {
            PlayerPrefs.SetInt("SecurityVisited", 1);
            PlayerPrefs.SetInt("ShopMode", 1);
            StartCoroutine(MapManager.Instance.ChangeScene(2)); 
        }else if(Id == 4) 
        {
            PlayerPrefs.SetInt("BlackMarketVisited", 1);
            PlayerPrefs.SetInt("ShopMode", 2);
            StartCoroutine(MapManager.Instance.ChangeScene(2)); 
        }else if(Id == 5) 
        {
            transform.GetChild(1).gameObject.SetActive(false);
            map.OpenSurePanel();
        }else if(Id == 6)
        {
            map.PayDebt();
        }
    }

    void OnMouseEnter()
    {
        if(MapManager.Instance.PanelOpen)return;
        transform.GetChild(1).gameObject.SetActive(true);
        // Both scale coroutines are stopped first so that only one changes chld at a time.
        if(bubbleOn != null)StopCoroutine(bubbleOn);
        if(bubbleOf != null)StopCoroutine(bubbleOf);
        bubbleOn = StartCoroutine(BubbleOn());
        if(Lock)
        {
           // While hovered, a locked button shows chld's third child instead of either lock state.
           // OnMouseExit restores the locked graphic.
           chld.GetChild(0).gameObject.SetActive(false);
           chld.GetChild(1).gameObject.SetActive(false);
           chld.GetChild(2).gameObject.SetActive(true);
           return;
        } 
        if(Id == 5)
        {
            Indicator.SetActive(true);
            // N0 groups thousands with no decimals; for example, 12500 becomes $12,500 in an
            // English culture.
            Indicator.GetComponent<TextMeshPro>().text = "$" + MapManager.Instance.TotalHouseMoney.ToString("N0");
        }
        if(Id == 6)
        {
            Indicator.SetActive(true);
            // The fill is the share of DebtMoney already held, and Image.fillAmount is clamped to
            // 0..1.
            Indicator.transform.GetChild(1).GetComponent<Image>().fillAmount = MapManager.Instance.loadedData.Money/MapManager.Instance.DebtMoney;
            Indicator.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = MapManager.Instance.loadedData.Money.ToString("N0") + "/" + MapManager.Instance.DebtMoney.ToString("N0");
        }
        // Id 10 swaps its two graphics while hovered, and OnMouseExit swaps them back.
        if(Id == 10)
        {
            chld.GetChild(0).gameObject.SetActive(true);
            chld.GetChild(1).gameObject.SetActive(false);
        }
    }
    public void OnMouseExit()
    {
        if(MapManager.Instance.PanelOpen)return;
        transform.GetChild(1).gameObject.SetActive(false);
        if(bubbleOn != null)StopCoroutine(bubbleOn);
        if(bubbleOf != null)StopCoroutine(bubbleOf);
        bubbleOf = StartCoroutine(BubbleOf());
        if(Lock)
        {
           chld.GetChild(0).gameObject.SetActive(false);
           chld.GetChild(1).gameObject.SetActive(true);
           chld.GetChild(2).gameObject.SetActive(false);
           return;
        } 
        if(Id == 10)
        {
            chld.GetChild(0).gameObject.SetActive(false);
            chld.GetChild(1).gameObject.SetActive(true);
        }
        // Indicator may be unassigned for buttons that have none.
        if(Indicator != null)
        {
            Indicator.SetActive(false);
        }
    }

    IEnumerator BubbleOn()
    {
        chld.localScale = startVec;
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.01f);
            // Each step adds 1/30 of the current scale, so ten steps reach (31/30)^10 ≈ 1.39 times
            // startVec.
            chld.localScale += new Vector3(chld.localScale.x/30, chld.localScale.y/30, 0);
        }
    }

    IEnumerator BubbleOf()
    {
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.01f);
            chld.localScale -= new Vector3(chld.localScale.x/30, chld.localScale.y/30, 0);
        }
        // Ten shrink steps only reach (29/30)^10 ≈ 0.71 of the current size, so the scale is reset
        // to startVec exactly.
        chld.localScale = startVec;
    }
}
