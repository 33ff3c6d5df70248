/*
 * Sets localized text on the GameObject this component sits on. Configurate chooses a table in
 * LocalizeManager.Instance by the Type field and finds the entry keyed by Id. It takes the column
 * for the language index stored under "Language" in Save.instance.PlayerPrefs and writes that
 * string to a TextMeshPro, a TextMeshProUGUI, the first child's text, a Human's Message or a
 * NameTag. Start runs Configurate once with the serialized Id; other code can call Configurate(id)
 * later to switch entries, and a nonzero id stays in Id for later calls. Most branches pass the
 * string through the same replacement chain for full-width punctuation, semicolons and the "/z"
 * and "/n" markers, while the OrderPage branch does no lookup and hands control to the parent's
 * OrderPage.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Each instance drives one text target. Configurate fetches that target with GetComponent on this
/// object, or on its first child or its parent for Button and OrderPage, so the component must sit
/// next to the text it fills.
/// </summary>
public class Configurator : MonoBehaviour
{
    /// <summary>
    /// Unity serializes an enum field as its integer value. Inserting or reordering entries
    /// therefore shifts the Type already set on existing objects, so new entries belong at the end.
    /// Item, Tool and NameTag have no branch in Configurate, so on those types the call changes
    /// nothing. Note writes the configured item name into the note's NameTag.
    /// </summary>
    public enum ConfigType 
    { 
        Item,
        ShopItem,
        Note,
        Tool,
        NameTag,
        HumanMessage,
        /// <summary>
        /// Text, Text3d and Button all read TranslateConfigList by Id and differ only in where the
        /// string lands: a TextMeshProUGUI for Text, a TextMeshPro for Text3d, and the
        /// TextMeshProUGUI on the first child for Button.
        /// </summary>
        Text,
        Text3d,
        Button,
        /// <summary>
        /// TutorialTitle and TutorialDescription index TutorialConfigList by list position instead
        /// of matching an Id field, so for them Id 0 is the first tutorial, not a missing key.
        /// </summary>
        TutorialTitle,
        TutorialDescription,
        ShopTitle,
        Dialogue,
        SpecialNote,
        Difficulty,
        /// <summary>
        /// UIText and UIGameView read the same UITextsConfig entries; UIText writes to a
        /// TextMeshProUGUI and UIGameView to a TextMeshPro.
        /// </summary>
        UIText,
        UIGameView,
        PaymentTexts,
        ShipIncItems,
        ShipIncTools,
        ShopItemDesc,
        OrderPage,
        TutorialText,
        /// <summary>
        /// CoffeBonuses, ChallengeName and ChallengeDesc add one extra step after the usual
        /// cleanup: every colon becomes two line breaks followed by a smaller-size tag.
        /// </summary>
        CoffeBonuses,
        ChallengeName,
        ChallengeDesc,
        /// <summary>
        /// CustomerNote runs a shorter cleanup chain than the other types, with no "/n" to
        /// &lt;br&gt; step.
        /// </summary>
        CustomerNote,
        ShopItemUi
    }

    /// <summary>
    /// Chooses the branch Configurate runs. It is read on every call, so code can change Type and
    /// call Configurate again to retarget the same object. A value with no branch still stores a
    /// nonzero argument in Id.
    /// </summary>
    public ConfigType Type;
    /// <summary>
    /// Key into the table that Type selects. Depending on Type it is compared with Id, ItemId,
    /// PayId, ShopId, TutorialId, EffectId, ChallengeId or SpecialOrderId, or it is used as a list
    /// position for the two tutorial types. Configurate overwrites it with any nonzero argument, so
    /// the argument can never set it to 0.
    /// </summary>
    public int Id;

    /// <summary>
    /// Runs Configurate with no argument. The Id set on the object is used as it stands.
    /// </summary>
    private void Start()
    {
        // Start runs once, before the object's first frame. If the language setting changes
        // afterwards, the text stays in the old language until something calls Configurate again.
        Configurate();
    }

    /// <summary>
    /// Returns the item name from ItemConfigList in the current language, and copies that entry's
    /// Id and Value into the Item component on this GameObject when it has one (a note has none).
    /// When no entry has the given id, the method returns "!" and leaves Item untouched. Unlike
    /// Configurate, this method applies no punctuation or line-break replacement to the name.
    /// </summary>
    public string GiveItemName(int id)
    {
        // The language index is read again on each call rather than kept in a field, so a changed
        // setting takes effect on the next lookup.
        int language = Save.instance.PlayerPrefs.GetInt("Language", 0);

        // Linear search in list order. The first entry whose Id matches wins, so a later entry
        // with the same Id is never reached.
        foreach (var item in LocalizeManager.Instance.ItemConfigList.Items)
        {
            if (item.Id == id)
            { 
                // The Item component is optional. Without it, only the name is returned and
                // nothing on the GameObject changes.
                if (TryGetComponent<Item>(out _))
                {
                    // The id and value are copied whenever an Item is present, even if the caller
                    // only wants the name. A name lookup through this method therefore also
                    // overwrites ItemId and ItemValue.
                    GetComponent<Item>().ItemId = item.Id;
                    GetComponent<Item>().ItemValue = item.Value;
                }

                // Indexes 1 to 11 each select one name column. Index 0 and every other value fall
                // through to NameEn, so a stored 12 or -1 returns the English name.
                if (language == 1)
                {
                    return item.NameG;
                }
                else if (language == 2)
                {
                    return item.NameS;
                }
                else if (language == 3)
                {
                    return item.NameF;
                }
                else if (language == 4)
                {
                    return item.NameSc;
                }
                else if (language == 5)
                {
                    return item.NameTc;
                }
                else if (language == 6)
                {
                    return item.NameJ;
                }
                else if (language == 7)
                {
                    return item.NameK;
                }
                else if (language == 8)
                {
                    return item.NameTr;
                }
                else if (language == 9)
                {
                    return item.NameP;
                }
                else if (language == 10)
                {
                    return item.NameR;
                }
                else if (language == 11)
                {
                    return item.NamePl;
                }

                return item.NameEn;
            }
        }

        // Reached only when no entry has this id, including when the list is empty. Callers get
        // "!" rather than null or an empty string, and that "!" is what a Note then shows.
        return "!";
    }

    /// <summary>
    /// Stores a nonzero id in Id, then, by Type, looks up one localized string and writes it to
    /// this object's text target. The search branches return after the first match. When nothing
    /// matches, the loop simply ends and the target keeps its previous text. Targets are fetched
    /// with GetComponent on every write, so an object that lacks the component its Type needs
    /// throws at the first write instead of being skipped.
    /// </summary>
    public void Configurate(int id = 0)
    {
        // Read once per call; every lookup branch below chooses its column from this one value.
        int language = Save.instance.PlayerPrefs.GetInt("Language", 0);
        // Zero means "keep the current Id". For example, with Id at 5, Configurate(7) sets Id to 7
        // and a later Configurate() still uses 7. Configurate(-1) sets Id to -1 before any branch
        // runs.
        if (id != 0)
            Id = id;

        // Item names from allItems.items, matched on ItemId, go into this object's
        // TextMeshProUGUI.
        if (Type == ConfigType.ShipIncItems)
        {
            foreach (var item in LocalizeManager.Instance.allItems.items)
            {
                if (item.ItemId == Id)
                {
                    // Same mapping as GiveItemName: 1 to 11 pick a column, and 0 or any other
                    // value picks the English one.
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.NameG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.NameS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.NameF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.NameSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.NameTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.NameJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.NameK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.NameTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.NameP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.NameR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.NamePl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.NameEn;

                    // The raw string is written first and then read back from the component for
                    // cleanup. Full-width colon, exclamation mark, question mark and parentheses
                    // become their ASCII forms, and both full-width and ASCII semicolons become
                    // commas. The two-character markers "/z" and "/n" use a forward slash and are
                    // not C# escapes; they become a comma and a TextMeshPro <br> tag. Example:
                    // "A：B/nC" becomes "A:B<br>C".
                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    // Runs after the full-width semicolon is converted, so both kinds end up as
                    // commas: "x；y;z" becomes "x,y,z".
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    // A real newline character in the source string is left as it is; only the
                    // literal "/n" marker turns into <br>.
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    // Stops at the first match. If no entry matches, the loop ends and the text
                    // keeps whatever it showed before this call.
                    return;
                }
            }
        }
        else if (Type == ConfigType.ShipIncTools)
        {
            // Tool names from allItems.tools, matched on ItemId as in the items branch, go into a
            // TextMeshProUGUI.
            foreach (var item in LocalizeManager.Instance.allItems.tools)
            {
                if (item.ItemId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.NameG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.NameS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.NameF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.NameSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.NameTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.NameJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.NameK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.NameTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.NameP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.NameR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.NamePl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.NameEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    // First match only, as in the items branch.
                    return;
                }
            }
        }
        else if (Type == ConfigType.Text)
        {
            // Text reads TranslateConfigList by Id and writes to a TextMeshProUGUI on this object.
            foreach (var item in LocalizeManager.Instance.TranslateConfigList.Translates)
            {
                if (item.Id == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationPl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.TranslationEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }

        else if (Type == ConfigType.Difficulty)
        {
            // Difficulty texts from DifficultyConfigTexts.Translations, matched on Id, go into a
            // TextMeshProUGUI.
            foreach (var item in LocalizeManager.Instance.DifficultyConfigTexts.Translations)
            {
                if (item.Id == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationPl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.TranslationEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.UIText)
        {
            // UITextsConfig entries matched on Id go into a TextMeshProUGUI.
            foreach (var item in LocalizeManager.Instance.UITextsConfig.Translations)
            {
                if (item.Id == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.TranslationPl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.TranslationEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.UIGameView)
        {
            // Same UITextsConfig lookup as UIText, but the target is a TextMeshPro, the text
            // component that is not drawn on a UI canvas.
            foreach (var item in LocalizeManager.Instance.UITextsConfig.Translations)
            {
                if (item.Id == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshPro>().text = item.TranslationG;
                    else if (language == 2)
                        GetComponent<TextMeshPro>().text = item.TranslationS;
                    else if (language == 3)
                        GetComponent<TextMeshPro>().text = item.TranslationF;
                    else if (language == 4)
                        GetComponent<TextMeshPro>().text = item.TranslationSc;
                    else if (language == 5)
                        GetComponent<TextMeshPro>().text = item.TranslationTc;
                    else if (language == 6)
                        GetComponent<TextMeshPro>().text = item.TranslationJ;
                    else if (language == 7)
                        GetComponent<TextMeshPro>().text = item.TranslationK;
                    else if (language == 8)
                        GetComponent<TextMeshPro>().text = item.TranslationTr;
                    else if (language == 9)
                        GetComponent<TextMeshPro>().text = item.TranslationP;
                    else if (language == 10)
                        GetComponent<TextMeshPro>().text = item.TranslationR;
                    else if (language == 11)
                        GetComponent<TextMeshPro>().text = item.TranslationPl;
                    else
                        GetComponent<TextMeshPro>().text = item.TranslationEn;

                    // The read-back and write both use TextMeshPro, so an object carrying only a
                    // TextMeshProUGUI throws here.
                    string text0 = GetComponent<TextMeshPro>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshPro>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.PaymentTexts)
        {
            // Payment names from allPayments.payments are matched on PayId rather than Id.
            foreach (var item in LocalizeManager.Instance.allPayments.payments)
            {
                if (item.PayId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.NameG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.NameS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.NameF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.NameSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.NameTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.NameJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.NameK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.NameTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.NameP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.NameR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.NamePl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.NameEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }

        else if (Type == ConfigType.Text3d)
        {
            // Compares the argument, not Id. Id already became -1 at the top of the call, so a
            // later Configurate() with no argument searches for Id -1 and leaves the text
            // unchanged if no entry has that Id.
            if (id == -1)
            {
                return;
            }

            // Same TranslateConfigList lookup as Text, written to a TextMeshPro.
            foreach (var item in LocalizeManager.Instance.TranslateConfigList.Translates)
            {
                if (item.Id == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshPro>().text = item.TranslationG;
                    else if (language == 2)
                        GetComponent<TextMeshPro>().text = item.TranslationS;
                    else if (language == 3)
                        GetComponent<TextMeshPro>().text = item.TranslationF;
                    else if (language == 4)
                        GetComponent<TextMeshPro>().text = item.TranslationSc;
                    else if (language == 5)
                        GetComponent<TextMeshPro>().text = item.TranslationTc;
                    else if (language == 6)
                        GetComponent<TextMeshPro>().text = item.TranslationJ;
                    else if (language == 7)
                        GetComponent<TextMeshPro>().text = item.TranslationK;
                    else if (language == 8)
                        GetComponent<TextMeshPro>().text = item.TranslationTr;
                    else if (language == 9)
                        GetComponent<TextMeshPro>().text = item.TranslationP;
                    else if (language == 10)
                        GetComponent<TextMeshPro>().text = item.TranslationR;
                    else if (language == 11)
                        GetComponent<TextMeshPro>().text = item.TranslationPl;
                    else
                        GetComponent<TextMeshPro>().text = item.TranslationEn;

                    string text0 = GetComponent<TextMeshPro>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshPro>().text = text0;


                    return;
                }
            }
        }

        else if (Type == ConfigType.Button)
        {
            // Same lookup as Text, but the target is the TextMeshProUGUI on the first child of
            // this transform. A Button object with no child throws at GetChild(0), and text on a
            // later child is never touched.
            foreach (var item in LocalizeManager.Instance.TranslateConfigList.Translates)
            {
                if (item.Id == Id)
                {
                    if (language == 1)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationG;
                    else if (language == 2)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationS;
                    else if (language == 3)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationF;
                    else if (language == 4)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationSc;
                    else if (language == 5)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationTc;
                    else if (language == 6)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationJ;
                    else if (language == 7)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationK;
                    else if (language == 8)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationTr;
                    else if (language == 9)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationP;
                    else if (language == 10)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationR;
                    else if (language == 11)
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationPl;
                    else
                        transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.TranslationEn;


                    // The cleanup reads back from the same first child that received the raw
                    // string.
                    string text0 = transform.GetChild(0).GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }


        else if (Type == ConfigType.TutorialTitle)
        {
            // Indexes Tutorials by position using Id. An index outside the list throws instead of
            // leaving the text as it was.
            if (language == 1)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleG;
            else if (language == 2)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleS;
            else if (language == 3)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleF;
            else if (language == 4)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleSc;
            else if (language == 5)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleTc;
            else if (language == 6)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleJ;
            else if (language == 7)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleK;
            else if (language == 8)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleTr;
            else if (language == 9)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleP;
            else if (language == 10)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleR;
            else if (language == 11)
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitlePl;
            else
                GetComponent<TextMeshProUGUI>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].TitleEn;

            string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
            text0 = text0.Replace("！", "!");
            text0 = text0.Replace("？", "?");
            text0 = text0.Replace("（", "(");
            text0 = text0.Replace("）", ")");
            text0 = text0.Replace("；", ",");
            text0 = text0.Replace(";", ",");
            text0 = text0.Replace("/z", ",");
            text0 = text0.Replace("/n", "<br>");

            GetComponent<TextMeshProUGUI>().text = text0;
        }
        else if (Type == ConfigType.TutorialDescription)
        {
            // Indexes Tutorials by position like TutorialTitle, but writes to a TextMeshPro
            // instead of a TextMeshProUGUI. The title and the description of one tutorial
            // therefore sit on different kinds of text object.
            if (language == 1)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionG;
            else if (language == 2)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionS;
            else if (language == 3)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionF;
            else if (language == 4)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionSc;
            else if (language == 5)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionTc;
            else if (language == 6)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionJ;
            else if (language == 7)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionK;
            else if (language == 8)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionTr;
            else if (language == 9)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionP;
            else if (language == 10)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionR;
            else if (language == 11)
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionPl;
            else
                GetComponent<TextMeshPro>().text = LocalizeManager.Instance.TutorialConfigList.Tutorials[Id].DescriptionEn;

            // Same cleanup chain as the title; neither tutorial branch has a no-match path, since
            // the index either exists or throws.
            string text0 = GetComponent<TextMeshPro>().text.Replace("：", ":");
            text0 = text0.Replace("！", "!");
            text0 = text0.Replace("？", "?");
            text0 = text0.Replace("（", "(");
            text0 = text0.Replace("）", ")");
            text0 = text0.Replace("；", ",");
            text0 = text0.Replace(";", ",");
            text0 = text0.Replace("/z", ",");
            text0 = text0.Replace("/n", "<br>");

            GetComponent<TextMeshPro>().text = text0;
        }
        else if (Type == ConfigType.ShopTitle)
        {
            // The outer loop over ItemConfigList never reads its own entry. The tool search inside
            // it runs once per item entry, so the title is written that many times with the same
            // string, and it is not written at all when ItemConfigList is empty.
            foreach (var item1 in LocalizeManager.Instance.ItemConfigList.Items)
            {
                // The tool is matched on Id in ToolConfigList, and its name goes to a TextMeshPro.
                foreach (var item in LocalizeManager.Instance.ToolConfigList.Tools)
                {
                    if (item.Id == Id)
                    {
                        if (language == 1)
                            GetComponent<TextMeshPro>().text = item.NameG;
                        else if (language == 2)
                            GetComponent<TextMeshPro>().text = item.NameS;
                        else if (language == 3)
                            GetComponent<TextMeshPro>().text = item.NameF;
                        else if (language == 4)
                            GetComponent<TextMeshPro>().text = item.NameSc;
                        else if (language == 5)
                            GetComponent<TextMeshPro>().text = item.NameTc;
                        else if (language == 6)
                            GetComponent<TextMeshPro>().text = item.NameJ;
                        else if (language == 7)
                            GetComponent<TextMeshPro>().text = item.NameK;
                        else if (language == 8)
                            GetComponent<TextMeshPro>().text = item.NameTr;
                        else if (language == 9)
                            GetComponent<TextMeshPro>().text = item.NameP;
                        else if (language == 10)
                            GetComponent<TextMeshPro>().text = item.NameR;
                        else if (language == 11)
                            GetComponent<TextMeshPro>().text = item.NamePl;
                        else
                            GetComponent<TextMeshPro>().text = item.NameEn;

                        string text0 = GetComponent<TextMeshPro>().text.Replace("：", ":");
                        text0 = text0.Replace("！", "!");
                        text0 = text0.Replace("？", "?");
                        text0 = text0.Replace("（", "(");
                        text0 = text0.Replace("）", ")");
                        text0 = text0.Replace("；", ",");
                        text0 = text0.Replace(";", ",");
                        text0 = text0.Replace("/z", ",");
                        text0 = text0.Replace("/n", "<br>");

                        GetComponent<TextMeshPro>().text = text0;

                        // Leaves only the inner tool loop; the outer loop moves on to its next
                        // entry and searches the tools again.
                        break;
                    }
                }
            }
        }
        else if (Type == ConfigType.Dialogue || Type == ConfigType.HumanMessage)
        {
            // DialogueConfigList keyed by Id, written to the TextMeshPro of a Dialogue, or to the
            // Human.Message of a HumanMessage, which Human.Arrived splits on '#' around the wanted
            // item's name.
            foreach (var item in LocalizeManager.Instance.DialogueConfigList.Dialogues)
            {
                if (item.Id == Id)
                {
                    // The string is built in a local instead of on a component, because a
                    // HumanMessage target has no text component to read back from during cleanup.
                    string text0;
                    if (language == 1)
                        text0 = item.DialogueG;
                    else if (language == 2)
                        text0 = item.DialogueS;
                    else if (language == 3)
                        text0 = item.DialogueF;
                    else if (language == 4)
                        text0 = item.DialogueSc;
                    else if (language == 5)
                        text0 = item.DialogueTc;
                    else if (language == 6)
                        text0 = item.DialogueJ;
                    else if (language == 7)
                        text0 = item.DialogueK;
                    else if (language == 8)
                        text0 = item.DialogueTr;
                    else if (language == 9)
                        text0 = item.DialogueP;
                    else if (language == 10)
                        text0 = item.DialogueR;
                    else if (language == 11)
                        text0 = item.DialoguePl;
                    else
                        text0 = item.DialogueEn;

                    // Full cleanup, including "/n" to <br>, before the text is stored or shown.
                    text0 = text0.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    // Type is checked again here because this branch serves two types: only
                    // HumanMessage needs a Human component, and only Dialogue needs a TextMeshPro.
                    if (Type == ConfigType.HumanMessage)
                        GetComponent<Human>().Message = text0;
                    else
                        GetComponent<TextMeshPro>().text = text0;

                    // First matching dialogue only; with no match, neither the Message nor the
                    // text changes.
                    return;
                }
            }
        }
        else if (Type == ConfigType.SpecialNote)
        {
            // Note texts from NoteConfigList, matched on Id, go into a TextMeshProUGUI. This
            // branch is separate from the Note type, which goes through GiveItemName.
            foreach (var item in LocalizeManager.Instance.NoteConfigList.Notes)
            {
                if (item.Id == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.NoteG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.NoteS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.NoteF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.NoteSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.NoteTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.NoteJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.NoteK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.NoteTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.NoteP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.NoteR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.NotePl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.NoteEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.ShopItem)
        {
            // Shop item names from shopItems.items, matched on ShopId, go into a TextMeshPro.
            // ShopItemUi reads the same columns into a TextMeshProUGUI.
            foreach (var item in LocalizeManager.Instance.shopItems.items)
            {
                if (item.ShopId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshPro>().text = item.NameG;
                    else if (language == 2)
                        GetComponent<TextMeshPro>().text = item.NameS;
                    else if (language == 3)
                        GetComponent<TextMeshPro>().text = item.NameF;
                    else if (language == 4)
                        GetComponent<TextMeshPro>().text = item.NameSc;
                    else if (language == 5)
                        GetComponent<TextMeshPro>().text = item.NameTc;
                    else if (language == 6)
                        GetComponent<TextMeshPro>().text = item.NameJ;
                    else if (language == 7)
                        GetComponent<TextMeshPro>().text = item.NameK;
                    else if (language == 8)
                        GetComponent<TextMeshPro>().text = item.NameTr;
                    else if (language == 9)
                        GetComponent<TextMeshPro>().text = item.NameP;
                    else if (language == 10)
                        GetComponent<TextMeshPro>().text = item.NameR;
                    else if (language == 11)
                        GetComponent<TextMeshPro>().text = item.NamePl;
                    else
                        GetComponent<TextMeshPro>().text = item.NameEn;

                    string text0 = GetComponent<TextMeshPro>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshPro>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.ShopItemDesc)
        {
            // Same shopItems entry as ShopItem, but the description columns are used, written to a
            // TextMeshProUGUI.
            foreach (var item in LocalizeManager.Instance.shopItems.items)
            {
                if (item.ShopId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.DescG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.DescS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.DescF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.DescSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.DescTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.DescJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.DescK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.DescTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.DescP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.DescR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.DescPl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.DescEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.TutorialText)
        {
            // tutorialTexts matched on TutorialId, a keyed lookup separate from the positional
            // TutorialConfigList used by TutorialTitle and TutorialDescription.
            foreach (var item in LocalizeManager.Instance.tutorialTexts.Translations)
            {
                if (item.TutorialId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.TutorialPl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.TutorialEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.CoffeBonuses)
        {
            // Bonus descriptions from coffeeBonuses.bonuses, matched on EffectId, go into a
            // TextMeshProUGUI.
            foreach (var item in LocalizeManager.Instance.coffeeBonuses.bonuses)
            {
                if (item.EffectId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.DescG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.DescS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.DescF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.DescSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.DescTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.DescJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.DescK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.DescTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.DescP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.DescR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.DescPl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.DescEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");
                    // After the usual cleanup, every colon becomes two line breaks and an open
                    // size tag, splitting a heading from a smaller body; this includes colons that
                    // began full-width, which the first step already converted. Example: "Boost:
                    // faster" becomes "Boost<br><br><size=90%> faster". The tag is never closed,
                    // so it covers the rest of the text, and each further colon adds another break
                    // and tag.
                    text0 = text0.Replace(":", "<br><br><size=90%>");
                    text0 = text0.Replace("：", "<br><br><size=90%>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.ChallengeName)
        {
            // Challenge names come from the Achievement columns of challenges.allChallenges,
            // matched on ChallengeId.
            foreach (var item in LocalizeManager.Instance.challenges.allChallenges)
            {
                if (item.ChallengeId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.AchievementPl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.AchievementEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");
                    // Same colon split as for the coffee bonuses, so a challenge name holding a
                    // colon shows its part after the colon smaller, on a new paragraph.
                    text0 = text0.Replace(":", "<br><br><size=90%>");
                    text0 = text0.Replace("：", "<br><br><size=90%>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.ChallengeDesc)
        {
            // Same challenge entry as ChallengeName, using the description columns, with the same
            // colon split.
            foreach (var item in LocalizeManager.Instance.challenges.allChallenges)
            {
                if (item.ChallengeId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.DescG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.DescS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.DescF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.DescSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.DescTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.DescJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.DescK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.DescTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.DescP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.DescR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.DescPl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.DescEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");
                    text0 = text0.Replace(":", "<br><br><size=90%>");
                    text0 = text0.Replace("：", "<br><br><size=90%>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.CustomerNote)
        {
            // Customer note names from specialOrders.items, matched on SpecialOrderId, go into a
            // TextMeshProUGUI.
            foreach (var item in LocalizeManager.Instance.specialOrders.items)
            {
                if (item.SpecialOrderId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.NameG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.NameS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.NameF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.NameSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.NameTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.NameJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.NameK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.NameTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.NameP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.NameR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.NamePl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.NameEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    // The chain ends with "/z". Because "/n" is not converted here, a "/n" in this
                    // text stays on screen as those two characters.
                    text0 = text0.Replace("/z", ",");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.ShopItemUi)
        {
            // Same shopItems name as ShopItem, written to a TextMeshProUGUI instead of a
            // TextMeshPro.
            foreach (var item in LocalizeManager.Instance.shopItems.items)
            {
                if (item.ShopId == Id)
                {
                    if (language == 1)
                        GetComponent<TextMeshProUGUI>().text = item.NameG;
                    else if (language == 2)
                        GetComponent<TextMeshProUGUI>().text = item.NameS;
                    else if (language == 3)
                        GetComponent<TextMeshProUGUI>().text = item.NameF;
                    else if (language == 4)
                        GetComponent<TextMeshProUGUI>().text = item.NameSc;
                    else if (language == 5)
                        GetComponent<TextMeshProUGUI>().text = item.NameTc;
                    else if (language == 6)
                        GetComponent<TextMeshProUGUI>().text = item.NameJ;
                    else if (language == 7)
                        GetComponent<TextMeshProUGUI>().text = item.NameK;
                    else if (language == 8)
                        GetComponent<TextMeshProUGUI>().text = item.NameTr;
                    else if (language == 9)
                        GetComponent<TextMeshProUGUI>().text = item.NameP;
                    else if (language == 10)
                        GetComponent<TextMeshProUGUI>().text = item.NameR;
                    else if (language == 11)
                        GetComponent<TextMeshProUGUI>().text = item.NamePl;
                    else
                        GetComponent<TextMeshProUGUI>().text = item.NameEn;

                    string text0 = GetComponent<TextMeshProUGUI>().text.Replace("：", ":");
                    text0 = text0.Replace("！", "!");
                    text0 = text0.Replace("？", "?");
                    text0 = text0.Replace("（", "(");
                    text0 = text0.Replace("）", ")");
                    text0 = text0.Replace("；", ",");
                    text0 = text0.Replace(";", ",");
                    text0 = text0.Replace("/z", ",");
                    text0 = text0.Replace("/n", "<br>");

                    GetComponent<TextMeshProUGUI>().text = text0;

                    return;
                }
            }
        }
        else if (Type == ConfigType.Note)
        {
            // The customer's note names the item he asked for. An Id with no entry shows "!".
            GetComponent<NameTag>().Name = GiveItemName(Id);
        }
        else if (Type == ConfigType.OrderPage)
        {
            // No lookup and no language choice happen here, and Id is not used. The parent of this
            // transform must carry an OrderPage, whose writeOrderList is called; without a parent
            // or that component, the call throws.
            transform.parent.GetComponent<OrderPage>().writeOrderList();
        }
    }
}
