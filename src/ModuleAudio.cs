/*
 * Wraps five AudioSources so callers can play them at a given volume. One-shot sounds go through
 * PlayOneShot, and looping sounds have their source volume set and are then started with Play.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ModuleAudio : MonoBehaviour
{
    public AudioSource m_audioWalk;
    public AudioSource m_audioSword;
    public AudioSource m_audioShield;
    public AudioSource m_audioHit;
    public AudioSource m_forestSound;

    public void PlayOnceSwordVolume(float volume)
    {
        // Passing the source's own clip lets repeated swings overlap instead of cutting each other
        // off.
        m_audioSword.PlayOneShot(m_audioSword.clip, volume);
    }
    public void PlayLoopyShieldVolume(float volume)
    {
        m_audioShield.volume = volume;
        m_audioShield.Play();
    }
    public void PlayForestSoundVolume(float volume)
    {
        m_forestSound.volume = volume;
        m_forestSound.Play();
    }
    public void PlayOnceHitVolume(float volume)
    {
        m_audioHit.PlayOneShot(m_audioHit.clip, volume);
    }
    public void PlayLoopyWalkingVolume(float volume)
    {
        m_audioWalk.volume = volume;
        m_audioWalk.Play();
    }
    public void PauseLoopyWalkingVolume()
    {
        m_audioWalk.Pause();
    }
}
