/*
 * Holds a networked character's pools, its combat and movement values and its score. The server
 * owns the values: in FixedUpdate it regenerates hp, mana and stamina and drains mana for the
 * magic shield. Whenever a pool is below its maximum or the shield drops, it broadcasts the pools
 * through RpcSendBaseStats. A client starts dirty and keeps asking PlayerControl.m_singleton for
 * an update until TargetInitAsDefault fills its values and clears isDirty. Clients change pools
 * only by spending through the Cmd methods.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CharacterStats : NetworkBehaviour {
    [Header("Init it by default values?")]
    // if you have something in this class, which need to be inited before start call this bool as - false, and handle impact by your own with [SerializeField]

    public bool isInitAsDefault;

    [Header("Params:")]
    public int m_strength;
    public int m_dexterity;
    public int m_intelligence;
    public float m_minDamage;
    public float m_maxDamage;
    public float m_critChance;
    public float m_runSpeed;
    public float m_maxRunSpeed;
    public float m_attackSpeed;
    public float m_attackStConsumption;
    public float m_hp;
    public float m_mp;
    public float m_st;
    public float m_maxHp;
    public float m_maxMp;
    public float m_maxSt;
    public float m_hpRegen;
    public float m_mpRegen;
    public float m_stRegen;
    public float m_armor;
    public float m_MSArmor;
    public float m_MSMPConsumption;
    public float m_ShieldOnOffDelay;
    public float m_jumpStrength;
    public float m_JumpSTConsumption;

    public float m_knockbackPower;
    public float m_knockbackedFactor;

    public bool m_isMagicShieldActive;
    public bool isCanEnableMS;

    /// <summary>
    /// On the server, set when pools must be broadcast this step; on a client, true until
    /// TargetInitAsDefault arrives, and while true each FixedUpdate asks for an update again.
    /// </summary>
    public bool isDirty;

    public int m_score;
    public int m_kills;
    public int m_deaths;

    [Header("Manage this only in inspector:")]
    public int m_alliance;

    // Use this for initialization
    void Start () {
        // Defaults are written only on the server and only when isInitAsDefault is set; otherwise
        // the inspector values stand, and clients get pools by RPC.
        if (isServer == true)
        {
            if(isInitAsDefault == true)
            {
                m_isMagicShieldActive = false;
                isCanEnableMS = true;
                m_maxHp = 100.0f;
                m_maxMp = 100.0f;
                m_maxSt = 100.0f;
                m_hp = 100.0f;
                m_mp = 100.0f;
                m_st = 100.0f;
                m_minDamage = 30.0f;
                m_maxDamage = 40.0f;
                m_critChance = 10.0f;
                m_runSpeed = 7.0f;
                m_maxRunSpeed = 7.0f;
                m_attackSpeed = 0.6f;
                m_attackStConsumption = 35.0f;
                m_hpRegen = 5.0f;
                m_mpRegen = 5.0f;
                m_stRegen = 10.0f;
                m_armor = 0.0f;
                m_MSArmor = 40.0f;
                m_MSMPConsumption = 0.5f;
                m_JumpSTConsumption = 15.0f; //Jump
                m_ShieldOnOffDelay = 0.5f;
                m_jumpStrength = 7.0f;
                m_knockbackPower = 4.0f;
                m_knockbackedFactor = 30.0f; // custom factor
            }
        }
        else
        {
            isDirty = true;
            // The request goes out only if the PlayerControl singleton exists; otherwise
            // FixedUpdate keeps retrying while isDirty stays true.
            if(PlayerControl.m_singleton != null)
            PlayerControl.m_singleton.FindHeadLocalAuthorityAndAskToUpdate(gameObject);
        }
    }

    [TargetRpc]
    public void TargetInitAsDefault(NetworkConnection target, float hp, float mp, float st, bool isMagicShieldActive,
                                        float hpm,
                                        float mpm,
                                        float stm)
    {
        // Pools and shield state come from the server; every other value is the same constant the
        // server's Start writes, so a client ends with matching defaults. Clearing isDirty stops
        // the update requests made in FixedUpdate.
        isCanEnableMS = true;
        m_hp = hp;
        m_mp = mp;
        m_st = st;
        m_maxHp = hpm;
        m_maxMp = mpm;
        m_maxSt = stm;
        m_isMagicShieldActive = isMagicShieldActive;
        m_minDamage = 30.0f;
        m_maxDamage = 40.0f;
        m_critChance = 10.0f;
        m_runSpeed = 7.0f;
        m_maxRunSpeed = 7.0f;
        m_attackSpeed = 0.6f;
        m_attackStConsumption = 35.0f;
        m_hpRegen = 5.0f;
        m_mpRegen = 5.0f;
        m_stRegen = 10.0f;
        m_armor = 0.0f;
        m_MSArmor = 40.0f;
        m_MSMPConsumption = 0.5f;
        m_JumpSTConsumption = 15.0f;
        m_ShieldOnOffDelay = 0.5f;
        m_jumpStrength = 7.0f;
        m_knockbackPower = 4.0f;
        m_knockbackedFactor = 30.0f;
        isDirty = false;
    }

    // UNET's generated caller; on the host the TargetRpc runs at once.
    public void CallTargetInitAsDefault(NetworkConnection target, float hp, float mp, float st, bool isMagicShieldActive,
        float hpm, float mpm, float stm)
    {
        TargetInitAsDefault(target, hp, mp, st, isMagicShieldActive, hpm, mpm, stm);
    }

	// Update is called once per frame
	void FixedUpdate () {
        if(isServer == true)
        {
            // Reset every step so a full character stops broadcasting. The run-speed line below
            // scales by the hp fraction before regen: 50 of 100 hp with a max speed of 7 gives
            // 3.5.
            isDirty = false;

            if (m_hp != m_maxHp || m_mp != m_maxMp || m_st != m_maxSt)
            {
                isDirty = true;
            }

            //regen
            m_runSpeed = m_maxRunSpeed * (m_hp / m_maxHp);
            if (m_hp < m_maxHp)
            {
                // Regen scales with the step time and is clamped: 98 hp at 5 per second over a
                // 0.02 s step gives 98.1, and it never exceeds m_maxHp.
                m_hp = Mathf.Clamp(m_hp + m_hpRegen * Time.deltaTime, 0.0f, m_maxHp);
            }
            if (m_mp < m_maxMp)
            {
                m_mp = Mathf.Clamp(m_mp + m_mpRegen * Time.deltaTime, 0.0f, m_maxMp);
            }
            if (m_st < m_maxSt)
            {
                m_st = Mathf.Clamp(m_st + m_stRegen * Time.deltaTime, 0.0f, m_maxSt);
            }
            if (m_isMagicShieldActive == true)
            {
                // The drain is a flat m_MSMPConsumption per physics step, not scaled by time. Once
                // mana cannot cover one more step, the shield switches off and the change is
                // marked for broadcast.
                if (m_mp < m_MSMPConsumption)
                {
                    isDirty = true;
                    m_isMagicShieldActive = false;
                }
                else
                    m_mp -= m_MSMPConsumption;
            }

            if (isDirty == true)
            {
                RpcSendBaseStats(m_hp,
                             m_mp,
                             m_st,
                             m_isMagicShieldActive,
                             m_maxHp,
                             m_maxMp,
                             m_maxSt);
                isDirty = false;
            }
        }
        else if (isDirty == true && PlayerControl.m_singleton != null)
            PlayerControl.m_singleton.FindHeadLocalAuthorityAndAskToUpdate(gameObject);

    }

    [ClientRpc]
    void RpcSendBaseStats(float hp, float mp, float st, bool isMagicShieldActive,
                            float hpm,
                            float mpm,
                            float stm)
    {
        // The server's own copy already holds these values, so only pure clients overwrite theirs.
        if (isLocalPlayer == true && isServer == true)
            return;
        if (isServer == true)
            return;
        m_hp = hp;
        m_mp = mp;
        m_st = st;
        m_maxHp = hpm;
        m_maxMp = mpm;
        m_maxSt = stm;
        m_isMagicShieldActive = isMagicShieldActive;
    }



    // A client only spends through these commands; a positive amount is dropped, gains come from
    // the server's own regen.
    [Command]
    public void CmdAddHp(float value)
    {
        // With 20 hp, CmdAddHp(-35) gives -15, which is clamped to 0; CmdAddHp(10) leaves hp at
        // 20.
        m_hp = Mathf.Clamp(m_hp + Mathf.Min(value, 0.0f), 0.0f, m_maxHp);
    }

    [Command]
    public void CmdAddMp(float value)
    {
        m_mp = Mathf.Clamp(m_mp + Mathf.Min(value, 0.0f), 0.0f, m_maxMp);
    }

    [Command]
    public void CmdAddSt(float value)
    {
        m_st = Mathf.Clamp(m_st + Mathf.Min(value, 0.0f), 0.0f, m_maxSt);
    }

    // UNET's generated caller; on the host the command runs at once.
    public void CallCmdAddSt(float value)
    {
        CmdAddSt(value);
    }
}
