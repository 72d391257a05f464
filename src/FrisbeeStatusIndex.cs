using System;
using UnityEngine;


/// <summary>
/// Holds the locked or unlocked status of every disc. ToString and Parse convert it to and from a
/// ";"-separated text form, as TrophyStatusIndex does.
/// </summary>
public class FrisbeeStatusIndex
{
	#region Constants
	public const string HEADER = "FrisbeeStatus";
	#endregion
	
	#region Fields - Public
	/// <summary>
	/// Set by the indexer whenever a status actually changes. Parse leaves it false.
	/// </summary>
	public bool dirty = false;
	#endregion
	
	#region Fields - Private
	FrisbeeStatus[] _status;
	#endregion
	
	#region Constructors
	/// <summary>
	/// A new index has the discs that start unlocked unlocked and every other disc locked.
	/// </summary>
	public FrisbeeStatusIndex()
	{
		_status = new FrisbeeStatus[FrisbeeData.frisbeeCount];
		
		for (int i = 0; i < _status.Length; i++)
		{
			bool startsUnlocked = FrisbeeData.GetFrisbeeFrisbeeUnlockType((FrisbeeID) i) == FrisbeeUnlockType.StartsUnlocked;
			_status[i] = startsUnlocked ? FrisbeeStatus.Unlocked : FrisbeeStatus.Locked;
		}
	}
	#endregion
	
	#region Properties
	public FrisbeeStatus this[FrisbeeID frisbee]
	{
		get
		{
			return _status[(int) frisbee];
		}
		set
		{
			if (value != _status[(int) frisbee])
			{
				_status[(int) frisbee] = value;
				dirty = true;
			}
		}
	}
	#endregion
	
	#region Public Methods
	public int CountUnlockedFrisbees(int collection)
	{
		int numFrisbees = FrisbeeData.GetCollectionFrisbeeCount(collection);
		
		int result = 0;
		for (int i = 0; i < numFrisbees; i++)
		{
			if (this[FrisbeeData.GetCollectionFrisbee(collection, i)] == FrisbeeStatus.Unlocked)
			{
				result++;
			}
		}
		return result;
	}
	
	public float GetCollectionCompleteFactor(int collection)
	{
		return CountUnlockedFrisbees(collection) / (float) FrisbeeData.GetCollectionFrisbeeCount(collection);
	}
	
	/// <summary>
	/// True when a locked disc bought with coins costs more than coinsBefore but no more than
	/// coinsNow, so the coins won since coinsBefore made it affordable.
	/// </summary>
	public bool AnyNewFrisbeesBuyable(int coinsBefore, int coinsNow)
	{
		for (int i = 0; i < _status.Length; i++)
		{
			FrisbeeID id = (FrisbeeID) i;
			
			if (_status[i] == FrisbeeStatus.Locked && FrisbeeData.GetFrisbeeFrisbeeUnlockType(id) == FrisbeeUnlockType.Coin)
			{
				int cost = FrisbeeData.GetFrisbeeCostToUnlock(id);
				
				if (cost > coinsBefore && cost <= coinsNow)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Lists only unlocked discs after the header, for example "FrisbeeStatus;Frisbee024;Frisbee001".
	/// </summary>
	public override string ToString()
	{
		System.Collections.Generic.List<string> words = new System.Collections.Generic.List<string>();
		
		words.Add(FrisbeeStatusIndex.HEADER);
		
		for (int i = 0; i < _status.Length; i++)
		{
			if (_status[i] == FrisbeeStatus.Unlocked)
			{
				words.Add(((FrisbeeID) i).ToString());
			}
		}
		
		return string.Join(";", words.ToArray());
	}
	
	/// <summary>
	/// Throws ArgumentException if the first field is not HEADER. The listed discs are unlocked and
	/// every other disc locked; unknown names are skipped.
	/// </summary>
	public static FrisbeeStatusIndex Parse(string str)
	{
		string[] words = str.Split(';');
		
		if (words[0] != FrisbeeStatusIndex.HEADER)
		{
			throw new ArgumentException();
		}
		
		FrisbeeStatusIndex result = new FrisbeeStatusIndex();
		
		for (int i = 0; i < result._status.Length; i++)
		{
			result._status[i] = FrisbeeStatus.Locked;
		}
		
		for (int i = 1; i < words.Length; i++)
		{
			if (Enum.IsDefined(typeof(FrisbeeID), words[i]))
			{
				FrisbeeID frisbee = (FrisbeeID) Enum.Parse(typeof(FrisbeeID), words[i]);
				
				result._status[(int) frisbee] = FrisbeeStatus.Unlocked;
			}
		}
		
		return result;
	}
	#endregion
}
