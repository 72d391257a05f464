/*
 * Holds the static table of shop upgrades keyed by Stat. Each entry has name and description keys,
 * a menu prefab path, and effect and price arrays indexed by upgrade level. The class also picks
 * the loot table for an in-game gift: the first three gifts overall come from a fixed sequence,
 * and later ones from a table chosen by the gift spawner level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public static class UpgradeData
{
	#region Types
	class UpgradeDataEntry
	{
		public StringID name;
		public StringID description;
		public string prefabPath;
		/// <summary>
		/// Indexed by upgrade level. In every entry below, effect has as many values as price, so
		/// the same levels are valid for both.
		/// </summary>
		public float[] effect = new float[0];
		/// <summary>
		/// Level 0 costs 0 in every entry, and the highest valid level is Length - 1.
		/// </summary>
		public int[] price = new int[0];
	}
	
	#endregion
	
	#region Data
	
	static readonly Dictionary<Stat, UpgradeDataEntry> _upgrades;
	
	static UpgradeData()
	{
		_upgrades = new Dictionary<Stat, UpgradeDataEntry>
		{
			{ Stat.XpBoostLevel, new UpgradeDataEntry
				{
					name = StringID.UPGRADE_XP_BOOST_NAME,
					description = StringID.UPGRADE_XP_BOOST_DESCRIPTION,
					prefabPath = "gui3d/upgrades/xpboost",
					effect = new float[] { 0, 1, 2, 3},
					price = new int[] { 0, 200, 600, 2200 }
				}
			},
			
			{ Stat.StarMagnetLevel, new UpgradeDataEntry
				{
					name = StringID.UPGRADE_STAR_MAGNET_NAME,
					description = StringID.UPGRADE_STAR_MAGNET_DESCRIPTION,
					prefabPath = "gui3d/upgrades/magnet_menu",
					effect = new float[] { 1f, 1.25f, 1.6f, 2, 2.5f, 3.2f },
					price = new int[] { 0, 400, 1200, 2400, 5000, 10000 }
				}
			},
			
			{ Stat.GiftSpawnerLevel, new UpgradeDataEntry
				{
					name = StringID.UPGRADE_GIFT_SPAWNER_NAME,
					description = StringID.UPGRADE_GIFT_SPAWNER_DESCRIPTION,
					prefabPath = "gui3d/upgrades/gift_menu",
					effect = new float[] { 0.003f, 0.006f, 0.006f, 0.006f},
					price = new int[] { 0, 500, 1500, 8000 }
				}
			},
			
			{ Stat.CoinSpawnerLevel, new UpgradeDataEntry
				{
					name = StringID.UPGRADE_COIN_SPAWNER_NAME,
					description = StringID.UPGRADE_COIN_SPAWNER_DESCRIPTION,
					prefabPath = "gui3d/upgrades/coin_menu",
					effect = new float[] { 0, 0.05f, 0.1f, 0.15f, 0.2f, 0.25f },
					price = new int[] { 0, 300, 900, 1800, 4000, 8000 }
				}
			},
		};
		
	}
	#endregion
	
	#region Fields
	/// <summary>
	/// Indexed by the GiftSpawnerLevel stat value.
	/// </summary>
	static readonly LootTableID[] giftSpawnerLootTables = new LootTableID[]
	{
		LootTableID.GiftLevel0,
		LootTableID.GiftLevel1,
		LootTableID.GiftLevel2,
		LootTableID.GiftLevel3
	};
	
	/// <summary>
	/// Handed out in this order for the first gifts the player ever receives.
	/// </summary>
	static readonly LootTableID[] forcedGifts = new LootTableID[]
	{
		LootTableID.FirstGift,
		LootTableID.SecondGift,
		LootTableID.ThirdGift
	};
	#endregion
	
	
	#region Public methods
	public static LootTableID GetLootTableForIngameGift(int giftNum)
	{
		// giftNum is added to the count of gifts already awarded. With 1 gift awarded and giftNum
		// 1, the sum is 2 and ThirdGift is returned; from a sum of 3 on, the spawner level
		// decides.
		int giftsToAward = PlayerData.instance.stats[Stat.GiftsAwarded] + giftNum;
		if (giftsToAward < forcedGifts.Length)
		{
			return forcedGifts[giftsToAward];
		}
		else
		{
			// Return the right table (ranges from 0 to 3)
			int statValue = PlayerData.instance.stats[Stat.GiftSpawnerLevel];
			
			// Constrain
			if (statValue >= giftSpawnerLootTables.Length)
			{
				// A stat value above 3 falls back to GiftLevel3.
				statValue = giftSpawnerLootTables.Length - 1;
			}
			
			return giftSpawnerLootTables[statValue];
		}
	}
	
	public static StringID GetName(Stat upgrade)
	{
		// The Dictionary indexer throws KeyNotFoundException for a Stat with no entry, as do all
		// the per-upgrade lookups here.
		return _upgrades[upgrade].name;
	}
	public static StringID GetDescription(Stat upgrade)
	{
		return _upgrades[upgrade].description;
	}
	
	public static float GetEffect(Stat upgrade, int level)
	{
		// A level beyond the entry's array throws IndexOutOfRangeException.
		return _upgrades[upgrade].effect[level];
	}
	
	public static int GetPrice(Stat upgrade, int level)
	{
		return _upgrades[upgrade].price[level];
	}
	
	public static int GetMaxLevel(Stat upgrade)
	{
		// StarMagnetLevel has six prices, so its levels run from 0 to 5.
		return _upgrades[upgrade].price.Length - 1;
	}
	
	public static int GetNumberOfUpgrades()
	{
		return _upgrades.Count;
	}
	
	public static GameObject CreateUpgradeForMenu(Stat upgrade)
	{
		UnityEngine.Object prefab = Resources.Load(_upgrades[upgrade].prefabPath, typeof(GameObject));
		if (prefab == null)
		{
			Debug.LogError("Unable to load prefab for upgrade: " + upgrade);
		}
			
		GameObject gameObject = (GameObject) GameObject.Instantiate(prefab);
		// The same layer as the menu trophies.
		gameObject.transform.SetLayerRecursively(Layers.MENU);
		
		return gameObject;
	}
	#endregion
}
