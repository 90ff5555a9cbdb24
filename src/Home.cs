using UnityEngine;
using PathologicalGames;

/// <summary>
/// A side's base. It loses hit points like the units do; at zero the battle ends and the result
/// window opens.
/// </summary>
public class Home : MonoBehaviour {

	public GameObject HpHitPrefab;
	public GameObject bar_fill_hp;

	public float mMaxHp;
	public float mCurrentHp;
	public bool isDie;

	private void Awake()
	{
		mCurrentHp = mMaxHp;
	}

	public void HomeHit(bool crit, float damage)
	{
		if (isDie)
		{
			return;
		}
		mCurrentHp -= damage;
		if (mCurrentHp <= 0)
		{
			mCurrentHp = 0;
			isDie = true;
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1f, 0f, 1f, 1f);
			GameController.instance._bIsFinish = true;
			GameController.instance.OpenWindowsResult();
		}
		else
		{
			if (!bar_fill_hp.activeSelf)
			{
				bar_fill_hp.SetActive(true);
			}
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x - (damage / mMaxHp), 0f, 1f, 1f);
		}

		Transform hp = PoolManager.Pools["Pool"].Spawn(HpHitPrefab);
		hp.gameObject.GetComponent<HpHit>().NumberHp = Mathf.RoundToInt(damage);
		hp.position = new Vector3(this.gameObject.transform.position.x - 0.1f, this.gameObject.transform.position.y + 0.5f, this.gameObject.transform.position.z);
		hp.rotation = Quaternion.identity;
		hp.gameObject.GetComponent<HpHit>().reset();
		if (crit == false)
		{
			hp.gameObject.GetComponent<HpHit>().dontcrit();
		}
		else
		{
			hp.gameObject.GetComponent<HpHit>().crit();
		}
		hp.gameObject.GetComponent<HpHit>().move();
	}
}
