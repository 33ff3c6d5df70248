using Steamworks;
using System;
using UnityEngine;

/// <summary>
/// Persistent wrapper over SteamUserStats; most calls return early while Steam is not initialized.
/// </summary>
public class SteamAchievementManager : MonoBehaviour
{
	private static SteamAchievementManager _instance;
	public static SteamAchievementManager Instance => _instance;

	private void Awake()
	{
		// The first instance becomes a root object, since DontDestroyOnLoad works only on roots,
		// and survives scene loads; later copies destroy themselves.
		if (_instance == null)
		{
			_instance = this;
			transform.SetParent(null);
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}

		// Ensure Steam is initialized
		if (!SteamManager.Initialized) { return; }
	}


	public void ClearAchievements()
	{
		// Passing true resets achievements along with stats, and this runs without the Initialized
		// check.
		SteamUserStats.ResetAllStats(true);
	}

	/// <summary>
	/// Unlocks an achievement.
	/// </summary>
	/// <param name="AchString">The achievement ID this will trigger</param>
	public void Achieve(string AchString)
	{
		if (!SteamManager.Initialized) { return; }
		
        try
		{
			// SetAchievement changes the local state and StoreStats sends it to Steam; an
			// exception is logged and not rethrown.
			SteamUserStats.SetAchievement(AchString);
			SteamUserStats.StoreStats();
		}
		catch (Exception e)
		{
			Debug.LogWarning("Warning when triggering achievement '" + AchString + "': " + e.Message);
		}
	}

	/// <summary>
	/// Test for my single achievement
	/// </summary>
	public void SingleAchievementTest()
	{
		if (!SteamManager.Initialized) { return; }

		SteamUserStats.SetAchievement("ach1");
		SteamUserStats.StoreStats();
	}

	/// <summary>
	/// Unlocks an achievement.
	/// </summary>
	/// <param name="achievementId">The achievement ID this will trigger</param>
	public void SetAchievement(string achievementId)
	{
		if (!SteamManager.Initialized) { return; }

		SteamUserStats.SetAchievement(achievementId);
		SteamUserStats.StoreStats();
	}

	/// <summary>
	/// Sets stat value
	/// </summary>
	/// <param name="statId">the statistic's id (string)</param>
	/// <param name="value">the value this is being set to (int)</param>
	public static void SetStat(string statId, int value)
	{
		// Static, so it can be called before any instance exists.
		if (!SteamManager.Initialized) { return; }

		SteamUserStats.SetStat(statId, value);
		SteamUserStats.StoreStats();
	}

	/// <summary>
	/// Gets the current stat value and Returns it.
	/// </summary>
	/// <param name="statId">The Stat to retrieve the value from</param>
	public static int GetStat(string statId)
	{
		// Returns 0 when Steam is not running, the same as a stored zero.
		if (!SteamManager.Initialized) { return 0; }

		int value;
		// The bool that GetStat returns is ignored.
		SteamUserStats.GetStat(statId, out value);
		return value;
	}

	/// <summary>
	/// Test Method For Stats and Achievements
	/// </summary>
	public void StatBasedAchievementTest()
	{
		int currentValue = 0;

		if (!SteamManager.Initialized) { return; }
		SteamUserStats.GetStat("statname", out currentValue);

		currentValue++;

		SteamUserStats.SetStat("statname", currentValue);
		SteamUserStats.StoreStats();

		Debug.Log(currentValue);
		// From the sixth call on, when the stat is above 5, ach2 is set.
		if (currentValue > 5)
		{
			SteamUserStats.SetAchievement("ach2");
			SteamUserStats.StoreStats();
		}
	}


}
