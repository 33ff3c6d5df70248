/*
 * Keeps a single GameController reachable through the static instance: the first one to wake
 * claims it and persists across scene loads, and later copies destroy their own object.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    private static GameController _instance;
    public int difficulty;
    public float[] emergencySupplyCostMultiplier;
    public float[] penaltyMultipliers;


    public static GameController instance
    {
        get 
        {  
            return _instance;
        }
    }

    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
