/*
 * Drives a hit-blood burst, a continuous self-bleeding emission and spawned blood-blow objects.
 * Each change is applied locally and then mirrored to clients through ClientRpc calls, with a
 * Command carrying the bleeding rate when a client starts it.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class ModuleParticleSystem : NetworkBehaviour
{
    public ParticleSystem m_psBloodGotHitted;
    public ParticleSystem m_psBleedingSelf;

    ParticleSystem.EmissionModule m_emissionSelfBleeding;

    // Use this for initialization
    void Start () {
        //Ищем наш префаб в списке префабов (
        m_bloodBlowPrefab = NetworkManager.singleton.spawnPrefabs[0];

        m_emissionSelfBleeding = m_psBleedingSelf.emission;
        // A rate of zero keeps the bleeding system silent until one of the bleeding setters raises
        // it.
        m_emissionSelfBleeding.rateOverTime = 0;
        m_psBloodGotHitted.Stop();
    }
	
    public void StartBloodGotHitten()
    {
        // Stopping first makes Play restart the burst from the beginning even if it is still
        // playing.
        m_psBloodGotHitted.Stop();
        m_psBloodGotHitted.Play();
        RpcStartBloodGotHitten();
    }
    
    [ClientRpc]
    void RpcStartBloodGotHitten()
    {
        m_psBloodGotHitted.Stop();
        m_psBloodGotHitted.Play();
    }

    public void CommandStartBleedingSelf(float value)
    {
        m_emissionSelfBleeding.rateOverTime = value;
        CmdStartBleedingSelf(value);
    }

    [Command]
    public void CmdStartBleedingSelf(float value)
    {
        m_emissionSelfBleeding.rateOverTime = value;
        RpcStartBleedingSelf(value);
    }

    public void StartBleedingSelf(float value)
    {
        m_emissionSelfBleeding.rateOverTime = value;
        RpcStartBleedingSelf(value);
    }

    [ClientRpc]
    void RpcStartBleedingSelf(float value)
    {
        // Clients whose emission module is disabled ignore the new rate.
        if (m_emissionSelfBleeding.enabled)
        {
            m_emissionSelfBleeding.rateOverTime = value;
        }
    }
    
    /// <summary>
    /// Create blood blow
    /// </summary>
    /// <param name="where">Where create blood</param>
    /// <param name="rotation">Rotate</param>
    public void CreateBloodBlow(Vector3 where, Quaternion rotation)
    {
        GameObject bloodBlow = Instantiate(m_bloodBlowPrefab, where, rotation);
        // NetworkServer.Spawn needs an active server, so this runs on the server side.
        NetworkServer.Spawn(bloodBlow);
    }

}
