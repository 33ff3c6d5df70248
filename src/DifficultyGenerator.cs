/*
 * Groups the tunable numbers for one difficulty level in a ScriptableObject asset edited in the
 * Inspector. It holds mode flags, spawn chances for customer types, game-loop timings and money,
 * and the satisfaction and score values tied to no, false or true items. NaughtyAttributes Foldout
 * sorts the fields into collapsible Inspector sections. The asset holds data only and has no
 * methods.
 */
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(fileName = "New Difficulty Generator", menuName = "Generators/Difficulty Generator")]
public class DifficultyGenerator : ScriptableObject
{
    public int id;
    public bool BasicMode;
    public bool TrashPunishment;
    /// <summary>
    /// Range(0, 100) limits only the Inspector slider, so these values read as percentages there. A
    /// value set from code or from a serialized file is not clamped.
    /// </summary>
    [Range(0, 100)][Foldout("Possibilities")] public float SpecialHumanPossibility; //special customer
    [Range(0, 100)][Foldout("Possibilities")] public float ThiefPossibility; //pickpocket
    [Range(0, 100)][Foldout("Possibilities")] public float BlackMarketeerPossibility;
    [Range(0, 100)][Foldout("Possibilities")] public float TroublePossibility; //troublemaker
    [Range(0, 100)][Foldout("Possibilities")] public float HomelessPossibility;
    [Foldout("Game Loop")] public float NewDayTime;
    [Foldout("Game Loop")] public float NewDayAddingMoney;
    [Foldout("Game Loop")] public float MaxNonExistentItemAskCount;
    [Foldout("Game Loop")] public float NewItemTime;
    [Foldout("Game Loop")] public float ItemTimeDecrease;
    [Foldout("Game Loop")] public float MaxItemTimeDecrease;
    [Foldout("Game Loop")] public float HumanWaitTimeDecrease;
    [Foldout("Game Loop")] public float MaxHumanWaitTimeDecrease;
    /// <summary>
    /// Unlike the other loop settings this is an array, so its length is set separately on each
    /// asset in the Inspector.
    /// </summary>
    [Foldout("Game Loop")] public float[] NewHumanTimes;
    /// <summary>
    /// Space(10) adds a gap in the Inspector. TableItemSelectChance is an int, unlike the float
    /// chances above.
    /// </summary>
    [Space(10)]
    [Range(0, 100)][Foldout("Human Possibilities")] public int TableItemSelectChance;
    [Foldout("Human")] public float TrueItemMoney;
    [Foldout("Human")] public float StandbyTime;
    [Foldout("Human")] public float NoItemSatisfaction;
    [Foldout("Human")] public float FalseItemSatisfaction;
    [Foldout("Human")] public float TrueItemSatisfaction;
    [Foldout("Human")] public float SecurityNoItemScore;
    [Foldout("Human")] public float SecurityFalseItemScore;
    [Foldout("Human")] public float SecurityTrueItemScore;
    [Foldout("Human")] public float BlackMarketeerNoItemScore;
    [Foldout("Human")] public float BlackMarketeerFalseItemScore;
    [Foldout("Human")] public float BlackMarketeerTrueItemScore;

}
