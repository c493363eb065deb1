/*
 * Adds or removes booty through the PlayerStatusManager singleton when triggered. A removal fires
 * the usual targets only if RemoveBooty returns true, and an addition fires none.
 */
using UnityEngine;

[AddComponentMenu("ESE Triggers/Booty Trigger")]
public class BootyTrigger : Trigger
{
    protected override void ActivateTriggers()
    {
        PlayerStatusManager instance = PlayerStatusManager.Instance;
        if (instance)
        {
            if (addAmount)
            {
                instance.AddBooty(amount);
                return;
            }

            bool inHand = instance.RemoveBooty(amount);
            if (inHand) base.ActivateTriggers();
        }
    }

    public bool addAmount;
    public int amount = 10;    
}
