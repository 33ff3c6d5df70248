/*
 * Makes a shadow sprite follow its owner. SetShadow copies the owner's sprite once, and each
 * physics step places the shadow at the owner's position plus AddingVector, with matching rotation
 * and world scale.
 */
using UnityEngine;

public class ObjShadow : MonoBehaviour
{
    public GameObject Owner;
    public Vector3 AddingVector;
    
    void FixedUpdate()
    {
        if(Owner == null)return;
        Vector3 targetPos = new Vector3(Owner.transform.position.x + AddingVector.x, Owner.transform.position.y  + AddingVector.y, Owner.transform.position.z + AddingVector.z);
        transform.position = targetPos;
        transform.localScale = Owner.transform.lossyScale;
        transform.rotation = Owner.transform.rotation;
    }

    public void SetShadow(GameObject owner)
    {
        Owner = owner;
        GetComponent<SpriteRenderer>().sprite = owner.GetComponent<SpriteRenderer>().sprite;
    }
}
