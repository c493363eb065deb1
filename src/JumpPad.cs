/*
 * Plays the pad's jump animation for any entering collider and, if that collider has a
 * CharacterVertical, plays the pad's sound when present and launches it with SuperJump.
 */
using UnityEngine;

[AddComponentMenu("ESE Entities/Jump Pad")]
[RequireComponent(typeof(BoxCollider))]
public class JumpPad : MonoBehaviour
{ 
    public float jumpHeight = 20.0f;
	
	public void OnTriggerEnter( Collider collider )
	{
		animation.Stop();
		animation.Play("jump");
		CharacterVertical characterVertical = collider.GetComponent<CharacterVertical>();
		if (characterVertical)
		{
            if (audio)
            {
                audio.Play();
            }

            characterVertical.SuperJump(jumpHeight);
		}
	}

    /// <summary>
    /// Ensures a collider exists and makes it a trigger so OnTriggerEnter fires.
    /// </summary>
    public void Reset()
    {
        if (collider == null)
        {
            gameObject.AddComponent<BoxCollider>();
        }
        collider.isTrigger = true;
    }	
}
