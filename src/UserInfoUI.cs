/*
 * Fills one leaderboard row's rank, name, score and avatar from a UserData.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UserInfoUI : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI rankText;
    [SerializeField]
    TextMeshProUGUI userNameText;
    [SerializeField]
    TextMeshProUGUI scoreText;
    [SerializeField]
    Image avatar;

    public void UpdateUserInfoUI(UserData userData)
    {
        rankText.text = "#" + userData.rank;
        userNameText.text = userData.userName;
        // N0 adds group separators and drops decimals, so 1234567 shows as 1,234,567 under an
        // English culture.
        scoreText.text = userData.score.ToString("N0");
        avatar.sprite = userData.avatar;
    }
}
