/*
 * Builds each small window as a bare inactive GameObject with child objects in its fields,
 * activates it and calls its button handlers. It then checks which children are shown, which
 * sprite names the buttons carry, the click sound count, the ad requests and the stored user name.
 * Filling the fields before activation matters because Unity runs a component's enable code only
 * once its object becomes active.
 */
using UnityEngine;
using Xunit;

// The small windows, built as their scene holds them, with their buttons' methods called.
public class WindowTests
{
	static GameObject Window(string name)
	{
		GameObject go = new GameObject(name);
		// Kept inactive so the test can assign the component's fields before its enable code reads
		// them.
		go.SetActive(false);
		return go;
	}

	static GameObject Child(GameObject parent, string name, bool active)
	{
		GameObject go = new GameObject(name);
		// Parented under the window so it is hidden and shown with it, keeping its own active
		// flag.
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	[Fact]
	public void AchievementTabsSwitchAndMatchTheOpenTab()
	{
		BattleScene s = Battle.Start();
		GameObject go = Window("WindowsAchievment");
		WindowsAchievment w = go.AddComponent<WindowsAchievment>();
		w.MissionTab = Child(go, "missions", true);
		w.RewardTab = Child(go, "rewards", false);
		w.BtnMission = Child(go, "btn-missions", true).AddComponent<tk2dSprite>();
		w.BtnReward = Child(go, "btn-rewards", true).AddComponent<tk2dSprite>();

		go.SetActive(true);
		// On a first open the missions tab is active, so its button shows the on sprite and the
		// rewards button the off one.
		Assert.Equal("missons_on", w.BtnMission.CurrentSpriteName);
		Assert.Equal("bonus_off", w.BtnReward.CurrentSpriteName);
		w.OnClickRewardTab();
		Assert.True(w.RewardTab.activeSelf);
		Assert.False(w.MissionTab.activeSelf);
		Assert.Equal("bonus_on", w.BtnReward.CurrentSpriteName);
		w.OnClickExit();
		Assert.False(go.activeSelf);
		// The exit button plays the click sound exactly once.
		Assert.Equal(1, Battle.Played(s, AudioController.Instance.click));

		go.SetActive(true);
		// Reopened after the rewards tab was left open, the missions button now shows its off
		// sprite.
		Assert.Equal("missons_off", w.BtnMission.CurrentSpriteName);
		w.OnClickMissionTab();
		Assert.True(w.MissionTab.activeSelf);
		Assert.Equal("missons_on", w.BtnMission.CurrentSpriteName);
	}

	[Fact]
	public void AwardRollsARewardOkAsksTheAdForItAndCloseKeepsTheGift()
	{
		GameObject go = Window("WindowsAward");
		WindowsAward w = go.AddComponent<WindowsAward>();
		w.iconAward = Child(go, "icon", true).AddComponent<tk2dSprite>();
		w.txtAward = Child(go, "text", true).AddComponent<tk2dTextMesh>();
		w.Gift = new GameObject("gift");

		// A fixed seed makes the award roll repeat from run to run.
		UnityEngine.Random.InitState(3);
		go.SetActive(true);
		bool gold = w.iconAward.CurrentSpriteName == "img-gold";
		// A gold roll shows 1000, any other roll shows 1.
		Assert.Equal(gold ? "1000" : "1", w.txtAward.text);
		w.OnClickClose();
		Assert.False(go.activeSelf);
		// Close hides the window and leaves the gift showing.
		Assert.True(w.Gift.activeSelf);

		go.SetActive(true);
		gold = w.iconAward.CurrentSpriteName == "img-gold";
		w.OnClickOK();
		// OK sends one ad request, 9 for a gold roll and 8 otherwise, and hides both window and
		// gift.
		Assert.Equal(gold ? 9 : 8, CBAdsController.Requested[CBAdsController.Requested.Count - 1]);
		Assert.False(go.activeSelf);
		Assert.False(w.Gift.activeSelf);

		w.Gift.SetActive(true);
		int asked = CBAdsController.Requested.Count;
		go.SetActive(true);
		w.OnClickCancel();
		Assert.False(w.Gift.activeSelf);
		// Cancel hides the gift but adds no ad request.
		Assert.Equal(asked, CBAdsController.Requested.Count);
	}

	[Fact]
	public void ErrorWindowCloses()
	{
		BattleScene s = Battle.Start();
		GameObject go = Window("WindowsError");
		WindowsError w = go.AddComponent<WindowsError>();
		w.message = Child(go, "message", true).AddComponent<tk2dTextMesh>();
		go.SetActive(true);
		w.OnClickClose();
		Assert.False(go.activeSelf);
		Assert.Equal(1, Battle.Played(s, AudioController.Instance.click));
	}

	[Fact]
	public void NameEntryBecomesTheUserName()
	{
		GameObject go = Window("GameSocial");
		GameSocial social = go.AddComponent<GameSocial>();
		social.TextInput = Child(go, "input", true).AddComponent<tk2dUITextInput>();
		go.SetActive(true);
		social.TextInput.Text = "Kaze";
		social.OnChangeName();
		// The typed text is stored as the user name when OnChangeName runs.
		Assert.Equal("Kaze", GameConstants.UserName);
	}
}
