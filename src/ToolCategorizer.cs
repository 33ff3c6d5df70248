/*
 * Inspector-edited asset that holds an array of tool prefabs; it has no logic.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Tool Categorizer", menuName = "Categorizers/Tool Categorizer")]
public class ToolCategorizer : ScriptableObject
{
    public GameObject[] Tools;
}
