/*
 * Data asset, made from the ScriptableObjects/Paragraph menu, holding a paragraph's id, text,
 * descriptionLocale string and translated flag.
 */
using NaughtyAttributes;
using UnityEngine;
[CreateAssetMenu(menuName = "ScriptableObjects/Paragraph")]
public class ParagraphSO : ScriptableObject
{
    [Space]
    [Header("Basics")]
    public int id;
    [TextArea(15, 10)] public string description;
    public string descriptionLocale;
    public bool isTranslated = true;
}
