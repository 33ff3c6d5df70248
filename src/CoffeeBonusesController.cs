/*
 * Holds per-effect description rows for coffee bonuses in a ScriptableObject that can be refilled
 * from a spreadsheet, and runs one shared bonus holder for the scene. The holder picks a random
 * bonus on each purchase, sets its flag in an array that other code reads by index, and shows its
 * sprite and text. It clears every flag when the day ends. CoffeeMachine only calls GetRandomBonus
 * while hasBonus is false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CoffeeBonusConfigs
{
    /// <summary>
    /// Matched against DrinkOnDeskMovement.drinkId, which is set from currentBonus, so ids line up
    /// with indexes into bonusControls and the sprite arrays.
    /// </summary>
    public int EffectId;
    public string DescEn;
    public string DescTr;
    public string DescSc;
    public string DescTc;
    public string DescJ;
    public string DescK;
    public string DescG;
    public string DescS;
    public string DescF;
    public string DescP;
    public string DescR;
    public string DescPl;
    public string DescIt;
}

[CreateAssetMenu(fileName = "CoffeeEffect", menuName = "Scriptables/CoffeeEffect")]
public class CoffeeBonusesLibrary : ScriptableObject
{
    [SerializeField] public string SheetId;
    [SerializeField] public string ItemsGridId;
    [SerializeField] public List<CoffeeBonusConfigs> bonuses;

    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<CoffeeBonusConfigs>(SheetId, ItemsGridId, list =>
        {
            // The callback replaces the whole list instead of merging the fetched rows into it.
            bonuses = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }

    [ContextMenu("OpenSheet")]
    void Open()
    {
        ReadGoogleSheets.OpenUrl(SheetId, ItemsGridId);
    }
}

public class CoffeeBonuses : MonoBehaviour
{
    static CoffeeBonuses _instance;
    public CoffeeBonusesLibrary bonuses;
    public DrinkOnDeskController drinkController;
    public GameObject coffeeWarningUI;
    public Configurator bonusText;

    public bool hasBonus;
    public bool[] bonusControls;

    public Image drinkImage;
    public Sprite[] drinkSprites;
    public int currentBonus;

    public static CoffeeBonuses instance { get { return _instance; } }

    /// <summary>
    /// The first instance to wake becomes the shared one, and any later copy destroys its whole
    /// GameObject, not just this component.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
        }
    }

    public void GetRandomBonus()
    {
        hasBonus = true;
        coffeeWarningUI.SetActive(true);
        ChallengeManager.instance.DrinkGot();
        // With int bounds the upper value is excluded, so with 4 flags this yields 0 to 3;
        // drinkSprites must be at least that long.
        currentBonus = Random.Range(0, bonusControls.Length);
        drinkImage.sprite = drinkSprites[currentBonus];
        bonusControls[currentBonus] = true;
        bonusText.Id = currentBonus;
        bonusText.Configurate(0);
    }

    /// <summary>
    /// Hides the desk drink and resets every bonus flag, so the next day starts with none set.
    /// </summary>
    public void dayEnded()
    {
        drinkController.closeDrink();
        hasBonus = false;
        for (int i = 0; i < bonusControls.Length; i++)
        {
            bonusControls[i] = false;
        }
    }
}
