using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Player status manager.
/// Status (Health and karma) are static,
/// but may be implemented as Instances and save/load.
/// </summary>
[AddComponentMenu("ESE Player/Player Status")]

public class PlayerStatusManager : MonoBehaviour
{	
	public AudioClip addMoneySound = null;
	public AudioClip removeMoneySound = null;
	public GameObject heartContainerFlash = null;
	public GameObject regenerationUpgradeFlash = null;
	public AudioSource lowHealthAudioSource = null;
	
	public int lowHealthCap = 20;
	/// <summary>
	/// Static fields outlive scene loads, so stats carry between gameplay levels.
	/// </summary>
	public static int booty = 0;
	
	public static int currentHealth = 50;
	public static int maxHealth = 50;
	
	public static int regenerationLevel = 20;
	public static float timeBetweenRegenerationTicks = 0.2F;
	
	public PlayerDirection playerDirection;
	public static SelectedItemType selectedItem = SelectedItemType.None;

	public static bool haveCompass = false;
	public static bool haveGrappling = false;
	public static bool haveBomb = false;
	public static bool haveRemote = false;
	public GameObject Compass;
	public GameObject universalRemote;
	public GameObject karmaBomb;
	public GameObject grapplingHook;
	
	// Whether or not we should start regenerating health after a delay duration.
	private bool startRegen;
	
	/// <summary>
	/// We want to be sure that we create our singleton only when it is needed.
	/// </summary>
	static private PlayerStatusManager instance;
	
	/// <summary>
	/// Get instance of the PlayerStatusManager.
	/// Looked up only when first needed.
	/// </summary>
	static public PlayerStatusManager Instance
	{
		get
		{
			if (instance == null)
			{
				// The lookup runs only while the cached instance is null; a destroyed instance
				// compares equal to null and triggers a new search.
				instance = (PlayerStatusManager) FindObjectOfType(typeof(PlayerStatusManager));
				if (!instance)
				{
                    // Still returns null here, so callers dereferencing Instance will throw.
                    Debug.LogWarning("Attempt to access PlayerStatusManager singleton before Start or without singleton being attached.");
				}
			}
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		// Drops the cached reference so it does not outlive the application.
		instance = null;
	}
	
	/// <summary>
	/// Reset the selected player's stats to default.
	/// Does not update UI.
	/// </summary>
	public void ResetPlayerStats()
	{
		// These defaults duplicate the field initializers; change both together.
		currentHealth = 50;
		maxHealth = 50;
		
		regenerationLevel = 20;
		booty = 0;
		timeBetweenRegenerationTicks = 0.2F;
		selectedItem = SelectedItemType.None;
		haveCompass = false;
		haveGrappling = false;
		haveBomb = false;
		haveRemote = false;
	}

	/// <summary>
	/// Reset stats and UI to player initial health.
	/// Awake is used to make sure that PlayerStatusManager is awake before any
	/// atempts to access it (OnLevelWasLoaded happens before all others, even on
	/// this PlayerStatusManager object... grrr).
	/// </summary>
	public void Awake()
	{
		// If this levels is actually the start screen (0) or the GUI load level (1) then reset
		// player stats. Otherwise, if this is actually a gameplay level better
		// to maintain current stats.
		if (Application.loadedLevel < 2)
		{
			ResetPlayerStats();	
		}
		
		// Runs after the reset, so the tools shown match the selection that is kept.
		itemActivation();
	}
	
	/// <summary>
	/// Raises the level was loaded event.
	/// Update UI components when level loaded.
	/// </summary>
	public void OnLevelWasLoaded()
	{
		itemActivation();
	}
	
	public void selectItem(SelectedItemType item)
	{
		// Reselecting the current item does nothing. An unowned item leaves the selection
		// unchanged but still refreshes activation.
		if(selectedItem != item)
		{
			if(item == SelectedItemType.None)
			{
				selectedItem = SelectedItemType.None;
			}
			if(item == SelectedItemType.Compass && haveCompass)
			{
				selectedItem = item;
			}
			if(item == SelectedItemType.universalRemote && haveRemote)
			{
				selectedItem = item;
			}
			if(item == SelectedItemType.freeFormGrapple && haveGrappling)
			{
				selectedItem = item;
			}
			if(item == SelectedItemType.karmaBomb && haveBomb)
			{
				selectedItem = item;
			}
			
			itemActivation();
		}
	}
	
	/// <summary>
	/// Requires all four tool objects and a GrapplingHook component; a missing one throws.
	/// </summary>
	private void itemActivation()
	{
		if(selectedItem == SelectedItemType.Compass)
		{
			Compass.active = true;
		}	
		else
		{
			Compass.active = false;
		}
		if(selectedItem == SelectedItemType.universalRemote)
		{
			universalRemote.active = true;
		}	
		else
		{
			universalRemote.active = false;
		}
		if(selectedItem == SelectedItemType.freeFormGrapple)
		{
			(GetComponent<GrapplingHook>()).enabled = true;
		}
		else
		{
			(GetComponent<GrapplingHook>()).StopHook();
			(GetComponent<GrapplingHook>()).enabled = false;
		}
		if(selectedItem == SelectedItemType.karmaBomb)
		{
			karmaBomb.active = true;
		}
		else
		{
			karmaBomb.active = false;
		}
	}

	/// <summary>
	/// Increases the speed of the character to a length of pill.
	/// </summary>
	/// <param name="length">
	/// The length of pill's effect.
	/// <type>float</type>
	/// </param>
	public void IncreaseSpeed(float length)
	{
		if (playerDirection)
		{
			// Fixed speed modifier
			StartCoroutine(playerDirection.SetCurrentSpeedModifier(2.0F, length));
		}

	}
	
	/// <summary>
	/// Remove player health.
	/// Call the Die method when health is depleted.
	/// Start regeneration (or reset regeneration countdown).
	/// </summary>
	/// <param name="healthToRemove">
	/// The health to remove from the player's initial value.
	/// </param>
	public void RemoveHealth(int healthToRemove)
	{	
		// Wait at least 5s to regenerate after losing health
		startRegen = false;
		
		// Remove health
		currentHealth -= healthToRemove;

		// If now dead, trigger death.
		// Otherwise, handle near death stuff
		if (currentHealth <= 0)
		{
			// Die is sent through SendMessage, so any component on this object with that method
			// answers it. Health is not clamped here, so it can go negative.
			SendMessage("Die");
		}
		else if (currentHealth < lowHealthCap && lowHealthAudioSource)
		{
			lowHealthAudioSource.Play();
		}
		
		// Start timer that expires 5s after last hit and then
		// starts to regenerate health.
		StopCoroutine("RegenerateHealthAfterLostDamage");
		StartCoroutine("RegenerateHealthAfterLostDamage");
	}
	
	private void StopPlayingLowHealthSound()
	{
		if (lowHealthAudioSource && lowHealthAudioSource.isPlaying)
		{
			lowHealthAudioSource.Stop();
		}
	}
	
	/// <summary>
	/// Regenerates the health after lost damage period 5 seconds.
	/// </summary>
	private IEnumerator RegenerateHealthAfterLostDamage()
	{
		startRegen = true;
		// If this stays true after the wait, no hit came in during it.
		yield return new WaitForSeconds(5.0F);
		
		// If nobody else changes startRegen (via RemoveHealth) set to false in between
		// then we can make sure that RemoveHealth has not been called within the past
		// 5 seconds.
		if (startRegen)
		{
			RegenerateToRegenerationLevel();
		}
	}
	
	/// <summary>
	/// Add health, capped at maxHealth.
	/// </summary>
	/// <param name="healthToAdd">
	/// The number of units to add to the player's health.
	/// <type>int</type>
	/// </param>
	public bool AddHealth(int healthToAdd)
	{
		// Add health
		currentHealth += healthToAdd;
		
		// Only above lowHealthCap, so health exactly at the cap keeps the warning playing.
		if (currentHealth > lowHealthCap)
		{
			StopPlayingLowHealthSound();
		}
		
		// If greater than max
		// then set back to max
		// and signal max so caller can decide to step out of co-routines
		if (currentHealth > maxHealth)
		{
			currentHealth = maxHealth;
			return false;
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Remove a percentage of player's booty.
	/// Nothing is removed if booty is less than the amount to remove.
	/// </summary>
	public bool RemovePercentOfBooty(double percent)
	{
		// Removes that fraction of the booty. With booty 100 and percent 0.25 it removes 25,
		// leaving 75. The cast truncates toward zero.
		double fractionToRemove = booty * percent;
		int bootyToRemove = (int)fractionToRemove;
		return RemoveBooty(bootyToRemove);
	}
	
	/// <summary>
	/// Remove a fixed amount of player's booty.
	/// Nothing is removed if booty is less than bootyToRemove.
	/// </summary>
	public bool RemoveBooty(int bootyToRemove)
	{
		// Removal is all or nothing: with too little booty nothing is removed and false is
		// returned.
		if (bootyToRemove <= booty)
		{
			PlayRemoveMoneySound();
			booty -= bootyToRemove;
			return true;
		}
		
		return false;
	}
	
	private void PlayRemoveMoneySound()
	{
		if (removeMoneySound)
		{
			AudioSource.PlayClipAtPoint(removeMoneySound, transform.position);
		}
	}
	
	/// <summary>
	/// Remove all player's booty.
	/// </summary>
	public int RemoveAllBooty()
	{
		int ret = booty;
		// Amount equals booty, so this always succeeds, including with zero.
		RemoveBooty(ret);
		return ret;
	}
	
	/// <summary>
	/// Add player's booty.
	/// </summary>
	public void AddBooty(int numFound)
	{
		booty += numFound;
		if (addMoneySound != null)
		{
			AudioSource.PlayClipAtPoint(addMoneySound, transform.position);
		}
	}
	
	/// <summary>
	/// Add player's maxHealth.
	/// Regenerate player's health to full at current maximum health.
	/// </summary>
	public void AddMaximumHealth()
	{
		maxHealth += 10;
        RegenerateToFullHealth();
		heartContainerFlash.SendMessage("DoActivateTrigger");
	}
	
	/// <summary>
	/// Add player's regeneration level.
	/// Regenerate player's health to current regeneration level.
	/// </summary>
	public void AddRegenerationLevel()
	{
		regenerationLevel += 10;
		RegenerateToRegenerationLevel();
		regenerationUpgradeFlash.SendMessage("DoActivateTrigger");
	}
	
	/// <summary>
	/// Regenerates to full health at current max health.
	/// </summary>
	public void RegenerateToFullHealth()
	{
		StartCoroutine(RegenerateHealthToLevel(maxHealth));
	}
	
	/// <summary>
	/// Regenerates to regeneration level.
	/// </summary>
	public void RegenerateToRegenerationLevel()
	{
		StartCoroutine(RegenerateHealthToLevel(regenerationLevel));
	}

	public void RegenerateAddHealth(int value)
	{
		// The target is fixed from current health when called; later damage does not move it.
		StartCoroutine(RegenerateHealthToLevel(currentHealth + value));
	}
	

	/// <summary>
	/// Regenerates the player's health to new health level set when added health.
	/// </summary>
	/// <param name="level">
	/// Level (units), of health to stop at, <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A token that the caller can yield on: <see cref="IEnumerator"/>
	/// </returns>
	public IEnumerator RegenerateHealthToLevel(int level)
	{
		// Negative health numbers... no good.
		if (currentHealth < 0) { currentHealth = 0; }
		
		// Wait for healing to complete
		while (currentHealth < level)
		{
			// Stops at maxHealth even if level is higher, so a target above max still ends.
			// Several of these loops can run at once and add health faster.
			if (!AddHealth(1))
			{
				break;
			}
			
			// Sleep a bit
			yield return new WaitForSeconds(timeBetweenRegenerationTicks);
		}
	}
	
	
		
}
