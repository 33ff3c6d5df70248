/*
 * Component whose Awake and Start are empty, so attaching it runs no logic.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour
{
    void Awake()
    {
        
    }

    void Start()
    {
        
    }
}
