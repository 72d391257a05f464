/*
 * Holds the fixed tables for trophies and their collections, built once in the static constructor
 * and only read after that. Trophy entries sit in an array indexed by the integer value of
 * TrophyID, so each per-trophy lookup is one array access. Collections are addressed by their
 * position in a second array, and that position is the collection number every Collection method
 * takes. The Create methods load a trophy's prefab from Resources by its stored path and
 * instantiate it, set up either for the menu or for gameplay. The two Find methods map a trophy or
 * an achievement ID back to a collection number, returning -1 when nothing matches.
 */
using UnityEngine;
using System;

public static class TrophyData
{
	#region Types
	/// <summary>
	/// Per-trophy record with the name key, the Resources path of the model prefab and the offset
	/// that GetTrophyYOffSet returns.
	/// </summary>
	class TrophyDataEntry
	{
		public StringID name;
		/// <summary>
		/// Passed unchanged to Resources.Load, so it is relative to a Resources folder, for example
		/// "trophies/trophy_3_4".
		/// </summary>
		public string prefabPath;
		public float yOffSetForMenu;
	}
	
	/// <summary>
	/// Groups trophies for display and completion tracking; each collection carries its own
	/// achievement ID and completion text key.
	/// </summary>
	class TrophyCollection
	{
		public StringID name;
		public string sprite;		
		/// <summary>
		/// The order here is the order GetCollectionTrophy uses for its trophy index, from 0 to
		/// Length - 1.
		/// </summary>
		public TrophyID[] trophies;
		/// <summary>
		/// In every collection below, this is one of that collection's own trophies.
		/// </summary>
		public TrophyID representative; //the trophy to represent the collection.
		/// <summary>
		/// Compared with == to the argument of FindCollectionForAchievement, so the spelling must
		/// match exactly.
		/// </summary>
		public string achievementId;
		public StringID achievementText;
	}
	#endregion
	
	#region Data
	
	/// <summary>
	/// Indexed by (int)TrophyID rather than by a running count: slot n holds the entry for the
	/// trophy whose enum value is n.
	/// </summary>
	static readonly TrophyDataEntry[] _trophies;
	/// <summary>
	/// Number of declared TrophyID values, which can be smaller than _trophies.Length when the enum
	/// values leave gaps.
	/// </summary>
	static readonly int _trophyCount;
	
	/// <summary>
	/// Collection number n is _collections[n], so the order of the literal in the static
	/// constructor fixes these numbers.
	/// </summary>
	static readonly TrophyCollection[] _collections;
	
	/// <summary>
	/// Runs once, before the first use of any TrophyData member, so every accessor sees fully built
	/// tables.
	/// </summary>
	static TrophyData()
	{
		// Positions follow the listing order and not the digit in each name: collection 0 is the
		// Trophy_2_x set, 1 is Trophy_3_x, 2 is Trophy_6_x, 3 is Trophy_1_x, 4 is Trophy_4_x and 5
		// is Trophy_5_x. Reordering these entries renumbers the collections for every caller. Each
		// collection lists ten trophies.
		_collections = new TrophyCollection[]
		{
			new TrophyCollection
			{
				name = StringID.TROPHIESCOLLECTIONS2,
				trophies = new TrophyID[]
				{
					TrophyID.Trophy_2_1, TrophyID.Trophy_2_2, TrophyID.Trophy_2_3,
					TrophyID.Trophy_2_4, TrophyID.Trophy_2_5, TrophyID.Trophy_2_6,
					TrophyID.Trophy_2_7, TrophyID.Trophy_2_8, TrophyID.Trophy_2_9,
					TrophyID.Trophy_2_10
				},
				representative = TrophyID.Trophy_2_1,
				achievementText = StringID.TROPHY_COLLECTION_COMPLETE_TEXT_2,
				achievementId = "TrophyHollandCollection"
			},
			
			new TrophyCollection
			{
				name = StringID.TROPHIESCOLLECTIONS3,
				trophies = new TrophyID[]
				{
					TrophyID.Trophy_3_1, TrophyID.Trophy_3_2, TrophyID.Trophy_3_3,
					TrophyID.Trophy_3_4, TrophyID.Trophy_3_5, TrophyID.Trophy_3_6,
					TrophyID.Trophy_3_7, TrophyID.Trophy_3_8, TrophyID.Trophy_3_9,
					TrophyID.Trophy_3_10,
				},
				representative = TrophyID.Trophy_3_6,
				achievementText = StringID.TROPHY_COLLECTION_COMPLETE_TEXT_3,
				achievementId = "TrophyChinaCollection"
			},

			new TrophyCollection
			{
				name = StringID.TROPHIESCOLLECTIONS6,
				trophies = new TrophyID[]
				{
					TrophyID.Trophy_6_1, TrophyID.Trophy_6_2, TrophyID.Trophy_6_3,
					TrophyID.Trophy_6_4, TrophyID.Trophy_6_5, TrophyID.Trophy_6_6,
					TrophyID.Trophy_6_7, TrophyID.Trophy_6_8, TrophyID.Trophy_6_9,
					TrophyID.Trophy_6_10,
				},
				representative = TrophyID.Trophy_6_10,
				achievementText = StringID.TROPHY_COLLECTION_COMPLETE_TEXT_6,
				achievementId = "TrophyJungleCollection"
			},
			
			new TrophyCollection
			{
				name = StringID.TROPHIESCOLLECTIONS1,
				trophies = new TrophyID[]
				{
					TrophyID.Trophy_1_1, TrophyID.Trophy_1_2, TrophyID.Trophy_1_3,
					TrophyID.Trophy_1_4, TrophyID.Trophy_1_5, TrophyID.Trophy_1_6,
					TrophyID.Trophy_1_7, TrophyID.Trophy_1_8, TrophyID.Trophy_1_9,
					TrophyID.Trophy_1_10,
				},
				representative = TrophyID.Trophy_1_6,
				achievementText = StringID.TROPHY_COLLECTION_COMPLETE_TEXT_1,
				achievementId = "TrophyHolland2Collection"
			},
			
			new TrophyCollection
			{
				name = StringID.TROPHIESCOLLECTIONS4,
				trophies = new TrophyID[]
				{
					TrophyID.Trophy_4_1, TrophyID.Trophy_4_2, TrophyID.Trophy_4_3,
					TrophyID.Trophy_4_4, TrophyID.Trophy_4_5, TrophyID.Trophy_4_6,
					TrophyID.Trophy_4_7, TrophyID.Trophy_4_8, TrophyID.Trophy_4_9,
					TrophyID.Trophy_4_10,
				},
				representative = TrophyID.Trophy_4_2,
				achievementText = StringID.TROPHY_COLLECTION_COMPLETE_TEXT_4,
				achievementId = "TrophyChina2Collection"
			},

			new TrophyCollection
			{
				name = StringID.TROPHIESCOLLECTIONS5,
				trophies = new TrophyID[]
				{
					TrophyID.Trophy_5_1, TrophyID.Trophy_5_2, TrophyID.Trophy_5_3,
					TrophyID.Trophy_5_4, TrophyID.Trophy_5_5, TrophyID.Trophy_5_6,
					TrophyID.Trophy_5_7, TrophyID.Trophy_5_8, TrophyID.Trophy_5_9,
					TrophyID.Trophy_5_10,
				},
				representative = TrophyID.Trophy_5_7,
				achievementText = StringID.TROPHY_COLLECTION_COMPLETE_TEXT_5,
				achievementId = "TrophyJungle2Collection"
			},

		};
		
		
		// Enum.GetValues returns the values sorted by numeric value, so the last element is the
		// highest declared TrophyID as long as no value is negative.
		TrophyID[] allTrophies = (TrophyID[]) Enum.GetValues(typeof(TrophyID));
		int highestTrophyID = (int) allTrophies[allTrophies.Length - 1];
		
		// One slot for each integer from 0 to the highest value, so indexing by (int)trophyId
		// stays in range for any declared ID; if the highest value were 59, the array would have
		// 60 slots.
		_trophies = new TrophyDataEntry[highestTrophyID + 1];
		
		// Counts declared names rather than slots, so it is the divisor for overall completion.
		_trophyCount = allTrophies.Length;
		
		// Each assignment fills the slot keyed by that enum value, with name key and prefab path
		// following the ID's own numbering. A declared ID that gets no assignment keeps a null
		// slot, and any accessor or Create method called with it throws. This first group is the
		// Trophy_1_x set, which is collection 3.
		_trophies[(int)TrophyID.Trophy_1_1] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_1_NAME,
			prefabPath = "trophies/trophy_1_1",
		};
		_trophies[(int)TrophyID.Trophy_1_2] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_2_NAME,
			prefabPath = "trophies/trophy_1_2",
		};
		_trophies[(int)TrophyID.Trophy_1_3] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_3_NAME,
			prefabPath = "trophies/trophy_1_3",
		};
		_trophies[(int)TrophyID.Trophy_1_4] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_4_NAME,
			prefabPath = "trophies/trophy_1_4",
		};
		_trophies[(int)TrophyID.Trophy_1_5] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_5_NAME,
			prefabPath = "trophies/trophy_1_5",
		};
		_trophies[(int)TrophyID.Trophy_1_6] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_6_NAME,
			prefabPath = "trophies/trophy_1_6",
		};
		_trophies[(int)TrophyID.Trophy_1_7] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_7_NAME,
			prefabPath = "trophies/trophy_1_7",
		};
		_trophies[(int)TrophyID.Trophy_1_8] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_8_NAME,
			prefabPath = "trophies/trophy_1_8",
		};
		_trophies[(int)TrophyID.Trophy_1_9] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_9_NAME,
			prefabPath = "trophies/trophy_1_9",
		};
		_trophies[(int)TrophyID.Trophy_1_10] = new TrophyDataEntry
		{
			name = StringID.TROPHY_1_10_NAME,
			prefabPath = "trophies/trophy_1_10",
		};
		
		// The Trophy_2_x set, which is collection 0.
		_trophies[(int)TrophyID.Trophy_2_1] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_1_NAME,
			prefabPath = "trophies/trophy_2_1",
		};
		_trophies[(int)TrophyID.Trophy_2_2] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_2_NAME,
			prefabPath = "trophies/trophy_2_2",
		};
		_trophies[(int)TrophyID.Trophy_2_3] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_3_NAME,
			prefabPath = "trophies/trophy_2_3",
		};
		_trophies[(int)TrophyID.Trophy_2_4] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_4_NAME,
			prefabPath = "trophies/trophy_2_4",
		};
		_trophies[(int)TrophyID.Trophy_2_5] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_5_NAME,
			prefabPath = "trophies/trophy_2_5",
		};
		_trophies[(int)TrophyID.Trophy_2_6] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_6_NAME,
			prefabPath = "trophies/trophy_2_6",
		};
		_trophies[(int)TrophyID.Trophy_2_7] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_7_NAME,
			prefabPath = "trophies/trophy_2_7",
		};
		_trophies[(int)TrophyID.Trophy_2_8] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_8_NAME,
			prefabPath = "trophies/trophy_2_8",
		};
		_trophies[(int)TrophyID.Trophy_2_9] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_9_NAME,
			prefabPath = "trophies/trophy_2_9",
		};
		_trophies[(int)TrophyID.Trophy_2_10] = new TrophyDataEntry
		{
			name = StringID.TROPHY_2_10_NAME,
			prefabPath = "trophies/trophy_2_10",
		};

		// The Trophy_3_x set, which is collection 1.
		_trophies[(int)TrophyID.Trophy_3_1] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_1_NAME,
			prefabPath = "trophies/trophy_3_1",
		};
		_trophies[(int)TrophyID.Trophy_3_2] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_2_NAME,
			prefabPath = "trophies/trophy_3_2",
		};
		_trophies[(int)TrophyID.Trophy_3_3] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_3_NAME,
			prefabPath = "trophies/trophy_3_3",
		};
		_trophies[(int)TrophyID.Trophy_3_4] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_4_NAME,
			prefabPath = "trophies/trophy_3_4",
		};
		_trophies[(int)TrophyID.Trophy_3_5] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_5_NAME,
			prefabPath = "trophies/trophy_3_5",
		};
		_trophies[(int)TrophyID.Trophy_3_6] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_6_NAME,
			prefabPath = "trophies/trophy_3_6",
		};
		_trophies[(int)TrophyID.Trophy_3_7] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_7_NAME,
			prefabPath = "trophies/trophy_3_7",
		};
		_trophies[(int)TrophyID.Trophy_3_8] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_8_NAME,
			prefabPath = "trophies/trophy_3_8",
		};
		_trophies[(int)TrophyID.Trophy_3_9] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_9_NAME,
			prefabPath = "trophies/trophy_3_9",
		};
		_trophies[(int)TrophyID.Trophy_3_10] = new TrophyDataEntry
		{
			name = StringID.TROPHY_3_10_NAME,
			prefabPath = "trophies/trophy_3_10",
		};

		// The Trophy_4_x set, which is collection 4.
		_trophies[(int)TrophyID.Trophy_4_1] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_1_NAME,
			prefabPath = "trophies/trophy_4_1",
		};
		_trophies[(int)TrophyID.Trophy_4_2] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_2_NAME,
			prefabPath = "trophies/trophy_4_2",
		};
		_trophies[(int)TrophyID.Trophy_4_3] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_3_NAME,
			prefabPath = "trophies/trophy_4_3",
		};
		_trophies[(int)TrophyID.Trophy_4_4] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_4_NAME,
			prefabPath = "trophies/trophy_4_4",
		};
		_trophies[(int)TrophyID.Trophy_4_5] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_5_NAME,
			prefabPath = "trophies/trophy_4_5",
		};
		_trophies[(int)TrophyID.Trophy_4_6] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_6_NAME,
			prefabPath = "trophies/trophy_4_6",
		};
		_trophies[(int)TrophyID.Trophy_4_7] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_7_NAME,
			prefabPath = "trophies/trophy_4_7",
		};
		_trophies[(int)TrophyID.Trophy_4_8] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_8_NAME,
			prefabPath = "trophies/trophy_4_8",
		};
		_trophies[(int)TrophyID.Trophy_4_9] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_9_NAME,
			prefabPath = "trophies/trophy_4_9",
		};
		_trophies[(int)TrophyID.Trophy_4_10] = new TrophyDataEntry
		{
			name = StringID.TROPHY_4_10_NAME,
			prefabPath = "trophies/trophy_4_10",
		};

		// The Trophy_5_x set, which is collection 5.
		_trophies[(int)TrophyID.Trophy_5_1] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_1_NAME,
			prefabPath = "trophies/trophy_5_1",
		};
		_trophies[(int)TrophyID.Trophy_5_2] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_2_NAME,
			prefabPath = "trophies/trophy_5_2",
		};
		_trophies[(int)TrophyID.Trophy_5_3] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_3_NAME,
			prefabPath = "trophies/trophy_5_3",
		};
		_trophies[(int)TrophyID.Trophy_5_4] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_4_NAME,
			prefabPath = "trophies/trophy_5_4",
		};
		_trophies[(int)TrophyID.Trophy_5_5] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_5_NAME,
			prefabPath = "trophies/trophy_5_5",
		};
		_trophies[(int)TrophyID.Trophy_5_6] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_6_NAME,
			prefabPath = "trophies/trophy_5_6",
		};
		_trophies[(int)TrophyID.Trophy_5_7] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_7_NAME,
			prefabPath = "trophies/trophy_5_7",
		};
		_trophies[(int)TrophyID.Trophy_5_8] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_8_NAME,
			prefabPath = "trophies/trophy_5_8",
		};
		_trophies[(int)TrophyID.Trophy_5_9] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_9_NAME,
			prefabPath = "trophies/trophy_5_9",
		};
		_trophies[(int)TrophyID.Trophy_5_10] = new TrophyDataEntry
		{
			name = StringID.TROPHY_5_10_NAME,
			prefabPath = "trophies/trophy_5_10",
		};
	
		// The Trophy_6_x set, which is collection 2.
		_trophies[(int)TrophyID.Trophy_6_1] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_1_NAME,
			prefabPath = "trophies/trophy_6_1",
		};
		_trophies[(int)TrophyID.Trophy_6_2] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_2_NAME,
			prefabPath = "trophies/trophy_6_2",
		};
		_trophies[(int)TrophyID.Trophy_6_3] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_3_NAME,
			prefabPath = "trophies/trophy_6_3",
		};
		_trophies[(int)TrophyID.Trophy_6_4] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_4_NAME,
			prefabPath = "trophies/trophy_6_4",
		};
		_trophies[(int)TrophyID.Trophy_6_5] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_5_NAME,
			prefabPath = "trophies/trophy_6_5",
		};
		_trophies[(int)TrophyID.Trophy_6_6] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_6_NAME,
			prefabPath = "trophies/trophy_6_6",
		};
		_trophies[(int)TrophyID.Trophy_6_7] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_7_NAME,
			prefabPath = "trophies/trophy_6_7",
		};
		_trophies[(int)TrophyID.Trophy_6_8] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_8_NAME,
			prefabPath = "trophies/trophy_6_8",
		};
		_trophies[(int)TrophyID.Trophy_6_9] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_9_NAME,
			prefabPath = "trophies/trophy_6_9",
		};
		_trophies[(int)TrophyID.Trophy_6_10] = new TrophyDataEntry
		{
			name = StringID.TROPHY_6_10_NAME,
			prefabPath = "trophies/trophy_6_10",
		};
	}
	
	#endregion
	
	/// <summary>
	/// Six with the table above, so valid collection numbers run from 0 to 5. Every collection
	/// accessor indexes the array directly, so a number outside that range throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static int collectionCount
	{
		get
		{
			return _collections.Length;
		}
	}
	
	/// <summary>
	/// Resolves the stored key through Strings.Get on each call, so the text comes from whatever
	/// Strings.Get returns at call time.
	/// </summary>
	public static string GetCollectionName(int collection)
	{
		return Strings.Get(_collections[collection].name);
	}
	
	/// <summary>
	/// Returns the raw ID without localizing it; FindCollectionForAchievement does the reverse
	/// lookup.
	/// </summary>
	public static string GetCollectionAchievementId(int collection)
	{
		return _collections[collection].achievementId;
	}
	
	public static string GetCollectionAchievementText(int collection)
	{
		return Strings.Get(_collections[collection].achievementText);
	}
	
	/// <summary>
	/// Returns a TrophyID, which callers can pass straight to the trophy methods below, such as
	/// CreateUITrophy.
	/// </summary>
	public static TrophyID GetCollectionRepresentative(int collection)
	{
		return _collections[collection].representative;
	}
	
	public static string GetCollectionSprite(int collection)
	{
		return _collections[collection].sprite;
	}
	
	/// <summary>
	/// This is 10 for every collection in the current table, and it is the exclusive upper bound
	/// for the trophy index of GetCollectionTrophy.
	/// </summary>
	public static int GetCollectionTrophyCount(int collection)
	{
		return _collections[collection].trophies.Length;
	}
	
	/// <summary>
	/// trophy is a position within the collection, not a TrophyID; collection 0 with position 2
	/// returns Trophy_2_3.
	/// </summary>
	public static TrophyID GetCollectionTrophy(int collection, int trophy)
	{
		return _collections[collection].trophies[trophy];
	}
	
	/// <summary>
	/// Returns the key, not the text; TrophyStatusIndex passes it to Strings.Get.
	/// </summary>
	public static StringID GetTrophyName(TrophyID trophyId)
	{
		return _trophies[(int)trophyId].name;
	}

	public static float GetTrophyYOffSet(TrophyID trophyId)
	{
		return _trophies[(int)trophyId].yOffSetForMenu;
	}
	
	/// <summary>
	/// Counts declared TrophyID values and is the divisor in TrophyStatusIndex.GetCompleteFactor.
	/// </summary>
	public static int trophyCount
	{
		get
		{
			return _trophyCount;
		}
	}
	
	/// <summary>
	/// Builds a trophy for the trophy menu. It is moved to Layers.MENU, which is the same layer
	/// CreateUpgradeForMenu uses for menu models.
	/// </summary>
	public static GameObject CreateUITrophy(TrophyID trophyId)
	{
		// The lookup and load steps match CreateIngameTrophy; only the setup after instantiation
		// differs.
		TrophyDataEntry data = _trophies[(int)trophyId];
		
		UnityEngine.Object prefab = Resources.Load(data.prefabPath, typeof(GameObject));
		// A missing prefab is reported in the log together with the trophy ID.
		if (prefab == null)
		{
			Debug.LogError("Unable to load prefab for trophy: " + trophyId);
		}
			
		GameObject gameObject = (GameObject) GameObject.Instantiate(prefab);
		// Applies the layer to the children as well, so every part of the model is on the menu
		// layer and not only the root.
		gameObject.transform.SetLayerRecursively(Layers.MENU);
		
		// ipad needs a smaller trophy in the trophymenu
		if(DeviceInfo.isIPad())
            gameObject.transform.localScale *= Globals.MODELDOWNSCALEFORIPAD;

		// The returned object is not parented or destroyed here; the caller owns it.
		return gameObject;
	}

	/// <summary>
	/// Keeps the instance on the prefab's own layers and scale; TrophyMarker parents it under the
	/// marker.
	/// </summary>
	public static GameObject CreateIngameTrophy(TrophyID trophyId)
	{
		TrophyDataEntry data = _trophies[(int)trophyId];
		
		UnityEngine.Object prefab = Resources.Load(data.prefabPath, typeof(GameObject));
		if (prefab == null)
		{
			Debug.LogError("Unable to load prefab for trophy: " + trophyId);
		}

		//don't adjust the trophy to layer3d., because the collection animation needs to have its layer set to default.
		GameObject gameObject = (GameObject) GameObject.Instantiate(prefab);
		
		return gameObject;
	}
	
	/// <summary>
	/// Scans the collections in order and returns the first one whose list contains the trophy, or
	/// -1 if the trophy is in none. With six collections of ten, that is at most 60 comparisons.
	/// </summary>
	public static int FindCollectionForTrophy(TrophyID trophy)
	{
		for (int i = 0; i < _collections.Length; i++)
		{
			foreach (TrophyID t in _collections[i].trophies)
			{
				if (t == trophy)
				{
					return i;
				}
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// String == compares ordinally and case-sensitively, so "TrophyChinaCollection" returns 1
	/// while a differently cased ID returns -1.
	/// </summary>
	public static int FindCollectionForAchievement(string achievementId)
	{
		for (int i = 0; i < _collections.Length; i++)
		{
			if (_collections[i].achievementId == achievementId)
			{
				return i;
			}
		}
		
		return -1;
	}
}
