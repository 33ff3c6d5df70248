/*
 * Closes the coffee info panel and plays the shared close sound.
 */
using UnityEngine;

public class CoffeeInfoUI : MonoBehaviour
{
    public void closeScreen()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        gameObject.SetActive(false);
    }
}
