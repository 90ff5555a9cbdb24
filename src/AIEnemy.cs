/*
 * Drives one pooled enemy unit in a 2D side-scrolling fight. Each frame it picks the nearest
 * defender from GameController.Players, advances toward -x, stops to attack when in range, and may
 * retreat for up to three seconds once its hp is under half. Hits land on the attack clip's event
 * frames: melee types deal defense-scaled damage straight to the target, and ranged types launch a
 * pooled bullet. Incoming damage from AIEnemyHit or the DesCreaseHp tick chain moves the hp bar's
 * clip rect, spawns a floating number and can start the death clip, whose completion removes the
 * unit from GameController.Enemys and despawns it. Update reads the flags isHit, isHurt, isDie and
 * isRunBack; the public calls and AnimationCompleted set them, and ResetAIEnemy restores them for
 * reuse.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Uses animator, rigi2D and bar_fill_hp with no null checks, and every attack event of a ranged
/// type uses bulletPrefab, so these must be assigned on the prefab.
/// </summary>
public class AIEnemy : MonoBehaviour 
{
    //  value animation 
    string AnimationStand;
    string AnimationRun;
    string AnimationAttack;
    string AnimationHit;
    string AnimationHurt;
    string AnimationDie; // end
    // dữ liệu con enemys;
    public int mTypeOfEnemy = 0;
    /// <summary>
    /// Column within the mTypeOfEnemy row of DataService.instance.DataPlayer.
    /// </summary>
    public int mLevelOfEnemy = 0;
    /// <summary>
    /// Holds mHp, mRange, mAttack, mAttackSpeed and mCrit. ResetAIEnemy takes hp from this record
    /// again without reading DataService.
    /// </summary>
    public Player DataEnemy;
    /// <summary>
    /// Divisor for each hp bar step, so a hit's bar shift is its damage as a fraction of full hp.
    /// </summary>
    float mMaxHp = 0;
    float mCurrentHp = 0; 
    // dữ liệu animation
    public tk2dSpriteAnimator animator;
    public Rigidbody2D rigi2D;
    /// <summary>
    /// Recomputed every Update and read by HandleAnimationEvent when an attack frame fires.
    /// </summary>
    GameObject target;
    //promjectile
    public GameObject bulletPrefab;
    // point up while change hp enemy
    public GameObject HpHitPrefab;
    public GameObject bar_fill_hp;
    /// <summary>
    /// Units per second for both advancing and retreating; knockback uses a fixed 3 instead.
    /// </summary>
    public float mSpeed ;
    //State system
    public bool isDie;
    /// <summary>
    /// Set by PushFromPlayer. While true, Update skips attack and run and pushes the unit right; it
    /// is cleared when a clip completes or when the retreat ends.
    /// </summary>
    public bool isHit;
    /// <summary>
    /// Set by Hurt; blocks attack and run until the next clip completes.
    /// </summary>
    bool isHurt;
    /// <summary>
    /// Keeps EnemyKilled to one raise per life; ResetAIEnemy clears it.
    /// </summary>
    bool isEvent;
    /// <summary>
    /// Most recently spawned projectile; only the ranged attack branches write it.
    /// </summary>
    Transform bullet;
    /// <summary>
    /// Seconds spent retreating. It only grows during a retreat and only ResetAIEnemy zeroes it, so
    /// the retreat budget is three seconds per life.
    /// </summary>
    float time ;
    bool isRunBack;
    void Awake()
    {
        // For example, type 2 at level 1 reads DataPlayer[2][1].
        DataEnemy = DataService.instance.DataPlayer[mTypeOfEnemy][mLevelOfEnemy];
        mMaxHp = DataEnemy.mHp;
        mCurrentHp = mMaxHp;
    }

    void Start()
    {      
		// Clip names must be resolved before any Play call in Update.
		GetNameAnimation ();
        // Subscribed once per instance; nothing here unsubscribes, so the handlers stay attached
        // across pool reuse.
        animator.AnimationEventTriggered += HandleAnimationEvent;
        animator.AnimationCompleted += AnimationCompleted;   
    }  

    void Update()
    {
        // The target is only refreshed while the Enemys list is non-empty; otherwise it is
        // cleared, which sends the unit down the advance branch.
        if (GameController.instance.Enemys.Count != 0)
        {          
           // Aggregate keeps whichever of two defenders is closer. On an exact tie it keeps the
           // later one, so the result is the single nearest non-null defender, or null when none is
           // left.
           target = GameController.instance.Players
                       .Where(x => x != null)
                       .DefaultIfEmpty()
                       .Aggregate((current, next) => (Vector2.Distance(current.transform.position, this.transform.position) <
                                     Vector2.Distance(next.transform.position, this.transform.position)) ? current : next);
        }
        else
        {
            target = null;
        }
        // A dead unit gets no movement or animation from Update; AnimationCompleted handles
        // removal after the death clip.
        if (!isDie)
        {
            if (!GameController.instance._bIsFinish)
            {
                // Retreat phase: it runs while the per-life budget in time lasts, regardless of
                // range.
                if (isRunBack)
                {
                    if (time < 3)
                    {
                        // Mirrors the unit and the hp bar sprite so they face the retreat
                        // direction.
                        this.transform.localScale = new Vector3(-1, 1, 1);
                        bar_fill_hp.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(-1, 1, 1);
                        animator.Play(AnimationRun);
                        // TransformDirection applies rotation but not scale, so the -1 scale does
                        // not flip this vector. It moves along +x, opposite the -Vector3.right
                        // advance.
                        rigi2D.velocity = this.transform.TransformDirection(Vector3.right * mSpeed);
                        time += Time.deltaTime;
                    }
                    else
                    {
                        // When the budget is spent, the retreat ends and any pending knockback
                        // flag is cleared with it.
                        isHit = false;
                        isRunBack = false;
                    }                 
                }
                //nếu enemy có ng đánh thì run từ từ đến tg đấu vs player.nếu enemy đang đánh sẽ đứng yên
                else
                {
                // hp roi vào ngưỡng 50% thì tự run ra xa 1 đoạn
                                       
                    if (target != null && Mathf.Abs(this.transform.position.x - target.transform.position.x) < DataEnemy.mRange / 100f)
                    {
                            // Reached when the horizontal gap is under mRange / 100; for example,
                            // mRange 120 gives 1.2 units. A retreat starts when hp is under half
                            // (below 100 of 200), budget remains, and this unit's x is less than
                            // that of the first unit in Enemys.
                            if (mCurrentHp < 0.5f * mMaxHp && time < 3 && this.transform.position.x < GameController.instance.Enemys[0].transform.position.x)
                            {
                                    isRunBack = true;
                            }
                            else
                            {
                                // Attack plays only when the unit is not reacting to a push or
                                // hurt. AnimationCompleted switches to stand after each attack
                                // clip, and the next frame replays attack.
                                if (!isHit && !isHurt)
                                {
                                    rigi2D.velocity = Vector2.zero;
                                    transform.localScale = new Vector3(1, 1, 1);
                                    bar_fill_hp.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(1, 1, 1);
                                    animator.Play(AnimationAttack);
                                }
                            
                                // In range the unit is halted even while reacting, but the
                                // knockback block below can still overwrite this velocity in the
                                // same frame.
                                rigi2D.velocity = Vector2.zero;
                            }
                    }
                    else
                    {
                            // Out of range or no target: advance toward -x unless reacting to a
                            // push or hurt.
                            if (!isHit && !isHurt)
                            {
                                transform.localScale = new Vector3(1, 1, 1);
                                bar_fill_hp.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(1, 1, 1);
                                animator.Play(AnimationRun);
                                rigi2D.velocity = this.transform.TransformDirection(-Vector3.right * mSpeed);
                            }
                    }
                }
                //nếu bị hit thì lùi lại
                if (isHit && !isRunBack)
                {
                    // Assigned after the branches above, so during a push it overrides the zero or
                    // advance velocity set earlier in this frame.
                    rigi2D.velocity = this.transform.TransformDirection(Vector3.right * 3f);
                }
                
            }
            else
            {
				// Once the match is finished, every live unit idles in place.
				animator.Play (AnimationStand);
                rigi2D.velocity = Vector2.zero;
            }
            
        }
    }

   // call start animator(when animator is attack pay fx)
    private void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
    {      
        // Only event frames of this unit's attack clip deal damage, so the number of hits per
        // swing equals the number of event frames in that clip.
        if (clip.name == AnimationAttack )
        {           
            float damage = 0;
			// Types 0, 2, 4, 6 and 8 hit the target directly; types 1, 3, 5 and 7 launch a bullet.
			switch(this.mTypeOfEnemy)
			{
			case 0:
				if (target.GetComponent<BlueEnemyController>() != null)
				{
					// Damage is 100 / (100 + defense) × attack × 2, then jittered by up to ±10%.
					// For example, defense 50 and attack 30 give 40, then a value from 36 to 44,
					// which is rounded. Each matching component on the target is hit separately.
					damage = 100f / (100f + target.GetComponent<BlueEnemyController>().DetailEnemy.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);				
					target.GetComponent<BlueEnemyController>().EnemyHit(false, Mathf.RoundToInt(damage));
				}
				if(target.GetComponent<PlayerController>() != null )
				{
					damage = 100f / (100f + target.GetComponent<PlayerController>().DetailPlayer.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);
					target.GetComponent<PlayerController>().PlayerHit( Mathf.RoundToInt(damage));
				}
				if(target.GetComponent<AIPlayer>() != null)
				{
					damage = 100f / (100f + target.GetComponent<AIPlayer>().DataPlayer.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);
					target.GetComponent<AIPlayer>().AIHit(false, Mathf.RoundToInt(damage));
				}
                // hit home
                if (target.GetComponent<Home>() != null)
                {
                    // The integer Random.Range excludes its upper bound, so this yields 0, 1 or 2,
                    // one per hit sound.
                    int vh = UnityEngine.Random.Range(0, 3);
                    if (vh == 0)
                    {
                        AudioController.Instance.playAudio(AudioController.Instance.hit5);
                    }
                    else
                        if (vh == 1)
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit6);
                        }
                        else
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit7);
                        }
                    // The home takes the raw attack value, with no defense scaling or jitter,
                    // passed unrounded.
                    damage = DataEnemy.mAttack;
                    target.GetComponent<Home>().HomeHit(false, damage);
                }
			break;
			case 1:
				// Ranged attack: a bullet from the "Pool" pool starts 0.1 below this unit's
				// position.
				bullet = PathologicalGames.PoolManager.Pools["Pool"].Spawn(bulletPrefab);
			bullet.transform.position = new Vector3(this.transform.position.x,this.transform.position.y - 0.1f,this.transform.position.z);
			bullet.transform.rotation = Quaternion.identity;
			// Pushed toward -x with a force of 150 × mAttackSpeed, so faster attackers throw
			// faster bullets.
			bullet.gameObject.GetComponent<Rigidbody2D>().AddForce((-Vector2.right) * 150f * DataEnemy.mAttackSpeed);
			// The bullet carries this unit's attack and crit values along with the type value 1.
			bullet.GetComponent<BulletController>().type = 1;
			bullet.GetComponent<BulletController>().attack = DataEnemy.mAttack;
			bullet.GetComponent<BulletController>().crit = DataEnemy.mCrit;
			// Despawn is scheduled 1 second after spawning whether or not the bullet hits
			// anything.
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(bullet, 1f);
			break;
			case 2:
				// Same melee handling as type 0.
				if(target.GetComponent<BlueEnemyController>()!=null)
				{
					damage = 100f/(100f + target.GetComponent<BlueEnemyController>().DetailEnemy.mDefen)*DataEnemy.mAttack * 2;
					damage +=UnityEngine.Random.Range(damage*-0.1f,damage * 0.1f);
					target.GetComponent<BlueEnemyController>().EnemyHit(false,Mathf.RoundToInt(damage));
				}
				if(target.GetComponent<PlayerController>()!=null)
				{
					damage = 100f/(100f+target.GetComponent<PlayerController>().DetailPlayer.mDefen)*DataEnemy.mAttack * 2;
					damage +=UnityEngine.Random.Range(damage * -0.1f,damage * 0.1f);
					target.GetComponent<PlayerController>().PlayerHit(Mathf.RoundToInt(damage));
				}
				if(target.GetComponent<AIPlayer>()!=null)
				{
					damage = 100f/(100f + target.GetComponent<AIPlayer>().DataPlayer.mDefen)*DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage*-0.1f,damage*0.1f);
					target.GetComponent<AIPlayer>().AIHit(false,Mathf.RoundToInt(damage));
				}
                // hit home
                if (target.GetComponent<Home>() != null)
                {
                    int vh = UnityEngine.Random.Range(0, 3);
                    if (vh == 0)
                    {
                        AudioController.Instance.playAudio(AudioController.Instance.hit5);
                    }
                    else
                        if (vh == 1)
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit6);
                        }
                        else
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit7);
                        }
                    damage = DataEnemy.mAttack;
                    target.GetComponent<Home>().HomeHit(false, damage);
                }
			break;
			case 3:
				bullet = PathologicalGames.PoolManager.Pools["Pool"].Spawn(bulletPrefab);
			// Same as type 1, except the bullet starts 0.15 below the unit.
			bullet.transform.position = new Vector3(this.transform.position.x,this.transform.position.y - 0.15f,this.transform.position.z);
			bullet.transform.rotation = Quaternion.identity;
			bullet.gameObject.GetComponent<Rigidbody2D>().AddForce((-Vector2.right) * 150f * DataEnemy.mAttackSpeed);
			bullet.GetComponent<BulletController>().type = 1;
			bullet.GetComponent<BulletController>().attack = DataEnemy.mAttack;
			bullet.GetComponent<BulletController>().crit= DataEnemy.mCrit;
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(bullet, 1f);
			break;
			case 4:
				if(target.GetComponent<BlueEnemyController>() != null)
				{
					damage = 100f / (100f + target.GetComponent<BlueEnemyController>().DetailEnemy.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);
					target.GetComponent<BlueEnemyController>().EnemyHit(false, Mathf.RoundToInt(damage));
				}
				if(target.GetComponent<PlayerController>() != null)
				{
					damage = 100f / (100f + target.GetComponent<PlayerController>().DetailPlayer.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);
					target.GetComponent<PlayerController>().PlayerHit(Mathf.RoundToInt(damage));
				}
				if(target.GetComponent<AIPlayer>() != null)
				{
					damage = 100f / (100f + target.GetComponent<AIPlayer>().DataPlayer.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);
					target.GetComponent<AIPlayer>().AIHit(false, Mathf.RoundToInt(damage));
				}
                // hit home
                if (target.GetComponent<Home>() != null)
                {
                    int vh = UnityEngine.Random.Range(0, 3);
                    if (vh == 0)
                    {
                        AudioController.Instance.playAudio(AudioController.Instance.hit5);
                    }
                    else
                        if (vh == 1)
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit6);
                        }
                        else
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit7);
                        }
                    damage = DataEnemy.mAttack;
                    target.GetComponent<Home>().HomeHit(false, damage);
                }
			break;
			case 5:
				bullet = PathologicalGames.PoolManager.Pools["Pool"].Spawn(bulletPrefab);
			bullet.transform.position = new Vector3(this.transform.position.x,this.transform.position.y - 0.15f,this.transform.position.z);
			bullet.transform.rotation = Quaternion.identity;
			bullet.gameObject.GetComponent<Rigidbody2D>().AddForce((-Vector2.right) * 150f * DataEnemy.mAttackSpeed);
			bullet.GetComponent<BulletController>().type = 1;
			bullet.GetComponent<BulletController>().attack = DataEnemy.mAttack;
			bullet.GetComponent<BulletController>().crit = DataEnemy.mCrit;
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(bullet, 1f);
			break;
			case 6:
			// Types 6 and 8 share one melee branch.
			case 8:
				if(target.GetComponent<BlueEnemyController>() != null)
				{
					damage = 100f / (100f + target.GetComponent<BlueEnemyController>().DetailEnemy.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);
					target.GetComponent<BlueEnemyController>().EnemyHit(false, Mathf.RoundToInt(damage));
				}
				if(target.GetComponent<PlayerController>() != null)
				{
					damage = 100f / (100f + target.GetComponent<PlayerController>().DetailPlayer.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);
					target.GetComponent<PlayerController>().PlayerHit(Mathf.RoundToInt(damage));
				}
				if(target.GetComponent<AIPlayer>() != null)
				{
					damage = 100f / (100f + target.GetComponent<AIPlayer>().DataPlayer.mDefen) * DataEnemy.mAttack * 2;
					damage += UnityEngine.Random.Range(damage * -0.1f, damage * 0.1f);
					target.GetComponent<AIPlayer>().AIHit(false, Mathf.RoundToInt(damage));
				}
                // hit home
                if (target.GetComponent<Home>() != null)
                {
                    int vh = UnityEngine.Random.Range(0, 3);
                    if (vh == 0)
                    {
                        AudioController.Instance.playAudio(AudioController.Instance.hit5);
                    }
                    else
                        if (vh == 1)
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit6);
                        }
                        else
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit7);
                        }
                    damage = DataEnemy.mAttack;
                    target.GetComponent<Home>().HomeHit(false, damage);
                }
			break;
			case 7:
				// Same shot as type 3.
				bullet = PathologicalGames.PoolManager.Pools["Pool"].Spawn(bulletPrefab);
			bullet.transform.position = new Vector3(this.transform.position.x,this.transform.position.y - 0.15f,this.transform.position.z);
			bullet.transform.rotation = Quaternion.identity;
			bullet.gameObject.GetComponent<Rigidbody2D>().AddForce((-Vector2.right) * 150f * DataEnemy.mAttackSpeed);
			bullet.GetComponent<BulletController>().type = 1;
			bullet.GetComponent<BulletController>().attack = DataEnemy.mAttack;
			bullet.GetComponent<BulletController>().crit = DataEnemy.mCrit;
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(bullet, 1f);
			break;
			}
        }
    }

    /// <summary>
    /// Fires at the end of every clip, so any hit, hurt or attack clip drops the unit back to stand
    /// with its reaction flags cleared unless it is dead.
    /// </summary>
    private void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        if (!isDie)
        {
            isHurt = false;
            isHit = false;
            animator.Play(AnimationStand);
        }
        // Removing the unit from Enemys changes the Count check in Update and which unit is
        // Enemys[0] for the retreat test, before the object returns to the pool.
        if (clip.name == AnimationDie)
        {
            GameController.instance.Enemys.Remove(this.gameObject);
            PathologicalGames.PoolManager.Pools["Pool"].Despawn(this.gameObject.transform);
        }
    }

    //enemy will die via hp = 0;
    public void AIEnemyHit(int type, bool crit, float damage)
    {
        // No lower clamp, so hp can go below zero.
        mCurrentHp -= damage;
        if (mCurrentHp <= 0)
        {
            // Turning off the collider stops further physics contacts, and the unit is halted
            // where it fell.
            this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            rigi2D.velocity = Vector2.zero;
            GameManager.instance().killEnemy++;
            // Exp is only granted when type is 1: 4 per HeroSelectedCheck slot that is not -1. For
            // example, slots {3, -1, 5} grant 8.
            if (type == 1)
            {
                for (int i = 0; i < GameManager.instance().HeroSelectedCheck.Length; i++)
                {
                    if (GameManager.instance().HeroSelectedCheck[i] != -1)
                    {
                        GameManager.instance().exp += 4;
                    }
                }
            }
            isHurt = false;
            isHit = false;
            isDie = true;
            animator.Play(AnimationDie);
            // An x of -1 shifts the fill its full width, so the bar reads empty.
            bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1, 0, 1, 1);
            // The isEvent guard keeps a second killing blow or DesCreaseHp from raising
            // EnemyKilled again.
            if (EnemyKilled != null && !isEvent)
            {
                isEvent = true;
                EnemyKilled(this, EventArgs.Empty);
            }
            AudioController.Instance.playAudio(AudioController.Instance.dead);
        }
        else
        {
            // ResetAIEnemy hides the bar, so it first appears on the first non-fatal hit.
            if (!bar_fill_hp.activeSelf)
            {
                bar_fill_hp.SetActive(true);
            }
            // Moves the clip rect left by the damage fraction. For example, with 200 max hp, a 50
            // hit moves x from 0 to -0.25 and a second moves it to -0.5.
            bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect =
                new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x - damage / mMaxHp, 0, 1, 1);
        }
       // effect change hp
        Transform HpHit;
        // The floating number spawns for fatal hits too and shows the damage rounded to an
        // integer.
        HpHit = PathologicalGames.PoolManager.Pools["Pool"].Spawn(HpHitPrefab);
        HpHit.gameObject.GetComponent<HpHit>().NumberHp = Mathf.RoundToInt(damage);
        HpHit.transform.position = new Vector3(this.gameObject.transform.position.x - 0.1f, this.gameObject.transform.position.y + 0.5f, this.gameObject.transform.position.z);
        HpHit.transform.rotation = Quaternion.identity;
        // The popup is reset, then styled as a crit or non-crit, then started.
        HpHit.gameObject.GetComponent<HpHit>().reset();
        if (crit == false)
        {
            HpHit.gameObject.GetComponent<HpHit>().dontcrit();
        }
        else
        {
            HpHit.gameObject.GetComponent<HpHit>().crit();
        }
        HpHit.gameObject.GetComponent<HpHit>().move();
    }
    // reset enemy in pool
    public void ResetAIEnemy()
    {
        // Readies a pooled unit for reuse. Awake and Start do not run again when a pooled object
        // is reactivated, so hp, flags and bar state are restored here.
        this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        time = 0;
        isRunBack = false;
        isHurt = false;
        isDie = false;
        isEvent = false;
        // Full hp comes from the current DataEnemy, so assigning a different record before this
        // call changes the unit's stats.
        mMaxHp = DataEnemy.mHp;
        mCurrentHp = mMaxHp;
		// Names are resolved again in case mTypeOfEnemy changed while the unit sat in the pool.
		GetNameAnimation ();
        if (bar_fill_hp.activeSelf)
        {
            bar_fill_hp.SetActive(false);
        }
        // A full bar sits at x 0, the baseline that AIEnemyHit and DesCreaseHp subtract from.
        bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1);
    }

    /// <summary>
    /// Applies a three-second tint with damage over time.
    /// </summary>
    public void ChangeColor(Color color)
    {
        StartCoroutine(IEcolor(color));
    }
    IEnumerator IEcolor(Color c)
    {
        // Starts the tick chain at once; each DesCreaseHp call schedules the next one 0.2 seconds
        // later.
        Invoke("DesCreaseHp", 0);
        tk2dSprite sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
        // Each component is divided by 255, so callers pass colors on a 0 to 255 scale. For
        // example, (255, 128, 0) becomes (1, 0.5, 0).
        sprite.color = new Color(c.r / 255, c.g / 255, c.b / 255, 1);
        yield return new WaitForSeconds(3f);
        sprite.color = new Color(1, 1, 1, 1);
        // Cancelling after 3 seconds leaves about 15 ticks, each taking a tenth of what remains,
        // so roughly 0.9^15 ≈ 0.21 of the starting hp is left.
        CancelInvoke("DesCreaseHp");
    }

    /// <summary>
    /// Starts the knockback state; Update moves the unit right at speed 3 until the hit clip
    /// completes.
    /// </summary>
    public void PushFromPlayer()
    {        
        isHit = true;       
        animator.Play(AnimationHit);  
    }
    /// <summary>
    /// Raised at most once per life, by AIEnemyHit or DesCreaseHp, with this unit as sender.
    /// </summary>
    public event EventHandler EnemyKilled;
    public void AbsorbToPlayer(Vector3 target)
    {
        // Stops within 0.01 units of the given point.
        StartCoroutine(moveTo(target, 0.01f));
    }
    IEnumerator moveTo(Vector3 targetPosition, float d)
    {
        while (!(Vector3.Distance(transform.position, targetPosition) < d))
        {
            // MoveTowards advances at most 2 units per second and never overshoots, so the loop
            // ends once the point is reached.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, 2f * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Starts the hurt state; Update will not attack or run until the hurt clip completes.
    /// </summary>
    public void Hurt()
    {
        isHurt = true;
        animator.Play(AnimationHurt);
    }
    private void DesCreaseHp()
    {
        // Each tick removes 10% of the current hp, not of max hp, so the loss shrinks every tick:
        // 200 drops by 20, then by 18.
        float damage = mCurrentHp * 10 / 100;
        mCurrentHp -= damage;
        // A positive hp keeps nine tenths each tick, so this branch is reached when hp was already
        // at or below zero as the tick ran.
        if (mCurrentHp <= 0)
        {
            isDie = true;
            isHurt = false;
            isHit = false;
            animator.Play(AnimationDie);
            bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1, 0, 1, 1);
            if (EnemyKilled != null && !isEvent)
            {
                isEvent = true;
                EnemyKilled(this, EventArgs.Empty);
            }
            AudioController.Instance.playAudio(AudioController.Instance.dead);
            // Stops any tick still pending so the chain ends with the death.
            CancelInvoke("DesCreaseHp");
        }
        else
        {
            if (!bar_fill_hp.activeSelf)
            {
                bar_fill_hp.SetActive(true);
            }
            bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect =
            new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x - damage / mMaxHp, 0, 1, 1);
            // Schedules the next tick; the chain runs until death or until IEcolor cancels it.
            Invoke("DesCreaseHp", 0.2f);
        }
    }
    //call animation name after edit
	private void GetNameAnimation()
    {
		// Types outside 0 to 8 leave the names unchanged, which is null if they were never set.
		switch (this.mTypeOfEnemy)
        {
			case 0:
				this.AnimationStand = "Ninja-Fire-Sword-Stand";
				this.AnimationRun = "Ninja-Fire-Sword-Run";
				this.AnimationAttack = "Ninja-Fire-Sword-Attack";
				this.AnimationHit = "Ninja-Fire-Sword-Hit";
				this.AnimationHurt = "Ninja-Fire-Sword-Hurt";
				this.AnimationDie = "Ninja-Fire-Sword-Die";
				
                break;
			case 1:			
				this.AnimationStand = "Ninja-Fire-Bow-Stand";
				this.AnimationRun = "Ninja-Fire-Bow-Run";
				this.AnimationAttack = "Ninja-Fire-Bow-Attack";
				this.AnimationHit= "Ninja-Fire-Bow-Hit";
				this.AnimationHurt = "Ninja-Fire-Bow-Hurt";
				this.AnimationDie= "Ninja-Fire-Bow-Die";
                break;
			case 2:			
				this.AnimationStand = "Ninja-Earth-Sword-Stand";
				this.AnimationRun = "Ninja-Earth-Sword-Run";
				this.AnimationAttack = "Ninja-Earth-Sword-Attack";
				this.AnimationHit = "Ninja-Earth-Sword-Hit";
				this.AnimationHurt = "Ninja-Earth-Sword-Hurt";
				this.AnimationDie = "Ninja-Earth-Sword-Die";
                break;
			case 3:
				this.AnimationStand = "Ninja-Earth-Shuriken-Stand";
				this.AnimationRun = "Ninja-Earth-Shuriken-Run";
				this.AnimationAttack = "Ninja-Earth-Shuriken-Attack";
				this.AnimationHit = "Ninja-Earth-Shuriken-Hit";
				// This type's hurt clip uses the Earth sword clip name.
				this.AnimationHurt = "Ninja-Earth-Sword-Hurt";
				this.AnimationDie = "Ninja-Earth-Shuriken-Die";
                break;
			case 4:
				
				this.AnimationStand = "Ninja-Water-Sword-Stand";
				this.AnimationRun = "Ninja-Water-Sword-Run";
				this.AnimationAttack = "Ninja-Water-Sword-Attack";
				this.AnimationHit = "Ninja-Water-Sword-Hit";
				this.AnimationHurt = "Ninja-Water-Sword-Hurt";
				this.AnimationDie = "Ninja-Water-Sword-Die";
				
                break;
			case 5:
				this.AnimationStand = "Ninja-Water-Bow-Stand";
				this.AnimationRun = "Ninja-Water-Bow-Run";
				this.AnimationAttack = "Ninja-Water-Bow-Attack";
				this.AnimationHit = "Ninja-Water-Bow-Hit";
				this.AnimationHurt = "Ninja-Water-Bow-Hurt";
				this.AnimationDie = "Ninja-Water-Bow-Die";
				
                break;
			case 6:
				this.AnimationStand = "Ninja-Wind-Sword-Stand";
				this.AnimationRun = "Ninja-Wind-Sword-Run";
				this.AnimationAttack = "Ninja-Wind-Sword-Attack";
				this.AnimationHit = "Ninja-Wind-Sword-Hit";
				this.AnimationHurt = "Ninja-Wind-Sword-Hurt";
				this.AnimationDie = "Ninja-Wind-Sword-Die";
				
                break;
			case 7:
				this.AnimationStand = "Ninja-Wind-Shuriken-Stand";
				this.AnimationRun = "Ninja-Wind-Shuriken-Run";
				this.AnimationAttack = "Ninja-Wind-Shuriken-Attack";
				this.AnimationHit = "Ninja-Wind-Shuriken-Hit";
				// This type's hurt clip uses the Wind sword clip name.
				this.AnimationHurt = "Ninja-Wind-Sword-Hurt";
				this.AnimationDie = "Ninja-Wind-Shuriken-Die";
				
				break;
			case 8:
				this.AnimationStand = "Ninja-Dark-Sword-Stand";
				this.AnimationRun = "Ninja-Dark-Sword-Run";
				this.AnimationAttack = "Ninja-Dark-Sword-Attack";
				this.AnimationHit = "Ninja-Dark-Sword-Hit";
				this.AnimationHurt = "Ninja-Dark-Sword-Hurt";
				this.AnimationDie = "Ninja-Dark-Sword-Die";
				
                break;
        }

    }
	
		
}
