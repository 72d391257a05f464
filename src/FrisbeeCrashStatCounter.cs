/*
 * Adds one to each player stat named in statNames; names that do not match a member are skipped,
 * and duplicate names count again.
 */
using UnityEngine;
using System;

public class FrisbeeCrashStatCounter : MonoBehaviour {
    public string[] statNames = new string[]{};
    
	public void CountUpStats() {
        foreach (string s in statNames) {
            if (Enum.IsDefined(typeof(Stat), s)) {
                Stat stat = (Stat)Enum.Parse(typeof(Stat), s, true);
                PlayerData.instance.stats[stat]++;
            }
        }
	}
}
