/*
 * Keeps a lock status for each TrophyID in an array indexed by the enum value. Changing a status
 * through the indexer sets dirty, and each new unlock calls the registered handlers and logs an
 * analytics event. ToString and Parse convert to and from a text form: the header followed by the
 * names of unlocked trophies, joined with semicolons.
 */
using System;
using UnityEngine;


public class TrophyStatusIndex
{
	#region Constants
	public const string HEADER = "TrophyStatus";
	#endregion
	
	#region Fields - Public
	/// <summary>
	/// Set by the indexer on every real change and not cleared anywhere in this class.
	/// </summary>
	public bool dirty = false;
	#endregion
	
	#region Fields - Private
	TrophyStatus[] _status;
	
	Action<TrophyID> _unlockHandler;
	#endregion
	
	#region Constructors
	public TrophyStatusIndex()
	{
		TrophyID[] allTrophies = (TrophyID[]) Enum.GetValues(typeof(TrophyID));
		int highestTrophyID = (int) allTrophies[allTrophies.Length - 1];
		
		_status = new TrophyStatus[allTrophies.Length];
		
		for (int i = 0; i <= highestTrophyID; i++)
		{
			_status[i] = TrophyStatus.Locked;
		}
	}
	#endregion
	
	#region Properties
	public TrophyStatus this[TrophyID trophy]
	{
		get
		{
			return _status[(int) trophy];
		}
		set
		{
			// Assigning the value a trophy already has does nothing: no dirty flag, no handler
			// call and no event.
			if (value != _status[(int) trophy])
			{
				_status[(int) trophy] = value;
				dirty = true;

				// Notify listener
				if (value == TrophyStatus.Unlocked)
				{
					// Copied to a local before the null check, so the check and the call use the
					// same delegate.
					Action<TrophyID> callback = _unlockHandler;
					if (callback != null)
					{
						callback(trophy);
					}
					
					// Flurry event
					string parameters = "TrophyName;TrophyId";
					
					string trophyName = Strings.Get(TrophyData.GetTrophyName(trophy));
					string values = trophyName + ";" + trophy.ToString();
					// The values line up with the parameter names, for example the localized name
					// followed by "Trophy_2_3".
					Seltalio.Plugins.Flurry.Flurry.LogEventWithSeveralParameters("Trophy Found", parameters, values);
				}
			}
		}
	}
	#endregion
	
	#region Public Methods
	public int CountUnlockedTrophies(int collection)
	{
		int numTrophies = TrophyData.GetCollectionTrophyCount(collection);
		
		int result = 0;
		for (int i = 0; i < numTrophies; i++)
		{
			TrophyID id = TrophyData.GetCollectionTrophy(collection, i);
			
			if (this[id] == TrophyStatus.Unlocked)
			{
				result++;
			}
		}
		return result;
	}
	
	public int CountUnlockedTrophies()
	{
		TrophyID[] allTrophies = (TrophyID[]) Enum.GetValues(typeof(TrophyID));
		
		int result = 0;
		foreach (TrophyID id in allTrophies)
		{
			if (this[id] == TrophyStatus.Unlocked)
			{
				result++;
			}
		}
		return result;
	}
	
	public float GetCollectionCompleteFactor(int collection)
	{
		// Four unlocked trophies in a collection of ten give 4 / 10f = 0.4.
		return CountUnlockedTrophies(collection) / (float) TrophyData.GetCollectionTrophyCount(collection);
	}
	
	public float GetCompleteFactor()
	{
		return CountUnlockedTrophies() / (float) TrophyData.trophyCount;
	}
	
	public override string ToString()
	{
		int unlockedCount = 0;
		foreach (TrophyStatus status in _status)
		{
			if (status == TrophyStatus.Unlocked)
			{
				unlockedCount++;
			}
		}
		
		// One slot for the header plus one for each unlocked trophy; with Trophy_1_1 and
		// Trophy_2_3 unlocked the result is "TrophyStatus;Trophy_1_1;Trophy_2_3", and with none it
		// is just "TrophyStatus".
		string[] words = new string[unlockedCount + 1];
		
		int index = 0;
		
		words[index++] = TrophyStatusIndex.HEADER;
		
		for (int i = 0; i < _status.Length; i++)
		{
			if (_status[i] == TrophyStatus.Unlocked)
			{
				words[index++] = ((TrophyID) i).ToString();
			}
		}
		
		return string.Join(";", words);
	}
	
	public static TrophyStatusIndex Parse(string str)
	{
		string[] words = str.Split(';');
		
		// Any other first field, including an empty one, throws ArgumentException.
		if (words[0] != TrophyStatusIndex.HEADER)
		{
			throw new ArgumentException();
		}
		
		TrophyStatusIndex result = new TrophyStatusIndex();
		
		for (int i = 1; i < words.Length; i++)
		{
			// A name not declared in TrophyID is skipped, and a repeated name just sets Unlocked
			// again.
			if (Enum.IsDefined(typeof(TrophyID), words[i]))
			{
				TrophyID trophy = (TrophyID) Enum.Parse(typeof(TrophyID), words[i]);
				
				// Writes the array directly, so a parsed index starts with dirty false and no
				// handler or analytics call.
				result._status[(int) trophy] = TrophyStatus.Unlocked;
			}
		}
		
		return result;
	}
	
	public void AddUnlockHandler(Action<TrophyID> handler)
	{
		_unlockHandler += handler;
	}
	
	public void RemoveUnlockHandler(Action<TrophyID> handler)
	{
		_unlockHandler -= handler;
	}
	#endregion
}
