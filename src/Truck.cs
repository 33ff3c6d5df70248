/*
 * Carries a load by parenting it at the truck's origin and playing the Animator state named
 * "Truck" plus an id. Arrived unparents child 0 and then destroys the truck.
 */
using UnityEngine;

public class Truck : MonoBehaviour
{
    public bool Tutorial;
    public int Id;
    private void Start()
    {
        if (Tutorial)
        {
            GetComponent<Animator>().Play("Truck" + Id);
        }
    }

    public void StartMove(int id, GameObject load)
    {
        load.transform.SetParent(transform);
        load.transform.localPosition = Vector3.zero;
        GetComponent<Animator>().Play("Truck" + id);
    }

    public void Arrived()
    {
        // Child 0 is unparented before Destroy so it outlives the truck; any other children are
        // destroyed with it.
        transform.GetChild(0).SetParent(null);
        Destroy(gameObject);
    }
}
