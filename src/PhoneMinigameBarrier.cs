using UnityEngine;

/// <summary>
/// Empty component, so for now it only serves as a marker on objects.
/// </summary>
public class PhoneMinigameBarrier : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
