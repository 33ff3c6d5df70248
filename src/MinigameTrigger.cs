/*
 * Base for scene objects that open a minigame. Subclasses override the three empty hooks and share
 * the Playable, ForceOpened and ForceClosed flags.
 */
using UnityEngine;

public class MinigameTrigger : MonoBehaviour
{
    public bool Playable, ForceOpened, ForceClosed;

    public virtual void OpenMinigame()
    {

    }

    public virtual void CloseMinigame()
    {

    }

    public virtual void RunMinigame()
    {

    }
}
