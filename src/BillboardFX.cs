/*
 * Each LateUpdate, after cameras have moved, sets this object's rotation to the main camera's
 * rotation times its starting rotation.
 */
using UnityEngine;

public class BillboardFX : MonoBehaviour
{
    Camera mainCamera;
    Quaternion originalRotation;
    private void Start()
    {
        originalRotation = transform.rotation;
        mainCamera = Camera.main;
    }
    private void LateUpdate()
    {
        transform.rotation = mainCamera.transform.rotation * originalRotation;
    }
}
