using UnityEngine;

public class PhonePositioner : MonoBehaviour
{
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        // Unparented so that only target's x, y and rotation are copied. This object keeps its own
        // z.
        transform.parent = null;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
        transform.rotation = target.rotation;
    }
}
