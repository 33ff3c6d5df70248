/*
 * Inspector-edited asset that bundles message ids, sprites, male and female audio clips and one
 * prefab for humans; it has no logic.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Human Generator", menuName = "Generators/Human Generator")]
public class HumanGenerator : ScriptableObject
{
    public int[] Messages;
    public Sprite[] Sprites;
    public AudioClip[] MaleSounds;
    public AudioClip[] FemaleSound;
    public GameObject HumanPrefab;
}
