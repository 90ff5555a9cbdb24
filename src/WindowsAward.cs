/*
 * Popup that rolls a gold or gem reward at random whenever it is enabled; OK passes the roll to
 * CBAdsController.ShowAds, and OK or Cancel hide both the popup and Gift.
 */
using UnityEngine;

public class WindowsAward : MonoBehaviour {

	public tk2dSprite iconAward;
	public tk2dTextMesh txtAward;
	public GameObject Gift;
	private int typeAward;

	public void OnClickClose(){
		gameObject.SetActive (false);
	}

	void OnEnable(){
		// Each enable rerolls with roughly even odds, so reopening the popup can change the
		// reward.
		if (Random.value > 0.5f) {
			typeAward = 9;
			iconAward.SetSprite ("img-gold");
			txtAward.text = "1000";
		} else {
			typeAward = 8;
			iconAward.SetSprite ("ico-gem");
			txtAward.text = "1";
		}
	}

	public void OnClickOK(){
		CBAdsController.ShowAds (typeAward);
		gameObject.SetActive (false);
		Gift.SetActive (false);
	}

	public void OnClickCancel(){
		gameObject.SetActive (false);
		Gift.SetActive (false);
	}
}
