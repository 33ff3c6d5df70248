using UnityEngine;
using UnityEngine.EventSystems;

public class StickerAddressMiniGame : MonoBehaviour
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

/// <summary>
/// Keypad button: plays the key click and passes buttonId to the stamp, which uses the codes noted
/// below.
/// </summary>
public class StickerAddressMiniGameButton : MonoBehaviour, IPointerClickHandler
{
    public Stamp addressStamp;
    public int buttonId; //0-9 Numbers, 10 Delete, 11 Assign

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        addressStamp.numberPressed(buttonId);
    }
}
