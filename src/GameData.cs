/*
 * Holds the game's fixed table of worlds and levels and answers lookups into it by world index and
 * level index. Each world entry has its display strings, base scene, unlock cost and an ordered
 * array of levels. A level names a root object inside a scene and may override the world's scene;
 * GetLevelSceneName resolves that choice. TryGetLevelBySceneAndRootName runs the same resolution
 * in reverse, turning a scene and root object back into indices, and GetMusicForScene maps a scene
 * name to a music track. Indices are plain array positions, so reordering worlds changes every
 * index a caller holds. The accessors index arrays directly and throw IndexOutOfRangeException on
 * bad pairs, which IsLevel can check first.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameData
{
	/// <summary>
	/// One entry of the worlds table. Fields left out of an initializer keep their defaults, so
	/// type is Normal, unlockCost 0, customYOffset 0 and worldIntroDisabled false unless set.
	/// </summary>
	private struct WorldData
	{
		public StringID name;
		/// <summary>
		/// Scene that every level of this world loads unless the level sets overrideBaseSceneName.
		/// The bonus and gift worlds set that override on all their levels, so their own value is
		/// reached only if a level leaves the override empty.
		/// </summary>
		public string baseSceneName;
		public GameData.WorldType type;
		/// <summary>
		/// Stored unsigned but returned as int by GetWorldUnlockCost; the largest value in the
		/// table, 480, fits either way.
		/// </summary>
		public uint unlockCost; // In coins
		/// <summary>
		/// Ordered by level index, and GetLevelCount returns its length, which is ten for every
		/// world in the table.
		/// </summary>
		public GameData.LevelData[] levels;

		// Visible stuff
		public string worldMenuModel;
		/// <summary>
		/// Returned unchanged by GetWorldYOffset; the two jungle worlds and the bonus and gift
		/// worlds leave it at 0.
		/// </summary>
		public float customYOffset;

		/// <summary>
		/// Set to true only for the bonus and gift worlds.
		/// </summary>
		public bool worldIntroDisabled;

		public StringID flavor;
	}
	
	/// <summary>
	/// Per-level entry whose unset byte fields stay 0. This is why bonus levels report 0 for both
	/// star thresholds and normal levels report unlock rank 0.
	/// </summary>
	private struct LevelData
	{
		/// <summary>
		/// When this is null or empty, GetLevelSceneName uses the world's baseSceneName instead.
		/// </summary>
		public string overrideBaseSceneName;
		/// <summary>
		/// Names such as "Level1" or "LevelB" repeat across worlds, so a level is identified only
		/// by this name together with the resolved scene name.
		/// </summary>
		public string sceneLevelRootObjectName;
		public byte bonusLevelUnlockRank; // Player rank level
		/// <summary>
		/// In every entry that sets them, gold needs more stars than silver; for example, holland01
		/// Level3 needs 16 for silver and 18 for gold. Byte storage limits them to 255.
		/// </summary>
		public byte starsForSilver;
	    public byte starsForGold;
		/// <summary>
		/// Read only through GetBonusLevelUnlockFrisbee and left at its default value on non-bonus
		/// levels.
		/// </summary>
		public FrisbeeID bonusLevelUnlocksFrisbee;
	}
	
	/// <summary>
	/// Pairs a scene name with its music track for GetMusicForScene.
	/// </summary>
	private struct SceneMusic
	{
		public string sceneName;
		public MusicController.MusicID musicId;
	}
	
	/// <summary>
	/// Normal is the default value, so worlds that don't set type count as Normal; GetBonusWorlds
	/// and GetGiftWorlds filter on the other two values.
	/// </summary>
	public enum WorldType
	{
		Normal,
		Bonus,
		Gift
	}

	public const float WORLD_BRONZE_THRESHOLD = 0.33f;
	public const float WORLD_SILVER_THRESHOLD = 0.66f;
	public const float WORLD_GOLD_THRESHOLD = 1f;

	public const int MAXIMUM_GIFTS_PER_LEVEL = 1;

	/// <summary>
	/// GetWorldMenuModelName returns the bare model name without this directory prefix.
	/// </summary>
	public const string WORLD_MENU_MODEL_DIR = "gui3d/worlds/";
	public const int COINS_PER_XP_WHEN_MAX_RANK = 5;
	
	/// <summary>
	/// Indexed by level index, not by world. GetLevelUnlockCost clamps indices past the end to the
	/// last price, 100.
	/// </summary>
	public static readonly int[] LEVEL_UNLOCK_PRICES = new int[] {1, 20, 30, 40, 50, 60, 70, 80, 90, 100};

	/// <summary>
	/// World order fixes the world indices: 0 to 5 are the normal worlds, 6 is the bonus world and
	/// 7 is the gift world.
	/// </summary>
	private static readonly WorldData[] worlds = new WorldData[] {
		
		new WorldData {
			// The first world sets no unlockCost, so it costs 0.
			name = StringID.WORLD01_NAME,
			baseSceneName = "holland01",

			worldMenuModel = "holland01",
			customYOffset = 0.0275f,
					
			flavor = StringID.WORLD01_FLAVOR,
			
			levels = new LevelData[] {
				new LevelData {
					sceneLevelRootObjectName = "Level1",
					starsForSilver = 2,
					starsForGold = 3,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level2",
					starsForSilver = 8,
					starsForGold = 9,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level3",
					starsForSilver = 16,
					starsForGold = 18,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level4",
					starsForSilver = 11,
					starsForGold = 12,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level5",
					starsForSilver = 13,
					starsForGold = 15,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level6",
					starsForSilver = 8,
					starsForGold = 9,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level7",
					starsForSilver = 16,
					starsForGold = 18,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level8",
					starsForSilver = 20,
					starsForGold = 22,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level9",
					starsForSilver = 22,
					starsForGold = 24,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level10",
					starsForSilver = 19,
					starsForGold = 21,
				}
			}
		},
		
		new WorldData {
			name = StringID.WORLD02_NAME,
			baseSceneName = "holland02",
			unlockCost = 30,

			worldMenuModel = "holland02",
			customYOffset = -0.04f,
			
			flavor = StringID.WORLD02_FLAVOR,
			
			levels = new LevelData[] {
				new LevelData {
					sceneLevelRootObjectName = "Level1",
					starsForSilver = 19,
					starsForGold = 21,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level2",
					starsForSilver = 21,
					starsForGold = 23,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level3",
					starsForSilver = 24,
					starsForGold = 27,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level4",
					starsForSilver = 30,
					starsForGold = 33,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level5",
					starsForSilver = 27,
					starsForGold = 30,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level6",
					starsForSilver = 46,
					starsForGold = 51,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level7",
					starsForSilver = 27,
					starsForGold = 30,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level8",
					starsForSilver = 50,
					starsForGold = 55,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level9",
					starsForSilver = 27,
					starsForGold = 30,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level10",
					starsForSilver = 43,
					starsForGold = 48,
				}
			}
		},
		
		new WorldData {
			name = StringID.WORLD03_NAME,
			baseSceneName = "china01",
			unlockCost = 100,

			worldMenuModel = "china01",
			customYOffset = -0.05f,
			
			flavor = StringID.WORLD03_FLAVOR,
			
			levels = new LevelData[] {
				new LevelData {
					sceneLevelRootObjectName = "Level1",
					starsForSilver = 16,
					starsForGold = 18,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level2",
					starsForSilver = 15,
					starsForGold = 17,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level3",
					starsForSilver = 22,
					starsForGold = 24,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level4",
					starsForSilver = 27,
					starsForGold = 30,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level5",
					starsForSilver = 32,
					starsForGold = 35,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level6",
					starsForSilver = 33,
					starsForGold = 37,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level7",
					starsForSilver = 30,
					starsForGold = 33,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level8",
					starsForSilver = 41,
					starsForGold = 45,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level9",
					starsForSilver = 32,
					starsForGold = 36,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level10",
					starsForSilver = 49,
					starsForGold = 54,
				}
			}
		},
		
		new WorldData {
			name = StringID.WORLD04_NAME,
			baseSceneName = "china02",
			unlockCost = 230,
	
			worldMenuModel = "china02",
			customYOffset = -0.05f,
			
			flavor = StringID.WORLD04_FLAVOR,
			
			levels = new LevelData[] {
				new LevelData {
					sceneLevelRootObjectName = "Level1",
					starsForSilver = 22,
					starsForGold = 24,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level2",
					starsForSilver = 23,
					starsForGold = 26,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level3",
					starsForSilver = 30,
					starsForGold = 33,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level4",
					starsForSilver = 32,
					starsForGold = 36,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level5",
					starsForSilver = 30,
					starsForGold = 33,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level6",
					starsForSilver = 23,
					starsForGold = 26,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level7",
					starsForSilver = 27,
					starsForGold = 30,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level8",
					starsForSilver = 37,
					starsForGold = 41,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level9",
					starsForSilver = 36,
					starsForGold = 40,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level10",
					starsForSilver = 42,
					starsForGold = 46,
				}
			}
		},
		
		new WorldData {
			name = StringID.WORLD05_NAME,
			baseSceneName = "jungle01",
			unlockCost = 160,

			worldMenuModel = "jungle01",
			
			flavor = StringID.WORLD05_FLAVOR,
			
			levels = new LevelData[] {
				new LevelData {
					sceneLevelRootObjectName = "Level1",
					starsForSilver = 22,
					starsForGold = 25,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level2",
					starsForSilver = 24,
					starsForGold = 27,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level3",
					starsForSilver = 51,
					starsForGold = 56,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level4",
					starsForSilver = 30,
					starsForGold = 33,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level5",
					starsForSilver = 43,
					starsForGold = 48,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level6",
					starsForSilver = 38,
					starsForGold = 42,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level7",
					starsForSilver = 32,
					starsForGold = 35,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level8",
					starsForSilver = 30,
					starsForGold = 33,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level9",
					starsForSilver = 38,
					starsForGold = 42,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level10",
					starsForSilver = 60,
					starsForGold = 66,
				}
			}
		},
		
		new WorldData {
			name = StringID.WORLD06_NAME,
			baseSceneName = "jungle02",
			unlockCost = 480,

			worldMenuModel = "jungle02",
			
			flavor = StringID.WORLD06_FLAVOR,
			
			levels = new LevelData[] {
				new LevelData {
					sceneLevelRootObjectName = "Level1",
					starsForSilver = 29,
					starsForGold = 32,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level2",
					starsForSilver = 25,
					starsForGold = 28,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level3",
					starsForSilver = 28,
					starsForGold = 31,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level4",
					starsForSilver = 32,
					starsForGold = 35,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level5",
					starsForSilver = 30,
					starsForGold = 33,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level6",
					starsForSilver = 40,
					starsForGold = 44,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level7",
					starsForSilver = 34,
					starsForGold = 38,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level8",
					starsForSilver = 27,
					starsForGold = 30,
				},
				new LevelData {
					sceneLevelRootObjectName = "Level9",
					starsForSilver = 25,
					starsForGold = 28
				},
				new LevelData {
					sceneLevelRootObjectName = "Level10",
					starsForSilver = 42,
					starsForGold = 47,
				}
			}
		},
		
		////////////////////////
		// Bonus levels			// Bonus levels have 0 stars awailable
		////////////////////////
		new WorldData {
			name = StringID.WORLD07_NAME,
			baseSceneName = "jungle02",
			type = WorldType.Bonus,

			worldMenuModel = "bonus",
			worldIntroDisabled = true,
			
			flavor = StringID.WORLD07_FLAVOR,
			
			levels = new LevelData[] {
				new LevelData {
					// Bonus levels reuse the other worlds' scenes with their own root object and
					// set no star thresholds, so both read as 0. Their unlock ranks rise by 3,
					// from 3 up to 30.
					overrideBaseSceneName = "holland02",
					sceneLevelRootObjectName = "LevelB",
					bonusLevelUnlockRank = 3,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee057,
				},
				new LevelData {
					overrideBaseSceneName = "china02",
					sceneLevelRootObjectName = "LevelB",
					bonusLevelUnlockRank = 6,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee056,
				},
				new LevelData {
					overrideBaseSceneName = "jungle01",
					sceneLevelRootObjectName = "LevelB",
					bonusLevelUnlockRank = 9,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee051,
				},
				new LevelData {
					overrideBaseSceneName = "china01",
					sceneLevelRootObjectName = "LevelB",
					bonusLevelUnlockRank = 12,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee054,
				},
				new LevelData {
					overrideBaseSceneName = "holland02",
					sceneLevelRootObjectName = "LevelB2",
					bonusLevelUnlockRank = 15,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee055,
				},
				new LevelData {
					overrideBaseSceneName = "jungle01",
					sceneLevelRootObjectName = "LevelB2",
					bonusLevelUnlockRank = 18,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee058,
				},
				new LevelData {
					overrideBaseSceneName = "china02",
					sceneLevelRootObjectName = "LevelB2",
					bonusLevelUnlockRank = 21,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee052,
				},
				new LevelData {
					overrideBaseSceneName = "jungle02",
					sceneLevelRootObjectName = "LevelB",
					bonusLevelUnlockRank = 24,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee059,
				},
				new LevelData {
					overrideBaseSceneName = "holland01",
					sceneLevelRootObjectName = "LevelB",
					bonusLevelUnlockRank = 27,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee053,
				},
				new LevelData {
					overrideBaseSceneName = "china01",
					sceneLevelRootObjectName = "LevelB2",
					bonusLevelUnlockRank = 30,
					bonusLevelUnlocksFrisbee = FrisbeeID.Frisbee060,
				}
			}
		},
			
		////////////////////////
		// Gift Island
		////////////////////////
		new WorldData {
			name = StringID.WORLD08_NAME,
			baseSceneName = "jungle02",
			type = WorldType.Gift,

			worldMenuModel = "giftisland",
			worldIntroDisabled = true,
			
			flavor = StringID.WORLD08_FLAVOR,

			levels = new LevelData[] {
				new LevelData {
					// Gift levels also borrow the other worlds' scenes but, unlike bonus levels,
					// carry star thresholds.
					overrideBaseSceneName = "holland01",
					sceneLevelRootObjectName = "LevelG",
					starsForSilver = 15,
					starsForGold = 17,
				},
				new LevelData {
					overrideBaseSceneName = "china01",
					sceneLevelRootObjectName = "LevelG",
					starsForSilver = 26,
					starsForGold = 29,
				},
				new LevelData {
					overrideBaseSceneName = "jungle02",
					sceneLevelRootObjectName = "LevelG2",
					starsForSilver = 30,
					starsForGold = 33,
				},
				new LevelData {
					overrideBaseSceneName = "holland02",
					sceneLevelRootObjectName = "LevelG2",
					starsForSilver = 16,
					starsForGold = 18,
				},
				new LevelData {
					overrideBaseSceneName = "china02",
					sceneLevelRootObjectName = "LevelG",
					starsForSilver = 19,
					starsForGold = 21,
				},
				new LevelData {
					overrideBaseSceneName = "jungle01",
					sceneLevelRootObjectName = "LevelG",
					starsForSilver = 27,
					starsForGold = 30,
				},
				new LevelData {
					overrideBaseSceneName = "china01",
					sceneLevelRootObjectName = "LevelG2",
					starsForSilver = 39,
					starsForGold = 43,
				},
				new LevelData {
					overrideBaseSceneName = "holland02",
					sceneLevelRootObjectName = "LevelG",
					starsForSilver = 34,
					starsForGold = 38,
				},
				new LevelData {
					overrideBaseSceneName = "jungle02",
					sceneLevelRootObjectName = "LevelG",
					starsForSilver = 32,
					starsForGold = 36,
				},
				new LevelData {
					overrideBaseSceneName = "china02",
					sceneLevelRootObjectName = "LevelG2",
					starsForSilver = 35,
					starsForGold = 39,
				}
			}
		}
	};
		
	/// <summary>
	/// Covers all six scene names used as base or override scenes in worlds, so every level's
	/// resolved scene finds a track.
	/// </summary>
	private static readonly SceneMusic[] sceneMusic = new SceneMusic[] {
		new SceneMusic {
			sceneName = "holland01",
			musicId = MusicController.MusicID.Holland
		},
		new SceneMusic {
			sceneName = "holland02",
			musicId = MusicController.MusicID.Holland
		},
		new SceneMusic {
			sceneName = "china01",
			musicId = MusicController.MusicID.China
		},
		new SceneMusic {
			sceneName = "china02",
			musicId = MusicController.MusicID.China
		},
		new SceneMusic {
			sceneName = "jungle01",
			musicId = MusicController.MusicID.Jungle
		},
		new SceneMusic {
			sceneName = "jungle02",
			musicId = MusicController.MusicID.Jungle
		}
	};
	
	/// <summary>
	/// Linear scan that returns matching indices in ascending order and allocates a new array on
	/// each call; with the current table the result is {6}.
	/// </summary>
	public static int[] GetBonusWorlds()
	{
		List<int> result = new List<int>();
		
		for(int i = 0; i < worlds.Length; ++i)
			if(worlds[i].type == WorldType.Bonus)
				result.Add(i);
		
		return result.ToArray();
	}
	
	/// <summary>
	/// Same scan as GetBonusWorlds, filtering on Gift instead; with the current table the result is
	/// {7}.
	/// </summary>
	public static int[] GetGiftWorlds()
	{
		List<int> result = new List<int>();
		
		for(int i = 0; i < worlds.Length; ++i)
			if(worlds[i].type == WorldType.Gift)
				result.Add(i);
		
		return result.ToArray();
	}

	/// <summary>
	/// Counts the bonus and gift worlds too, so it is currently 8.
	/// </summary>
	public static int GetWorldCount()
	{
		return worlds.Length;
	}

	public static StringID GetWorldName(int worldIndex)
	{
		return worlds[worldIndex].name;
	}
	
	public static StringID GetWorldFlavor(int worldIndex)
	{
		return worlds[worldIndex].flavor;
	}

	public static string GetWorldMenuModelName(int worldIndex)
	{
		return worlds[worldIndex].worldMenuModel;
	}
	
	public static float GetWorldYOffset(int worldIndex)
	{
		return worlds[worldIndex].customYOffset;
	}
	
	public static GameData.WorldType GetWorldType(int worldIndex)
	{
		return worlds[worldIndex].type;
	}

	public static bool GetWorldIntroDisabled(int worldIndex)
	{
		return worlds[worldIndex].worldIntroDisabled;
	}
	
	/// <summary>
	/// Returns 0 for the first world and for the bonus and gift worlds, since none of them sets a
	/// cost.
	/// </summary>
	public static int GetWorldUnlockCost(int worldIndex)
	{
		return (int) worlds[worldIndex].unlockCost;
	}

	/// <summary>
	/// The price comes from LEVEL_UNLOCK_PRICES by levelIndex, clamped to the last entry. For
	/// example, levelIndex 3 gives 40 and levelIndex 12 gives 100. A negative levelIndex is not
	/// clamped and throws IndexOutOfRangeException.
	/// </summary>
	public static int GetLevelUnlockCost(int worldIndex, int levelIndex)
	{
		int index = levelIndex;
		if (index >= LEVEL_UNLOCK_PRICES.Length) {
			index = LEVEL_UNLOCK_PRICES.Length - 1;
		}

		return LEVEL_UNLOCK_PRICES[index];
	}

	public static int GetLevelCount(int worldIndex)
	{
		return worlds[worldIndex].levels.Length;
	}

	/// <summary>
	/// The level's override wins over the world's scene. For example, (6, 0) resolves to
	/// "holland02", while (0, 3) has no override and falls back to "holland01".
	/// </summary>
	public static string GetLevelSceneName(int worldIndex, int levelIndex)
	{
		string name = worlds[worldIndex].levels[levelIndex].overrideBaseSceneName;
		
		if (string.IsNullOrEmpty(name))
			name = worlds[worldIndex].baseSceneName;

		return name;
	}
	
	public static string GetLevelRootObjectName(int worldIndex, int levelIndex)
	{
		return worlds[worldIndex].levels[levelIndex].sceneLevelRootObjectName;
	}
	
	public static int GetLevelStarsForSilver(int worldIndex, int levelIndex)
	{
		return worlds[worldIndex].levels[levelIndex].starsForSilver;
	}
	
	public static int GetLevelStarsForGold(int worldIndex, int levelIndex)
	{
		return worlds[worldIndex].levels[levelIndex].starsForGold;
	}
	
	public static int GetBonusLevelUnlockRank(int worldIndex, int levelIndex)
	{
		return worlds[worldIndex].levels[levelIndex].bonusLevelUnlockRank;
	}
	
	public static FrisbeeID GetBonusLevelUnlockFrisbee(int worldIndex, int levelIndex)
	{
		return worlds[worldIndex].levels[levelIndex].bonusLevelUnlocksFrisbee;
	}

	/// <summary>
	/// Scans worlds and then levels in array order and returns true at the first level whose root
	/// object name and resolved scene both match. For example, ("holland02", "LevelB2") yields
	/// world 6, level 4. String comparison is ordinal and case-sensitive.
	/// </summary>
	public static bool TryGetLevelBySceneAndRootName(string sceneName, string rootObjName, out int worldIndex, out int levelindex)
	{
		for(worldIndex = 0; worldIndex < worlds.Length; ++worldIndex)
		{
			for(levelindex = 0; levelindex < worlds[worldIndex].levels.Length; ++levelindex)
			{
				if(GetLevelRootObjectName(worldIndex, levelindex) == rootObjName
				&& GetLevelSceneName(worldIndex, levelindex) == sceneName)
					return true;
			}
		}
		
		// When the loops finish without a match, the counters hold their end values, so both are
		// set to -1 to mark that nothing was found.
		worldIndex = -1;
		levelindex = -1;
		
		return false;
	}

	public static bool IsLevel(int world, int level)
	{
		// Short-circuit order matters here: world is range-checked before worlds[world] is
		// indexed.
		return world >= 0 && level >= 0 && world < worlds.Length && level < worlds[world].levels.Length;
	}
	
	/// <summary>
	/// Linear search over sceneMusic. An unknown scene logs a warning and returns MusicID.None
	/// rather than throwing.
	/// </summary>
	public static MusicController.MusicID GetMusicForScene(string sceneName)
	{
		foreach(SceneMusic sm in sceneMusic)
		{
			if(sm.sceneName == sceneName)
				return sm.musicId;
		}
		
		Debug.LogWarning("No music for scene: " + sceneName);
		return MusicController.MusicID.None;
	}
}
