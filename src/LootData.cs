/*
 * Rolls random rewards from fixed weighted loot tables and applies each reward straight to
 * PlayerData before returning a Loot record that describes it. GetLoot keeps only the entries
 * IsApplicable accepts, sums their weights and picks one by a cumulative roll. ApplyLootTableEntry
 * then grants that entry, using the Count and Is helpers to find locked frisbees or trophies,
 * unmaxed upgrades or locked gift levels. For frisbee, trophy and upgrade entries, min and max are
 * an inclusive index range into the static reward arrays, not an amount. If no entry applies, or a
 * chosen entry has nothing left to give, 50 star coins from defaultLoot are granted instead.
 */
using UnityEngine;

public static class LootData {
	/// <summary>
	/// One weighted row of a table. chances is a relative weight compared against the other
	/// applicable rows. min and max are either an inclusive amount range (coins, xp) or an
	/// inclusive index range into _lootFrisbees, _lootTrophies or _lootUpgrades.
	/// </summary>
	private class LootTableEntry {
		public LootItemID item;
		public float chances;
		public int min;
		public int max;
	}

	/// <summary>
	/// Indexed by (int)LootTableID. The outer array has one slot per enum value, and only the
	/// tables built in the static constructor are filled.
	/// </summary>
	private static readonly LootTableEntry[][] _lootTables;
	/// <summary>
	/// Fallback reward. Because it is StarCoins, it reaches the amount branch of
	/// ApplyLootTableEntry, so each recursive fallback call there ends after one step.
	/// </summary>
	private static LootTableEntry defaultLoot = new LootTableEntry() {
		item = LootItemID.StarCoins,
		min = 50,
		max = 50,
	};
	/// <summary>
	/// Table rows address these three arrays by position through their min..max ranges, so
	/// reordering an array changes which rewards each table can give. For example, the MiniMission4
	/// upgrade row (1..1) only ever offers StarMagnetLevel.
	/// </summary>
	private static readonly FrisbeeID[] _lootFrisbees;
	private static readonly TrophyID[] _lootTrophies;
	private static readonly Stat[] _lootUpgrades;

	static LootData() {
		_lootFrisbees = new FrisbeeID[] {
			FrisbeeID.Frisbee007, FrisbeeID.Frisbee011, FrisbeeID.Frisbee068, FrisbeeID.Frisbee021, FrisbeeID.Frisbee002, FrisbeeID.Frisbee064, FrisbeeID.Frisbee017, FrisbeeID.Frisbee001, FrisbeeID.Frisbee016, FrisbeeID.Frisbee026
		};
		_lootTrophies = new TrophyID[] {
			TrophyID.Trophy_1_9, TrophyID.Trophy_3_9, TrophyID.Trophy_2_5, TrophyID.Trophy_2_8, TrophyID.Trophy_2_7, TrophyID.Trophy_4_9, TrophyID.Trophy_5_9, TrophyID.Trophy_6_9, TrophyID.Trophy_1_10, TrophyID.Trophy_2_10, TrophyID.Trophy_3_10, TrophyID.Trophy_4_10, TrophyID.Trophy_5_10, TrophyID.Trophy_6_10
		};
		_lootUpgrades = new Stat[] {
			Stat.XpBoostLevel, Stat.StarMagnetLevel, Stat.GiftSpawnerLevel, Stat.CoinSpawnerLevel
		};

		LootTableID[] lootTableIds = (LootTableID[])System.Enum.GetValues(typeof(LootTableID));
		_lootTables = new LootTableEntry[lootTableIds.Length][];
		// MiniMission1 weights sum to 1000. A roll of 0.6 gives 600, which passes the first row's
		// 550 and lands in the second row (cumulative 750), granting 10 coins.
		_lootTables[(int)LootTableID.MiniMission1] = new LootTableEntry[] {
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 550, min =   5, max =   5 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 200, min =  10, max =  10 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 150, min =  15, max =  15 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 100, min =  25, max =  25 },
		};
		// Rows that leave min unset default it to 0, so the trophy row spans trophy indices 0..3
		// and the frisbee row 0..2. The level row's range is never read, because level loot always
		// takes the first locked gift level.
		_lootTables[(int)LootTableID.MiniMission2] = new LootTableEntry[] {
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 300, min =  10, max =  10 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 150, min =  20, max =  20 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 110, min =  30, max =  30 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances =  80, min =  50, max =  50 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances =  20, min = 100, max = 100 },
			new LootTableEntry() { item = LootItemID.Trophy,     chances =  75, max = 3 },
			new LootTableEntry() { item = LootItemID.Xp,         chances =  55, min =   1, max =   1 },
			new LootTableEntry() { item = LootItemID.Frisbee,    chances =  85, max = 2 },
			new LootTableEntry() { item = LootItemID.Level,      chances = 125, max = 2 },
		};
		_lootTables[(int)LootTableID.MiniMission3] = new LootTableEntry[] {
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 300, min =  25, max =  25 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 150, min =  40, max =  40 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 110, min =  60, max =  60 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances =  40, min = 100, max = 100 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances =  20, min = 200, max = 200 },
			new LootTableEntry() { item = LootItemID.Trophy,     chances =  75, max = 7 },
			new LootTableEntry() { item = LootItemID.Xp,         chances =  30, min =   1, max =   1 },
			new LootTableEntry() { item = LootItemID.Xp,         chances =  35, min =   2, max =   2 },
			new LootTableEntry() { item = LootItemID.Frisbee,    chances =  95, max = 5 },
			new LootTableEntry() { item = LootItemID.Level,      chances = 145, max = 5 },
		};
		// These weights also sum to 1000, so while every row applies, the single upgrade row is
		// picked about once per thousand rolls.
		_lootTables[(int)LootTableID.MiniMission4] = new LootTableEntry[] {
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 300, min =  50, max =  50 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 110, min =  75, max =  75 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances =  90, min = 100, max = 100 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances =  30, min = 200, max = 200 },
			new LootTableEntry() { item = LootItemID.StarCoins,  chances =  19, min = 300, max = 300 },
			new LootTableEntry() { item = LootItemID.Trophy,     chances =  80, max = 13 },
			new LootTableEntry() { item = LootItemID.Xp,         chances =  30, min =   1, max =   1 },
			new LootTableEntry() { item = LootItemID.Xp,         chances =  25, min =   2, max =   2 },
			new LootTableEntry() { item = LootItemID.Xp,         chances =  15, min =   3, max =   3 },
			new LootTableEntry() { item = LootItemID.Frisbee,    chances = 100, max = 9 },
			new LootTableEntry() { item = LootItemID.Level,      chances = 200, max = 9 },
			new LootTableEntry() { item = LootItemID.Upgrade,    chances =   1, min = 1, max = 1 },
		};
		// With a single Level row, this table yields a gift level while any is locked. Otherwise
		// IsApplicable drops the row, the total becomes zero and the default coins are given.
		_lootTables[(int)LootTableID.Sapling] = new LootTableEntry[] {
			new LootTableEntry() { item = LootItemID.Level,      chances = 100 },
		};
		_lootTables[(int)LootTableID.ClusterLimitedStarCoins] = new LootTableEntry[] {
			new LootTableEntry() { item = LootItemID.StarCoins,  chances = 100, min = 50, max = 50 },
		};
		_lootTables[(int)LootTableID.Frisbee] = new LootTableEntry[] {
			new LootTableEntry() { item = LootItemID.Frisbee,    chances = 100, max = 9 },
		};
	}

	private static bool IsLootFrisbeeLocked(int index) {
		return PlayerData.instance.frisbeeStatus[_lootFrisbees[index]] == FrisbeeStatus.Locked;
	}

	private static int CountLockedLootFrisbees(int fromIndex, int toIndex) {
		FrisbeeStatusIndex frisbeeStatus = PlayerData.instance.frisbeeStatus;
		int count = 0;
		for (int i = fromIndex; i <= toIndex; i++) {
			if (frisbeeStatus[_lootFrisbees[i]] == FrisbeeStatus.Locked) {
				count++;
			}
		}
		return count;
	}

	private static bool IsLootTrophyLocked(int index) {
		return PlayerData.instance.trophyStatus[_lootTrophies[index]] == TrophyStatus.Locked;
	}

	private static int CountLockedLootTrophies(int fromIndex, int toIndex) {
		TrophyStatusIndex trophyStatus = PlayerData.instance.trophyStatus;
		int count = 0;
		for (int i = fromIndex; i <= toIndex; i++) {
			if (trophyStatus[_lootTrophies[i]] == TrophyStatus.Locked) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// An upgrade counts as available while its current stat level is below UpgradeData's maximum
	/// for it; each grant raises it by exactly one.
	/// </summary>
	private static bool IsLootUpgradeUnmaxed(int i) {
		return PlayerData.instance.stats[_lootUpgrades[i]] < UpgradeData.GetMaxLevel(_lootUpgrades[i]);
	}

	private static int CountUnmaxedLootUpgrades(int fromIndex, int toIndex) {
		Statistics stats = PlayerData.instance.stats;
		int count = 0;
		for (int i = fromIndex; i <= toIndex; i++) {
			if (stats[_lootUpgrades[i]] < UpgradeData.GetMaxLevel(_lootUpgrades[i])) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Counts locked levels across every world of type Gift. Callers only check whether the result
	/// is positive, to decide whether Level rows apply.
	/// </summary>
	private static int CountLockedGiftLevels() {
		int worldCount = GameData.GetWorldCount();
		int count = 0;
		LevelStatusIndex levelStatus = PlayerData.instance.levelStatus;
		for (int wi = 0; wi < worldCount; wi++) {
			if (GameData.GetWorldType(wi) == GameData.WorldType.Gift) {
				int levelCount = GameData.GetLevelCount(wi);
				for (int li = 0; li < levelCount; li++) {
					if (levelStatus[wi, li] == LevelStatus.Locked) {
						count++;
					}
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Decides whether a row can grant anything right now. Xp applies only while below
	/// PlayerData.maxXp, the ranged kinds only while their helper finds at least one candidate, and
	/// Level while any gift level is locked. Star coins and any other kind always apply.
	/// </summary>
	private static bool IsApplicable(LootTableEntry loot) {
		PlayerData playerData = PlayerData.instance;

		if (loot.item == LootItemID.Xp) {
			return playerData.xp < PlayerData.maxXp;
		}
		if (loot.item == LootItemID.Frisbee) {
			return CountLockedLootFrisbees(loot.min, loot.max) > 0;
		}
		if (loot.item == LootItemID.Trophy) {
			return CountLockedLootTrophies(loot.min, loot.max) > 0;
		}
		if (loot.item == LootItemID.Upgrade) {
			return CountUnmaxedLootUpgrades(loot.min, loot.max) > 0;
		}
		if (loot.item == LootItemID.Level) {
			return CountLockedGiftLevels() > 0;
		}
		return true;
	}

	/// <summary>
	/// Grants one row to the player and describes it in the returned Loot, setting only the field
	/// that matches the kind. Frisbee, trophy and upgrade rows choose uniformly among the eligible
	/// indices in their range; level rows take the first locked gift level in world-then-level
	/// order.
	/// </summary>
	private static Loot ApplyLootTableEntry(LootTableEntry entry) {
		if (entry.item == LootItemID.Frisbee) {
			int count = CountLockedLootFrisbees(entry.min, entry.max);
			if (count > 0) {
				// Picks the k-th eligible item. With indices 0..2 where only 0 and 2 are locked,
				// count is 2 and Range(0, 2) yields 0 or 1; a 1 selects index 2, because the walk
				// below counts only locked items.
				int index = Random.Range(0, count);
				int countedLockedFrisbees = 0;
				for (int i = entry.min; i <= entry.max; i++) {
					if (IsLootFrisbeeLocked(i)) {
						if (countedLockedFrisbees == index) {
							
							PlayerData.instance.frisbeeStatus[_lootFrisbees[i]] = FrisbeeStatus.Unlocked;

							return new Loot() {
								item = entry.item,
								frisbee = _lootFrisbees[i],
							};
						}
						countedLockedFrisbees++;
					}
				}
			}
			// Reached when the range holds no locked frisbee; the default coins are granted so a
			// Loot is still returned.
			Debug.LogError("ApplyLootTableEntry: Tried to apply non-applicable frisbee loot");
			return ApplyLootTableEntry(defaultLoot);
		}
		if (entry.item == LootItemID.Trophy) {
			int count = CountLockedLootTrophies(entry.min, entry.max);
			if (count > 0) {
				int index = Random.Range(0, count);
				int countedLockedTrophies = 0;
				for (int i = entry.min; i <= entry.max; i++) {
					if (IsLootTrophyLocked(i)) {
						if (countedLockedTrophies == index) {

							PlayerData.instance.trophyStatus[_lootTrophies[i]] = TrophyStatus.Unlocked;

							return new Loot() {
								item = entry.item,
								trophy = _lootTrophies[i],
							};
						}
						countedLockedTrophies++;
					}
				}
			}
			Debug.LogError("ApplyLootTableEntry: Tried to apply non-applicable trophy loot");
			return ApplyLootTableEntry(defaultLoot);
		}
		if (entry.item == LootItemID.Upgrade) {
			int count = CountUnmaxedLootUpgrades(entry.min, entry.max);
			if (count > 0) {
				int index = Random.Range(0, count);
				int countedUnmaxedUpgrades = 0;
				for (int i = entry.min; i <= entry.max; i++) {
					if (IsLootUpgradeUnmaxed(i)) {
						if (countedUnmaxedUpgrades == index) {

							PlayerData.instance.stats[_lootUpgrades[i]] += 1;

							return new Loot() {
								item = entry.item,
								stat = _lootUpgrades[i],
							};
						}
						countedUnmaxedUpgrades++;
					}
				}
			}
			Debug.LogError("ApplyLootTableEntry: Tried to apply non-applicable upgrade loot");
			return ApplyLootTableEntry(defaultLoot);
		}
		if (entry.item == LootItemID.Level) {
			int worldCount = GameData.GetWorldCount();
			LevelStatusIndex levelStatus = PlayerData.instance.levelStatus;
			// No random choice here: the scan stops at the first locked level of the
			// lowest-numbered gift world, so gift levels unlock in order.
			for (int wi = 0; wi < worldCount; wi++) {
				if (GameData.GetWorldType(wi) == GameData.WorldType.Gift) {
					int levelCount = GameData.GetLevelCount(wi);
					for (int li = 0; li < levelCount; li++) {
						if (levelStatus[wi, li] == LevelStatus.Locked) {
							
							levelStatus[wi, li] = LevelStatus.Unlocked;

							return new Loot() {
								item = entry.item,
								world = wi,
								level = li,
							};
						}
					}
				}
			}
			Debug.LogError("ApplyLootTableEntry: Tried to apply gift level loot, but there are no locked gift levels to unlock");
			return ApplyLootTableEntry(defaultLoot);
		}

		// Determine loot amount
		int amount = entry.min == entry.max ? entry.min : Random.Range(entry.min, entry.max + 1);
		// The amount above is drawn inclusively (Range excludes its int upper bound, hence max +
		// 1), so a 1..3 row gives 1, 2 or 3. Xp goes through AddXpWithBoost, and the Loot reports
		// the amount drawn before that call.
		if (entry.item == LootItemID.Xp) {
			PlayerData.instance.AddXpWithBoost(amount);
		}
		else if (entry.item == LootItemID.StarCoins) {
			PlayerData.instance.stats[Stat.StarCoins] += amount;
		}

		return new Loot() {
			item = entry.item,
			amount = amount,
		};
	}

	/// <summary>
	/// Rolls one reward from the given table and applies it. Applicable rows are marked in a
	/// bitmask and their weights summed. Random.value times that total is then compared with the
	/// running sum of marked rows, so each applicable row wins with probability chances / total.
	/// </summary>
	public static Loot GetLoot(LootTableID lootTable) {
		int applicableBits = 0;

		float totalChances = 0.0f;
		for (int i = 0; i < _lootTables[(int)lootTable].Length; i++) {
			LootTableEntry entry = _lootTables[(int)lootTable][i];
			if (IsApplicable(entry)) {
				totalChances += entry.chances;
				// Remembers which rows passed, so the second pass can skip the rest without
				// calling IsApplicable again and recounting player state.
				applicableBits |= (1 << (i % 32));
			}
		}

		float randomChances = Random.value * totalChances;
		float nextChances = 0.0f;
		for (int i = 0; i < _lootTables[(int)lootTable].Length; i++) {
			if ((applicableBits & (1 << i)) != 0) {
				LootTableEntry entry = _lootTables[(int)lootTable][i];
				nextChances += entry.chances;
				// Using <= lets a roll equal to the total (Random.value can be 1) still select the
				// last applicable row.
				if (randomChances <= nextChances) {
					return ApplyLootTableEntry(entry);
				}
			}
		}

		// Reached when no row applied: the total is 0 and no bit is set.
		return ApplyLootTableEntry(defaultLoot);
	}
}
