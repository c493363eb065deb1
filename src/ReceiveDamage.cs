/*
 * Routes typed damage calls to the ApplyDamage hook and, when it reports success, plays the common
 * damage sounds and then the type-specific ones at the object's position. The base hook returns
 * false, so nothing plays unless a subclass overrides it.
 */
using UnityEngine;

public class ReceiveDamage : MonoBehaviour
{
    public AudioClip[] commonDamageTakenSounds;
    public AudioClip[] explosionDamageTakenSounds;
    public AudioClip[] meleeDamageTakenSounds;
    public AudioClip[] fallingDamageTakenSounds;

    /// <summary>
    /// Zero or negative damage is dropped before the hook runs.
    /// </summary>
    public void ApplyExplosionDamage(int damage)
    {
        if (damage > 0 && ApplyDamage(damage))
        {
            PlayCommonDamageTakenSounds(explosionDamageTakenSounds);
        }
    }

    public void ApplyMeleeDamage(int damage)
    {
        if (damage > 0 && ApplyDamage(damage))
        {
            PlayCommonDamageTakenSounds(meleeDamageTakenSounds);
        }
    }

    public void ApplyFallingDamage(int damage)
    {
        if (damage > 0 && ApplyDamage(damage))
        {
            PlayCommonDamageTakenSounds(fallingDamageTakenSounds);
        }
    }

    private void PlayCommonDamageTakenSounds(AudioClip[] clips)
    {
        PlayDamageTakenSounds(commonDamageTakenSounds);
        PlayDamageTakenSounds(clips);
    }

    private void PlayDamageTakenSounds(AudioClip[] clips)
    {
        // Each clip plays as its own one-shot at the current position, so clips of one hit
        // overlap.
        foreach (AudioClip clip in clips)
        {
            AudioSource.PlayClipAtPoint(clip, transform.position);
        }
    }

    protected virtual bool ApplyDamage(int damage)
    {
        return false;
    }
}
