/*
 * Holds game-wide state in static fields that scripts and scenes read and change, and moves
 * lifetime statistics between those fields and PlayerPrefs. ResetHealth restores health to 9 and
 * loads the stored statistics into the fields. SaveStats writes each statistic back only when the
 * value in memory is higher than the stored one, so stored values never go down. It then flushes
 * everything with PlayerPrefs.Save. Reset clears only the round flags and the kill count.
 */
using UnityEngine;

public static class GameConstants
{
	 
    public static bool isGameOver = false;

    public static bool isGamePaused = false;

    public static bool isGameStarted = false;

    public static bool isFireEnabled = true;

    public static int totalKills = 0;

    public static int totalPoints  = 0;

    public static int totalHeadshots = 0;

    /// <summary>
    /// These three are floats but are stored as ints, so SaveStats truncates them; for example,
    /// 12.9 shots is saved as 12.
    /// </summary>
    public static float shotsFired = 0;

    public static float shotsHit = 0;

    public static float accuracy = 0;

    public static bool isStartHeli = true;

    public static int missionNo = 1;

    public static int levelNo = 1;

    public static int civilianRescued = 0;

    public static int survival_minutes = 0;

    public static int survival_seconds = 0;

    public static int zombie_kills = 0;

    public static string SelectedWeaponName = "M16";

    public static int SelectedWeaponPoints = 1;

    public static int SelectedWeaponKillPower = 2;

    public static int CurrentLevel = 1;
    
    /// <summary>
    /// Both values start equal, and ResetHealth sets both back to 9.
    /// </summary>
    public static int health = 9;
    public static int previousHealth = 9;
     

    /// <summary>
    /// totalPoints, totalHeadshots and the statistic counters keep their values across Reset.
    /// </summary>
    public static void Reset()
    {
        isGameOver = false;
        isGamePaused = false;
        isGameStarted = false;
        isFireEnabled = true;
        totalKills = 0;
    }

	public static void ResetHealth()  
	{
		 
		health =  9;
		previousHealth = health;
		// The counters start from the saved values, so a later SaveStats compares the running
		// totals against what was loaded.
		shotsFired = PlayerPrefs.GetInt("shotsFired",0);
		shotsHit = PlayerPrefs.GetInt("shotsHit",0);
		accuracy = PlayerPrefs.GetInt("accuracy",0);
		civilianRescued = PlayerPrefs.GetInt("civilianRescued",0);
		survival_minutes = PlayerPrefs.GetInt("minutes",0);
		survival_seconds = PlayerPrefs.GetInt("seconds",0);
		zombie_kills = PlayerPrefs.GetInt("zombie_kills",0);
		
		
	} 
	
	
	public static void SaveStats()
	{
		// A current value that is equal or lower leaves the stored value unchanged.
		if(shotsFired > PlayerPrefs.GetInt("shotsFired",0))
		{
			PlayerPrefs.SetInt("shotsFired"  , (int) shotsFired);	
		}
		
		if(shotsHit > PlayerPrefs.GetInt("shotsHit",0))
		{
			PlayerPrefs.SetInt("shotsHit"  , (int) shotsHit);	
		}
		
		if(accuracy > PlayerPrefs.GetInt("accuracy",0))
		{
			PlayerPrefs.SetInt("accuracy"  , (int) accuracy);	
		}
		
		if(civilianRescued > PlayerPrefs.GetInt("civilianRescued",0))
		{
			PlayerPrefs.SetInt("civilianRescued"  , civilianRescued);	
		}
		
		if(survival_minutes > PlayerPrefs.GetInt("minutes",0))
		{
			PlayerPrefs.SetInt("minutes"  , survival_minutes);	
		}
		
		// Minutes and seconds are compared separately, so with a stored 3:10 and a run of 2:45 the
		// stored pair becomes 3:45.
		if(survival_seconds > PlayerPrefs.GetInt("seconds",0))
		{
			PlayerPrefs.SetInt("seconds"  , survival_seconds);	
		}
		
		if(zombie_kills > PlayerPrefs.GetInt("zombie_kills",0))
		{
			PlayerPrefs.SetInt("zombie_kills"  , zombie_kills);	
		}

		// Save is called once, after all the conditional writes.
		PlayerPrefs.Save();
	} 
}
