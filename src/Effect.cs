/*
 * Restarts each assigned animator from its first frame and skips unassigned ones, so a reused
 * effect replays from the start.
 */
using UnityEngine;

public class Effect : MonoBehaviour {
	public tk2dSpriteAnimator back;
	public tk2dSpriteAnimator front;
	public tk2dSpriteAnimator crack;

	public void ResetEffect(){
		if (back != null) {
			back.StopAndResetFrame();
			back.Play ();
		}
		if (front != null) {
			front.StopAndResetFrame();
			front.Play ();
		}
		if (crack != null) {
			crack.StopAndResetFrame();
			crack.Play ();
		}
	}
}
