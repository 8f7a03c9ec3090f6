/*
 * Drives a networked melee bot whose decisions run only on the server, while every instance
 * refreshes its HP bar. Start calls Init to fetch sibling modules and set the starting flags.
 * FixedUpdate then toggles the magic shield by mana, scales bleeding by missing HP, re-searches
 * for the closest enemy about once a second, chases it, sets the run animation, attacks in range
 * and jumps when the target stands higher. Cooldowns and the attack-stop signal are booleans
 * changed later by SetBoolToCustomCoroutine, and terrain collisions feed the grounded flags that
 * jumping needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody))]
public partial class BotScript : NetworkBehaviour {
    public SphereCollider m_sphereCollider;
    public float m_radius;
    /// <summary>
    /// Queried with this bot's alliance to pick the closest enemy as the new target.
    /// </summary>
    public TriggerHandler m_triggerHandler;
    private ModuleParticleSystem m_modulePS;
    private CharacterStats m_characterStats;
    public Slider m_hpBarSlider;

    [Header("Please set timeouts:")]
    private float m_timerStopAttackAnimation;

    /// <summary>
    /// Gate for the target search: cleared when a search runs and set back after
    /// secondsNextCheckEnvironment seconds, so with the 1 set in Init the bot re-targets about once
    /// a second.
    /// </summary>
    private bool isMustCheckEnvironment;
    private float secondsNextCheckEnvironment;
    /// <summary>
    /// Set on the server from collisions with the object named Terrain; a jump needs isGrounded and
    /// isCanHitJump true and isJumpOnCooldown false.
    /// </summary>
    private bool isGrounded;
    private bool isCanHitJump;
    private bool isJumpOnCooldown;

    [Header("Set your bot move speed")]
    public float m_botSpeed;

    #region prefabScripts, current scripts
    private Rigidbody m_rigidbody;
    private ModuleAudio m_moduleAudio;
    private ModuleAnimator m_moduleAnimator;
    private ModuleMovePlayer m_moduleMovePlayer;
    #endregion
    #region Flags
    
    private bool isAttackOnCooldown;
    /// <summary>
    /// Raised m_timerStopAttackAnimation seconds after a swing; the next FixedUpdate ends the
    /// attack animation and lowers it again.
    /// </summary>
    private bool isCanStopAttackAnimation;
    #endregion

    // Start is called before the first frame update
    void Start() {
        Init();
    }

    #region Methods
    /// <summary>
    /// A missing component is only logged; Init carries on and that field stays empty.
    /// </summary>
    void Init() {
        m_rigidbody = GetComponent<Rigidbody>();
        if (!m_rigidbody)
            Debug.Log("Can't find rigidbody!");

        m_moduleMovePlayer = GetComponent<ModuleMovePlayer>();
        if (!m_moduleMovePlayer)
            Debug.Log("Can't find m_movePlayerModule!");

        m_moduleAudio = GetComponent<ModuleAudio>();
        if (!m_moduleAudio)
            Debug.Log("Can't find ModuleAudio!");

        m_modulePS = GetComponent<ModuleParticleSystem>();
        if (!m_modulePS)
            Debug.Log("Can't find Particle System module!");

        m_characterStats = GetComponent<CharacterStats>();
        if (!m_characterStats)
            Debug.Log("Can't find CharacterStats!");

        m_moduleAnimator = GetComponent<ModuleAnimator>();
        if (!m_moduleAnimator)
            Debug.Log("Can't find ModuleAnimator!");

        m_moduleMovePlayer = GetComponent<ModuleMovePlayer>();
        if (!m_moduleMovePlayer)
            Debug.Log("Can't find Move Player module");

        isMustCheckEnvironment = true;
        isAttackOnCooldown = false;
        isCanStopAttackAnimation = false;
        // Overwrites the radius the collider had in the scene with m_radius.
        m_sphereCollider.radius = m_radius;
        m_hpBar.SetActive(true);
        m_timerStopAttackAnimation = 0.3f;
        m_target = null;
        isGrounded = false;
        isCanHitJump = false;
        isJumpOnCooldown = false;
        secondsNextCheckEnvironment = 1;
    }
    #endregion

    /// <summary>
    /// Server only; terrain is matched by object name, and the flags are raised only when
    /// isGrounded was false.
    /// </summary>
    void OnCollisionStay(Collision collision) {
        if (!isServer)
            return;
        if (collision.gameObject.name == "Terrain")
            if (!isGrounded) {
                isGrounded = true;
                isCanHitJump = true;
            }
    }

    void OnCollisionExit(Collision collision) {
        if (!isServer)
            return;
        if (collision.gameObject.name == "Terrain") {
            isGrounded = false;
            isCanHitJump = false;
        }
    }

    #region FixedUpdate
    void FixedUpdate() {
        // Done before the server check so the HP bar follows CharacterStats on clients as well as
        // on the server.
        if (m_hpBar.activeSelf) {
            m_hpBarSlider.maxValue = m_characterStats.m_maxHp;
            m_hpBarSlider.value = m_characterStats.m_hp;
        }

        if (!isServer)
            return;

        m_moduleAnimator.AutoAnimateMS();

        // Both branches make the same call, and only with a target: when the shield is off and
        // mana is at least 30, and when it is on and mana is under 10. Mana between 10 and 30
        // makes no call, so the shield is not flipped every tick.
        if (m_characterStats.m_mp >= 30f && !m_characterStats.m_isMagicShieldActive && m_target) {
            m_moduleAnimator.TryToActivateMS();
        } else if (m_characterStats.m_mp < 10f && m_characterStats.m_isMagicShieldActive && m_target) {
            m_moduleAnimator.TryToActivateMS();
        }
        // Bleeding grows with missing HP: max 100 and current 60 give (100 - 60) / 5 = 8, and a
        // full bar gives 0.
        m_modulePS.StartBleedingSelf((m_characterStats.m_maxHp - m_characterStats.m_hp) / 5);

        //isMustCheckEnvironment - on/off check environment area (for seatch)
        if (isMustCheckEnvironment) {
            isMustCheckEnvironment = false;
            StartCoroutine(SetBoolToCustomCoroutine(x => isMustCheckEnvironment = x, secondsNextCheckEnvironment, true));

            // m_target is replaced by whatever each search returns.
            m_target = m_triggerHandler.FindClosestEnemyCharacterEnterExit(m_characterStats.m_alliance);
        }
        // Moving and the run animation are updated every tick; attacking and jumping also need a
        // target.
        PursueTarget();
        StartAnimationOnMove();

        if (m_target) {
            ProcessAttacking();
        }
        // Checked with or without a target, so a swing is ended even when the target is lost.
        if (isCanStopAttackAnimation) {
            m_moduleAnimator.CallCmdSetAttackSkeletonAnimation(false);
            isCanStopAttackAnimation = false;
        }

        if (m_target) {
            float tempFloorDifference;
            // A jump is tried only when the target is at least 1 unit higher; the factor stays 1,
            // so the impulse passed is m_jumpStrength.
            if (m_target.transform.position.y - transform.position.y >= 1) {
                tempFloorDifference = 1;
                if (isGrounded && !isJumpOnCooldown && isCanHitJump) {
                    if (tempFloorDifference >= Mathf.Epsilon) {
                        // Stamina equal to the cost is enough; it is paid, and the 3 s cooldown
                        // starts, only when the jump is made.
                        if (m_characterStats.m_st >= m_characterStats.m_JumpSTConsumption) {
                            isJumpOnCooldown = true;
                            m_moduleMovePlayer.Jump(tempFloorDifference * m_characterStats.m_jumpStrength);
                            m_characterStats.m_st -= m_characterStats.m_JumpSTConsumption;
                            StartCoroutine(SetBoolToCustomCoroutine(
                                x => isJumpOnCooldown = x,
                                3f,
                                false));
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Attacks only within 3 units, off cooldown, and with stamina strictly above the cost, so 10
    /// stamina against a cost of 10 does not swing. A swing pays the stamina, starts the attack
    /// animation, plays the sword sound when there is a listener, and schedules the stop that
    /// FixedUpdate carries out.
    /// </summary>
    void ProcessAttacking() {
        if ((m_target.transform.position - transform.position).magnitude <= 3) {
            if (!isAttackOnCooldown) {
                if (m_characterStats.m_st > m_characterStats.m_attackStConsumption) {
                    isAttackOnCooldown = true;
                    // m_attackSpeed is the cooldown length in seconds, so a larger value means
                    // slower attacks.
                    StartCoroutine(SetBoolToCustomCoroutine(
                        x => isAttackOnCooldown = x,
                        m_characterStats.m_attackSpeed,
                        false));
                    //Stamina
                    m_characterStats.m_st -= m_characterStats.m_attackStConsumption;

                    m_moduleAnimator.CallCmdSetAttackSkeletonAnimation(true);
                    if (PlayerControl.m_audioListener) {
                        MainAudioProcessor(m_moduleAudio.PlayOnceSwordVolume, 40f, 80f,
                            m_moduleAudio.m_audioSword.isPlaying, 2f);
                    }
                    StartCoroutine(SetBoolToCustomCoroutine(
                        x => isCanStopAttackAnimation = x,
                        m_timerStopAttackAnimation,
                        true));
                }
            }
        }
    }

    /// <summary>
    /// Volume falls linearly with distance to the listener and is clamped to 0..1: with maxDistance
    /// 40, divider 80 and the listener 20 away, (40 - 20) / 80 = 0.25; at 40 or farther it is 0. If
    /// the same sound is already playing, 0.25 becomes 0.125 with a divider of 2.
    /// </summary>
    void MainAudioProcessor(System.Action<float> playSoundAction, float maxDistance, float distanceDivider,
        bool isHasSameSound, float hasSameSoundDivider) {
        float valueDivided;
        valueDivided = Mathf.Clamp01((maxDistance -
                                      Vector3.Distance(transform.position,
                                          PlayerControl.m_audioListener.transform.position)) / distanceDivider);
        if (isHasSameSound) {
            valueDivided /= hasSameSoundDivider;
        }
        playSoundAction(valueDivided);
    }

    #region EffectMethods
    /// <summary>
    /// A command is sent only when the animator's isRunning differs from what the 0.2 speed
    /// threshold asks for, so ticks that already match send nothing.
    /// </summary>
    void StartAnimationOnMove() {
        if (!isServer)
            return;
        if (m_rigidbody.velocity.magnitude >= 0.2f) {
            if (!m_moduleAnimator.m_skeleton.GetBool("isRunning")) {
                m_moduleAnimator.CallCmdSetRunningSkeletonAnimation(true);
            }
        } else if (m_rigidbody.velocity.magnitude < 0.2f) {
            if (m_moduleAnimator.m_skeleton.GetBool("isRunning")) {
                m_moduleAnimator.CallCmdSetRunningSkeletonAnimation(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// The vertical factor passed to the move call shrinks as the bot nears top speed: grounded
    /// with maxRunSpeed 10, speed 4 gives 1, speed 6 gives 0.2 and speed 9 gives 0.02; in the air
    /// it is 0.2. No move is issued within 1 unit of the target.
    /// </summary>
    void PursueTarget() {
        if (!isServer)
            return;

        if (m_target && m_moduleMovePlayer) {
            float tempVelocityY = 0;
            if (isGrounded) {
                float tempVelocity = m_rigidbody.velocity.magnitude;
                if(tempVelocity < 0.5f * m_characterStats.m_maxRunSpeed)
                tempVelocityY = 1;
                else if (tempVelocity < 0.8f * m_characterStats.m_maxRunSpeed) {
                    tempVelocityY = 0.2f;
                } else {
                    tempVelocityY = 0.02f;
                }
            } else {
                tempVelocityY = 0.2f;
            }
            if (Vector3.Distance(m_target.transform.position, transform.position) > 1f) {
                m_moduleMovePlayer.VelocityTargetMoveXZRotateXZ(m_target.transform.position, 5f, tempVelocityY);
            }
        }
    }

    #region Coroutines
    /// <summary>
    /// Waits delay seconds, then passes custom to action; every timed flag here is reset this way,
    /// and overlapping coroutines each fire on their own.
    /// </summary>
    IEnumerator SetBoolToCustomCoroutine(System.Action<bool> action, float delay, bool custom) {
        yield return new WaitForSeconds(delay);
        action.Invoke(custom);
    }
    void SetIsMustCheckEnvironment(bool x) {
        isMustCheckEnvironment = x;
    }

    void SetIsJumpOnCooldown(bool x) {
        isJumpOnCooldown = x;
    }

    void SetIsAttackOnCooldown(bool x) {
        isAttackOnCooldown = x;
    }

    void SetIsCanStopAttackAnimation(bool x) {
        isCanStopAttackAnimation = x;
    }
    #endregion
}
