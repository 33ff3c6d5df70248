/*
 * Swaps resource keywords in a string for TextMeshPro sprite tags, and other scripts reach it
 * through the static instance that Awake sets.
 */
using UnityEngine;
using TMPro;


public class IconParser : MonoBehaviour
{
    public static IconParser instance { get; private set; }
    
    void Awake()
    {
        // Each awakening component overwrites this reference, so with several in the scene the
        // last one to wake wins.
        instance = this;
    }
    public string Parse(string Text)
    {
        // Each tag keeps its keyword and adds a leading space, so parsing already parsed text
        // would replace the names inside the tags again.
        Text = Text.Replace("LifeSupportMaterial", " <sprite name=\"LifeSupportMaterial\"/>");
        Text = Text.Replace("BuildingMaterial", " <sprite name=\"BuildingMaterial\"/>");
        Text = Text.Replace("EnergyMaterial", " <sprite name=\"EnergyMaterial\"/>");
        Text = Text.Replace("ConductiveMaterial", " <sprite name=\"ConductiveMaterial\"/>");
        Text = Text.Replace("ResearchCredit", " <sprite name=\"ResearchCredit\"/>");
        Text = Text.Replace("StorageCapacity", " <sprite name=\"StorageCapacity\"/>");
        Text = Text.Replace("Population", " <sprite name=\"Population\"/>");
        Text = Text.Replace("SettlerMorale", " <sprite name=\"SettlerMorale\"/>");
        return Text;
    }
    
    void Update()
    {
        
    }
}
