/*
 * Fills a list of UserInfoUI rows from the shared Steam leaderboard. Picking a mode clears the
 * rows and asks SteamLeaderboards for that board. The download-done event then rebuilds one prefab
 * row per downloaded user.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class LeaderboardUI : MonoBehaviour
{
    [SerializeField] GameObject userInfoPrefab;
    [SerializeField] Transform userInfoParentObject;
    [SerializeField] List<UpdateLeaderboardButton> updateLeaderboardButtonList;

    private void OnEnable()
    {
        // Subscribes before requesting so the result for mode 2 is not missed. OnDisable
        // unsubscribes, so a hidden panel stops rebuilding.
        SteamLeaderboards.instance.OnLeaderboardDownloadDone += SteamLeaderboards_OnLeaderboardDownloadDone;
        UpdateLeaderboard(2);
    }

    private void OnDisable()
    {
        SteamLeaderboards.instance.OnLeaderboardDownloadDone -= SteamLeaderboards_OnLeaderboardDownloadDone;
    }

    public void UpdateLeaderboard(int modeId)
    {
        foreach (var button in updateLeaderboardButtonList)
        {
            button.UpdateButton(modeId);
        }

        var userInfo = GetComponentsInChildren<UserInfoUI>();

        foreach(var info in userInfo)
        {
            Destroy(info.gameObject);
        }

        // Board names come from the mode: modeId 2 asks for "leaderboard2".
        SteamLeaderboards.instance.UpdateLeaderboard("leaderboard" + modeId);
    }


    private void Update()
    {
        // In a development build the T key uploads 700 to whichever board was found last. The
        // name argument is only logged.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.T))
        {
            SteamLeaderboards.instance.UpdateScore(700, "leaderboard" + 0);
        }
    }

    private void SteamLeaderboards_OnLeaderboardDownloadDone(object sender, System.EventArgs e)
    {
        var userInfo = GetComponentsInChildren<UserInfoUI>();
        var userDataList = SteamLeaderboards.instance.GetCurrentUserDataList();

        // Clears again so rows from any earlier download are not kept alongside the new list.
        foreach(var obj in userInfo)
        {
            Destroy(obj.gameObject);
        }

        foreach (var user in userDataList)
        {
            var go = Instantiate(userInfoPrefab, userInfoParentObject);
            var userInfoUI = go.GetComponent<UserInfoUI>();
            userInfoUI.UpdateUserInfoUI(user);
        }
    }

}
