/*
 * Inspector-edited asset that holds an array of item prefabs; it has no logic.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Item Categorizer", menuName = "Categorizers/Item Categorizer")]
public class ItemCategorizer : ScriptableObject
{
    public GameObject[] Items;
}
