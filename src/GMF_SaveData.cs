/*
 * Holds saved progress: level reached, coins, steering choice and which extra players are
 * unlocked. The six-argument constructor sets all of these, but neither constructor sets
 * hashOfSaveData.
 */
using UnityEngine;
using System.Security.Cryptography;

[System.Serializable]
public class GMF_SaveData 
{
	#region Singleton
	public static GMF_SaveData Instance;
	#endregion
	
	/// <summary>
	/// The parameterless constructor leaves this at 1.
	/// </summary>
	public int levels = 1;
	public bool useSteering;
	public bool player2Unlocked;
	public bool player3Unlocked;
	public bool player4Unlocked;
	
	public int coins;
	public string hashOfSaveData;
	
	public GMF_SaveData()
	{
	}
	
	public GMF_SaveData (int levels, int coins, bool useSteering, bool player2Unlocked, bool player3Unlocked, bool player4Unlocked)
	{
		this.levels = levels;
		this.coins = coins;
		this.useSteering = useSteering;
		this.player2Unlocked = player2Unlocked;
		this.player3Unlocked = player3Unlocked;
		this.player4Unlocked = player4Unlocked;
	}
}
