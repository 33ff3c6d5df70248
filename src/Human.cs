/*
 * Runs a shop customer of one of three types. UploadData first builds a new customer from random
 * picks, and for normal customers it stores each pick in GameManager lists at index Id.
 * DownloadData rebuilds a returning customer from those stored picks; both call StartSettings
 * first. Arrived shows the request bubble and starts the wait timer. GetItem, PepperSpray or
 * SearchTargetItem set itemStat and call Leave, which scores the visit from itemStat and plays the
 * leaving animation. Leaved then hides the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NaughtyAttributes;
using Cinemachine;

public class Human : ItemCollecter
{   
    /// <summary>
    /// Selects which UploadData branch builds the customer and what Leave scores: satisfaction for
    /// Normal, SecurityScore or BlackMarketScore for the others.
    /// </summary>
    public enum CharacterType{
        Normal,
        SecurityGuard,
        BlackMarketeer
    }
    public enum GenderType{
        Male,
        Female
    }
    [Foldout("Human")]    
    public CharacterType CharType;
    [Foldout("Human")]    
    public GenderType Gender;
    [Foldout("Human")]
    public int Id;

    /// <summary>
    /// Counter slot, used as the index into IsHumans and TargetItems.
    /// </summary>
    [Foldout("Human")]
    public int Order;
    [Foldout("Human")]
    public string Message;
    [Foldout("Human")]
    public float TrueItemMoney;
    [Foldout("Human")]
    public float StandbyTime;
    [Foldout("Human")]
    public float NoItemSatisfaction, FalseItemSatisfaction, TrueItemSatisfaction;
    
    [Foldout("Human")]
    public float SecurityNoItemScore, SecurityFalseItemScore, SecurityTrueItemScore;
    [Foldout("Human")]
    public float BlackMarketeerNoItemScore, BlackMarketeerFalseItemScore, BlackMarketeerTrueItemScore;

    /// <summary>
    /// Percent chance, on a 0 to 99 roll, that a Normal customer asks for an item already on the
    /// table.
    /// </summary>
    [Foldout("Human")]
    public int TableItemSelectChance;

    /// <summary>
    /// The item this customer wants; Arrived shows its name, and GetItem and SearchTargetItem
    /// compare against it.
    /// </summary>
    [Foldout("Human")]
    public Item TargetItem;

    [Foldout("Objects")]
    public GameObject Canvas;
    [Foldout("Objects")]
    public GameObject MessageBox, BoxButton;
    
    [Foldout("Objects")]
    public GameObject HappyEmo, AngryEmo;
    
    [Foldout("Objects")]
    public TextMeshPro MessageText; 
    [Foldout("Objects")]
    public Image Slider;
    
    [Foldout("Colors")]
    public Color SecurityBubbleColor, BlackMarketerBubbleColor;


    /// <summary>
    /// Remaining fraction of the wait, from 1 down to 0. GetItem scales the HumanMoneyAddition
    /// bonus by it, so quicker service pays more.
    /// </summary>
    private float sliderValue = 1f;
    /// <summary>
    /// Outcome read by Leave: "t" means the right item, "f" a wrong item or a refusal, and any
    /// other value counts as unserved.
    /// </summary>
    private string itemStat;
    
    
    private Animator animator;

    private AudioSource audioSource;

    private SpriteRenderer spriteRenderer;

    void Start(){
        // Outside the tutorial, StartSettings fetches these components instead; UploadData and
        // DownloadData call it before arrival.
        if(!GameManager.Instance.Tutorial) return;
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        
        Canvas.GetComponent<Canvas>().worldCamera = Camera.main;
    }
    /// <summary>
    /// Copies every balance value from the selected difficulty, so the inspector values for them
    /// are overwritten on each visit. Mode 1 sets Id to the current HumanSpriteIndex count, which
    /// is the position the following Add calls fill; with two customers stored, Id is 2. Mode 0
    /// keeps the existing Id.
    /// </summary>
    private void StartSettings(int mode){ //mode 0 is uploadindirme, mode 1 is sifirdan atama
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        
        Canvas.GetComponent<Canvas>().worldCamera = Camera.main;
        
        TrueItemMoney = GameManager.Instance.SelectedDifficultyGenerator.TrueItemMoney;
        StandbyTime = GameManager.Instance.SelectedDifficultyGenerator.StandbyTime;
        NoItemSatisfaction = GameManager.Instance.SelectedDifficultyGenerator.NoItemSatisfaction;
        FalseItemSatisfaction = GameManager.Instance.SelectedDifficultyGenerator.FalseItemSatisfaction;
        TrueItemSatisfaction = GameManager.Instance.SelectedDifficultyGenerator.TrueItemSatisfaction;
        TableItemSelectChance = GameManager.Instance.SelectedDifficultyGenerator.TableItemSelectChance;

        SecurityNoItemScore = GameManager.Instance.SelectedDifficultyGenerator.SecurityNoItemScore;
        SecurityFalseItemScore = GameManager.Instance.SelectedDifficultyGenerator.SecurityFalseItemScore;
        SecurityTrueItemScore = GameManager.Instance.SelectedDifficultyGenerator.SecurityTrueItemScore;

        BlackMarketeerNoItemScore = GameManager.Instance.SelectedDifficultyGenerator.BlackMarketeerNoItemScore;
        BlackMarketeerFalseItemScore = GameManager.Instance.SelectedDifficultyGenerator.BlackMarketeerFalseItemScore;
        BlackMarketeerTrueItemScore = GameManager.Instance.SelectedDifficultyGenerator.BlackMarketeerTrueItemScore;

        if(CharType != CharacterType.Normal) BoxButton.SetActive(false);
        if(mode == 1) Id = GameManager.Instance.HumanSpriteIndex.Count;
        
    }
    public void UploadData(){//right before arrived on shop
        StartSettings(1);
        if(CharType == CharacterType.Normal){
            
            // Each Add below appends at index Id, and DownloadData later reads these entries back
            // by that index.
            GameManager.Instance.HumanOrders.Add(Order);
            
            GameManager.Instance.HumanMessageIndex.Add(Random.Range(0, GameManager.Instance.HumanGenerator.Messages.Length));
            GetComponent<Configurator>().Id = GameManager.Instance.HumanGenerator.Messages[GameManager.Instance.HumanMessageIndex[Id]];
            
            // The upper bound leaves out the last three sprites; the last two are used for the
            // security guard and black marketeer branches below.
            GameManager.Instance.HumanSpriteIndex.Add(Random.Range(0, GameManager.Instance.HumanGenerator.Sprites.Length -3));
            spriteRenderer.sprite = GameManager.Instance.HumanGenerator.Sprites[GameManager.Instance.HumanSpriteIndex[Id]];
            
            if(GameManager.Instance.HumanSpriteIndex[Id] <= 17){//17 is the last skin of a female skins 
                Gender = GenderType.Female;
                GameManager.Instance.HumanSoundIndex.Add(Random.Range(0, GameManager.Instance.HumanGenerator.FemaleSound.Length));
                audioSource.clip = GameManager.Instance.HumanGenerator.FemaleSound[GameManager.Instance.HumanSoundIndex[Id]];
            }  
            else{
                GameManager.Instance.HumanSoundIndex.Add(Random.Range(0, GameManager.Instance.HumanGenerator.MaleSounds.Length));
                audioSource.clip = GameManager.Instance.HumanGenerator.MaleSounds[GameManager.Instance.HumanSoundIndex[Id]];
            }  
            // Random.Range(0, 100) yields 0 to 99, so a chance of 30 succeeds on 30 of 100 values.
            // Once enough requests were for items not on the table, a table item is forced.
            if(GameManager.Instance.NonExistentItemAskCount >= GameManager.Instance.SelectedDifficultyGenerator.MaxNonExistentItemAskCount || Random.Range(0, 100) < TableItemSelectChance){
                if(GameManager.Instance.ItemsOnTable.Count > 0){
                
                    // Picks a random table item. The loop re-rolls it whenever it equals an entry
                    // of TargetItems, which makes a repeat of another counter's request less
                    // likely.
                    int neededItemId = GameManager.Instance.ItemsOnTable[Random.Range(0, GameManager.Instance.ItemsOnTable.Count)].ItemId;
                    foreach(int talep in GameManager.Instance.TargetItems){
                        if(neededItemId == talep){
                            neededItemId = GameManager.Instance.ItemsOnTable[Random.Range(0, GameManager.Instance.ItemsOnTable.Count)].ItemId;
                        }
                    }
                    // Records this request in the counter's slot; Leave resets it to -1.
                    GameManager.Instance.TargetItems[Order] = neededItemId;
                
                    // Finds the catalogue entry with that ItemId and stores its index so
                    // DownloadData can rebuild TargetItem.
                    for(int i = 0; i < GameManager.Instance.Categorizer.Items.Length; i++){
                        if(neededItemId == GameManager.Instance.Categorizer.Items[i].GetComponent<Item>().ItemId){
                            TargetItem = GameManager.Instance.Categorizer.Items[i].GetComponent<Item>();
                            GameManager.Instance.HumanItemIndex.Add(i);
                        }
                    }
                    // Returning here skips the path below, so NonExistentItemAskCount does not
                    // grow for a table request.
                    return;
                }   
            }        
            // Reached when the table roll fails or the table is empty. The random catalogue pick
            // may or may not be on the table, and the growing count forces table requests once it
            // reaches MaxNonExistentItemAskCount.
            GameManager.Instance.NonExistentItemAskCount++;
            GameManager.Instance.HumanItemIndex.Add(Random.Range(0, GameManager.Instance.Categorizer.Items.Length));
            TargetItem = GameManager.Instance.Categorizer.Items[GameManager.Instance.HumanItemIndex[Id]].GetComponent<Item>();
            return;
         
        }
        else if(CharType == CharacterType.SecurityGuard){
            // Special customers take a random message and add nothing to the per-customer lists.
            GetComponent<Configurator>().Id = GameManager.Instance.HumanGenerator.Messages[Random.Range(0, GameManager.Instance.HumanGenerator.Messages.Length)];
            MessageText.color = Color.white;
            MessageBox.GetComponent<SpriteRenderer>().color = SecurityBubbleColor;
            
            spriteRenderer.sprite = GameManager.Instance.HumanGenerator.Sprites[GameManager.Instance.HumanGenerator.Sprites.Length -2];
            audioSource.clip = GameManager.Instance.HumanGenerator.MaleSounds[Random.Range(0, GameManager.Instance.HumanGenerator.MaleSounds.Length)];
            
            // TargetItem becomes the table item whose id is in the security category. With several
            // matches the last one wins; with none, TargetItem keeps its earlier value.
            foreach(GameObject item in GameManager.Instance.SecurityItemCategorizer.Items){
                foreach(Item item2 in GameManager.Instance.ItemsOnTable){
                    if(item.GetComponent<Item>().ItemId == item2.ItemId){//if same object exists on the table
                        TargetItem = item2;
                    }
                }
            }
        }
        else{
            GetComponent<Configurator>().Id = GameManager.Instance.HumanGenerator.Messages[Random.Range(0, GameManager.Instance.HumanGenerator.Messages.Length)];
            MessageText.color = Color.white;
            MessageBox.GetComponent<SpriteRenderer>().color = BlackMarketerBubbleColor;
            
            spriteRenderer.sprite = GameManager.Instance.HumanGenerator.Sprites[GameManager.Instance.HumanGenerator.Sprites.Length -1];
            audioSource.clip = GameManager.Instance.HumanGenerator.MaleSounds[Random.Range(0, GameManager.Instance.HumanGenerator.MaleSounds.Length)];
            
            // Same matching as the guard branch, but against the black-market category.
            foreach(GameObject item in GameManager.Instance.BlackMarketItemCategorizer.Items){
                foreach(Item item2 in GameManager.Instance.ItemsOnTable){
                    if(item.GetComponent<Item>().ItemId == item2.ItemId){//if same object exists on the table
                        TargetItem = item2;
                    }
                }
            }
        }
    }
    public void DownloadData(){// do datas right before arrive on shop
        StartSettings(0);
        // A called-back customer starts his new visit unserved, not with the "f" of his last one.
        itemStat = "";

        // Every lookup below uses the Id kept from the earlier UploadData, because mode 0 does not
        // reassign it.
        Order = GameManager.Instance.HumanOrders[Id];

        GetComponent<Configurator>().Id = GameManager.Instance.HumanGenerator.Messages[GameManager.Instance.HumanMessageIndex[Id]];
        spriteRenderer.sprite = GameManager.Instance.HumanGenerator.Sprites[GameManager.Instance.HumanSpriteIndex[Id]];
        TargetItem = GameManager.Instance.Categorizer.Items[GameManager.Instance.HumanItemIndex[Id]].GetComponent<Item>();
        if(GameManager.Instance.HumanSpriteIndex[Id] <= 17){//17 is the last skin of a female skins 
            Gender = GenderType.Female;
            audioSource.clip = GameManager.Instance.HumanGenerator.FemaleSound[GameManager.Instance.HumanSoundIndex[Id]];
        }  
        else
            audioSource.clip = GameManager.Instance.HumanGenerator.MaleSounds[GameManager.Instance.HumanSoundIndex[Id]];
    }
    public void Arrived(){
        if(!GameManager.Instance.Tutorial)
        {
            GameManager.Instance.IsHumans[Order] = true;
            // Unserved, the customer leaves after StandbyTime, as the other visitors do.
            StartCoroutine(SetSlider(StandbyTime));
            Invoke("Leave", StandbyTime);
            // Achievement 22 is granted when all three counters are occupied at once.
            if(GameManager.Instance.IsHumans.Length == 3 && GameManager.Instance.IsHumans[0] && GameManager.Instance.IsHumans[1] && GameManager.Instance.IsHumans[2])
            {
                AchievementControl(22);
            }
        }
        // Basic mode only hides the bar; outside the tutorial the timed Leave above still runs.
        if(GameManager.Instance.SelectedDifficultyGenerator.BasicMode)
            Slider.transform.parent.gameObject.SetActive(false);
         
        MessageBox.SetActive(true);
        
        GetComponent<Configurator>().Configurate(0);
        string[] splittedMsg = Message.Split('#');
        string modifiedWord;
        // Items with a Configurator show the name it gives for its Id; other items use ItemName.
        if(TargetItem.TryGetComponent<Configurator>(out Configurator configurator))
            modifiedWord = configurator.GiveItemName(configurator.Id);
        else
            modifiedWord = TargetItem.ItemName;
        
        MessageText.text = splittedMsg[0] + "\n" + modifiedWord + splittedMsg[1];
        MessageText.gameObject.SetActive(true);
        
       
        
        audioSource.Play();
    }
    public void Leaved(){
        if(CharType == CharacterType.SecurityGuard || CharType == CharacterType.BlackMarketeer)
            GameManager.Instance.IsSpecialHuman = false;
        if(GameManager.Instance.Tutorial){
            // In the tutorial, a customer leaving at step 6 or 9 sets HumanItem and advances the
            // step.
            if(TutorialManager.Instance.Step == 6 || TutorialManager.Instance.Step == 9){
                TutorialManager.Instance.HumanItem = true;
                TutorialManager.Instance.StepControl();
            }

        }
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Reached from the StandbyTime timer, GetItem, PepperSpray, SearchTargetItem and the tutorial
    /// phone button. Cancelling the timer first keeps a visit from being scored twice.
    /// </summary>
    public void Leave(){
        CancelInvoke("Leave");
        // Normal customers change shop satisfaction; the other types add to their statistic score
        // and re-check achievements.
        if(CharType == CharacterType.Normal){
            if(itemStat == "t")
                GameManager.Instance.AddSatisfaction(TrueItemSatisfaction);
            else if(itemStat == "f")
                GameManager.Instance.AddSatisfaction(FalseItemSatisfaction);
            else
                GameManager.Instance.AddSatisfaction(NoItemSatisfaction);
        }
        else if(CharType == CharacterType.SecurityGuard){
            if(itemStat == "t")
                StatisticManager.Instance.SecurityScore += SecurityTrueItemScore;
            else if(itemStat == "f")
                StatisticManager.Instance.SecurityScore += SecurityFalseItemScore;
            else
                StatisticManager.Instance.SecurityScore += SecurityNoItemScore;
            
            StatisticManager.Instance.AchievementControl();
        }
        else{
            if(itemStat == "t")
                StatisticManager.Instance.BlackMarketScore += BlackMarketeerTrueItemScore;
            else if(itemStat == "f")
                StatisticManager.Instance.BlackMarketScore += BlackMarketeerFalseItemScore;
            else
                StatisticManager.Instance.BlackMarketScore += BlackMarketeerNoItemScore;

            StatisticManager.Instance.AchievementControl();
        }
        
        if(!GameManager.Instance.Tutorial) GameManager.Instance.IsHumans[Order] = false;
        // Frees this counter's request slot, so UploadData's repeat check ignores it.
        GameManager.Instance.TargetItems[Order] = -1;
        MessageBox.SetActive(false);
        MessageText.text = "";
        animator.Play("Leaving");
    }
    public override void GetItem(Item item){
        // Items are matched by ItemId, not by object, so any copy of the wanted item counts.
        if(item.ItemId == TargetItem.ItemId){//if the same object as its purpose is given  
            float gift; 

            // Random.Range(1,101) yields 1 to 100, so a TipPossibility of 25 tips on 25 of 100
            // rolls. The tip adds half the value: ItemValue 200 with multiplier 1 gives 3 instead
            // of 2.
            if(Random.Range(1,101) <= GameManager.Instance.TipPossibility)
                gift = (item.ItemValue + (item.ItemValue / 2))  / 100 * GameManager.Instance.MoneyMultiplier;
            else
                gift = (item.ItemValue) / 100 * GameManager.Instance.MoneyMultiplier;
            
            // A right item that is not clean earns nothing. With gift at 0 the bonus and the
            // TrueItem count are skipped, but the customer still counts as served with "t".
            if(item.TryGetComponent<CleaningMinigameTrigger>(out CleaningMinigameTrigger clean)){
                if(!clean.IsClean){
                    gift = 0;
                }
            }
            
            if(gift > 0){
                // The bonus is HumanMoneyAddition times the remaining fill: 10 with half the wait
                // left adds 5, so 3 becomes 8 before the int cast truncates.
                gift += GameManager.Instance.HumanMoneyAddition  * sliderValue;
                StatisticManager.Instance.TrueItem++;
                GameManager.Instance.CreateMoney((int)gift);   
            }
            
            GameObject emo = Instantiate(HappyEmo, new Vector3(transform.position.x, transform.position.y - 3, -3), Quaternion.identity);
            if(Gender == GenderType.Male)
                emo.GetComponent<Emoji>().PlaySfx(0, 1.6f);
            else
                emo.GetComponent<Emoji>().PlaySfx(1, 1.6f);
            
            CancelInvoke("Leave");
            // Must be set before Leave, which reads it to score the visit.
            itemStat = "t";
            Leave();

            Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
            StartCoroutine(item.Delete(pos));
            
            
            // Guards and black marketeers show a green +1 for their score point.
            if(CharType != CharacterType.Normal) {
                pos.z = -3;
                PrintManager.Instance.Print("+1", 2, pos, Color.green, 2, 20, true);
            }
        }
        else{//if the wrong item is given
            
            // A wrong item costs its full value: it is subtracted from Money and MoneyEarned and
            // added to FalseItemMoney.
            StatisticManager.Instance.FalseItem++;
            StatisticManager.Instance.MoneyEarned -= (int)item.ItemValue;
            StatisticManager.Instance.FalseItemMoney += (int)item.ItemValue;
            GameManager.Instance.Money -= item.ItemValue;
            
            Vector3 pos = new Vector3(transform.position.x, transform.position.y - 7, -7);
           
            PrintManager.Instance.Print("-$" + item.ItemValue.ToString(), 2, pos, Color.red, 2, 20, true);            
            
            GameObject emo = Instantiate(AngryEmo, new Vector3(transform.position.x, transform.position.y - 3, -3), Quaternion.identity);
            if(Gender == GenderType.Male)
                emo.GetComponent<Emoji>().PlaySfx(0, 2);
            else
                emo.GetComponent<Emoji>().PlaySfx(1, 2);
            
            CancelInvoke("Leave");
            itemStat = "f";
            Leave();

            // In the tutorial the wrong item is kept rather than deleted.
            if(!GameManager.Instance.Tutorial)
            {
                Vector3 p = new Vector3(transform.position.x, transform.position.y, 0);
                StartCoroutine(item.Delete(p));
            }
            
            
        }

    }
    /// <summary>
    /// Pepper spray scores the visit as a wrong item, with no money change.
    /// </summary>
    public void PepperSpray(){
        GameObject emo = Instantiate(AngryEmo, new Vector3(transform.position.x, transform.position.y - 3, -3), Quaternion.identity);
        if(Gender == GenderType.Male)
            emo.GetComponent<Emoji>().PlaySfx(0, 2);
        else
            emo.GetComponent<Emoji>().PlaySfx(1, 2);
        itemStat = "f";
        CancelInvoke("Leave");
        Leave();
    }
    /// <summary>
    /// Fill falls linearly from 1 to 0: a 10 second wait shows 0.75 after 2.5 seconds. With a wait
    /// of 0 the loop is skipped and only the final line runs.
    /// </summary>
    public IEnumerator SetSlider(float totalWaitTime){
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
    public void SearchTargetItem(){ //check if the target item is on table
        foreach(Item item in GameManager.Instance.ItemsOnTable){
            if(item.ItemId == TargetItem.ItemId){
                // A customer sent away while the wanted item was on the table counts as given a
                // wrong item. If the item is absent, itemStat is left as it was.
                itemStat = "f";
                break;
            }
        } 
        Leave();
    }
    /// <summary>
    /// Achievement calls sit in an empty catch, so an exception from the achievement manager does
    /// not stop the customer logic.
    /// </summary>
    void AchievementControl(int id){
        try{
            if(id == 22){
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_22");
            }
        }
        catch{}
    }
}
