/*
 * Switches a window between its mission and reward tabs, keeping each tab button's on or off
 * sprite matched to the visible tab.
 */
using UnityEngine;

public class WindowsAchievment : MonoBehaviour {

	public GameObject MissionTab;
	public GameObject RewardTab;
	public tk2dSprite BtnMission;
	public tk2dSprite BtnReward;

	/// <summary>
	/// Each time the window opens, the button sprites follow whichever tab was left active, and the
	/// reward look is used whenever the mission tab is hidden.
	/// </summary>
	private void OnEnable()
	{
		if(MissionTab.activeInHierarchy)
		{
			BtnMission.SetSprite("missons_on");
			BtnReward.SetSprite("bonus_off");
		}
		else
		{
			BtnMission.SetSprite("missons_off");
			BtnReward.SetSprite("bonus_on");
		}
	}

	public void OnClickExit()
	{
		AudioController.Instance.playAudio(AudioController.Instance.click);
		this.gameObject.SetActive(false);
	}

	public void OnClickMissionTab()
	{
		BtnMission.SetSprite("missons_on");
		BtnReward.SetSprite("bonus_off");
		MissionTab.SetActive(true);
		RewardTab.SetActive(false);
	}

	public void OnClickRewardTab()
	{
		BtnMission.SetSprite("missons_off");
		BtnReward.SetSprite("bonus_on");
		MissionTab.SetActive(false);
		RewardTab.SetActive(true);

	}
}
