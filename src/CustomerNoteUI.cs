/*
 * Shows a customer note for an order item: openNote stores the item and fills the note from its
 * note id, and closeNote marks the item's note as read and hides the panel.
 */
using UnityEngine;

public class CustomerNoteUI : MonoBehaviour
{
    public GeneralItemController orderItem;
    public Configurator note;
    public Configurator header;

    public void openNote(GeneralItemController item)
    {
        orderItem = item;
        header.Configurate(0);
        note.Id = item.customerNoteId;
        note.Configurate(0);
    }

    public void closeNote()
    {
        orderItem.customerNoteOpened = true;
        orderItem.stickerWarnings.stickers[6].SetActive(false);
        this.gameObject.SetActive(false);
    }
}
