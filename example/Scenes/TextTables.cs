// The host's part: the LocalizeManager of a scene with the text tables Configurator reads, filled
// in code as the synced table assets would hold them, and texts that read them.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static Example.Host;

namespace Example
{
    public static class TextTables
    {
        /// <summary>A LocalizeManager holding one short row per table: English, German, French and Simplified Chinese.</summary>
        public static LocalizeManager Build()
        {
            var translates = ScriptableObject.CreateInstance<TranslateConfigList>();
            translates.Translates = new List<TranslateConfig>
            {
                new TranslateConfig { Id = 5, TranslationEn = "Orders/nToday", TranslationG = "Bestellungen/nHeute", TranslationF = "Commandes/nAujourd'hui", TranslationSc = "订单/n今天" },
            };
            var uiTexts = ScriptableObject.CreateInstance<UITextsConfig>();
            uiTexts.Translations = new List<UITexts>
            {
                new UITexts { Id = 2, TranslationEn = "Bank", TranslationG = "Bank", TranslationF = "Banque", TranslationSc = "银行" },
            };
            var tutorials = ScriptableObject.CreateInstance<TutorialConfigList>();
            tutorials.Tutorials = new List<TutorialConfig>
            {
                new TutorialConfig { TitleEn = "Printing", TitleG = "Drucken", TitleF = "Impression", TitleSc = "打印" },
                new TutorialConfig { TitleEn = "Boxes", TitleG = "Kartons", TitleF = "Cartons", TitleSc = "箱子" },
            };
            var specialOrders = ScriptableObject.CreateInstance<SpecialOrdersLibrary>();
            specialOrders.items = new List<SpecialOrders>
            {
                new SpecialOrders { SpecialOrderId = 7, NameEn = "Note: fragile", NameG = "Hinweis: zerbrechlich", NameF = "Note : fragile", NameSc = "备注：易碎" },
            };

            GameObject go = Make("LocalizeManager");
            LocalizeManager manager = Add<LocalizeManager>(go, ("TranslateConfigList", translates), ("UITextsConfig", uiTexts),
                ("TutorialConfigList", tutorials), ("specialOrders", specialOrders));
            Activate(go);
            return manager;
        }

        /// <summary>A canvas text whose Configurator fills it from the tables at Start.</summary>
        public static TextMeshProUGUI Text(Configurator.ConfigType type, int id, string shown = "")
        {
            GameObject go = MakeUI("Text " + type);
            TextMeshProUGUI text = go.AddComponent<TextMeshProUGUI>();
            text.text = shown;
            Add<Configurator>(go, ("Type", type), ("Id", id));
            Activate(go);
            return text;
        }
    }
}
