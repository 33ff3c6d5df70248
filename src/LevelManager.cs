using UnityEngine;

/// <summary>
/// Holds the player's experience. The last LevelManager to wake becomes the instance.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance { get; private set; }

    public int exp;

    void Awake()
    {
        instance = this;
    }

    public void AddExp(int amount)
    {
        exp += amount;
    }
}
