using System.Collections;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// The damage number that rises over a unit when it is hit, then returns to the "Pool".
/// </summary>
public class HpHit : MonoBehaviour {

	public int NumberHp;
	public tk2dTextMesh textHp;

	/// <summary>
	/// Back to the start look: the plain number, white.
	/// </summary>
	public void reset()
	{
		textHp.text = NumberHp.ToString();
		textHp.color = Color.white;
	}

	public void dontcrit()
	{
		textHp.text = "-" + NumberHp;
		textHp.color = Color.white;
	}

	public void crit()
	{
		textHp.text = "-" + NumberHp + "!";
		textHp.color = Color.red;
	}

	public void move()
	{
		StartCoroutine(IEmove());
	}

	/// <summary>
	/// Floats up 0.5 units over 0.8 seconds, then despawns.
	/// </summary>
	IEnumerator IEmove()
	{
		float time = 0;
		while (time < 0.8f)
		{
			transform.position = transform.position + Vector3.up * (0.625f * Time.deltaTime);
			time += Time.deltaTime;
			yield return null;
		}
		PoolManager.Pools["Pool"].Despawn(transform);
	}
}
