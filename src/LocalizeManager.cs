/*
 * Holds the game's config and text libraries, assigned in the Inspector, and exposes them through
 * a static Instance.
 */
using UnityEngine;

public class LocalizeManager : MonoBehaviour
{
	public static LocalizeManager Instance;

	public ItemConfigList ItemConfigList;
	public ToolConfigList ToolConfigList;
	public TranslateConfigList TranslateConfigList;
	public TutorialConfigList TutorialConfigList;
	public DialogueConfigList DialogueConfigList;
	public NoteConfigList NoteConfigList;
	public DifficultyConfigTexts DifficultyConfigTexts;
	public UITextsConfig UITextsConfig;
	public AllPayments allPayments;
	public ItemLibrary allItems;
	public ShopTexts shopItems;
	public TutorialTextLibrary tutorialTexts;
	public CoffeeBonusesLibrary coffeeBonuses;
	public ChallengeLibrary challenges;
	public SpecialOrdersLibrary specialOrders;

	private void Awake()
	{
		// Each Awake overwrites Instance, so the last copy to wake wins. Readers should run after
		// Awake, for example in Start.
		Instance = this;
	}
}
