/*
 * Holds an achievement's mission values together with either a description or a reward list; the
 * constructor used decides which one is set, and the other stays null.
 */
using System;

public class C_Achievement {
	private int[] _Rewards = null;

	public C_Achievement (int[] _missions, string _desc){
		this._Missions = _missions;
		this._Desc = _desc;
	}

	public C_Achievement (int[] _missions, int[] _rewards){
		this._Missions = _missions;
		this._Rewards = _rewards;
	}
		

	/// <summary>
	/// The public properties below read and write these without any checks.
	/// </summary>
	private int[] _Missions { get; set; }
	private string _Desc { get; set; }

	public String Desc {
		get {
			return this._Desc;
		}
		set { this._Desc = value; }
	}
	public int[] Missions {
		get {
			return this._Missions;
		}
		set { this._Missions = value; }
	}
	public int[] Rewards {
		get {
			return this._Rewards;
		}
		set { this._Rewards = value; }
	}
}
