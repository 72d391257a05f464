/*
 * Fills the statistics screen with labelled player stats: Show registers a change handler for each
 * listed stat and draws once, Hide removes those handlers, and each redraw writes into the
 * columns' label pairs. Names and values are built as parallel newline-separated strings, so each
 * name lines up with its value in the neighbouring label.
 */
using UnityEngine;
using System.Text;

// A class taking care of setting up the Backpack Statistics screen.
public class BackPackStatistics : UIScreen
{
	[SerializeField] 
	private Column[] _columns;
	
	[SerializeField]
	private UILabel centerTitle;
	
	/// <summary>
	/// Entries appear in this order. An entry without stat gets the enum's default value, and one
	/// without type gets StatType's first member, Distance, so MetersFlown is formatted as a
	/// distance.
	/// </summary>
	private ShownStat[] _shownStats = new ShownStat[] 
	{
		new ShownStat() { statName = StringID.STAT_NAME_CRASH, type = StatType.Number },
		new ShownStat() { stat = Stat.CrashIntoAnimals, statName = StringID.STAT_NAME_CRASHINTOANIMALS, type = StatType.Number },
		new ShownStat() { stat = Stat.Rings, statName = StringID.STAT_NAME_RINGS, type = StatType.Number },
		new ShownStat() { stat = Stat.Stars, statName = StringID.STAT_NAME_STARS, type = StatType.Number },
		new ShownStat() { stat = Stat.MetersFlown, statName = StringID.STAT_NAME_METERSFLOWN },
		new ShownStat() { stat = Stat.Sawblades, statName = StringID.STAT_NAME_SAWBLADES, type = StatType.Number },
		new ShownStat() { stat = Stat.BombsDodged, statName = StringID.STAT_NAME_BOMBSDODGED, type = StatType.Number },
		new ShownStat() { stat = Stat.FansFlownThrough, statName = StringID.STAT_NAME_FANSFLOWNTHROUGH, type = StatType.Number },
		new ShownStat() { stat = Stat.MagnetsFlownThrough, statName = StringID.STAT_NAME_MAGNETSFLOWNTHROUGH, type = StatType.Number },
		new ShownStat() { stat = Stat.Flicks, statName = StringID.STAT_NAME_FLICKS, type = StatType.Number },
		new ShownStat() { stat = Stat.GiftsCollectedIngame, statName = StringID.STAT_NAME_GIFTSCOLLECTEDINGAME, type = StatType.Number },
		new ShownStat() { stat = Stat.LockedFlightElementsFlownThrough, statName = StringID.STAT_NAME_LOCKEDFLIGHTELEMENTSFLOWNTHROUGH, type = StatType.Number },
		new ShownStat() { stat = Stat.SecondsFlown, statName = StringID.STAT_NAME_SECONDSFLOWN, type = StatType.Time },
	};

	/// <summary>
	/// With thirteen entries and thirteen per column, all stats fit in the first column.
	/// </summary>
	private const int MAX_STATS_PER_COLUMN = 13;
	private const float A_MINUTE = 60f;
	private const float AN_HOUR = 3600f;
	private const float A_DAY = 86400f;
	
	// Setup screen.
	public override void Init()
	{
		base.Init();

		centerTitle.text = Strings.Get(StringID.BACKPACK_TAB_STATISTICS);

		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>();

		if (backButtonLoader == null)
		{
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}

		backButtonLoader.LoadBackButton(gameObject);
	}

	// Show screen.
	public override void Show()
	{
		base.Show();

		StarCounter.instance.Show(StarCounter.Mode.StarCoins, true, false);

		Statistics stats = PlayerData.instance.stats;
		
		// Handlers are added here and removed in Hide, so the labels are redrawn on stat changes
		// only while the screen is shown.
		for (int i = 0; i < _shownStats.Length; i++)
			stats.AddStatChangedHandler(_shownStats[i].stat, OnStatChanged);
		
		UpdateDescriptionsAndTitlesAndStats();
	}

	// Hide screen.
	public override void Hide()
	{
		base.Hide();

		Statistics stats = PlayerData.instance.stats;

		for (int i = 0; i < _shownStats.Length; i++)
			stats.RemoveStatChangedHandler(_shownStats[i].stat, OnStatChanged);
	}

	// Navigation.
	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}

	// Overriding Android back button behaviour.
	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}

	// Formats the stats.
	private string FormatStat(int value, StatType type)
	{
		string s = null;
		
		if (type == StatType.Number)
		{
			s = value.ToString();
		}
		else if (type == StatType.Distance)
		{
			// Values under 1000 stay in metres, so 950 gives "950 m"; 1500 gives 1.5 km with one
			// decimal.
			if (value < 1000)
				s = string.Format("{0} m", value);
			else
				s = string.Format("{0:F1} km", value / 1000f);
		}
		else if (type == StatType.Time)
		{
			// The int is compared with the float limits; 45 gives "45 s", 90 gives 1.5 minutes,
			// 7200 gives 2.0 hours and 172800 gives 2.0 days.
			if (value < A_MINUTE)
				s = string.Format("{0} s", value); 
			else if (value < AN_HOUR)
				s = string.Format("{0:F1} m", value / A_MINUTE);
			else if (value < A_DAY)
				s = string.Format("{0:F1} h", value / AN_HOUR);
			else
				s = string.Format("{0:F1} d", value / A_DAY);
		}
		
		return s;
	}
	
	// Handles when the stats have changed.
	private void OnStatChanged(Stat stat, int newValue)
	{
		// Any change redraws every stat, so the stat and value passed in are not used.
		UpdateDescriptionsAndTitlesAndStats();
	}

	// Updates the descriptions and titles as well as the stats.
	public void UpdateDescriptionsAndTitlesAndStats()
	{
		int column = 0;
		int inThisColumn = 0;
		
		Statistics stats = PlayerData.instance.stats;
		
		StringBuilder statNames = new StringBuilder();
		StringBuilder statValues = new StringBuilder();

		for (int i = 0, ii = _shownStats.Length - 1; i <= ii; i++)
		{
			// Newlines go between a column's lines, never before its first one.
			if (inThisColumn > 0)
			{
				statNames.Append('\n');
				statValues.Append('\n');
			}

			statNames.Append(Strings.Get(_shownStats[i].statName));
			statValues.Append(FormatStat(stats[_shownStats[i].stat], _shownStats[i].type));
			
			inThisColumn += 1;
			
			// A column is written once it holds MAX_STATS_PER_COLUMN lines or the last stat is
			// reached; 20 stats over two columns would give 13 lines, then 7. When no column is
			// left, the break drops the remaining stats.
			if (inThisColumn >= MAX_STATS_PER_COLUMN || i == ii)
			{
				_columns[column].name.text = statNames.ToString();
				_columns[column].value.text = statValues.ToString();
				
				column += 1;
				
				if (column < _columns.Length)
				{
					// Setting Length to 0 empties the builders so they can be reused for the next
					// column.
					statNames.Length = 0;
					statValues.Length = 0;
					
					inThisColumn = 0;
				}
				else
				{
					break;
				}
			}
		}
	}

	private enum StatType
	{
		Distance,
		Time,
		Number,
	}

	private struct ShownStat
	{
		public Stat stat;
		public StringID statName;
		public StatType type;
	}
	
	/// <summary>
	/// Serializable so the inspector can assign each column's name and value labels.
	/// </summary>
	[System.Serializable]
	private class Column
	{
		public UILabel name;
		public UILabel value;
	}
}
