/*
 * Controls a networked player. Every instance wires up its sibling modules on Start, but only the
 * local player's copy reads input, sets up camera, cursor and UI, and registers itself in the
 * server list SystemUnits.m_playerSkeletons. Update turns input into attacks, magic shield, jumps,
 * turning and running, gated by stamina from CharacterStats and by flags that
 * SetBoolToCustomCoroutine resets after a delay. FixedUpdate handles the walking sound, the head
 * HP bar, and the local player's shield animation and bleeding. Methods marked [Command] run on
 * the server when called from the owning client.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class PlayerControl : NetworkBehaviour
{
    private Rigidbody m_rigid;
    public Animator m_sword;
    public Animator m_skeleton;
    private CharacterStats m_characterStats;
    public bool isAttackOnCooldown;
    public bool isCanDealDmg;
    /// <summary>
    /// Shared by all instances; when false, Update stops the running animation and skips every
    /// input except the exit key.
    /// </summary>
    public static bool m_isActivePlayerInput;
    private float m_timerStopAttackAnimation;
    public PlayerUI m_PUIScript;
    public UnityEngine.UI.Slider m_mySliderOfHP;

    /// <summary>
    /// The local player's listener, shared by all instances as the distance reference in
    /// MainAudioProcessor; while it is null, that method plays nothing.
    /// </summary>
    public static AudioListener m_audioListener;
    public bool isGrounded;
    public bool isCanHitJump;
    public bool isCanStopAttackAnimation;

    // modules
    private ModuleMovePlayer m_moduleMovePlayer;
    private ModuleCamera m_moduleCamera;
    private ModuleAudio m_moduleAudio;
    private ModuleParticleSystem m_modulePS;
    private ModuleAnimator m_moduleAnimator;

    public static PlayerControl m_singleton;
    #region Start block
    private void Start()
    {
        // Init must run first, because both branches below use the cached modules.
        Init();
        if (isLocalPlayer)
        {
            if (m_singleton == null)
            {
                m_singleton = this;
            }
            CmdRegisterSelf(gameObject);
            m_isActivePlayerInput = true;
            m_camera.SetActive(true);
            m_audioListener = GetComponentInChildren<AudioListener>();
            m_moduleAudio.PlayForestSoundVolume(1);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            PlayerUIGOInst.SetActive(true);
        }
        else
        {
            // A remote player's copy shows its head HP bar. Its camera is renamed, untagged and
            // loses its AudioListener, so Camera.main and hearing stay with the local player.
            m_barOfHpOnTheHead.SetActive(true);

            m_camera.name = "EnemyCam";
            m_camera.tag = "Untagged";
            m_camera.GetComponent<AudioListener>().enabled = false;
            m_moduleCamera.isSetActiveCamera = false;
            
            PlayerUIGOInst.SetActive(false);
        }
    }
    public void FindHeadLocalAuthorityAndAskToUpdate(GameObject go)
    {
        CallCmdAskToSendInitStats(go);
    }

    [Command]
    private void CmdAskToSendInitStats(GameObject go)
    {
        var stats = go.GetComponent<CharacterStats>();
        // connectionToClient belongs to the client that owns this object, so the stats of go are
        // sent back to the caller.
        go.GetComponent<CharacterStats>().CallTargetInitAsDefault(
           connectionToClient,
           stats.m_hp, stats.m_mp, stats.m_st, stats.m_isMagicShieldActive, stats.m_maxHp, stats.m_maxMp, stats.m_maxSt
        );
    }

    [Command]
    private void CmdRegisterSelf(GameObject instance)
    {
        if (SystemUnits.m_playerSkeletons == null)
        {
            SystemUnits.m_playerSkeletons = new List<GameObject>();
        }
        SystemUnits.m_playerSkeletons.Add(instance);
    }

    private void Init()
    {
        m_moduleMovePlayer = GetComponent<ModuleMovePlayer>();
        if (!m_moduleMovePlayer)
        {
            Debug.Log("Can't find move player module!");
        }
        m_moduleCamera = GetComponent<ModuleCamera>();
        if (!m_moduleCamera)
        {
            Debug.Log("Can't find camera module!");
        }
        m_moduleAudio = GetComponent<ModuleAudio>();
        if (!m_moduleAudio)
        {
            Debug.Log("Can't find audio module!");
        }
        m_modulePS = GetComponent<ModuleParticleSystem>();
        if (!m_modulePS)
        {
            Debug.Log("Can't find Particle System module!");
        }
        m_moduleAnimator = GetComponent<ModuleAnimator>();
        if (!m_moduleAnimator)
        {
            Debug.Log("Can't find Module Animator module!");
        }
        // asssignes
        m_characterStats = GetComponent<CharacterStats>();
        if (!m_characterStats)
        {
            Debug.Log("Can't find Character Stats!");
        }
        // Defaults: the attack is ready, jumping is allowed, and each swing must last 0.3 s before
        // releasing the button can end its animation.
        isAttackOnCooldown = false;
        isGrounded = false;
        isCanStopAttackAnimation = false;
        isCanHitJump = true;
        isCanDealDmg = true;
        m_timerStopAttackAnimation = 0.3f;
        m_rigid = GetComponent<Rigidbody>();
    }

    #endregion

    #region Update block
    void Update()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        // Checked before the input gate, so X still leaves the session while input is off.
        ExitSessionControl(KeyCode.X);
        
        if (!m_isActivePlayerInput)
        {
            m_moduleAnimator.CallCmdSetRunningSkeletonAnimation(false);
            return;
        }

        // attack 
        if (Input.GetMouseButton(0) && !isAttackOnCooldown)
        {
            // The check is strictly greater: with 10 stamina and a cost of 10, no attack happens.
            if (m_characterStats.m_st > m_characterStats.m_attackStConsumption)
            {
                isAttackOnCooldown = true;
                // m_attackSpeed is the cooldown in seconds before isAttackOnCooldown clears.
                StartCoroutine(SetBoolToCustomCoroutine((xx) => { isAttackOnCooldown = xx; }, m_characterStats.m_attackSpeed, false));
                m_characterStats.CallCmdAddSt(-m_characterStats.m_attackStConsumption);
                m_moduleAnimator.CallCmdSetAttackSkeletonAnimation(true);
                // sword sound
                MainAudioProcessor(m_moduleAudio.PlayOnceSwordVolume, 40f, 80f, m_moduleAudio.m_audioSword.isPlaying, 2f);

                // can stop timer
                StartCoroutine(SetBoolToCustomCoroutine((bool xx) => { isCanStopAttackAnimation = xx; }, m_timerStopAttackAnimation, true));
            }
        }
        else
        {
            // Runs when the button is up or the attack is on cooldown; once the 0.3 s flag is set,
            // the attack animation ends here.
            if (isCanStopAttackAnimation)
            {
                m_moduleAnimator.CallCmdSetAttackSkeletonAnimation(false);
                isCanStopAttackAnimation = false;
            }
        }
        
        // magic shield
        if (Input.GetMouseButtonDown(0))
        {
            // Every fresh left click asks the server for 1 stamina, even when no attack follows.
            CallCmdAddSomeSt(1);
        }
        if (Input.GetMouseButton(1) && m_characterStats.isCanEnableMS)
        {
            m_moduleAnimator.TryToActivateMS();
            if (m_characterStats.m_isMagicShieldActive)
            {
                MainAudioProcessor((xx) => { m_moduleAudio.PlayLoopyShieldVolume(xx); }, 40f, 80f, m_moduleAudio.m_audioShield.isPlaying, 2f);
            }
        }
        
        // jump
        var jumpInput = Input.GetAxis("Jump");
        // A jump needs ground contact, the 0.4 s re-arm flag, positive jump input and enough
        // stamina, and its kick is input × m_jumpStrength.
        if (isGrounded && isCanHitJump && jumpInput >= Mathf.Epsilon && m_characterStats.m_st >= m_characterStats.m_JumpSTConsumption)
        {
            isCanHitJump = false;
            m_moduleMovePlayer.Jump(jumpInput * m_characterStats.m_jumpStrength);
            m_characterStats.CallCmdAddSt(-m_characterStats.m_JumpSTConsumption);
            StartCoroutine(SetBoolToCustomCoroutine((bool xx) => { isCanHitJump = xx; }, 0.4f, true));
        }

        // rotate
        float rotX = Input.GetAxis("Mouse X");
        m_moduleMovePlayer.Rotate(Vector3.up * rotX, 4);

        // run
        float velocityX = 0, velocityZ = 0;
        // In either state the value is axis input × m_runSpeed / m_maxRunSpeed; full forward with
        // 5 / 10 gives 0.5.
        velocityZ = isGrounded ? Input.GetAxis("Vertical") * (m_characterStats.m_runSpeed / m_characterStats.m_maxRunSpeed) :
            m_characterStats.m_runSpeed / m_characterStats.m_maxRunSpeed * Input.GetAxis("Vertical");
        velocityX = isGrounded ? Input.GetAxis("Horizontal") * (m_characterStats.m_runSpeed / m_characterStats.m_maxRunSpeed) :
            m_characterStats.m_runSpeed / m_characterStats.m_maxRunSpeed * Input.GetAxis("Horizontal");

        // Normalizing and then scaling by m_maxRunSpeed keeps diagonals from going faster: inputs
        // (0.5, 0.5) with a max of 10 become (7.07, 7.07), length 10. Here x is the forward part
        // and y the sideways part, matching VelocityMoveXZ.
        Vector2 dirToNormalized = new Vector2(velocityZ, velocityX).normalized;
        dirToNormalized.Set(dirToNormalized.x * m_characterStats.m_maxRunSpeed, dirToNormalized.y * m_characterStats.m_maxRunSpeed);

        // A 0.1 dead zone; below it, the current velocity is left as it is.
        if (Mathf.Abs(velocityZ) >= 0.1f || Mathf.Abs(velocityX) >= 0.1f)
        {
            float movementRate = 0;
            // Steps get smaller near top speed: with m_maxRunSpeed 10, a speed of 3 changes by 1
            // per frame, 6 by 0.2 and 9 by 0.02; in the air the step is 0.2.
            if (isGrounded)
            {
                float magnitudeRate = m_rigid.velocity.magnitude;
                if (magnitudeRate < 0.5f * m_characterStats.m_maxRunSpeed)
                {
                    movementRate = 1f;
                }
                else if (magnitudeRate < 0.8f * m_characterStats.m_maxRunSpeed)
                {
                    movementRate = 0.2f;
                }
                else
                {
                    movementRate = 0.02f;
                }
            }
            else
            {
                movementRate = 0.2f;
            }
            m_moduleMovePlayer.VelocityMoveXZ(dirToNormalized.x, dirToNormalized.y, movementRate);
        }

        if (Mathf.Abs(velocityZ) >= 0.1f || Mathf.Abs(velocityX) >= 0.1f)
        {
            m_moduleAnimator.InvokeSetRunningSkeletonAnimation(true);
        }
        else
        {
            m_moduleAnimator.InvokeSetRunningSkeletonAnimation(false);
        }
    }
    private void FixedUpdate()
    {
        // isGrounded only changes on the local player's copy, so remote copies take the other
        // branch here.
        if (new Vector2(m_rigid.velocity.x, m_rigid.velocity.z).magnitude > 0.2f &&
            isGrounded)
        {
            // A divider over 100 makes MainAudioProcessor return while the loop is playing, so the
            // loop is started but not restarted.
            MainAudioProcessor((x) => {
                m_moduleAudio.PlayLoopyWalkingVolume(x);
            }, 10, 20, m_moduleAudio.m_audioWalk.isPlaying, 1000);
        }
        else if(m_audioListener)
        {
            m_moduleAudio.PauseLoopyWalkingVolume();
        }

        // Only on clients that are not the server, and only with a visible head bar, does the
        // slider mirror m_hp and m_maxHp.
        if (!isServer && m_barOfHpOnTheHead.activeSelf)
        {
            m_mySliderOfHP.maxValue = m_characterStats.m_maxHp;
            m_mySliderOfHP.value = m_characterStats.m_hp;
        }

        if (!isLocalPlayer)
        {
            return;
        }
        m_moduleAnimator.AutoAnimateMS();

        // try to make bleeding particles if hp < max hp
        m_modulePS.CallCmdStartBleedingSelf((m_characterStats.m_maxHp - m_characterStats.m_hp) / 5f);
    }
    
    #endregion

    #region Functions block
    private void MainAudioProcessor(System.Action<float> playSoundAction, float maxDistance, float distanceDivider, bool isHasSameSound, float hasSameSoundDivider)
    {
        if (m_audioListener)
        {
            // Volume falls linearly with distance to the listener: with 40 and 80, a distance of
            // 20 gives (40 − 20) / 80 = 0.25, and 40 or more gives 0, which still plays silently.
            float fraction = maxDistance - Vector3.Distance(transform.position, m_audioListener.transform.position);
            float soundPower = Mathf.Clamp01(fraction / distanceDivider);
            // When the same sound is already playing, the volume is divided; a divider above 100
            // skips playing instead.
            if (isHasSameSound)
            {
                soundPower /= hasSameSoundDivider;
                if (hasSameSoundDivider > 100)
                {
                    return;
                }
            }
            playSoundAction(soundPower);
        }
    }
    private void ExitSessionControl(KeyCode key)
    {
        if (Input.GetKeyDown(key))
        {
            CallCmdUnregisterSelf(gameObject);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            // Unregistering is requested first, and then StopHost shuts down the server and client
            // parts of the NetworkManager.
            NetworkManager.singleton.StopHost();
        }
    }
    [Command]
    private void CmdUnregisterSelf(GameObject instance)
    {
        // The server only removes the object this command was called on.
        if (instance != gameObject)
        {
            return;
        }
        if (SystemUnits.m_playerSkeletons != null)
        {
            // The list must be non-empty. The score entry is dropped when a ScoreSystem exists,
            // and then the object leaves the list, is unspawned and is destroyed.
            if (SystemUnits.m_playerSkeletons?.Count > 0)
            {
                if (ScoreSystem.m_singleton == null)
                {
                    
                }
                else
                {
                    ScoreSystem.m_singleton.Delete(instance);
                }
                SystemUnits.m_playerSkeletons.Remove(instance);
                NetworkServer.UnSpawn(instance);
                Destroy(instance);
            }
        }
    }
    private IEnumerator TimerCanStopAnimation(float timering)
    {
        float timeCount = 0;
        while (timeCount < timering)
        {
            timeCount += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        isCanStopAttackAnimation = true;
    }
    [Command]
    private void CmdAddSomeSt(float x)
    {
        // A click sends 1; the server gives no more whatever a client sends.
        m_characterStats.m_st = Mathf.Clamp(m_characterStats.m_st + Mathf.Min(x, 1), 0, m_characterStats.m_maxSt);
    }
    private IEnumerator AttackCooldown(float TimeCooldown)
    {
        float timePast = 0;
        while (timePast < TimeCooldown)
        {
            timePast += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        isAttackOnCooldown = false;
    }
    private void OnCollisionStay(Collision collision)
    {
        if (!isLocalPlayer)
        {
            return;
        }
        // Only an object named Terrain counts as ground, and landing re-arms the jump at once.
        if (collision.gameObject.name == "Terrain" && !isGrounded)
        {
            isGrounded = true;
            isCanHitJump = true;
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        if (!isLocalPlayer)
        {
            return;
        }
        // Leaving Terrain clears the ground state, so no jump is possible until contact returns.
        if (collision.gameObject.name == "Terrain")
        {
            isGrounded = false;
            isCanHitJump = false;
        }
    }
    /// <summary>
    /// A delayed setter used for the attack, animation and jump flags: it waits delay seconds, then
    /// passes custom to the callback.
    /// </summary>
    private IEnumerator SetBoolToCustomCoroutine(System.Action<bool> action, float delay, bool custom)
    {
        yield return new WaitForSeconds(delay);
        action(custom);
    }
    private void es(float x)
    {
        m_moduleAudio.PlayLoopyWalkingVolume(x);
    }
    #endregion
}
