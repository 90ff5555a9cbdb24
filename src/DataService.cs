using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Stat tables read at start from the CSV files in Resources. DataPlayer[hero type][level] and
/// DataEnemy[red type][stage - 1]; each read hands out fresh records, so one unit's buffs never
/// change another unit's stats.
/// </summary>
public class DataService {

	private static DataService _instance;

	private List<float[]> playerRows;
	private List<float[]> enemyRows;

	public static DataService instance {
		get {
			if (_instance == null) {
				_instance = new DataService ();
			}
			return _instance;
		}
	}

	private DataService () {
		playerRows = ReadRows ("DataPlayer");
		enemyRows = ReadRows ("DataEnemy");
	}

	/// <summary>
	/// Rows of type,level,attack,hp,defense,range,attackSpeed,crit; 9 hero types, levels 0-9.
	/// </summary>
	public Player[][] DataPlayer {
		get {
			Player[][] table = new Player[9][];
			for (int i = 0; i < table.Length; i++) {
				table [i] = new Player[10];
			}
			foreach (float[] r in playerRows) {
				table [(int)r [0]] [(int)r [1]] = new Player ((int)r [1], r [2], r [3], r [4], r [5], r [6], r [7]);
			}
			return table;
		}
	}

	/// <summary>
	/// Rows of type,stage,attack,hp,defense,range,price; 3 red types, stages 1-30.
	/// </summary>
	public Enemy[][] DataEnemy {
		get {
			Enemy[][] table = new Enemy[3][];
			for (int i = 0; i < table.Length; i++) {
				table [i] = new Enemy[30];
			}
			foreach (float[] r in enemyRows) {
				table [(int)r [0]] [(int)r [1] - 1] = new Enemy ((int)r [1], r [2], r [3], r [4], r [5], (int)r [6]);
			}
			return table;
		}
	}

	private static List<float[]> ReadRows (string file) {
		List<float[]> rows = new List<float[]> ();
		string[] lines = Resources.Load<TextAsset> (file).text.Split ('\n');
		// The first line names the columns.
		for (int i = 1; i < lines.Length; i++) {
			if (lines [i].Trim ().Length == 0) {
				continue;
			}
			string[] cells = lines [i].Trim ().Split (',');
			float[] row = new float[cells.Length];
			for (int c = 0; c < cells.Length; c++) {
				row [c] = float.Parse (cells [c], CultureInfo.InvariantCulture);
			}
			rows.Add (row);
		}
		return rows;
	}
}
