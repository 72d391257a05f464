/*
 * Holds the player's saved progress as a lazily loaded singleton: xp and the rank derived from it,
 * statistics, missions, level, frisbee and trophy status, and current selections. Setters and the
 * sub-objects raise dirty flags. Save writes every field as a string in an enum-keyed dictionary,
 * behind a version number, through FileUtil, then clears the flags. The first read of instance
 * loads that file and falls back to fresh defaults on any error. Purchase methods check status and
 * cost, change a status, record coins spent and log an analytics event.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

using Seltalio.Plugins.Flurry;

public class PlayerData
{
	/// <summary>
	/// Keys of the saved dictionary; Count only sets its capacity and is never stored.
	/// </summary>
	private enum Key
	{
		Xp,
		Stats,
		Missions,
		LevelStatus,
		FrisbeeStatus,
		TrophyStatus,
		CurrentWorldIndex,
		CurrentLevelIndex,
		EarnCurrenyData,
		CurrentFrisbeeID,
		Count
	}

	private const string SECRET     = "SAVE_DATA_SECRET_PLACEHOLDER";
	private const int    VERSION    = 1;

	#region Events

	public Action rankChangedHandler;
	public Action xpChangedHandler;		

	#endregion

    #region Data

	/// <summary>
	/// Xp cost of each rank. The length of this table sets maxRank (entries plus one) and its sum
	/// sets maxXp.
	/// </summary>
	static readonly byte[] XP_TO_NEXT_RANK = new byte[]		// Rank | Xp
	{
		3,		// 1			3
		3,		// 2			6
		3,		// 3			9
		3,		// 4			12

		4,		// 5			16
		4,		// 6			20
		4,		// 7			24
		4,		// 8			28
		
		5,		// 9			33
		5,		// 10			38
		5,		// 11			43

		6,		// 12			49
		6,		// 13			55
		6,		// 14			61

		7,		// 15			68
		7,		// 16			75

		8,		// 17			83
		8,		// 18			91

		9,		// 19			100

		10,		// 20			110
		11,		// 21			121
		12,		// 22			133
		13,		// 23			146
		14,		// 24			160
		15,		// 25			175
		16,		// 26			191
		17,		// 27			208
		18,		// 28			226
		19,		// 29			245
	};

	public int xpToNextRank
	{
		get
		{
			// Rank runs from 1 to maxRank, one past the table, so the top rank has nothing left to
			// earn and gets 0. At rank 5 this returns 4.
			if (rank <= XP_TO_NEXT_RANK.Length)
			{
				return XP_TO_NEXT_RANK[rank - 1];
			}
			else
			{
				return 0;
			}
		}
	}

	public int xpOnThisLevel
	{
		get
		{
			// Example: xp 14 gives rank 5, which starts at 3+3+3+3 = 12, so 2 of the 4 xp needed
			// for rank 6 are earned.
			return xp - CalculateXpForRank(rank);
		} 
	}

	string _earnCurrenyData = string.Empty;
	public string earnCurrenyData
	{
		get { return _earnCurrenyData; }
		set 
		{ 
			if (_earnCurrenyData != value) 
			{ 
				_earnCurrenyData = value;
				dirty = true;
			}
		}
	}


	bool _dirty = false;
	public bool dirty
	{
		get
		{
			return _dirty || _stats.dirty || _missions.dirty || _levelStatus.dirty || _frisbeeStatus.dirty || _trophyStatus.dirty;
		}

		// Setting true marks only this object, while clearing also resets every sub-object, which
		// Save relies on after a write.
		private set
		{
			if (value)
			{
				_dirty = true;

			}
			else
			{
				_dirty = false;
				_stats.dirty = false;
				_missions.dirty = false;
				_levelStatus.dirty = false;
				_frisbeeStatus.dirty = false;
				_trophyStatus.dirty = false;
			}
		}
	}




	int _xp;
	public int xp
	{
		get
		{
			return _xp;
		}

		set
		{
			// Values above maxXp are clamped, and an unchanged value raises no dirty flag and no
			// callbacks.
			int newXp = value > maxXp ? maxXp : value;

			if (newXp != _xp)
			{
				_xp = newXp;
				dirty = true;

				int newRank = CalculateRank(_xp);
				
				// The rank cached in _rank is recomputed on each xp change, and bonus level
				// unlocks follow the new rank before any handler runs.
				bool rankChanged = (_rank != newRank);
				if (rankChanged)
				{
					_rank = newRank;
					_levelStatus.UpdateBonusLevelUnlockedForRank(_rank);
				}
				
				// The xp handler runs before the rank handler, and both see xp and rank already
				// updated.
				if (xpChangedHandler != null)
				{
					xpChangedHandler();
				}
				
				if (rankChanged)
				{
					if (rankChangedHandler != null)
					{
						rankChangedHandler();
					}
				}
			}
		}
	}

	public static int CalculateRank(int xp)
	{
		// Adds up thresholds and returns the first rank whose running total exceeds xp: xp 5
		// passes 3 and stops at 6, giving rank 2. Negative xp gives rank 1, and xp at or above
		// maxXp gives maxRank.
		int newRank = maxRank;

		if (xp < maxXp)
		{
			int xpThreshold = 0;
			
			for (int i = 0; i < maxRank; ++i)
			{
				xpThreshold += XP_TO_NEXT_RANK[i];
				
				if (xp < xpThreshold)
				{
					newRank = i + 1;
					break;
				}
			}
		}
		
		return newRank;
	}

	public static int CalculateXpForRank(int rank)
	{
		int xp = 0;

		// Sums the costs of all ranks below the given one, so rank 1 starts at 0 xp and rank 3 at
		// 6.
		for (int i = 0; i < rank - 1; ++i)
		{
			xp += XP_TO_NEXT_RANK[i];
		}
		
		return xp;
	}

	int _rank;
	public int rank
	{
		get
		{
			return _rank;
		}
	}

	static public int maxRank
	{
		get
		{
			return XP_TO_NEXT_RANK.Length + 1;
		}
	}

	static public readonly int maxXp = 0;
	/// <summary>
	/// Runs after the static field initializers, so the table is filled before it is summed.
	/// </summary>
	static PlayerData()
	{
		foreach (int xpNeeded in XP_TO_NEXT_RANK)
		{
			maxXp += xpNeeded;
		}
	}

    #endregion

    #region Upgrade/Xp Data Access

    public bool ShouldAwardCoinsInsteadOfXP()
    {
        return rank >= maxRank;
    }

    public int GetCoinAmountForXP(int unboostedXp)
    {
        return unboostedXp * GameData.COINS_PER_XP_WHEN_MAX_RANK;
    }

	public int ApplyBoostToXP(int unboostedXp)
	{
		return unboostedXp + stats[Stat.XpBoostLevel];
	}

	public void AddXpWithBoost(int unboostedXp)
	{
		// The boost is the upgrade's effect at the current XpBoostLevel, rounded down and added
		// before the xp setter clamps the total and recomputes the rank.
		xp += unboostedXp + Mathf.FloorToInt(GetEffectForCurrentLevel(Stat.XpBoostLevel));
	}

	int _currentWorldIndex;
	public int currentWorldIndex 
    {
		get {
			return _currentWorldIndex;
		}
		set {
			
			if (_currentWorldIndex != value) {
				
				_currentWorldIndex = value;
				_dirty = true;
				
			}
		}
	}
	
	int _currentLevelIndex;
	public int currentLevelIndex 
    {
		get {
			return _currentLevelIndex;
		}
		set {
			
			if (_currentLevelIndex != value) {
				
				_currentLevelIndex = value;
				_dirty = true;
				
			}
		}
    }

    FrisbeeID _currentFrisbeeId;
    public FrisbeeID currentFrisbeeId
    {
       get
		{
			return _currentFrisbeeId;
		}
       
        set
        {
            if (_currentFrisbeeId != value)
            {
                _currentFrisbeeId = value;
                _dirty = true;
            }
        }
    }

    public float GetEffectForCurrentLevel(Stat upgrade)
    {
        // Reads the upgrade level from the singleton's statistics, not from this object's.
        return UpgradeData.GetEffect(upgrade, PlayerData.instance.stats[upgrade]);
    }

    public bool shouldShowAds
    {
        get
        {
            Debug.Log("PlayerData.instance.shouldShowAds. InAppPurchasesValidated count:" + stats[Stat.InAppPurchasesValidated]);
            // Ads show only when no purchase is recorded, validated or not, and enough levels
            // are completed.
            return (stats[Stat.InAppPurchases] <= 0 && stats[Stat.InAppPurchasesValidated] <= 0 && levelStatus.CountLevelsCompleted() >= Globals.LEVELS_TO_COMPLETE_BEFORE_ACTIVATING_ADS);
        }
    }

	Statistics _stats;

	public Statistics stats
	{
		get { return _stats; }
	}

	MissionControl _missions;
	public MissionControl missions
	{
		get
		{
			return _missions;
		}
	}

	LevelStatusIndex _levelStatus;
	public LevelStatusIndex levelStatus
	{
		get
		{
			return _levelStatus;
		}
	}
	
	FrisbeeStatusIndex _frisbeeStatus;
	public FrisbeeStatusIndex frisbeeStatus
	{
		get
		{
			return _frisbeeStatus;
		}
	}

	TrophyStatusIndex _trophyStatus;
	public TrophyStatusIndex trophyStatus
	{
		get
		{
			return _trophyStatus;
		}
	}

	public void ActivateMissions(IGameEventSource missionEventSource)
	{
		_missions.ActivateAll(_stats, missionEventSource);
	}

	public void DeactivateMissions()
	{
		_missions.DeactivateAll();
	}

	public bool CanAfford(int coins)
	{
		return true;
	}

	public bool BuyLevel(int worldIndex, int levelIndex)
	{
		// Only a locked level can be bought; any other status logs an error and returns false.
		if (_levelStatus[worldIndex, levelIndex] == LevelStatus.Locked)
		{
			int unlockCost = GameData.GetLevelUnlockCost(worldIndex, levelIndex);
			
			if (CanAfford(unlockCost))
			{
				// The cost is recorded only when the level index lies inside the world. The
				// event's Level parameter reads like "2-5" for world 2, level 5.
				if (levelIndex < GameData.GetLevelCount(worldIndex))
				{
					_levelStatus[worldIndex, levelIndex] = LevelStatus.Unlocked;
					_stats[Stat.CoinsSpentOnLevelSkip] += unlockCost;
					Flurry.LogEventWithAParameter("Level Skip Purchased", "Level", worldIndex + "-" + levelIndex);
					return true;
				}
			}
		}
		else
		{
			Debug.LogError("Trying to buy level but it is already unlocked");
		}
		return false;
	}

	public bool UnlockWorld(int worldIndex)
	{
		if (!_levelStatus.IsWorldUnlocked(worldIndex))
		{
			int unlockCost = GameData.GetWorldUnlockCost(worldIndex);

			// A negative unlock cost returns false without unlocking.
			if (unlockCost < 0)
			{
				return false;
			}
			
			if (CanAfford(unlockCost))
			{
					// A world counts as unlocked once its first level is unlocked.
					_levelStatus[worldIndex, 0] = LevelStatus.Unlocked;
					_stats[Stat.CoinsSpentOnLevelSkip] += unlockCost;
					return true;
			}
		}
		
		return false;
	}
	
	public bool BuyFrisbee(FrisbeeID frisbeeID)
	{
		if (instance.frisbeeStatus[frisbeeID] == FrisbeeStatus.Locked)
		{
			int cost = FrisbeeData.GetFrisbeeCostToUnlock(frisbeeID);

			if (cost < 0)
			{
				return false;
			}

			if (CanAfford(cost))
			{
				_stats[Stat.CoinsSpentOnLevelSkip] += cost;
				frisbeeStatus[frisbeeID] = FrisbeeStatus.Unlocked;

				// Keys and values are two lists separated by semicolons, kept in matching order.
				string keys = "FrisbeeName;FrisbeeID";
				string values = Strings.Get(FrisbeeData.GetFrisbeeName(frisbeeID)) + ";" + frisbeeID.ToString();
			
				Flurry.LogEventWithSeveralParameters("Custom Frisbee Purchased", keys, values);
            
				return true;
			}
		}
		else
		{
			Debug.LogWarning("You tryed to buy a locked frisbee");
		}

		return false;
	}
	
	public bool BuyUpgrade(Stat upgradeType)
	{
		// Buys the next level only while the current one is below the maximum. The price is for
		// level current+1, and a negative price refuses the purchase.
		if (_stats[upgradeType] < UpgradeData.GetMaxLevel(upgradeType))
		{
			int price = UpgradeData.GetPrice(upgradeType, _stats[upgradeType]+1);

			if (price < 0)
			{
				return false;
			}

			if (CanAfford(price))
			{
				_stats[upgradeType]++;
				_stats[Stat.CoinsSpentOnUpgrades] += price;

				Flurry.LogEventWithAParameter("Upgrade " + upgradeType + " Purchased", "Tier", _stats[upgradeType].ToString());

				return true;
			}
		}

		return false;
	}

	static string GetSaveDataPath()
	{
		string saveDataPath = DeviceUtility.GetSavePath() + "/playerdata";
		Debug.Log("playerdata save data path: \"" + saveDataPath + "\"");
		return saveDataPath;
	}

	public void Save()
	{
		try
		{
			// Initial capacity only; the stream grows if the data is larger.
			MemoryStream stream = new MemoryStream(1024 * 8);
			BinaryWriter writer = new BinaryWriter(stream);
			
			writer.Write(VERSION);


			Dictionary<Key, string> savedData = new Dictionary<Key, string>((int) Key.Count);

			savedData[Key.Xp] = _xp.ToString();
			savedData[Key.Stats] = _stats.ToString();
			savedData[Key.Missions] = _missions.ToString();
			savedData[Key.LevelStatus] = _levelStatus.ToString();
			savedData[Key.FrisbeeStatus] = _frisbeeStatus.ToString();
			savedData[Key.TrophyStatus] = _trophyStatus.ToString();
			savedData[Key.CurrentWorldIndex] = _currentWorldIndex.ToString();
			savedData[Key.CurrentLevelIndex] = _currentLevelIndex.ToString();
			savedData[Key.EarnCurrenyData] = _earnCurrenyData;
			savedData[Key.CurrentFrisbeeID] = _currentFrisbeeId.ToString();

			writer.WriteEnumStringDictionary<Key>(savedData);

			// GetBuffer returns the whole backing array, which can be longer than the written
			// data, so stream.Length is passed as the length.
			FileUtil.Save(GetSaveDataPath(), SECRET, stream.GetBuffer(), 0, (int)stream.Length);
			stream.Close();



			// Flags are cleared only after the write succeeds. On an exception they stay set, so a
			// later Save writes again.
			dirty = false;
		}
		catch (Exception e)
		{
			Debug.LogError("Error saving player info: "+e.ToString());
		}
	}

	/// <summary>
	/// With initNew false every field keeps its default value for Load to fill in.
	/// </summary>
	private PlayerData(bool initNew)
	{
		if (initNew)
		{
			_xp = 0;
			_currentWorldIndex = 0;
			_currentLevelIndex = 0;
			_earnCurrenyData = string.Empty;
            _currentFrisbeeId = FrisbeeID.Frisbee024;
			
			_stats = new Statistics();
			_missions = new MissionControl();
			_levelStatus = new LevelStatusIndex();
			_frisbeeStatus = new FrisbeeStatusIndex();
			_trophyStatus = new TrophyStatusIndex();

			_rank = CalculateRank(_xp);
		}
	}

	private static PlayerData Load()
	{
		try
		{
			PlayerData loadedData = new PlayerData(false);

			byte[] buffer = FileUtil.Load(GetSaveDataPath(), SECRET);

			MemoryStream stream = new MemoryStream(buffer);

			BinaryReader reader = new BinaryReader(stream);
			
			// The version is only logged; nothing read below depends on it.
			int loadedVersion = reader.ReadInt32(); 
			Debug.Log("Loading player info, version " + loadedVersion);

			Dictionary<Key, string> savedData = reader.ReadEnumStringDictionary<Key>();

			// Each missing key falls back to a fresh default, so a file lacking some keys still
			// loads. A number that fails to parse throws, and the whole file is then replaced by
			// new data.
			loadedData._xp = savedData.ContainsKey( Key.Xp ) ? int.Parse(savedData[Key.Xp]) : 0;
			loadedData._stats = savedData.ContainsKey( Key.Stats ) ? Statistics.Parse(savedData[Key.Stats]) : new Statistics();
			loadedData._missions = savedData.ContainsKey( Key.Missions ) ? MissionControl.Parse(savedData[Key.Missions]) : new MissionControl();
			loadedData._levelStatus = savedData.ContainsKey( Key.LevelStatus ) ? LevelStatusIndex.Parse(savedData[Key.LevelStatus]) : new LevelStatusIndex();
			loadedData._frisbeeStatus = savedData.ContainsKey( Key.FrisbeeStatus ) ? FrisbeeStatusIndex.Parse(savedData[Key.FrisbeeStatus]) : new FrisbeeStatusIndex();
			loadedData._trophyStatus = savedData.ContainsKey( Key.TrophyStatus ) ? TrophyStatusIndex.Parse(savedData[Key.TrophyStatus]) : new TrophyStatusIndex();
			loadedData._currentWorldIndex = savedData.ContainsKey( Key.CurrentWorldIndex ) ? int.Parse(savedData[Key.CurrentWorldIndex]) : 0;
			loadedData._currentLevelIndex = savedData.ContainsKey( Key.CurrentLevelIndex ) ? int.Parse(savedData[Key.CurrentLevelIndex]) : 0;
			loadedData._earnCurrenyData = savedData.ContainsKey( Key.EarnCurrenyData ) ? savedData[Key.EarnCurrenyData] : string.Empty;
			loadedData._currentFrisbeeId = FrisbeeID.Frisbee024;
            if(savedData.ContainsKey(Key.CurrentFrisbeeID))
            {
                string enumString = savedData[Key.CurrentFrisbeeID];
                // Checking the name with IsDefined keeps an unknown frisbee name from throwing in
                // Enum.Parse, so the default stays instead.
                if(Enum.IsDefined(typeof(FrisbeeID), enumString))
                {
                    loadedData._currentFrisbeeId = (FrisbeeID)Enum.Parse(typeof(FrisbeeID), enumString);
                }
            }
			
			// Rank is not saved; it is recomputed from xp here.
			loadedData._rank = CalculateRank(loadedData._xp);
			
			stream.Close();
			
			return loadedData;
		}
		catch (Exception e)
		{
			// A missing file is logged as information and other failures as a warning; both return
			// new data.
			if (e is FileNotFoundException)
			{
				Debug.Log("Player data not found");
			}
			else
			{
				Debug.LogWarning("Failed to load player data: " + e.Message);
			}
			
			return new PlayerData(true);
		}
	}

	public static void Clear()
	{
		// Drops the cached instance without saving, so the next access reloads from the file.
		_instance = null;
	}

	public static void Delete()
	{
		// Removes the file but leaves any loaded instance in memory.
		File.Delete(GetSaveDataPath());
	}
	
	private static PlayerData _instance = null;
	public static PlayerData instance
	{
		get
		{
			if (_instance == null)
			{
				// Load never returns null, because each failure yields fresh data.
				_instance = Load();
			}
			
			return _instance;
		}
	}

    #endregion
}
