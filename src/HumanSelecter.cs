using UnityEngine;

public class HumanSelecter : MonoBehaviour
{
    void Update()
    {
        // The z of the returned point comes from the camera, so contacts depend on 2D triggers
        // ignoring depth.
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition); // Sen imleçi çekersin ben onun gölgesi gibi onu takip ederim
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out ItemCollecter col)) GameManager.Instance.SelectedCollecter = col;

        // Bags open only when an item is held and the bag is not yet clicked.
        if(collision.TryGetComponent(out CollectionBag col2) && !col2.Clicked && GameManager.Instance.SelectedItem != null)
        {
            col2.OpenOrClose();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Clearing on exit means no collector stays selected once the pointer leaves.
        if (collision.TryGetComponent(out ItemCollecter col)) GameManager.Instance.SelectedCollecter = null; // Çıkınca da null yapıyoruz ki yer değiştirmesin
    }
}
