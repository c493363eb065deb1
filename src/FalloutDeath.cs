using UnityEngine;

/// <summary>
/// Kill volume: character controllers take lethal falling damage, rigidbody objects are destroyed.
/// </summary>
[AddComponentMenu("ESE Triggers/Fallout Death")]
public class FalloutDeath : MonoBehaviour
{
    //Kill the character when they fall out of the map.
    public void OnTriggerEnter(Collider other)
    {
        // Exact type match, so only a CharacterController collider receives the damage message.
        if (other.GetType() == typeof(CharacterController))
        {
            // SendMessage requires a receiver on the object; 1000 is passed as an int, the type the
            // falling damage handlers take.
            other.SendMessage("ApplyFallingDamage", 1000);
        }
        else if (other.attachedRigidbody)
        {
            Destroy(other.attachedRigidbody.gameObject);
        }
    }

    /// <summary>
    /// Runs when the component is added or reset in the editor, making sure a trigger collider
    /// exists.
    /// </summary>
    public void Reset()
    {
        if (collider == null) gameObject.AddComponent<BoxCollider>();
        collider.isTrigger = true;
    }
}
