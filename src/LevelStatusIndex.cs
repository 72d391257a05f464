using System;
using UnityEngine;


/// <summary>
/// Holds the status of every level of every world. ToString and Parse convert it to and from a
/// ";"-separated text form, as TrophyStatusIndex does.
/// </summary>
public class LevelStatusIndex
{
	#region Constants
	public const string HEADER = "LevelStatus";
	#endregion
	
	#region Fields - Public
	/// <summary>
	/// Set by the indexer whenever a status actually changes. Parse leaves it false.
	/// </summary>
	public bool dirty = false;
	
	/// <summary>
	/// Called with the world and level of each bonus level that a rank unlocks.
	/// </summary>
	public Action<int, int> bonusLevelUnlockedHandler;
	#endregion
	
	#region Fields - Private
	LevelStatus[][] _status;
	#endregion
	
	#region Constructors
	/// <summary>
	/// A new index has only the first level of the first world unlocked.
	/// </summary>
	public LevelStatusIndex()
	{
		_status = new LevelStatus[GameData.GetWorldCount()][];
		
		for (int w = 0; w < _status.Length; w++)
		{
			_status[w] = new LevelStatus[GameData.GetLevelCount(w)];
		}
		
		_status[0][0] = LevelStatus.Unlocked;
	}
	#endregion
	
	#region Properties
	public LevelStatus this[int worldIndex, int levelIndex]
	{
		get
		{
			return _status[worldIndex][levelIndex];
		}
		set
		{
			if (value != _status[worldIndex][levelIndex])
			{
				_status[worldIndex][levelIndex] = value;
				dirty = true;
			}
		}
	}
	#endregion
	
	#region Public Methods
	public void SetLevelStatusIfBetter(int worldIndex, int levelIndex, LevelStatus status)
	{
		if (status > this[worldIndex, levelIndex])
		{
			this[worldIndex, levelIndex] = status;
		}
	}
	
	/// <summary>
	/// A normal world is unlocked once its first level is. Bonus and gift worlds are always open;
	/// their levels are unlocked one by one, by rank and by gifts.
	/// </summary>
	public bool IsWorldUnlocked(int worldIndex)
	{
		return GameData.GetWorldType(worldIndex) != GameData.WorldType.Normal || _status[worldIndex][0] != LevelStatus.Locked;
	}
	
	/// <summary>
	/// Returns the share of the world's levels that are completed, from 0 to 1.
	/// </summary>
	public float GetWorldCompleteFactor(int worldIndex)
	{
		return CountLevelsCompleted(worldIndex) / (float) _status[worldIndex].Length;
	}
	
	public int CountLevelsCompleted()
	{
		int result = 0;
		for (int w = 0; w < _status.Length; w++)
		{
			result += CountLevelsCompleted(w);
		}
		return result;
	}
	
	int CountLevelsCompleted(int worldIndex)
	{
		int result = 0;
		foreach (LevelStatus status in _status[worldIndex])
		{
			if (status > LevelStatus.Unlocked)
			{
				result++;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Unlocks each locked bonus level whose rank is reached and reports it to
	/// bonusLevelUnlockedHandler.
	/// </summary>
	public void UpdateBonusLevelUnlockedForRank(int rank)
	{
		foreach (int w in GameData.GetBonusWorlds())
		{
			for (int l = 0; l < _status[w].Length; l++)
			{
				if (_status[w][l] == LevelStatus.Locked && GameData.GetBonusLevelUnlockRank(w, l) <= rank)
				{
					this[w, l] = LevelStatus.Unlocked;
					
					if (bonusLevelUnlockedHandler != null)
					{
						bonusLevelUnlockedHandler(w, l);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Lists every level that is not locked after the header as world,level,status, for example
	/// "LevelStatus;0,0,CompletedGold;0,1,Unlocked".
	/// </summary>
	public override string ToString()
	{
		System.Text.StringBuilder result = new System.Text.StringBuilder(HEADER);
		
		for (int w = 0; w < _status.Length; w++)
		{
			for (int l = 0; l < _status[w].Length; l++)
			{
				if (_status[w][l] != LevelStatus.Locked)
				{
					result.Append(';').Append(w).Append(',').Append(l).Append(',').Append(_status[w][l]);
				}
			}
		}
		
		return result.ToString();
	}
	
	/// <summary>
	/// Throws ArgumentException if the first field is not HEADER, and on a malformed entry.
	/// Levels the game no longer has and unknown status names are skipped; dirty stays false.
	/// </summary>
	public static LevelStatusIndex Parse(string str)
	{
		string[] words = str.Split(';');
		
		if (words[0] != LevelStatusIndex.HEADER)
		{
			throw new ArgumentException();
		}
		
		LevelStatusIndex result = new LevelStatusIndex();
		
		for (int i = 1; i < words.Length; i++)
		{
			string[] fields = words[i].Split(',');
			
			if (fields.Length != 3)
			{
				throw new ArgumentException();
			}
			
			int w = int.Parse(fields[0]);
			int l = int.Parse(fields[1]);
			
			if (GameData.IsLevel(w, l) && Enum.IsDefined(typeof(LevelStatus), fields[2]))
			{
				result._status[w][l] = (LevelStatus) Enum.Parse(typeof(LevelStatus), fields[2]);
			}
		}
		
		return result;
	}
	#endregion
}
