/*
 * Highlights a leaderboard mode button: UpdateButton shows the background only when the selected
 * mode id equals this button's modeId.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NaughtyAttributes;

public class UpdateLeaderboardButton : MonoBehaviour
{
    [SerializeField]
    private int modeId;
    [SerializeField]
    private GameObject background;

    public void UpdateButton(int selectedModeId)
    {
        if (selectedModeId == modeId)
        {
            background.SetActive(true);
        }
        else
        {
            background.SetActive(false);
        }
    }
}
