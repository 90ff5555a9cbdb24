/*
 * Resolves a bullet's contact with anything tagged Player, Enemy or Home. It works out damage from
 * its attack, the target's defence and one crit roll, and applies it through whichever controller
 * the target carries. It then adds the bullet type's status effect and sound and despawns itself
 * to the pool. Enemy-side targets also receive the bullet's type, which BossController uses to
 * award experience on a kill. Every contact with a matching tag uses up the bullet, even when the
 * object carries none of the checked components.
 */
using System;
using UnityEngine;

public class BulletController : MonoBehaviour {

	public GameObject[] BulletEffect;
	public GameObject HpHitPrefab;

	/// <summary>
	/// Selects the extra effect in the switch below: 2, 4, 7 and 10 have effects, and any other
	/// value only plays a hit sound.
	/// </summary>
	public int mTypeOfBullet;
	public float attack;
	/// <summary>
	/// Crit chance: a roll at or below this value crits, so 0.2 crits about one time in five.
	/// </summary>
	public float crit;
	/// <summary>
	/// Passed on to the enemy hit calls; BossController awards experience when it is 1.
	/// </summary>
	public int type;

	void OnTriggerEnter2D ( Collider2D coll){
		if (coll.gameObject.CompareTag ("Player") || coll.gameObject.CompareTag ("Enemy")|| coll.gameObject.CompareTag("Home")) {
			float dame = 0;
			// A single roll per contact decides crit for every target kind below.
			float tile = UnityEngine.Random.value;

//va cham player				
				if (coll.gameObject.GetComponent<PlayerController> () != null) {
					// Player-side targets never crit; they take 100 / (100 + defence) × attack × 2
					// with a ±10% spread.
					dame = (100f / (100f + coll.gameObject.GetComponent<PlayerController> ().DetailPlayer.mDefen)) * attack * 2;
					dame += UnityEngine.Random.Range (dame * -0.1f, dame * 0.1f);
					coll.gameObject.GetComponent<PlayerController> ().PlayerHit (dame);
				}
			if (coll.gameObject.GetComponent<BlueEnemyController> () != null) {
				// A crit doubles the multiplier from 2 to 4.
				if (tile > crit) { // ban trung
					dame = (100f / (100f + coll.gameObject.GetComponent<BlueEnemyController> ().DetailEnemy.mDefen)) * attack * 2;
					coll.gameObject.GetComponent<BlueEnemyController> ().EnemyHit (false, dame);
				} else { // ban trung crit 2x
					dame = (100f / (100f + coll.gameObject.GetComponent<BlueEnemyController> ().DetailEnemy.mDefen)) * attack *4;
					coll.gameObject.GetComponent<BlueEnemyController> ().EnemyHit (true, dame); 
				}
			}
			if (coll.gameObject.GetComponent<AIPlayer> () != null) {
				dame = (100f / (100f + coll.gameObject.GetComponent<AIPlayer> ().DataPlayer.mDefen)) * attack * 2;
				dame += UnityEngine.Random.Range (dame * -0.1f, dame * 0.1f);
				coll.gameObject.GetComponent<AIPlayer> ().AIHit (false, dame);
			}

//va cham may---> 
			// ban trung
			if (tile > crit) {
				// neu la may do
				if (coll.gameObject.GetComponent<RedEnemyController> () != null) {
					dame = ( 100f /  (100f +   coll.gameObject.GetComponent<RedEnemyController> ().DetailEnemy.mDefen) ) *attack *2 ;
					coll.gameObject.GetComponent<RedEnemyController> ().EnemyHit (type, false, dame);
				}
				if (coll.gameObject.GetComponent<AIEnemy> () != null) {
					dame = ( 100f /  (100f +   coll.gameObject.GetComponent<AIEnemy> ().DataEnemy.mDefen) ) *attack *2 ;
					coll.gameObject.GetComponent<AIEnemy> ().AIEnemyHit (type, false, dame);
				}
				if (coll.GetComponent<BossController>() != null) {
					// Boss defence is about 0.1, so the damage is close to 2 × attack.
					dame = ( 100f /  (100f +   coll.gameObject.GetComponent<BossController> ().getDefense()) ) *attack *2 ;
					coll.gameObject.GetComponent<BossController> ().EnemyHit (type, false, dame);
				}
			}
			// ban trung cirt
			else {
				if (coll.gameObject.GetComponent<RedEnemyController> () != null) {
					dame = ( 100f /  (100f +   coll.gameObject.GetComponent<RedEnemyController> ().DetailEnemy.mDefen) ) *attack *4 ;
					coll.gameObject.GetComponent<RedEnemyController> ().EnemyHit (type, true, dame);
				}
				if (coll.gameObject.GetComponent<AIEnemy> () != null) {
					dame = ( 100f /  (100f +   coll.gameObject.GetComponent<AIEnemy> ().DataEnemy.mDefen) ) *attack *4 ;
					coll.gameObject.GetComponent<AIEnemy> ().AIEnemyHit (type, true, dame);
				}
				if (coll.GetComponent<BossController>() != null) {
					dame = ( 100f /  (100f +   coll.gameObject.GetComponent<BossController> ().getDefense()) ) *attack *4 ;
					coll.gameObject.GetComponent<BossController> ().EnemyHit (type, true, dame);
				}
			}

			// ban ra cac hieu ung de gay dmg

			switch (mTypeOfBullet) {
			// Fire: tints the target orange, plays the fire sound and spawns an effect that
			// destroys itself when its animation completes.
			case 2:
				if (coll.gameObject.GetComponent<RedEnemyController> () != null) {
					coll.gameObject.GetComponent<RedEnemyController> ().ChangeColor (new Color (240f, 90f, 15f));
				}
				if (coll.gameObject.GetComponent<AIEnemy> () != null) {
					coll.gameObject.GetComponent<AIEnemy> ().ChangeColor (new Color (240f, 90f, 15f));
				}
				if (coll.GetComponent<BossController>() != null) {
					coll.gameObject.GetComponent<BossController> ().ChangeColor (new Color (240f, 90f, 15f));
				}
				GameObject bombarrow = Instantiate(BulletEffect[0], transform.position, Quaternion.identity) as GameObject;
					AudioController.Instance.playAudio (AudioController.Instance.fire1);
					bombarrow.GetComponent<tk2dSpriteAnimator>().AnimationCompleted =
						((tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) => 
								{Destroy(bombarrow);});
				break;
			// Purple tint only, with no effect object.
			case 4:
				if (coll.gameObject.GetComponent<RedEnemyController> () != null) {
					coll.gameObject.GetComponent<RedEnemyController> ().ChangeColor (new Color (153f, 50f, 204f, 255f));
				}
				if (coll.gameObject.GetComponent<AIEnemy> () != null) {
					coll.gameObject.GetComponent<AIEnemy> ().ChangeColor (new Color (153f, 50f, 204f, 255f));
				}
				if (coll.GetComponent<BossController>() != null) {
					coll.gameObject.GetComponent<BossController> ().ChangeColor (new Color (153f, 50f, 204f, 255f));
				}
				break;
			// Frost: blue tint plus the second effect, which is also destroyed when its animation
			// ends.
			case 7:
				if (coll.gameObject.GetComponent<RedEnemyController> () != null) {
					coll.gameObject.GetComponent<RedEnemyController> ().ChangeColor (new Color (60f, 128f, 255f));
				}
				if (coll.gameObject.GetComponent<AIEnemy> () != null) {
					coll.gameObject.GetComponent<AIEnemy> ().ChangeColor (new Color (60f, 128f, 255f));
				}
				if (coll.GetComponent<BossController>() != null) {
					coll.gameObject.GetComponent<BossController> ().ChangeColor (new Color (60f, 128f, 255f));
				}
					GameObject frostarrow = Instantiate(BulletEffect[1], transform.position, Quaternion.identity) as GameObject;
					frostarrow.GetComponent<tk2dSpriteAnimator>().AnimationCompleted =
						((tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) => 
							{Destroy(frostarrow);});
				break;
			// Pushes red and AI enemies; this case does not push the boss.
			case 10:
				if (coll.gameObject.GetComponent<RedEnemyController> () != null) {
					coll.gameObject.GetComponent<RedEnemyController> ().PushFromPlayer();
				}
				if (coll.gameObject.GetComponent<AIEnemy> () != null) {
					coll.gameObject.GetComponent<AIEnemy> ().PushFromPlayer();
				}
				break;
			default:
				// Home hits get their own sounds below instead.
				if(coll.gameObject.GetComponent<Home>() == null){
					AudioController.Instance.playAudio (AudioController.Instance.hit4);
				}
				break;
			}
				// am thanh bi trung dan
			if (coll.gameObject.GetComponent<Home>() != null) {
				// Random.Range with ints excludes the upper bound, so rand is 0, 1 or 2, one sound
				// each.
				var rand = UnityEngine.Random.Range (0, 3);
				if (rand == 0) {
					AudioController.Instance.playAudio (AudioController.Instance.hit5);
				}
				if (rand == 1) {
					AudioController.Instance.playAudio (AudioController.Instance.hit6);
				}
				if (rand == 2) {
					AudioController.Instance.playAudio (AudioController.Instance.hit7);
				}
				// Home ignores defence: plain attack, or double on a crit.
				if (tile > crit) {
					dame = attack;
				} else {
					dame = attack * 2;
				}
				coll.gameObject.GetComponent<Home>().HomeHit(false, dame);
			}

			// giet dan
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(gameObject.transform);
		}
	}
}
