/*
 * Picks the background art and horizontal camera limits from the current stage, then keeps the
 * camera on a Player-tagged object's x within those limits at fixed height and depth, and records
 * a rating attempt in GameManager.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour {

	public tk2dSpriteCollectionData BarrackCollection;
	public tk2dSpriteCollectionData PortCollection;
	public tk2dSpriteCollectionData DesertCollection;

	public tk2dSprite bg_1;
	public tk2dSprite bg_2;

	public Transform target;

	private float minClame;
	private float maxClame;

	private void Awake()
	{
		// Stages 1–10 use the Barrack art with limits of ±4.35 and stages 11–20 use Port with
		// ±3.93; any other stage, including 0 or below, falls through to Desert.
		if(GameManager.instance().currentStage >= 1 && GameManager.instance().currentStage < 11)
		{
			minClame = -4.35f;
			maxClame = 4.35f;

			bg_1.SetSprite(BarrackCollection, "bg-1");
			bg_2.SetSprite(BarrackCollection, "bg-2");
		}
		else if (GameManager.instance().currentStage >= 11 && GameManager.instance().currentStage < 21)
		{
			minClame = -3.93f;
			maxClame = 3.93f;

			bg_1.SetSprite(PortCollection, "bg-1");
			bg_2.SetSprite(PortCollection, "bg-2");
			bg_2.gameObject.transform.localPosition = new Vector3(bg_2.gameObject.transform.localPosition.x, 1.97f, bg_2.gameObject.transform.localPosition.z);
		}
        else
        {
			minClame = -3.93f;
			maxClame = 3.93f;

			bg_1.SetSprite(DesertCollection, "bg-1");
			bg_2.SetSprite(DesertCollection, "bg-2");
		}

		UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
	}

	void OnUserAttemptToRate()
    {
		GameManager.instance().Rate = 1;
    }

    void Update ()
	{
		// While no target is set, the camera looks one up by tag and does not move that frame.
		if(!target)
		{
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}
		else
		{
			this.transform.position = new Vector3(Mathf.Clamp(target.position.x, minClame, maxClame), 0f, -10f);
		}

	}

	private void OnDestroy()
	{
		UniRate.Instance.OnUserAttemptToRate -= OnUserAttemptToRate;
	}
}
