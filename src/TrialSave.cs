/*
 * Holds trial progress counters and a map from drop type to a pair of ints. Get returns a new zero
 * pair for an absent key, and that pair is not stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrialSave {
	public int active;
	public int completed;
	public int tries;
	public float timer;
    public int keys;

	public Dictionary<int, List<int>> data;

	public TrialSave() {
		data = new Dictionary<int, List<int>>();
	} 

	/// <summary>
	/// Logs a duplicate key, but Dictionary.Add still throws for it.
	/// </summary>
	public void Add(DustGambling.DropType key, int dropTries, int dropGood) {
        if (data.ContainsKey((int)key)) { Debug.Log("save already contains key " + key); }
        List<int> list = new List<int>();
        list.Add(dropTries);
        list.Add(dropGood);
		data.Add((int)key, list);
	}

	public List<int> Get(DustGambling.DropType key) {
		if (data.ContainsKey((int)key)) {
			return data[(int)key];
		} else {
			List<int> list = new List<int>();
			list.Add(0);
			list.Add(0);
			return list;
		}
	}
}
