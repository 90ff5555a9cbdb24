/*
 * Drives the player's hero in a 2D side view. At start-up it selects one of nine hero variants,
 * runs the hero toward the side of the screen where the mouse is held, and auto-attacks the
 * nearest enemy when the button is not held. Update only chooses between the run, attack and stand
 * clips; the tk2d animator then calls HandleAnimationEvent on event frames, which applies damage,
 * projectiles and skill effects, and calls HitCompleteDelegate when a clip ends, which clears the
 * skill state. The public Skill_1, Skill_2 and Skill_3 set _iTypeOfSkill and start a clip, so that
 * clip's event frames apply the skill instead of a plain hit. PlayerHit, AutoHealth and healup
 * share the current HP and keep the clipped health bar in step with it, and pooled objects come
 * from the PoolManager pool named "Pool".
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using System;


/// <summary>
/// Awake has to run before Start. Awake fixes mIndexPlayer, the stat row and the clip names, and
/// Start then reads the animator from the model that Awake activated. After that, all behaviour is
/// keyed on mIndexPlayer. Indexes 0, 2, 4 and 6 fight in melee using the attack ray, and indexes 1,
/// 3, 5 and 7 fire pooled projectiles. Index 8 has clip names but no case in either switch of
/// HandleAnimationEvent.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Clip names for the selected hero, filled by GetNameAnimation during Awake.
    /// HandleAnimationEvent and HitCompleteDelegate compare clip.name against AnimationAttack and
    /// AnimationSkill to tell which clip fired, so these strings must match the clip names in the
    /// animation library exactly.
    /// </summary>
    private string AnimationStand;
    private string AnimationRun;
    private string AnimationAttack;
    private string AnimationSkill;
    private string AnimationDie;

    [HideInInspector]
    public Player DetailPlayer;
    /// <summary>
    /// One model per hero index. ActivePlayerSelected leaves only IncludePlayer[mIndexPlayer]
    /// active, and Start takes the tk2dSpriteAnimator from that entry, so the array order must
    /// follow the hero indexes.
    /// </summary>
    public GameObject[] IncludePlayer;
    /// <summary>
    /// Projectile and area prefabs, indexed directly in HandleAnimationEvent. Entry 0 is the plain
    /// arrow shared by heroes 1 and 5; 1 and 9 are the plain throws of heroes 3 and 7; 2 to 8, 10
    /// and 11 each belong to one skill. The array therefore needs at least twelve entries.
    /// </summary>
    public GameObject[] WeaponPrefab;
    /// <summary>
    /// Per-hero skill visuals, indexed by mIndexPlayer.
    /// </summary>
    public EffectSkill[] EffectOfSkill;
    /// <summary>
    /// Buff indicators shown while a self-buff coroutine waits: [0] for IEdattackup, [1] for
    /// IEdefenseup and [2] for IEcritup.
    /// </summary>
    public GameObject[] img_support;
    /// <summary>
    /// Instantiated as a child of each ally healed by hero 5's Skill_3, and destroyed 1.2 seconds
    /// later.
    /// </summary>
    public GameObject HealthEffect;

    /// <summary>
    /// Marked Serializable so Unity can show and save the nested prefab arrays in the Inspector;
    /// Unity does not serialize a plain array of arrays.
    /// </summary>
    [Serializable]
    public class EffectSkill
    {
        /// <summary>
        /// Indexed by skill: [0] is spawned by Skill_1, [1] by Skill_2 (or by IEskill2 for hero 0)
        /// and [2] by Skill_3.
        /// </summary>
        public GameObject[] EffectPrefab;
    }

    /// <summary>
    /// Selected hero, 0 to 8, taken from the first entry of GameManager's HeroSelectedCheck. Every
    /// switch in this class branches on it, and it also indexes IncludePlayer, EffectOfSkill, the
    /// stat table and the saved levels.
    /// </summary>
    private int mIndexPlayer;
    /// <summary>
    /// Pooled floating number that PlayerHit spawns to show the damage taken.
    /// </summary>
    public GameObject HpHitPrefab;

    /// <summary>
    /// Run speed in world units per second; it is written straight into the rigidbody's velocity
    /// when a run starts.
    /// </summary>
    public float mSpeed;
    /// <summary>
    /// Maximum HP, copied from the stat row in Awake. Every bar update divides by it, so the bar
    /// moves by fractions of this value.
    /// </summary>
    public float mMaxHpPlayer;
    /// <summary>
    /// Current HP. PlayerHit lowers it, clamping it to 0 on death. AutoHealth and healup raise it
    /// but never past mMaxHpPlayer.
    /// </summary>
    public float mCurrentHpPlayer;
    public int mCurrentLevelPlayer;
    /// <summary>
    /// Health bar. Its ClipRect x offset follows HP as current / max - 1, which is 0 when full and
    /// -1 when empty, so each change shifts x by the amount divided by mMaxHpPlayer. With a max of
    /// 500, taking 100 damage moves x from 0 to -0.2.
    /// </summary>
    public tk2dClippedSprite bar_fill_player;

    /// <summary>
    /// Set in Start. Update writes its velocity directly, so starting and stopping a run is instant
    /// and uses no forces.
    /// </summary>
    private Rigidbody2D rigi2D;
    /// <summary>
    /// Nearest live enemy, refreshed by Update only on frames where the mouse is not driving a run.
    /// Melee hits, area skills and home hits are all aimed at it. While the enemy list is empty,
    /// the previous value is kept.
    /// </summary>
    private GameObject EnemyTarget;
    /// <summary>
    /// Animator of the active child model. Its event and completion callbacks are wired in Start.
    /// </summary>
    private tk2dSpriteAnimator animator;
    /// <summary>
    /// Last clip looked up by name. Its fps is overwritten before each attack or skill play, so the
    /// playback speed follows mAttackSpeed.
    /// </summary>
    private tk2dSpriteAnimationClip clip;
    /// <summary>
    /// True from a hit until healIncrease or the next clip completion clears it. While it is set,
    /// AutoHealth skips its regeneration.
    /// </summary>
    private bool _bIsHit;
    /// <summary>
    /// Set once by PlayerHit when HP first reaches zero. From then on, Update never changes the
    /// clip or starts a run.
    /// </summary>
    private bool _bIsDie;
    /// <summary>
    /// Public flag for a skill in progress. While it is true, Update does not switch clips, and
    /// Skill_1, Skill_2 and Skill_3 return at once. HitCompleteDelegate clears it when any clip
    /// finishes.
    /// </summary>
    public bool _bIsSkill;
    /// <summary>
    /// Facing sign: -1 is left and 1 is right. It mirrors the model's x scale and sets the
    /// direction of the attack ray and of every projectile impulse. Start sets it to -1, so attacks
    /// go left until the first run.
    /// </summary>
    private int _iFace;
    /// <summary>
    /// What the next event frame does: 0 for a plain attack, or 1, 2 or 3 after Skill_1, Skill_2 or
    /// Skill_3. HitCompleteDelegate puts it back to 0 when an attack or skill clip completes.
    /// </summary>
    private int _iTypeOfSkill;

    private bool _bIsS1;
    /// <summary>
    /// While _bIsS2 is true, PlayerHit ignores all damage. Only IEskill2 sets and clears it.
    /// </summary>
    private bool _bIsS2;
    private bool _bIsS3;

    /// <summary>
    /// Pooled skill effects, kept so HitCompleteDelegate can despawn them when the clip ends. The
    /// field used depends on hero and skill, not on the skill number. Skill_1 stores in effect_1
    /// for hero 0 and in effect_2 for the others; Skill_2 in effect_1 (effect_2 through IEskill2);
    /// Skill_3 in effect_3 for heroes 0 to 2 and in effect_2 for heroes 3 to 7.
    /// </summary>
    private Transform effect_1;
    private Transform effect_2;
    private Transform effect_3;

    /// <summary>
    /// The order matters. mIndexPlayer must be read first, because the stat lookup, the model
    /// activation and the clip names all index by it. The stat row is DataPlayer[hero][level],
    /// where level is that same hero's entry in GameManager's PlayerLevel, and HP starts full.
    /// </summary>
    void Awake()
    {
        mIndexPlayer = GameManager.instance().HeroSelectedCheck[0];
        // For example, hero 3 at saved level 2 reads DataPlayer[3][2].
        DetailPlayer = DataService.instance.DataPlayer[mIndexPlayer][GameManager.instance().PlayerLevel[mIndexPlayer]];
        ActivePlayerSelected();
        GetNameAnimation();
        mCurrentLevelPlayer = DetailPlayer.mLevel;
        mMaxHpPlayer = DetailPlayer.mHp;
        mCurrentHpPlayer = mMaxHpPlayer;
    }

    /// <summary>
    /// Runs after Awake, so the model chosen there is already active when its animator is fetched.
    /// It wires the two animator callbacks that carry all combat logic and starts the regeneration
    /// loop.
    /// </summary>
    void Start()
    {
        rigi2D = GetComponent<Rigidbody2D>();
        // The animator belongs to the selected child model rather than to this GameObject. That is
        // why mIndexPlayer and the model activation must be ready before this line.
        animator = IncludePlayer[mIndexPlayer].GetComponent<tk2dSpriteAnimator>();
        animator.Play(AnimationStand);
        // Event frames of every clip go to HandleAnimationEvent, and clip completion goes to
        // HitCompleteDelegate. No hit or skill effect is applied anywhere else in this class.
        animator.AnimationEventTriggered += HandleAnimationEvent;
        animator.AnimationCompleted += HitCompleteDelegate;
        _iFace = -1;
        // Starts the regeneration loop. Each AutoHealth call schedules the next one a second
        // later.
        Invoke("AutoHealth", 0);
    }

    /// <summary>
    /// Result of the latest attack ray cast in Update.
    /// </summary>
    private RaycastHit2D hit2D;
    /// <summary>
    /// Distance from the hero to the latest ray hit point, set on every frame that is not driving a
    /// run. The melee and skill reach tests in HandleAnimationEvent compare it with mRange / 100 or
    /// mRange / 30.
    /// </summary>
    private float RayDistance;
    /// <summary>
    /// Clone summoned by hero 4's Skill_1, kept so the next summon can replace it.
    /// </summary>
    private GameObject obj_clone;

    /// <summary>
    /// Each frame, either runs the hero toward the mouse side, or picks a target and chooses
    /// between the attack and stand clips. Clip changes are blocked while the hero is dead or in a
    /// skill. Damage is not applied here: playing the attack clip makes the animator call
    /// HandleAnimationEvent on the clip's event frames.
    /// </summary>
    void Update()
    {
        RaycastHit hit3D;
        // Ray from the cursor into the 3D scene, used only to check whether the press lands on a
        // 3D collider in the UI layer.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Moving needs the button held, no UI collider under the cursor and the round not
        // finished. In every other case the else branch runs, including while the cursor is over
        // UI, so the hero stops and may attack.
        if (Input.GetMouseButton(0) && !Physics.Raycast(ray, out hit3D, Mathf.Infinity, (1 << LayerMask.NameToLayer("UI"))) && GameController.instance._bIsFinish == false)
        {
            Vector2 mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // The hero's screen position, compared with the cursor's x to pick a side. A cursor
            // exactly level with the hero counts as the right side.
            Vector3 worldPos = Camera.main.WorldToScreenPoint
                (transform.position);

            if (mouse.x < worldPos.x)
            {
                // Facing, scale and velocity are set only when the run clip starts. While the run
                // clip keeps playing this block is skipped, and the rigidbody keeps the velocity
                // set here.
                if (animator.IsPlaying(AnimationRun) == false && _bIsDie == false && _bIsSkill == false)
                {
                    _iFace = -1;
                    animator.Play(AnimationRun);
                    transform.localScale = new Vector3(_iFace, 1, 1);
                    bar_fill_player.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(_iFace, 1, 1);
                    // TransformDirection applies rotation but not the mirrored scale, so the sign
                    // comes from the vector itself: -right * mSpeed means mSpeed units per second
                    // to the left.
                    rigi2D.velocity = transform.TransformDirection(-Vector3.right * mSpeed);
                }
            }
            else
            {
                if (animator.IsPlaying(AnimationRun) == false && _bIsDie == false && _bIsSkill == false)
                {
                    _iFace = 1;
                    animator.Play(AnimationRun);
                    transform.localScale = new Vector3(_iFace, 1, 1);
                    bar_fill_player.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(_iFace, 1, 1);
                    rigi2D.velocity = transform.TransformDirection(Vector3.right * mSpeed);
                }
            }
        }
        else
        {
            // The list can hold destroyed entries, which are skipped. The count check keeps the
            // last target while the list is empty.
            if (GameController.instance.Enemys.Count != 0)
            {
                // Aggregate keeps whichever of each pair is closer, so the result is the nearest
                // enemy to the hero, or null when every entry is destroyed.
                EnemyTarget = GameController.instance.Enemys.Where(x => x != null).DefaultIfEmpty()
                .Aggregate((current, next) =>
                    Vector2.Distance(current.transform.position, transform.position) <
                    Vector2.Distance(next.transform.position, transform.position) ? current : next);
            }

            // Attack reach is a ray along the facing side, mRange / 100 units long, that can hit
            // any layer except Player. With mRange 200 it reaches 2 units.
            hit2D = Physics2D.Raycast(transform.position, new Vector2(_iFace, 0),
                (DetailPlayer.mRange / 100), ~(1 << LayerMask.NameToLayer("Player")));

            // Stored in a field because the animator callbacks read it later, between Updates.
            RayDistance = Vector2.Distance(hit2D.point, transform.position);

            // Attacking needs a target and something on the ray; the collider hit by the ray does
            // not have to be the target.
            if ((EnemyTarget != null) && (hit2D.collider != null) && GameController.instance._bIsFinish == false)
            {
                if (animator.IsPlaying(AnimationAttack) == false && _bIsDie == false && _bIsSkill == false)
                {
                    clip = animator.GetClipByName(AnimationAttack);
                    // The clip's base rate is 8 frames per second, scaled by attack speed. With
                    // mAttackSpeed 1.5 it plays at 12 fps, so its event frames, and therefore
                    // hits, come faster.
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.Play(clip);
                }
            }
            else
            {
                // With no target or nothing on the ray, the hero stands, unless it is dead or in a
                // skill.
                if (animator.IsPlaying(AnimationStand) == false && _bIsDie == false && _bIsSkill == false)
                {
                    animator.Play(AnimationStand);
                }
            }
            // Every frame without a held button stops the hero. This is the only place in the
            // class that clears the velocity.
            rigi2D.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Regeneration tick, run once per second by the Invoke loop. Unless the hero was hit recently,
    /// it adds 2% of the base HP, capped at the missing HP, and moves the bar by the same fraction.
    /// With mHp 500 the tick is 10: at 400 HP it goes to 410 and the bar x moves from -0.2 to
    /// -0.18, while at 495 HP only the missing 5 is added.
    /// </summary>
    void AutoHealth()
    {
        if (_bIsHit == false)
        {
            // Based on the stat-row HP rather than mMaxHpPlayer; Awake makes the two equal.
            float mHealth = DetailPlayer.mHp * 2 / 100;
            // The test is strict. When the tick equals or exceeds the missing HP, the else branch
            // tops HP up to exactly max, and it adds 0 when HP is already full.
            if (mHealth < (mMaxHpPlayer - mCurrentHpPlayer))
            {
                bar_fill_player.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_player.GetComponent<tk2dClippedSprite>().ClipRect.x + mHealth / mMaxHpPlayer, 0, 1, 1);
                mCurrentHpPlayer += mHealth;
            }
            else
            {
                bar_fill_player.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_player.GetComponent<tk2dClippedSprite>().ClipRect.x + (mMaxHpPlayer - mCurrentHpPlayer) / mMaxHpPlayer, 0, 1, 1);
                mCurrentHpPlayer += (mMaxHpPlayer - mCurrentHpPlayer);
            }
        }
        // Scheduled outside the if, so a tick skipped after a recent hit still keeps the loop
        // running.
        Invoke("AutoHealth", 1f);
    }

    /// <summary>
    /// Called for each event frame reached in any clip, so the number of hits per swing comes from
    /// the clip's event frames. An attack clip resolves a plain or skill hit using RayDistance and
    /// EnemyTarget from the last Update; a skill clip applies skill-clip effects. The result
    /// depends on both mIndexPlayer and _iTypeOfSkill, and a type with no case for this hero and
    /// clip does nothing. The parameters hide the fields of the same names, so clip here is the
    /// clip that fired.
    /// </summary>
    void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
    {
        // damage and m_Crit start at 0. On any path that skips the crit roll or finds no enemy
        // component they keep that value, and the home-hit code below then reads them.
        float damage = 0;
        Transform weaponTemp = null;
        float m_Crit = 0;
        if (clip.name == AnimationAttack) // Attack
        {
            // Melee heroes 0, 2, 4 and 6 test RayDistance against the same mRange / 100 reach as
            // the ray. Ranged heroes 1, 3, 5 and 7 spawn a projectile whatever the distance.
            switch (mIndexPlayer)
            {
                // Fire Ninja vs Sword
                case 0:
                    // A hit lands only if the ray's hit point is inside reach. With mRange 200, a
                    // hit point 1.8 units away passes and one 2.0 units away does not.
                    if (RayDistance < (DetailPlayer.mRange / 100))
                    {
                        // Crit roll: Random.value is in [0, 1], and any roll at or below mCrit
                        // takes the crit branch. With mCrit 0.2 about one attack in five is a
                        // crit, and with mCrit 1 every attack is.
                        m_Crit = UnityEngine.Random.value;
                        if (m_Crit > DetailPlayer.mCrit)
                        {
                            // Damage is attack scaled by 100 / (100 + defence) of whichever enemy
                            // type the target is, times 2 on a normal hit or 4 on a crit. The
                            // three checks are separate ifs, so if a target had more than one of
                            // these components the last match would set the value. If it has none,
                            // damage stays 0 and every hit call below is skipped.
                            if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                            }
                            if (EnemyTarget.GetComponent<AIEnemy>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                            }
                            if (EnemyTarget.GetComponent<BossController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 2;
                            }
                            // Adds a random spread of up to ±10%. For example, 80 damage becomes
                            // something between 72 and 88.
                            damage += UnityEngine.Random.Range(damage * (-0.1f), damage * 0.1f);
                            // Type 0 is the plain hit. Types 1 and 3 come from Skill_1 and
                            // Skill_3, both of which play the attack clip for this hero. This
                            // hero's Skill_2 plays the skill clip through IEskill2, so this switch
                            // has no type 2 case.
                            switch (_iTypeOfSkill)
                            {
                                case 0:
                                    AudioController.Instance.playAudio(AudioController.Instance.hit1);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, false, (damage));
                                    }
                                    break;
                                case 1:
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        // Skill_1 scales damage by SkillLevel[0].array[0] times
                                        // 1.25, so 80 damage at a level value of 2 becomes 200. In
                                        // every use in this class, the first SkillLevel index is
                                        // the hero index and array[k] belongs to skill k + 1.
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[0].array[0] * (1.25f)));
                                        EnemyTarget.GetComponent<RedEnemyController>().ChangeColor(new Color(240, 90, 15));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage * GameManager.instance().SkillLevel[0].array[0] * (1.25f)));
                                        EnemyTarget.GetComponent<AIEnemy>().ChangeColor(new Color(240, 90, 15));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[0].array[0] * (1.25f)));
                                        EnemyTarget.GetComponent<BossController>().ChangeColor(new Color(240, 90, 15));
                                    }
                                    break;
                                // Skill_3 is an area hit around the target. Every live enemy
                                // within 0.5 units of the target is pushed back and hit for damage
                                // times array[2] times 1.25. The target was picked from this same
                                // list and passes the test at distance 0, so it is hit through
                                // this loop. Bosses are hit but not pushed.
                                case 3:
                                    AudioController.Instance.playAudio(AudioController.Instance.bomb);
                                    foreach (GameObject enemy_target in GameController.instance.Enemys.Where(x => x != null))
                                    {
                                        if (Vector3.Distance(enemy_target.transform.position, EnemyTarget.transform.position) < 0.5f)
                                        {
                                            if (enemy_target.GetComponent<RedEnemyController>() != null)
                                            {
                                                enemy_target.GetComponent<RedEnemyController>().PushFromPlayer();
                                                enemy_target.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[0].array[2] * (1.25f)));
                                            }
                                            if (enemy_target.GetComponent<AIEnemy>() != null)
                                            {
                                                enemy_target.GetComponent<AIEnemy>().PushFromPlayer();
                                                enemy_target.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage * GameManager.instance().SkillLevel[0].array[2] * (1.25f)));
                                            }
                                            if (enemy_target.GetComponent<BossController>() != null)
                                            {
                                                enemy_target.GetComponent<BossController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[0].array[2] * (1.25f)));
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Crit branch: the same formula with factor 4. Unlike the normal
                            // branch above, this hero's crit damage gets no ±10% spread.
                            if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 4;
                            }
                            if (EnemyTarget.GetComponent<AIEnemy>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 4;
                            }
                            if (EnemyTarget.GetComponent<BossController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 4;
                            }
                            switch (_iTypeOfSkill)
                            {
                                case 0:
                                    AudioController.Instance.playAudio(AudioController.Instance.hit1);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        // This branch passes true as the second argument where the
                                        // normal branch passes false.
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, true, (damage));
                                    }
                                    break;
                                case 1:
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[0].array[0] * (1.25f)));
                                        EnemyTarget.GetComponent<RedEnemyController>().ChangeColor(new Color(240, 90, 15));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage * GameManager.instance().SkillLevel[0].array[0] * (1.25f)));
                                        EnemyTarget.GetComponent<AIEnemy>().ChangeColor(new Color(240, 90, 15));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[0].array[0] * (1.25f)));
                                        EnemyTarget.GetComponent<BossController>().ChangeColor(new Color(240, 90, 15));
                                    }
                                    break;
                                case 3:
                                    AudioController.Instance.playAudio(AudioController.Instance.bomb);
                                    foreach (GameObject enemy_target in GameController.instance.Enemys.Where(x => x != null))
                                    {
                                        if (Vector3.Distance(enemy_target.transform.position, EnemyTarget.transform.position) < 0.5f)
                                        {
                                            if (enemy_target.GetComponent<RedEnemyController>() != null)
                                            {
                                                enemy_target.GetComponent<RedEnemyController>().PushFromPlayer();
                                                enemy_target.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[0].array[2] * (1.25f)));
                                            }
                                            if (enemy_target.GetComponent<AIEnemy>() != null)
                                            {
                                                enemy_target.GetComponent<AIEnemy>().PushFromPlayer();
                                                enemy_target.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage * GameManager.instance().SkillLevel[0].array[2] * (1.25f)));
                                            }
                                            if (enemy_target.GetComponent<BossController>() != null)
                                            {
                                                enemy_target.GetComponent<BossController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[0].array[2] * (1.25f)));
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        // When the target has a Home component, it is hit here from raw attack
                        // with no defence factor: attack on a normal roll, twice attack on a crit.
                        // Only this hero passes the crit outcome on to HomeHit; the other sword
                        // heroes pass false either way.
                        if(EnemyTarget.GetComponent<Home>() != null)
                        {
                            // The int overload of Random.Range excludes its upper bound, so i is
                            // 0, 1 or 2 and each of the three sounds is equally likely. The same
                            // pattern picks the sound in the other three-way sound choices below.
                            int i = UnityEngine.Random.Range(0, 3);
                            if(i == 0)
                            {
                                AudioController.Instance.playAudio(AudioController.Instance.hit5);
                            }else if(i == 1)
                            {
                                AudioController.Instance.playAudio(AudioController.Instance.hit6);
                            }
                            else
                            {
                                AudioController.Instance.playAudio(AudioController.Instance.hit7);
                            }
                            // Reuses the roll made above, so the home hit's crit matches the crit
                            // outcome of the rest of this attack event.
                            if (m_Crit > DetailPlayer.mCrit)
                            {
                                damage = DetailPlayer.mAttack;
                                EnemyTarget.GetComponent<Home>().HomeHit(false, damage);
                            }
                            else
                            {
                                damage = DetailPlayer.mAttack * 2;
                                EnemyTarget.GetComponent<Home>().HomeHit(true, damage);
                            }
                        }
                    }
                    break;
                //Fire Ninja vs Bow 0.8
                case 1:
                    // Projectile hero. The arrow gets an impulse toward the side the hero faces,
                    // scaled by attack speed, and is returned to the pool after 0.8 seconds. That
                    // timer is what limits its travel distance.
                    switch (_iTypeOfSkill)
                    {
                        // The plain arrow from WeaponPrefab[0], which hero 5 also uses. The attack
                        // and crit values are copied onto the arrow's BulletController together
                        // with type 1.
                        case 0:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[0]);
                            // Spawned 0.1 units below the hero's pivot. The rotation is reset
                            // because Spawn may hand back a reused instance.
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.1f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            // The force is 150 times attack speed, signed by _iFace and applied
                            // with AddForce's default mode. mAttackSpeed 1.2 gives a force of 180
                            // toward the facing side.
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack;
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 0.8f);
                            break;
                        // Skill_2 for this hero plays the attack clip. It fires WeaponPrefab[2]
                        // with attack times SkillLevel[1].array[1] times 1.25, tagged
                        // mTypeOfBullet 2, and keeps it for 1 second instead of 0.8. This hero's
                        // Skill_1 and Skill_3 play the skill clip and are handled in the skill
                        // branch further down.
                        case 2:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[2]);
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.1f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack * GameManager.instance().SkillLevel[1].array[1] * (1.25f); ;
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            weaponTemp.GetComponent<BulletController>().mTypeOfBullet = 2;
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 1f);
                            break;
                    }
                    break;
                //Earth Sword vs Sword
                case 2:
                    // Same reach test, roll and damage formula as hero 0, except that this crit
                    // branch also gets the ±10% spread, and the plain hit plays no sound.
                    if (RayDistance < (DetailPlayer.mRange / 100))
                    {
                        m_Crit = UnityEngine.Random.value;
                        if (m_Crit > DetailPlayer.mCrit)
                        {
                            if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                            }
                            if (EnemyTarget.GetComponent<AIEnemy>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                            }
                            if (EnemyTarget.GetComponent<BossController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 2;
                            }
                            damage += UnityEngine.Random.Range(damage * (-0.1f), damage * 0.1f);
                            // This hero's Skill_1 plays the skill clip, which starts IEdefenseup,
                            // so only types 0, 2 and 3 appear here.
                            switch (_iTypeOfSkill)
                            {
                                case 0:
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, false, (damage));
                                    }
                                    break;
                                // Skill_2 calls Hurt on the target first and then hits it for
                                // damage times SkillLevel[2].array[1] times 1.25.
                                case 2:
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().Hurt();
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[2].array[1] * (1.25f)));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().Hurt();
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage * GameManager.instance().SkillLevel[2].array[1] * (1.25f)));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().Hurt();
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[2].array[1] * (1.25f)));
                                    }
                                    break;
                                // Skill_3 is a wider area than hero 0's: 1.5 units around the
                                // target. Each live enemy inside is hit for damage times array[2]
                                // times 1.25, and then AbsorbToPlayer is given the main target's
                                // position. Bosses are only hit.
                                case 3:
                                    AudioController.Instance.playAudio(AudioController.Instance.shock);
                                    foreach (GameObject enemy_target in GameController.instance.Enemys.Where(x => x != null))
                                    {
                                        if (Vector3.Distance(enemy_target.transform.position, EnemyTarget.transform.position) < 1.5f)
                                        {
                                            if (enemy_target.GetComponent<RedEnemyController>() != null)
                                            {
                                                enemy_target.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[2].array[2] * (1.25f)));
                                                enemy_target.GetComponent<RedEnemyController>().AbsorbToPlayer(EnemyTarget.transform.position);
                                            }
                                            if (enemy_target.GetComponent<AIEnemy>() != null)
                                            {
                                                enemy_target.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage * GameManager.instance().SkillLevel[2].array[2] * (1.25f)));
                                                enemy_target.GetComponent<AIEnemy>().AbsorbToPlayer(EnemyTarget.transform.position);
                                            }
                                            if (enemy_target.GetComponent<BossController>() != null)
                                            {
                                                enemy_target.GetComponent<BossController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[2].array[2] * (1.25f)));
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 4;
                            }
                            if (EnemyTarget.GetComponent<AIEnemy>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 4;
                            }
                            if (EnemyTarget.GetComponent<BossController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 4;
                            }
                            damage += UnityEngine.Random.Range(damage * (-0.1f), damage * 0.1f);
                            switch (_iTypeOfSkill)
                            {
                                case 0:
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, true, (damage));
                                    }
                                    break;
                                case 2:
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().Hurt();
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[2].array[1] * (1.25f)));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().Hurt();
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage * GameManager.instance().SkillLevel[2].array[1] * (1.25f)));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().Hurt();
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[2].array[1] * (1.25f)));
                                    }
                                    break;
                                case 3:
                                    AudioController.Instance.playAudio(AudioController.Instance.shock);
                                    foreach (GameObject enemy_target in GameController.instance.Enemys.Where(x => x != null))
                                    {
                                        if (Vector3.Distance(enemy_target.transform.position, EnemyTarget.transform.position) < 1.5f)
                                        {
                                            if (enemy_target.GetComponent<RedEnemyController>() != null)
                                            {
                                                enemy_target.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[2].array[2] * (1.25f)));
                                                enemy_target.GetComponent<RedEnemyController>().AbsorbToPlayer(EnemyTarget.transform.position);
                                            }
                                            if (enemy_target.GetComponent<AIEnemy>() != null)
                                            {
                                                enemy_target.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage * GameManager.instance().SkillLevel[2].array[2] * (1.25f)));
                                                enemy_target.GetComponent<AIEnemy>().AbsorbToPlayer(EnemyTarget.transform.position);
                                            }
                                            if (enemy_target.GetComponent<BossController>() != null)
                                            {
                                                enemy_target.GetComponent<BossController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[2].array[2] * (1.25f)));
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        // Home hit for this hero: attack on a normal roll, twice attack on a crit.
                        // HomeHit receives false in both cases, and no hit sound is played.
                        if (EnemyTarget.GetComponent<Home>() != null)
                        {
                            if (m_Crit > DetailPlayer.mCrit)
                            {
                                damage = DetailPlayer.mAttack;
                            }
                            else
                            {
                                damage = DetailPlayer.mAttack * 2;
                            }
                            EnemyTarget.GetComponent<Home>().HomeHit(false, damage);
                        }
                    }
                    break;
                //Earth Ninja vs Shuriken 0.8
                case 3:
                    // This hero's Skill_1 and Skill_3 play the skill clip, so only the plain throw
                    // (type 0) and Skill_2 (type 2) come through the attack clip.
                    switch (_iTypeOfSkill)
                    {
                        case 0:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[1]);
                            // The shuriken spawns 0.15 units below the pivot, lower than the 0.1
                            // used for arrows.
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.15f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack;
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 0.8f);
                            break;
                        // The Skill_2 throw uses WeaponPrefab[4] with attack times
                        // SkillLevel[3].array[1] times 1.25, is tagged mTypeOfBullet 4, and is
                        // returned to the pool after 1 second.
                        case 2:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[4]);
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.1f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack * GameManager.instance().SkillLevel[3].array[1] * (1.25f);
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            weaponTemp.GetComponent<BulletController>().mTypeOfBullet = 4;
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 1f);
                            break;
                    }
                    break;
                //Water Ninja vs Sword
                case 4:
                    // Same reach test and formula as hero 2, with the ±10% spread on both branches
                    // and hit2 as the plain-hit sound.
                    if (RayDistance < (DetailPlayer.mRange / 100))
                    {
                        m_Crit = UnityEngine.Random.value;
                        if (m_Crit > DetailPlayer.mCrit)
                        {
                            if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                            }
                            if (EnemyTarget.GetComponent<AIEnemy>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                            }
                            if (EnemyTarget.GetComponent<BossController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 2;
                            }
                            damage += UnityEngine.Random.Range(damage * (-0.1f), damage * 0.1f);
                            // This hero's Skill_1 (the clone) and Skill_3 (the ice storm) play the
                            // skill clip, so only types 0 and 2 reach this switch.
                            switch (_iTypeOfSkill)
                            {
                                case 0:
                                    AudioController.Instance.playAudio(AudioController.Instance.hit2);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, false, (damage));
                                    }
                                    break;
                                // Skill_2 plays an ice sound, hits for damage times
                                // SkillLevel[4].array[1] times 1.25, and then calls ChangeColor on
                                // the target.
                                case 2:
                                    AudioController.Instance.playAudio(AudioController.Instance.ice1);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[4].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<RedEnemyController>().ChangeColor(new Color(60, 128, 255));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage * GameManager.instance().SkillLevel[4].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<AIEnemy>().ChangeColor(new Color(60, 128, 255));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[4].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<BossController>().ChangeColor(new Color(60, 128, 255));
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 4;
                            }
                            if (EnemyTarget.GetComponent<AIEnemy>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 4;
                            }
                            if (EnemyTarget.GetComponent<BossController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 4;
                            }
                            damage += UnityEngine.Random.Range(damage * (-0.1f), damage * 0.1f);
                            switch (_iTypeOfSkill)
                            {

                                case 0:
                                    AudioController.Instance.playAudio(AudioController.Instance.hit2);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, true, (damage));
                                    }
                                    break;
                                case 2:
                                    AudioController.Instance.playAudio(AudioController.Instance.ice1);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[4].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<RedEnemyController>().ChangeColor(new Color(60, 128, 255));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage * GameManager.instance().SkillLevel[4].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<AIEnemy>().ChangeColor(new Color(60, 128, 255));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[4].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<BossController>().ChangeColor(new Color(60, 128, 255));
                                    }
                                    break;
                            }
                        }
                    }
                    // For this hero the home check sits outside the reach test, so it runs on
                    // every attack event. HomeHit receives false whichever value is chosen.
                    if (EnemyTarget.GetComponent<Home>() != null)
                    {
                        int i = UnityEngine.Random.Range(0, 3);
                        if (i == 0)
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit5);
                        }
                        else if (i == 1)
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit6);
                        }
                        else
                        {
                            AudioController.Instance.playAudio(AudioController.Instance.hit7);
                        }
                        if (m_Crit > DetailPlayer.mCrit)
                        {
                            damage = DetailPlayer.mAttack;
                        }
                        else
                        {
                            damage = DetailPlayer.mAttack * 2;
                        }
                        EnemyTarget.GetComponent<Home>().HomeHit(false, damage);
                    }
                    break;
                // Water Ninja vs Bow 0.8
                case 5:
                    // The plain arrow uses the same WeaponPrefab[0] as hero 1. Skill_1 and Skill_3
                    // play the skill clip, so only types 0 and 2 arrive here.
                    switch (_iTypeOfSkill)
                    {
                        case 0:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[0]);
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.1f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack;
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 0.8f);
                            break;
                        // The Skill_2 arrow uses WeaponPrefab[7] with attack times
                        // SkillLevel[5].array[1] times 1.25, is tagged mTypeOfBullet 7, and is
                        // kept for 1 second.
                        case 2:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[7]);
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.1f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack * GameManager.instance().SkillLevel[5].array[1] * (1.25f);
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            weaponTemp.GetComponent<BulletController>().mTypeOfBullet = 7;
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 1f);
                            break;
                    }
                    break;
                // Wind Ninja vs Sword
                case 6:
                    // Same structure as hero 4, except that the home check is inside the reach
                    // test and Skill_2 plays ice4.
                    if (RayDistance < (DetailPlayer.mRange / 100))
                    {
                        m_Crit = UnityEngine.Random.value;
                        if (m_Crit > DetailPlayer.mCrit)
                        {
                            if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                            }
                            if (EnemyTarget.GetComponent<AIEnemy>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                            }
                            if (EnemyTarget.GetComponent<BossController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 2;
                            }
                            damage += UnityEngine.Random.Range(damage * (-0.1f), damage * 0.1f);
                            // This hero's Skill_1 (ally MoveUp) and Skill_3 (tornado) play the
                            // skill clip, so only types 0 and 2 reach this switch. Skill_2 scales
                            // by SkillLevel[6].array[1] times 1.25.
                            switch (_iTypeOfSkill)
                            {
                                case 0:
                                    AudioController.Instance.playAudio(AudioController.Instance.hit2);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, false, (damage));
                                    }
                                    break;
                                case 2:
                                    AudioController.Instance.playAudio(AudioController.Instance.ice4);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[6].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<RedEnemyController>().ChangeColor(new Color(150, 50, 204));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage * GameManager.instance().SkillLevel[6].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<AIEnemy>().ChangeColor(new Color(150, 50, 204));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[6].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<BossController>().ChangeColor(new Color(150, 50, 204));
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 4;
                            }
                            if (EnemyTarget.GetComponent<AIEnemy>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 4;
                            }
                            if (EnemyTarget.GetComponent<BossController>() != null)
                            {
                                damage = ((100 / (100 + EnemyTarget.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 4;
                            }
                            damage += UnityEngine.Random.Range(damage * (-0.1f), damage * 0.1f);
                            switch (_iTypeOfSkill)
                            {

                                case 0:
                                    AudioController.Instance.playAudio(AudioController.Instance.hit2);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, true, (damage));
                                    }
                                    break;
                                case 2:
                                    AudioController.Instance.playAudio(AudioController.Instance.ice4);
                                    if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                    {
                                        EnemyTarget.GetComponent<RedEnemyController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[6].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<RedEnemyController>().ChangeColor(new Color(150, 50, 204));
                                    }
                                    if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                    {
                                        EnemyTarget.GetComponent<AIEnemy>().AIEnemyHit(1, true, (damage * GameManager.instance().SkillLevel[6].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<AIEnemy>().ChangeColor(new Color(150, 50, 204));
                                    }
                                    if (EnemyTarget.GetComponent<BossController>() != null)
                                    {
                                        EnemyTarget.GetComponent<BossController>().EnemyHit(1, true, (damage * GameManager.instance().SkillLevel[6].array[1] * (1.25f)));
                                        EnemyTarget.GetComponent<BossController>().ChangeColor(new Color(150, 50, 204));
                                    }
                                    break;
                            }
                        }
                        if (EnemyTarget.GetComponent<Home>() != null)
                        {
                            int i = UnityEngine.Random.Range(0, 3);
                            if (i == 0)
                            {
                                AudioController.Instance.playAudio(AudioController.Instance.hit5);
                            }
                            else if (i == 1)
                            {
                                AudioController.Instance.playAudio(AudioController.Instance.hit6);
                            }
                            else
                            {
                                AudioController.Instance.playAudio(AudioController.Instance.hit7);
                            }
                            if (m_Crit > DetailPlayer.mCrit)
                            {
                                damage = DetailPlayer.mAttack;
                            }
                            else
                            {
                                damage = DetailPlayer.mAttack * 2;
                            }
                            EnemyTarget.GetComponent<Home>().HomeHit(false, damage);
                        }
                    }
                    break;
                // Wind Ninja vs Shuriken 0.8
                case 7:
                    // The plain shuriken uses WeaponPrefab[9]. The Skill_2 throw uses
                    // WeaponPrefab[10] with attack times SkillLevel[7].array[1] times 1.25 and
                    // mTypeOfBullet 10. Both launch the same way as hero 3's throws.
                    switch (_iTypeOfSkill)
                    {
                        case 0:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[9]);
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.15f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack;
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 0.8f);
                            break;
                        case 2:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[10]);
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.1f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack * GameManager.instance().SkillLevel[7].array[1] * (1.25f);
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            weaponTemp.GetComponent<BulletController>().mTypeOfBullet = 10;
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 1f);
                            break;
                    }
                    break;
            }

            // Attack for home, for the projectile heroes (odd indexes) and the dark sword, which has
            // no case above; the other sword heroes hit a home in their own case. There may be no
            // target yet when a skill fires the arrow.
            if ((mIndexPlayer % 2 == 1 || mIndexPlayer == 8) && EnemyTarget != null && EnemyTarget.GetComponent<Home>() != null)
            {
                int i = UnityEngine.Random.Range(0, 3);
                if (i == 0)
                {
                    AudioController.Instance.playAudio(AudioController.Instance.hit5);
                }
                else if (i == 1)
                {
                    AudioController.Instance.playAudio(AudioController.Instance.hit6);
                }
                else
                {
                    AudioController.Instance.playAudio(AudioController.Instance.hit7);
                }
                // No crit roll is made on this path for the ranged heroes or hero 8, so m_Crit
                // still holds its starting value of 0 here.
                if (m_Crit > DetailPlayer.mCrit)
                {
                    damage = DetailPlayer.mAttack;
                }
                else
                {
                    damage = DetailPlayer.mAttack * 2;
                }
                EnemyTarget.GetComponent<Home>().HomeHit(false, damage);
            }
        }

        // Skill clip events. Hero 0's skill clip only carries IEskill2's visuals, and hero 8 has
        // no case, so neither does anything here. Heroes 1 to 7 arrive with type 1 from Skill_1;
        // heroes 1 and 3 to 7 also arrive with type 3 from Skill_3. These effects run once per
        // event frame of the skill clip.
        if (clip.name == AnimationSkill) // Skill
        {

            switch (mIndexPlayer)
            {
                //Fire Ninja vs Bow
                case 1:
                    switch (_iTypeOfSkill)
                    {
                        case 1:
                            // Skill_1 calls AttackUp on every entry of GameController's Players
                            // list that has either of the two ally components.
                            foreach (GameObject player_target in GameController.instance.Players)
                            {
                                if (player_target.GetComponent<BlueEnemyController>() != null)
                                {
                                    player_target.GetComponent<BlueEnemyController>().AttackUp();
                                }
                                if (player_target.GetComponent<AIPlayer>() != null)
                                {
                                    player_target.GetComponent<AIPlayer>().AttackUp();
                                }
                            }
                            break;
                        // Skill_3 fires a fire arrow from WeaponPrefab[3] with attack times
                        // SkillLevel[1].array[2] times 1.25. It launches like the plain arrow,
                        // plays fire3 and is kept for 1.2 seconds.
                        case 3:
                            weaponTemp = PoolManager.Pools["Pool"].Spawn(WeaponPrefab[3]);
                            weaponTemp.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.1f, gameObject.transform.position.z);
                            weaponTemp.transform.rotation = Quaternion.identity;
                            weaponTemp.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _iFace * 150 * DetailPlayer.mAttackSpeed);
                            weaponTemp.GetComponent<BulletController>().type = 1;
                            weaponTemp.GetComponent<BulletController>().attack = DetailPlayer.mAttack * GameManager.instance().SkillLevel[1].array[2] * (1.25f);
                            weaponTemp.GetComponent<BulletController>().crit = DetailPlayer.mCrit;
                            AudioController.Instance.playAudio(AudioController.Instance.fire3);
                            PoolManager.Pools["Pool"].Despawn(weaponTemp, 1.2f);
                            break;
                    }
                    break;
                //Earth Sword
                case 2:
                    // For this hero, Skill_1 is the only thing that plays the skill clip, and each
                    // event frame of that clip starts another IEdefenseup.
                    StartCoroutine(IEdefenseup());
                    break;
                //Earth Ninja vs Shuriken
                case 3:
                    switch (_iTypeOfSkill)
                    {
                        case 1:
                            foreach (GameObject player_target in GameController.instance.Players)
                            {
                                if (player_target.GetComponent<BlueEnemyController>() != null)
                                {
                                    player_target.GetComponent<BlueEnemyController>().DefenseUp();
                                }
                                if (player_target.GetComponent<AIPlayer>() != null)
                                {
                                    player_target.GetComponent<AIPlayer>().DefenseUp();
                                }
                            }
                            break;
                        case 3:
                            // The rock is created only if the ray hit is inside the attack reach.
                            // Its animation appears 0.35 units below the target and destroys
                            // itself when its clip completes. Assigning with = replaces any
                            // handler the new instance's animator already had.
                            if (RayDistance < (DetailPlayer.mRange / 100))
                            {
                                GameObject rock = WeaponPrefab[5];
                                GameObject spokero = Instantiate(rock, new Vector3(EnemyTarget.transform.position.x, EnemyTarget.transform.position.y - 0.35f, 0), Quaternion.identity) as GameObject;
                                AudioController.Instance.playAudio(AudioController.Instance.rock);
                                spokero.GetComponent<tk2dSpriteAnimator>().AnimationCompleted =
                                    delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip c)
                                    {
                                        Destroy(spokero);
                                    };

                                // Area of 0.7 units around the target. Each enemy's damage is
                                // computed from its own defence with factor 2, with no crit roll
                                // and no spread, and then scaled by SkillLevel[3].array[2] times
                                // 1.25. So 60 base damage at a level value of 2 deals 150.
                                foreach (GameObject enemy_target in GameController.instance.Enemys.Where(x => x != null))
                                {
                                    if (Vector3.Distance(enemy_target.transform.position, EnemyTarget.transform.position) < 0.7f)
                                    {
                                        if (enemy_target.GetComponent<RedEnemyController>() != null)
                                        {
                                            damage = ((100 / (100 + enemy_target.GetComponent<RedEnemyController>().DetailEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                                            enemy_target.GetComponent<RedEnemyController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[3].array[2] * (1.25f)));
                                            enemy_target.GetComponent<RedEnemyController>().ChangeColor(new Color(240, 90, 15));
                                        }
                                        if (enemy_target.GetComponent<AIEnemy>() != null)
                                        {
                                            damage = ((100 / (100 + enemy_target.GetComponent<AIEnemy>().DataEnemy.mDefen)) * DetailPlayer.mAttack) * 2;
                                            enemy_target.GetComponent<AIEnemy>().AIEnemyHit(1, false, (damage * GameManager.instance().SkillLevel[3].array[2] * (1.25f)));
                                            enemy_target.GetComponent<AIEnemy>().ChangeColor(new Color(240, 90, 15));
                                        }
                                        if (enemy_target.GetComponent<BossController>() != null)
                                        {
                                            damage = ((100 / (100 + enemy_target.GetComponent<BossController>().getDefense())) * DetailPlayer.mAttack) * 2;
                                            enemy_target.GetComponent<BossController>().EnemyHit(1, false, (damage * GameManager.instance().SkillLevel[3].array[2] * (1.25f)));
                                            enemy_target.GetComponent<BossController>().ChangeColor(new Color(240, 90, 15));
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    break;
                //Water Ninja vs Sword
                case 4:
                    switch (_iTypeOfSkill)
                    {
                        case 1:
                            // Keeps at most one clone in obj_clone. An existing clone is taken out
                            // of the Players list and returned to the pool before a new one is
                            // summoned one unit to the left of the hero.
                            if (obj_clone == null)
                            {
                                obj_clone = GameController.instance.sumon_water_player_sword_clone(gameObject.transform.position.x - 1);
                            }
                            else
                            {
                                // Removed from Players before it is despawned, so the ally loops
                                // in this class that go over Players no longer reach it.
                                GameController.instance.Players.Remove(obj_clone);
                                PoolManager.Pools["Pool"].Despawn(obj_clone.transform);
                                obj_clone = GameController.instance.sumon_water_player_sword_clone(gameObject.transform.position.x - 1);
                            }
                            break;
                        case 3:
                            // This skill's reach is mRange / 30 rather than / 100, so mRange 300
                            // gives 10 units instead of 3. Only the storm visual, a random ice
                            // sound and ChangeColor on the target happen here; this block makes no
                            // hit call.
                            if (RayDistance < (DetailPlayer.mRange / 30))
                            {
                                GameObject ice = WeaponPrefab[6];
                                GameObject icestorm = Instantiate(ice, new Vector3(EnemyTarget.transform.position.x, EnemyTarget.transform.position.y, 0), Quaternion.identity) as GameObject;
                                icestorm.GetComponent<tk2dSpriteAnimator>().AnimationCompleted =
                                    delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip c)
                                    {
                                        Destroy(icestorm);
                                    };

                                int i = UnityEngine.Random.Range(0, 3);
                                if (i == 0)
                                {
                                    AudioController.Instance.playAudio(AudioController.Instance.ice2);
                                }
                                else if (i == 1)
                                {
                                    AudioController.Instance.playAudio(AudioController.Instance.ice3);
                                }
                                else
                                {
                                    AudioController.Instance.playAudio(AudioController.Instance.ice4);
                                }
                                if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                {
                                    EnemyTarget.GetComponent<RedEnemyController>().ChangeColor(new Color(60, 128, 255));
                                }
                                if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                {
                                    EnemyTarget.GetComponent<AIEnemy>().ChangeColor(new Color(60, 128, 255));
                                }
                                if (EnemyTarget.GetComponent<BossController>() != null)
                                {
                                    EnemyTarget.GetComponent<BossController>().ChangeColor(new Color(60, 128, 255));
                                }
                            }
                            break;
                    }
                    break;
                //Water Ninja vs Bow
                case 5:
                    switch (_iTypeOfSkill)
                    {
                        case 1:
                            // Skill_1 starts IEcritup once per event frame of the skill clip.
                            StartCoroutine(IEcritup());
                            break;
                        case 3:
                            // Skill_3 calls HealthUp on each ally with either ally component and
                            // attaches a heal effect as its child, so the effect follows the ally
                            // until it is destroyed 1.2 seconds later. A random heal sound plays
                            // for every entry in the list, so a list of four entries plays four
                            // sounds.
                            foreach (GameObject player_target in GameController.instance.Players)
                            {
                                int i = UnityEngine.Random.Range(0, 3);
                                if(i == 0)
                                {
                                    AudioController.Instance.playAudio(AudioController.Instance.heal1);
                                }else if(i == 1)
                                {
                                    AudioController.Instance.playAudio(AudioController.Instance.heal2);
                                }
                                else
                                {
                                    AudioController.Instance.playAudio(AudioController.Instance.heal3);
                                }
                                if (player_target.GetComponent<BlueEnemyController>() != null)
                                {
                                    player_target.GetComponent<BlueEnemyController>().HealthUp();
                                    GameObject f = Instantiate(HealthEffect, player_target.transform.position, Quaternion.identity) as GameObject;
                                    f.transform.parent = player_target.transform;
                                    Destroy(f, 1.2f);
                                }
                                if (player_target.GetComponent<AIPlayer>() != null)
                                {
                                    player_target.GetComponent<AIPlayer>().HealthUp();
                                    GameObject f = Instantiate(HealthEffect, player_target.transform.position, Quaternion.identity) as GameObject;
                                    f.transform.parent = player_target.transform;
                                    Destroy(f, 1.2f);
                                }
                            }
                            break;
                    }
                    break;
                //Wind Ninja vs Sword
                case 6:
                    switch (_iTypeOfSkill)
                    {
                        case 1:
                            // Skill_1 calls MoveUp on each ally with either ally component.
                            foreach (GameObject player_target in GameController.instance.Players)
                            {
                                if (player_target.GetComponent<BlueEnemyController>() != null)
                                {
                                    player_target.GetComponent<BlueEnemyController>().MoveUp();
                                }
                                if (player_target.GetComponent<AIPlayer>() != null)
                                {
                                    player_target.GetComponent<AIPlayer>().MoveUp();
                                }
                            }
                            break;
                        case 3:
                            // Same mRange / 30 reach as the ice storm. The tornado visual is
                            // placed on the target, and Hurt is called on the target and on every
                            // live enemy within 0.7 units of it. This block deals no damage.
                            if (RayDistance < (DetailPlayer.mRange / 30))
                            {
                                GameObject wind = WeaponPrefab[8];
                                GameObject tornado = Instantiate(wind, new Vector3(EnemyTarget.transform.position.x, EnemyTarget.transform.position.y, 0), Quaternion.identity) as GameObject;
                                tornado.GetComponent<tk2dSpriteAnimator>().AnimationCompleted =
                                    delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip c)
                                    {
                                        Destroy(tornado);
                                    };

                                if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                {
                                    EnemyTarget.GetComponent<RedEnemyController>().Hurt();
                                }
                                if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                {
                                    EnemyTarget.GetComponent<AIEnemy>().Hurt();
                                }
                                if (EnemyTarget.GetComponent<BossController>() != null)
                                {
                                    EnemyTarget.GetComponent<BossController>().Hurt();
                                }

                                foreach (GameObject enemy_target in GameController.instance.Enemys.Where(x => x != null))
                                {
                                    if (Vector3.Distance(enemy_target.transform.position, EnemyTarget.transform.position) < 0.7f)
                                    {
                                        if (enemy_target.GetComponent<RedEnemyController>() != null)
                                        {
                                            enemy_target.GetComponent<RedEnemyController>().Hurt();
                                        }
                                        if (enemy_target.GetComponent<AIEnemy>() != null)
                                        {
                                            enemy_target.GetComponent<AIEnemy>().Hurt();
                                        }
                                        if (enemy_target.GetComponent<BossController>() != null)
                                        {
                                            enemy_target.GetComponent<BossController>().Hurt();
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    break;
                //Wind Ninja vs Shuriken
                case 7:
                    switch (_iTypeOfSkill)
                    {
                        case 1:
                            // Skill_1 starts IEdattackup, which raises this hero's own attack.
                            StartCoroutine(IEdattackup());
                            break;
                        case 3:
                            // Works like the tornado, using the WeaponPrefab[11] visual and
                            // playing no sound.
                            if (RayDistance < (DetailPlayer.mRange / 30))
                            {
                                GameObject thunder = Instantiate(WeaponPrefab[11], new Vector3(EnemyTarget.transform.position.x, EnemyTarget.transform.position.y, 0), Quaternion.identity) as GameObject;
                                thunder.GetComponent<tk2dSpriteAnimator>().AnimationCompleted =
                                    delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip c)
                                    {
                                        Destroy(thunder);
                                    };

                                if (EnemyTarget.GetComponent<RedEnemyController>() != null)
                                {
                                    EnemyTarget.GetComponent<RedEnemyController>().Hurt();
                                }
                                if (EnemyTarget.GetComponent<AIEnemy>() != null)
                                {
                                    EnemyTarget.GetComponent<AIEnemy>().Hurt();
                                }
                                if (EnemyTarget.GetComponent<BossController>() != null)
                                {
                                    EnemyTarget.GetComponent<BossController>().Hurt();
                                }
                                foreach (GameObject enemy_target in GameController.instance.Enemys.Where(x => x != null))
                                {
                                    if (Vector3.Distance(enemy_target.transform.position, EnemyTarget.transform.position) < 0.7f)
                                    {
                                        if (enemy_target.GetComponent<RedEnemyController>() != null)
                                        {
                                            enemy_target.GetComponent<RedEnemyController>().Hurt();
                                        }
                                        if (enemy_target.GetComponent<AIEnemy>() != null)
                                        {
                                            enemy_target.GetComponent<AIEnemy>().Hurt();
                                        }
                                        if (enemy_target.GetComponent<BossController>() != null)
                                        {
                                            enemy_target.GetComponent<BossController>().Hurt();
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Runs when any clip on the animator completes, including the attack clip after each swing. It
    /// ends the skill state, clears the recent-hit flag that pauses regeneration, and returns any
    /// still-active skill effect to the pool. Because _bIsSkill is cleared here, a skill lasts
    /// until its clip has played through once, and Update can choose the next clip on the following
    /// frame.
    /// </summary>
    void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        _bIsHit = false;
        _bIsSkill = false;

        // A despawned pooled instance is inactive, so the activeSelf check skips effects already
        // returned even though the fields still point at them.
        if (effect_1 != null && effect_1.gameObject.activeSelf == true)
        {
            PoolManager.Pools["Pool"].Despawn(effect_1);
        }

        if (effect_2 != null && effect_2.gameObject.activeSelf == true)
        {
            PoolManager.Pools["Pool"].Despawn(effect_2);
        }

        if (effect_3 != null && effect_3.gameObject.activeSelf == true)
        {
            PoolManager.Pools["Pool"].Despawn(effect_3);
        }

        // A skill reverts to plain attacks once its attack or skill clip has played through.
        if (clip.name == AnimationAttack || clip.name == AnimationSkill)
        {
            if (_iTypeOfSkill != 0)
            {
                _iTypeOfSkill = 0;
            }
        }
    }

    /// <summary>
    /// Called by Invoke three seconds after the latest hit; it lets AutoHealth resume.
    /// </summary>
    void healIncrease()
    {
        _bIsHit = false;
    }

    /// <summary>
    /// Public entry for damage to the hero. While IEskill2 has _bIsS2 set, the hit is ignored
    /// entirely and no number is shown. Otherwise HP drops by the full amount, with no defence
    /// applied here. The first time HP reaches zero or below, the hero dies and the round ends; any
    /// other hit pauses regeneration, moves the bar and shows the damage number.
    /// </summary>
    public void PlayerHit(float damage)
    {
        if (_bIsS2 == false)
        {
            mCurrentHpPlayer -= damage;
            if (mCurrentHpPlayer <= 0 && _bIsDie == false)
            {
                // HP is clamped to 0 and the bar set to x = -1, its empty position. A hit of 120
                // on 50 HP therefore still shows an empty bar rather than moving x past -1.
                mCurrentHpPlayer = 0;
                _bIsDie = true;
                // Setting _bIsFinish stops this Update from starting any further runs or attacks.
                GameController.instance._bIsFinish = true;
                animator.Play(AnimationDie);
                bar_fill_player.ClipRect = new Rect(-1, 0, 1, 1);
                GameController.instance.OpenWindowsResult();
                AudioController.Instance.playAudio(AudioController.Instance.dead);
                AudioController.Instance.playAudio(AudioController.Instance.lose);
                
            }
            else
            {
                // The pending healIncrease is cancelled and re-armed, so after several quick hits
                // regeneration resumes three seconds after the latest one, unless a clip
                // completion clears the flag sooner.
                _bIsHit = true;
                CancelInvoke("healIncrease");
                Invoke("healIncrease", 3);
                // The bar moves down by damage over max. With a max of 500, 50 damage moves x down
                // by 0.1.
                bar_fill_player.ClipRect = new Rect((bar_fill_player.ClipRect.x - (damage / mMaxHpPlayer)), 0, 1, 1);

                // Spawn can return a reused instance, so the number is set, the object is placed
                // 0.3 units above the hero and reset, and only then started with move. RoundToInt
                // turns 12.6 into 13.
                Transform hpHit = PoolManager.Pools["Pool"].Spawn(HpHitPrefab);
                hpHit.gameObject.GetComponent<HpHit>().NumberHp = (int)Mathf.RoundToInt(damage);
                hpHit.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.3f, gameObject.transform.position.z);
                hpHit.transform.rotation = Quaternion.identity;
                hpHit.gameObject.GetComponent<HpHit>().reset();
                hpHit.gameObject.GetComponent<HpHit>().move();
            }
        }
    }

    /// <summary>
    /// Builds the five clip names for hero indexes 0 to 8, each in the form element, weapon,
    /// action. An index outside that range leaves all five unset.
    /// </summary>
    void GetNameAnimation()
    {
        switch (mIndexPlayer)
        {
            case 0:
                AnimationStand = "Ninja-Fire-Sword-Stand";
                AnimationRun = "Ninja-Fire-Sword-Run";
                AnimationAttack = "Ninja-Fire-Sword-Attack";
                AnimationSkill = "Ninja-Fire-Sword-Skill";
                AnimationDie = "Ninja-Fire-Sword-Die";
                break;
            case 1:
                AnimationStand = "Ninja-Fire-Bow-Stand";
                AnimationRun = "Ninja-Fire-Bow-Run";
                AnimationAttack = "Ninja-Fire-Bow-Attack";
                AnimationSkill = "Ninja-Fire-Bow-Skill";
                AnimationDie = "Ninja-Fire-Bow-Die";
                break;
            case 2:
                AnimationStand = "Ninja-Earth-Sword-Stand";
                AnimationRun = "Ninja-Earth-Sword-Run";
                AnimationAttack = "Ninja-Earth-Sword-Attack";
                AnimationSkill = "Ninja-Earth-Sword-Skill";
                AnimationDie = "Ninja-Earth-Sword-Die";
                break;
            case 3:
                AnimationStand = "Ninja-Earth-Shuriken-Stand";
                AnimationRun = "Ninja-Earth-Shuriken-Run";
                AnimationAttack = "Ninja-Earth-Shuriken-Attack";
                AnimationSkill = "Ninja-Earth-Shuriken-Skill";
                AnimationDie = "Ninja-Earth-Shuriken-Die";
                break;
            case 4:
                AnimationStand = "Ninja-Water-Sword-Stand";
                AnimationRun = "Ninja-Water-Sword-Run";
                AnimationAttack = "Ninja-Water-Sword-Attack";
                AnimationSkill = "Ninja-Water-Sword-Skill";
                AnimationDie = "Ninja-Water-Sword-Die";
                break;
            case 5:
                AnimationStand = "Ninja-Water-Bow-Stand";
                AnimationRun = "Ninja-Water-Bow-Run";
                AnimationAttack = "Ninja-Water-Bow-Attack";
                AnimationSkill = "Ninja-Water-Bow-Skill";
                AnimationDie = "Ninja-Water-Bow-Die";
                break;
            case 6:
                AnimationStand = "Ninja-Wind-Sword-Stand";
                AnimationRun = "Ninja-Wind-Sword-Run";
                AnimationAttack = "Ninja-Wind-Sword-Attack";
                AnimationSkill = "Ninja-Wind-Sword-Skill";
                AnimationDie = "Ninja-Wind-Sword-Die";
                break;
            case 7:
                AnimationStand = "Ninja-Wind-Shuriken-Stand";
                AnimationRun = "Ninja-Wind-Shuriken-Run";
                AnimationAttack = "Ninja-Wind-Shuriken-Attack";
                AnimationSkill = "Ninja-Wind-Shuriken-Skill";
                AnimationDie = "Ninja-Wind-Shuriken-Die";
                break;
            case 8:
                AnimationStand = "Ninja-Dark-Sword-Stand";
                AnimationRun = "Ninja-Dark-Sword-Run";
                AnimationAttack = "Ninja-Dark-Sword-Attack";
                AnimationSkill = "Ninja-Dark-Sword-Skill";
                AnimationDie = "Ninja-Dark-Sword-Die";
                break;
        }
    }

    /// <summary>
    /// Activates the selected model and deactivates all the others, so only one model's sprite and
    /// animator are live. IncludePlayer must have an entry at mIndexPlayer, or Start cannot find
    /// the animator.
    /// </summary>
    void ActivePlayerSelected()
    {
        for (int i = 0; i < IncludePlayer.Length; i++)
        {
            if (i == mIndexPlayer)
            {
                IncludePlayer[i].SetActive(true);
            }
            else
            {
                IncludePlayer[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts skill 1 unless a skill is already running. The type is set before the clip plays, so
    /// it is in place by the first event frame. Hero 0 plays its attack clip, which the attack
    /// branch of HandleAnimationEvent handles; heroes 1 to 7 play the skill clip, which the skill
    /// branch handles. For hero 8 no case matches, so only the flags are set and the sound plays.
    /// </summary>
    public void Skill_1()
    {
        if (_bIsSkill == false)
        {
            _bIsSkill = true;
            _iTypeOfSkill = 1;
            switch (mIndexPlayer)
            {
                case 0:
                    clip = animator.GetClipByName(AnimationAttack);
                    // Same speed rule as in Update: 8 fps times attack speed.
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    // Stopping first makes the clip start again from frame 0 even if it was
                    // already playing, for example an attack clip in mid-swing.
                    animator.StopAndResetFrame();
                    animator.Play(clip);

                    // The effect is placed at the hero's position once and is not parented, so it
                    // stays where it spawned until HitCompleteDelegate despawns it.
                    effect_1 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[0]);
                    effect_1.position = transform.position;
                    effect_1.transform.rotation = Quaternion.identity;
                    effect_1.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 1:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);

                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[0]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 2:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);

                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[0]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 3:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);

                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[0]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 4:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);

                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[0]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 5:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);

                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[0]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 6:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);

                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[0]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 7:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);

                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[0]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
            }
            AudioController.Instance.playAudio(AudioController.Instance.skill);
        }
    }

    /// <summary>
    /// Starts skill 2 unless a skill is running. Hero 0 hands off to IEskill2, which plays the
    /// skill clip itself. Heroes 1 to 7 play the attack clip, so its next event frame fires the
    /// type 2 projectile or hit. Each case spawns EffectPrefab[1].
    /// </summary>
    public void Skill_2()
    {
        if (_bIsSkill == false)
        {
            _bIsSkill = true;
            _iTypeOfSkill = 2;
            switch (mIndexPlayer)
            {
                case 0:
                    // The coroutine runs up to its first yield inside this call, so
                    // invulnerability, the clip and the tint are all in place before Skill_2
                    // returns.
                    StartCoroutine(IEskill2());
                    break;
                case 1:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_1 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[1]);
                    effect_1.position = transform.position;
                    effect_1.transform.rotation = Quaternion.identity;
                    effect_1.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 2:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_1 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[1]);
                    effect_1.position = transform.position;
                    effect_1.transform.rotation = Quaternion.identity;
                    effect_1.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 3:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_1 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[1]);
                    effect_1.position = transform.position;
                    effect_1.transform.rotation = Quaternion.identity;
                    effect_1.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 4:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_1 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[1]);
                    effect_1.position = transform.position;
                    effect_1.transform.rotation = Quaternion.identity;
                    effect_1.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 5:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_1 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[1]);
                    effect_1.position = transform.position;
                    effect_1.transform.rotation = Quaternion.identity;
                    effect_1.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 6:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_1 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[1]);
                    effect_1.position = transform.position;
                    effect_1.transform.rotation = Quaternion.identity;
                    effect_1.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 7:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_1 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[1]);
                    effect_1.position = transform.position;
                    effect_1.transform.rotation = Quaternion.identity;
                    effect_1.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
            }
            AudioController.Instance.playAudio(AudioController.Instance.skill);
        }
    }

    /// <summary>
    /// Starts skill 3 unless a skill is running. Heroes 0 and 2 play the attack clip and get their
    /// area hit from the attack branch. Heroes 1 and 3 to 7 play the skill clip and are handled by
    /// the skill branch.
    /// </summary>
    public void Skill_3()
    {
        if (_bIsSkill == false)
        {
            _bIsSkill = true;
            _iTypeOfSkill = 3;
            switch (mIndexPlayer)
            {
                case 0:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_3 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[2]);
                    effect_3.position = transform.position;
                    effect_3.transform.rotation = Quaternion.identity;
                    effect_3.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 1:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_3 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[2]);
                    effect_3.position = transform.position;
                    effect_3.transform.rotation = Quaternion.identity;
                    effect_3.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 2:
                    clip = animator.GetClipByName(AnimationAttack);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_3 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[2]);
                    effect_3.position = transform.position;
                    effect_3.transform.rotation = Quaternion.identity;
                    effect_3.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 3:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[2]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 4:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[2]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 5:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[2]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 6:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[2]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
                case 7:
                    clip = animator.GetClipByName(AnimationSkill);
                    clip.fps = 8 * DetailPlayer.mAttackSpeed;
                    animator.StopAndResetFrame();
                    animator.Play(clip);
                    effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[2]);
                    effect_2.position = transform.position;
                    effect_2.transform.rotation = Quaternion.identity;
                    effect_2.gameObject.GetComponent<Effect>().ResetEffect();
                    break;
            }
            AudioController.Instance.playAudio(AudioController.Instance.skill);
        }
    }
    /// <summary>
    /// Fire sword skill 2. For its whole duration PlayerHit ignores damage, and the sprite is
    /// tinted gold as a visual cue. The duration is SkillLevel[0].array[1] * 1.5 seconds, so a
    /// value of 2 gives 3 seconds. The flag and the tint are restored together only after the wait.
    /// A second start while one is running would be ended by whichever wait finishes first.
    /// </summary>
    IEnumerator IEskill2()
    {
        // Set before anything else, so a hit taken later in this same frame is already ignored.
        _bIsS2 = true;

        clip = animator.GetClipByName(AnimationSkill);
        clip.fps = 8 * DetailPlayer.mAttackSpeed;
        animator.StopAndResetFrame();
        animator.Play(clip);
        effect_2 = PoolManager.Pools["Pool"].Spawn(EffectOfSkill[mIndexPlayer].EffectPrefab[1]);
        effect_2.position = transform.position;
        effect_2.transform.rotation = Quaternion.identity;
        effect_2.gameObject.GetComponent<Effect>().ResetEffect();

        IncludePlayer[mIndexPlayer].GetComponent<tk2dSprite>().color = new Color(1f, 215f / 255f, 0f, 1);
        yield return new WaitForSeconds(GameManager.instance().SkillLevel[0].array[1] * 1.5f);
        _bIsS2 = false;
        IncludePlayer[mIndexPlayer].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1);
    }

    /// <summary>
    /// Makes every attack a crit for 5 × SkillLevel[5].array[0] × 1.5 seconds, so a level value of
    /// 2 gives 15 seconds. With mCrit at 1, the test m_Crit &gt; mCrit can never pass, because
    /// Random.value never exceeds 1. The earlier value is saved and written back after the wait.
    /// </summary>
    IEnumerator IEcritup()
    {
        img_support[2].SetActive(true);
        float currentCrit = DetailPlayer.mCrit;
        DetailPlayer.mCrit = 1;
        yield return new WaitForSeconds(5 * GameManager.instance().SkillLevel[5].array[0] * 1.5f);
        DetailPlayer.mCrit = currentCrit;
        img_support[2].SetActive(false);
    }

    /// <summary>
    /// Raises attack by half for 5 × SkillLevel[7].array[0] × 1.5 seconds: attack 40 becomes 60,
    /// and a level value of 1 gives 7.5 seconds. After the wait the icon is hidden and the saved
    /// attack restored.
    /// </summary>
    IEnumerator IEdattackup()
    {
        img_support[0].SetActive(true);
        float currentAttack = DetailPlayer.mAttack;
        DetailPlayer.mAttack += DetailPlayer.mAttack * 50 / 100;
        yield return new WaitForSeconds(5 * GameManager.instance().SkillLevel[7].array[0] * 1.5f);
        img_support[0].SetActive(false);
        DetailPlayer.mAttack = currentAttack;
    }

    /// <summary>
    /// Raises defence by 30 × SkillLevel[2].array[0] × 1.25 percent for 5 × SkillLevel[2].array[0]
    /// × 1.5 seconds. A level value of 2 gives +75% for 15 seconds, so defence 40 becomes 70 until
    /// the saved value is restored.
    /// </summary>
    IEnumerator IEdefenseup()
    {
        img_support[1].SetActive(true);
        float currentDefese = DetailPlayer.mDefen;
        DetailPlayer.mDefen += DetailPlayer.mDefen * 30 * GameManager.instance().SkillLevel[2].array[0] * (1.25f) / 100;
        yield return new WaitForSeconds(5 * GameManager.instance().SkillLevel[2].array[0] * 1.5f);
        img_support[1].SetActive(false);
        DetailPlayer.mDefen = currentDefese;
    }

    /// <summary>
    /// Public heal scaled by the current stage: stage × 50 + 50, with the per-stage part doubled
    /// when GameManager's isHp is set. Stage 3 therefore heals 200, or 350 with isHp. Like
    /// AutoHealth, it adds no more than the missing HP and moves the bar by the same fraction of
    /// max.
    /// </summary>
    public void healup()
    {
        int NumberHp;
        if (GameManager.instance().isHp)
        {
            NumberHp = GameManager.instance().currentStage * 50 * 2 + 50;
        }
        else
        {
            NumberHp = GameManager.instance().currentStage * 50 + 50;
        }
        
        if (NumberHp < (mMaxHpPlayer - mCurrentHpPlayer))
        {
            // NumberHp is an int but mMaxHpPlayer is a float, so the division keeps its fraction:
            // 200 over a max of 800 moves x up by 0.25.
            bar_fill_player.ClipRect = new Rect(bar_fill_player.ClipRect.x + NumberHp / mMaxHpPlayer, 0, 1, 1);
            mCurrentHpPlayer += NumberHp;
        }
        else
        {
            bar_fill_player.ClipRect = new Rect(bar_fill_player.ClipRect.x + (mMaxHpPlayer - mCurrentHpPlayer) / mMaxHpPlayer, 0, 1, 1);
            mCurrentHpPlayer += (mMaxHpPlayer - mCurrentHpPlayer);
        }
    }
}
