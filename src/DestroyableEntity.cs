using UnityEngine;


/// <summary>
/// Breakable object that shows damage stages through triggers and detonates when its hit points run
/// out.
/// </summary>
[AddComponentMenu("ESE Entities/Destructable Entity")]
public class DestroyableEntity : Entity {

	public float hitPoints = 100.0f;
	public float detonationDelay;
	// These Parameter determine the damage-Level of the GameObject and calculate when the damage level changes
	public float[] hitPointsLostBeforeIndicatingDamage;
	// Trigger offers the ability to activate some actions which can then be chosen in a dropdown-list
	public Trigger[] damageIndicator;
	public AudioClip[] commonDamageTakenSounds;
	public AudioClip[] explosionDamageTakenSounds;
	public AudioClip[] meleeDamageTakenSounds;
	public AudioClip[] fallingDamageTakenSounds;

	private int currentIndicatorLevel;
	private float startHitPoints;
	
	public int CurrentIndicatorLevel {
		get{ return currentIndicatorLevel; }
		set{ currentIndicatorLevel = value; }
	}
	
	public void Start() {
		startHitPoints = hitPoints;
		int IndicatorHitPointsNumber =  IndicatorHitPointsLength();
		int IndicatorTransformNumber = IndicatorTransformLength();
		// The two arrays must match in length, because a level index from one is used in the
		// other.
		if(IndicatorHitPointsNumber != IndicatorTransformNumber)
		{
			Debug.LogError("Damage Indicator must have the same length as Indicate Damage At Hit Points");
		}
	}
	
	
	protected int IndicatorTransformLength()
	{
		return damageIndicator.Length;
	}
	
	protected int IndicatorHitPointsLength()
	{
		return hitPointsLostBeforeIndicatingDamage.Length;
	}
	
	public void ApplyExplosionDamage (int dmg)
	{
		if(ApplyDamage(dmg))
		{
			PlayCommonDamageTakenSounds(explosionDamageTakenSounds);
		}
	}
	
	public void ApplyMeleeDamage (int dmg)
	{
		if(ApplyDamage(dmg))
		{
			PlayCommonDamageTakenSounds(meleeDamageTakenSounds);
		}
	}
	
	public void ApplyFallingDamage (int dmg)
	{
		if(ApplyDamage(dmg))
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
        foreach (AudioClip clip in clips)
		{
			AudioSource.PlayClipAtPoint(clip, transform.position);
		}
	}
	
	public bool ApplyDamage(int damage)
	{
		// An object already at zero or below takes no more damage but still reports the hit, so
		// sounds still play.
		if (hitPoints <= 0.0f)
		{
			return true;
		}
		hitPoints -= damage;
        currentIndicatorLevel = calculateIndicatorProgress();
		// A level of -1 means no damage stage applies.
		if (currentIndicatorLevel >= 0)
		{
            IndicateDamage();
		}

        // Detonation is delayed by detonationDelay seconds through Invoke.
        if (hitPoints <= 0.0f)
		{
            Invoke("Detonate", detonationDelay);
		}
		
		return true;
	}
	
	private int calculateIndicatorProgress(){
		int lengthArray = IndicatorHitPointsLength();
        // go over all HitPoints-Triggers, from the last one down
        for (int i = lengthArray - 1; i >= 0; i--)
		{
            float hitPointsLost = startHitPoints - hitPoints;
			// check if the hit points lost since the start reach this trigger's threshold
			if(hitPointsLost >= hitPointsLostBeforeIndicatingDamage[i])
			{
				// return index of current Trigger
				return i;
			}
		}
		// if no damage-indicator has been reached yet
		// return the value which indicates the the beginning
		return -1;
	}
	
	public void IndicateDamage()
	{
		Trigger indicator = damageIndicator[currentIndicatorLevel];
		indicator.DoActivateTrigger();

	}
	
	protected void Detonate()
	{
		// Fires every trigger on this object, and none need to be present.
		SendMessage("DoActivateTrigger", SendMessageOptions.DontRequireReceiver);
		Destroy (gameObject);
	}	
}
