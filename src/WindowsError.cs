/*
 * Dialog with a text mesh that hides itself and plays a click when closed.
 */
using UnityEngine;

public class WindowsError : MonoBehaviour {

	public tk2dTextMesh message;

	public void OnClickClose()
	{
		this.gameObject.SetActive(false);
		AudioController.Instance.playAudio(AudioController.Instance.click);
	}
}
