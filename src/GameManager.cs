using UnityEngine;

/// <summary>
/// The game's state shared by every scene: the stage, the selected heroes and their levels, the
/// skill levels, the battle's kills and exp, achievements and the ad and rating flags.
/// </summary>
public class GameManager {

	/// <summary>
	/// The three skill levels of one hero type.
	/// </summary>
	public class SkillRow {
		public int[] array = { 1, 1, 1 };
	}

	private static GameManager _instance;

	public int currentStage = 1;
	public int Rate;
	public int RemoveAds;
	public int killEnemy;
	public int exp;
	public bool isHp;
	// Slot 0 is the hero; -1 marks an empty slot.
	public int[] HeroSelectedCheck = { 0, -1, -1 };
	public int[] PlayerLevel = new int[9];
	// [1].y counts fallen allies.
	public Vector2[] Achievments = new Vector2[2];
	// One row for each hero type 0-7.
	public SkillRow[] SkillLevel = { new SkillRow (), new SkillRow (), new SkillRow (), new SkillRow (), new SkillRow (), new SkillRow (), new SkillRow (), new SkillRow () };

	public static GameManager instance () {
		if (_instance == null) {
			_instance = new GameManager ();
		}
		return _instance;
	}
}
