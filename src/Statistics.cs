using System;
using UnityEngine;


/// <summary>
/// Holds every counter of the player profile, keyed by Stat, with a handler list per counter.
/// ToString and Parse convert it to and from a ";"-separated text form, as TrophyStatusIndex does.
/// StarCoinBalance is not kept but given as the coins collected less the coins spent, and its
/// handlers are called whenever one of those changes.
/// </summary>
public class Statistics
{
	#region Constants
	public const string HEADER = "Stats";
	#endregion
	
	#region Fields - Public
	/// <summary>
	/// Set by the indexer whenever a counter actually changes. Parse leaves it false.
	/// </summary>
	public bool dirty = false;
	#endregion
	
	#region Fields - Private
	int[] _values;
	
	Action<Stat, int>[] _changedHandlers;
	#endregion
	
	#region Constructors
	public Statistics()
	{
		Stat[] allStats = (Stat[]) Enum.GetValues(typeof(Stat));
		int highestStat = (int) allStats[allStats.Length - 1];
		
		_values = new int[highestStat + 1];
		_changedHandlers = new Action<Stat, int>[highestStat + 1];
	}
	#endregion
	
	#region Properties
	public int this[Stat stat]
	{
		get
		{
			if (stat == Stat.StarCoinBalance)
			{
				return _values[(int) Stat.Total_Coins_Collected] - _values[(int) Stat.CoinsSpentOnLevelSkip] - _values[(int) Stat.CoinsSpentOnUpgrades];
			}
			
			return _values[(int) stat];
		}
		set
		{
			if (value != _values[(int) stat])
			{
				_values[(int) stat] = value;
				dirty = true;
				
				CallChangedHandlers(stat);
				
				if (stat == Stat.Total_Coins_Collected || stat == Stat.CoinsSpentOnLevelSkip || stat == Stat.CoinsSpentOnUpgrades)
				{
					CallChangedHandlers(Stat.StarCoinBalance);
				}
			}
		}
	}
	#endregion
	
	#region Public Methods
	public void AddStatChangedHandler(Stat stat, Action<Stat, int> handler)
	{
		_changedHandlers[(int) stat] += handler;
	}
	
	public void RemoveStatChangedHandler(Stat stat, Action<Stat, int> handler)
	{
		_changedHandlers[(int) stat] -= handler;
	}
	
	/// <summary>
	/// Lists the counters that are not 0 after the header as name=value, for example
	/// "Stats;TOTAL_FLICKS=12;Total_Coins_Collected=340".
	/// </summary>
	public override string ToString()
	{
		System.Text.StringBuilder result = new System.Text.StringBuilder(HEADER);
		
		for (int i = 0; i < _values.Length; i++)
		{
			if (_values[i] != 0)
			{
				result.Append(';').Append(((Stat) i).ToString()).Append('=').Append(_values[i]);
			}
		}
		
		return result.ToString();
	}
	
	/// <summary>
	/// Throws ArgumentException if the first field is not HEADER, and on a malformed entry.
	/// Unknown names are skipped; no handlers run and dirty stays false.
	/// </summary>
	public static Statistics Parse(string str)
	{
		string[] words = str.Split(';');
		
		if (words[0] != Statistics.HEADER)
		{
			throw new ArgumentException();
		}
		
		Statistics result = new Statistics();
		
		for (int i = 1; i < words.Length; i++)
		{
			string[] fields = words[i].Split('=');
			
			if (fields.Length != 2)
			{
				throw new ArgumentException();
			}
			
			if (Enum.IsDefined(typeof(Stat), fields[0]))
			{
				Stat stat = (Stat) Enum.Parse(typeof(Stat), fields[0]);
				
				result._values[(int) stat] = int.Parse(fields[1]);
			}
		}
		
		return result;
	}
	#endregion
	
	#region Private Methods
	void CallChangedHandlers(Stat stat)
	{
		Action<Stat, int> callback = _changedHandlers[(int) stat];
		if (callback != null)
		{
			callback(stat, this[stat]);
		}
	}
	#endregion
}
