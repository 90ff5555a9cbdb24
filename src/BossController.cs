/*
 * Runs a stationary boss enemy. Each frame it picks the nearest living player-side object, then
 * plays its attack clip when that target is close and on its left, and otherwise stands. Damage to
 * the target lands on the attack clip's animation events, not in Update. Bullets report hits
 * through EnemyHit, which lowers hit points, shrinks the health bar and shows a floating number;
 * when the die clip finishes, the boss returns to the pool. Stats come from the current stage, and
 * a coloured status effect drains hit points over time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossController : MonoBehaviour {
public GameObject HpHitPrefab;
public GameObject bar_fill_hp;
//variable========================================
	public float mArmySpeed;
	public float mMaxHpEnemy;
	public float mCurrentHpEnemy;
//animation =================================
	private readonly string AnimationStand = "red-enemy-boss-stand";
	private readonly string AnimationAttack = "red-enemy-boss-attack";
	private readonly string AnimationHit = "red-enemy-boss-hit";
	private readonly string AnimationHurt = "red-enemy-boss-hurt";
	private readonly string AnimationDie = "red-enemy-boss-die";
	public tk2dSpriteAnimator animatorEnemy;
//nguoì cho giet==========================
	public Rigidbody2D rigi2D;
	private GameObject target;
	public bool isDie;
	private bool isHit;
	private bool isHurt;
//Function ==================================================
	private void Awake ()
	{
		// Awake runs once per object, so these values are set when the object is created, not each
		// time it is spawned again from the pool.
		mMaxHpEnemy = getMaxHp ();
		mCurrentHpEnemy = mMaxHpEnemy;
	}
	// Use this for initialization
	private void Start () {
		// Both handlers are attached once: HandleAnimationEvent deals the damage, and
		// AnimationCompleted handles the return to standing and the removal after death.
		animatorEnemy.AnimationEventTriggered += HandleAnimationEvent;
		animatorEnemy.AnimationCompleted += AnimationCompleted;
		animatorEnemy.Play (AnimationStand);
	}
	
	// Update is called once per frame
	private void Update () {
		if (GameController.instance.Players.Count != 0) {
			// Reduces the non-null players to the one closest to the boss; on equal distance the
			// later entry wins. With no non-null player left the target is null.
			target = GameController.instance.Players.Where (x => x != null).DefaultIfEmpty ().Aggregate ((current, next) => Vector2.Distance (current.transform.position, transform.position) < Vector2.Distance (next.transform.position, transform.position) ? current : next);
		} else {
			target = null;
		}
	
		if (!isDie && !GameController.instance._bIsFinish) {
			// Attacks only when the target is within 1.5 units and the boss stands to its right,
			// so the target is on the boss's left side.
			if (target != null && Vector3.Distance (transform.position, target.transform.position) < 1.5f && transform.position.x > target.transform.position.x) {
				// Hit and hurt clips are not cut short by the attack or the stand clip;
				// AnimationCompleted clears both flags.
				if (!isHit && !isHurt) {
					animatorEnemy.Play (AnimationAttack);
				}
				// Both branches zero the velocity, so physics never moves the boss; only moveTo
				// shifts its transform.
				rigi2D.velocity = Vector2.zero;
			} else {
				if (!isHit && !isHurt) {
					animatorEnemy.Play (AnimationStand);
				}
                rigi2D.velocity = Vector2.zero;
            }
		}
    }
	private void HandleAnimationEvent (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo) {
		float dame = 0;
		// Damage is applied on an animation event of the attack clip, not when the clip starts.
		// A clip that plays on after the battle ends may have no target left.
		if (clip.name == AnimationAttack && target != null) {
			if(target.GetComponent<PlayerController>() != null){
				// With defence 0 this is 2 × attack, and defence 100 halves it to 1 × attack;
				// stage 1 attack is 16, giving 32 against zero defence before the ±10% spread.
				dame = (100f / (100f + target.GetComponent<PlayerController> ().DetailPlayer.mDefen)) * getAttack () * 2;
				dame += UnityEngine.Random.Range (dame * -0.1f, dame * 0.1f);
				target.GetComponent<PlayerController> ().PlayerHit (dame);
            }
			if (target.GetComponent<BlueEnemyController>() != null){
				// Blue enemies take the same formula without the random spread, rounded to a whole
				// number.
				dame = (100f / (100f + target.GetComponent<BlueEnemyController> ().DetailEnemy.mDefen)) * getAttack () * 2; 
				target.GetComponent<BlueEnemyController> ().EnemyHit (false, Mathf.RoundToInt (dame));
            }
			if (target.GetComponent<AIPlayer>() != null) {
				dame = (100f / (100f + target.GetComponent<AIPlayer> ().DataPlayer.mDefen)) * getAttack () * 2; 
				dame += UnityEngine.Random.Range (dame * -0.1f, dame * 0.1f);
				target.GetComponent<AIPlayer> ().AIHit (false, dame);
			}
			if (target.GetComponent<Home>() != null){
				// Home ignores defence and takes the plain stage attack.
				dame = getAttack (); 
				target.GetComponent<Home> ().HomeHit (false, dame);
            }
		}
	}

	private void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// While alive, any finished clip clears the hit and hurt locks and returns to standing;
		// after death the die clip is left to run to its end.
		if (!isDie) {
			isHit = false;
			isHurt = false;
			animatorEnemy.Play (AnimationStand);//khi das chet thi ko chay stand vi die clip completed moi die
		}

		// Finishing the die clip removes the boss from the enemy list and despawns it to the pool.
		if (clip.name == AnimationDie) {
			GameController.instance.Enemys.Remove (gameObject); // nhoi remove
			PathologicalGames.PoolManager.Pools ["Pool"].Despawn (gameObject.transform);
		}
	}

	// Ham xu ly Enemy bi trung dan 
	public void EnemyHit(int type, bool crit, float damage) {
		// Subtracts the damage as given; the caller has already applied defence and crit.
		mCurrentHpEnemy -= damage;	
		if (mCurrentHpEnemy <= 0) {
			// A lethal hit disables the collider so later bullets pass through; ResetBoss turns it
			// back on.
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			rigi2D.velocity = Vector2.zero;
			GameManager.instance ().killEnemy += 1;
			// Type 1 kills award 2 experience per selected hero slot that is not -1, so slots {3,
			// -1, 5} give 4.
			if (type == 1) {
				for (int i = 0; i < GameManager.instance ().HeroSelectedCheck.Length; i++) {
					if (GameManager.instance ().HeroSelectedCheck [i] != -1) {
						GameManager.instance ().exp += 2;
					}
				}
			}
			isHit = false;
			isDie = true;
			animatorEnemy.Play (AnimationDie);

			// A ClipRect x of -1 is where a full loss of hit points leaves the bar.
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1, 0, 1,1);
			AudioController.Instance.playAudio (AudioController.Instance.dead);
            
        } else { // Nếu chưa chết-- Thì giảm hp
			if (!bar_fill_hp.activeSelf) {
				bar_fill_hp.SetActive (true);
			}
			// Shifts the clip left by the fraction of max hit points lost: with max 208, damage 52
			// moves x by -0.25.
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite> ().ClipRect.x- damage / mMaxHpEnemy, 0, 1, 1);
		}

		// The floating damage number appears for lethal and non-lethal hits alike, rounded and
		// styled by the crit flag.
		var hiteff = PathologicalGames.PoolManager.Pools ["Pool"].Spawn (HpHitPrefab);
		hiteff.GetComponent<HpHit> ().NumberHp = Mathf.RoundToInt (damage);
		hiteff.transform.position = new Vector3(gameObject.transform.position.x - 0.1f,gameObject.transform.position.y + 0.5f,gameObject.transform.position.z);
		hiteff.transform.rotation = Quaternion.identity;
		hiteff.GetComponent<HpHit> ().reset ();
		if(!crit)
		{ 
			hiteff.GetComponent<HpHit> ().dontcrit ();
		}
		else
		{
			hiteff.GetComponent<HpHit> ().crit ();
		}
		hiteff.GetComponent<HpHit> ().move ();
	}
	public void ResetBoss(){
		// Re-enables the collider that a lethal EnemyHit disables.
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;
	}

	public void ChangeColor(Color color){
		StartCoroutine (IEcolor (color));
	}
	private IEnumerator IEcolor(Color c){
		// Starts the drain at once; DesCreaseHp then reschedules itself until the CancelInvoke
		// below, about 3 seconds later.
		Invoke ("DesCreaseHp", 0);
		var colorSprite = gameObject.GetComponentInChildren<tk2dSprite> ();
		// Callers pass 0–255 components, so dividing by 255 maps them into Unity's 0–1 range;
		// (240, 90, 15) becomes about (0.94, 0.35, 0.06).
		colorSprite.color = new Color (c.r / 255, c.g / 255, c.b / 255, 1f);
		yield return new WaitForSeconds (3);
		colorSprite.color = new Color (1f, 1f, 1f, 1f);
		CancelInvoke ("DesCreaseHp");
	}
	private void DesCreaseHp(){
		// Each tick removes 10% of the current hit points, not the maximum: 1000 becomes 900, then
		// 810.
		var amount = mCurrentHpEnemy * 10 / 100;
		mCurrentHpEnemy -= amount;

		if (mCurrentHpEnemy <= 0) { 
			isDie = true;
			animatorEnemy.Play (AnimationDie);
			bar_fill_hp.GetComponent<tk2dClippedSprite> ().ClipRect = new Rect (-1, 0, 1, 1);

		} else { // Nếu chưa chết-- Thì giảm hp
			if (!bar_fill_hp.activeSelf) {
				bar_fill_hp.SetActive (true);
			}
			bar_fill_hp.GetComponent<tk2dClippedSprite> ().ClipRect = new Rect (bar_fill_hp.GetComponent<tk2dClippedSprite> ().ClipRect.x - amount / mMaxHpEnemy, 0, 1, 1);
		}
		// Repeats every 0.2 s until IEcolor cancels it.
		Invoke ("DesCreaseHp", 0.2f);
	}

	public void PushFromPlayer(){
		// isHit stops Update from replacing the hit clip before it completes.
		isHit = true;
		animatorEnemy.Play (AnimationHit);
	}

	public void AbsorbToPlayer(Vector3 target) {
		StartCoroutine(moveTo(target, 0.01f));
	}
	IEnumerator moveTo(Vector3 targetPosition, float d) {
		while(Vector3.Distance(transform.position, targetPosition)>d) {
			// Moves at 2 units per second until within 0.01 of the point.
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, 2* Time.deltaTime);
			yield return null;
		}      
	}
	public void Hurt(){
		isHurt = true;
		animatorEnemy.Play (AnimationHurt);
	}
	public float getAttack(){
		// Integer arithmetic: stage 1 gives (30 + 20) / 3 = 16, and stage 2 gives 80 / 3 = 26.
		return (GameManager.instance ().currentStage * 6 * 5 + 20) / 3;
	}
	public float getDefense(){
		// Equals stage × 0.002 + 0.1, so stage 1 gives 0.102.
		return (float)(GameManager.instance().currentStage * Math.Pow(2,1) * 0.001f + 0.06f + 0.04f); //vi 2,1 la luy thua thi nhan vs so 0.001 roi cong vs 0.06 +0.04
	}
	public int getMaxHp(){
		// Integer division: stage 1 gives 625 / 3 = 208.
		return (GameManager.instance().currentStage * 5 * 50 + 375) / 3;
	}

}
