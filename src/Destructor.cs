/*
 * Destroys each outgoing target, whether a GameObject or a component, when the trigger fires.
 */
using UnityEngine;

[AddComponentMenu("ESE Triggers/Destructor")]
public class Destructor : Trigger
{
    protected override void ActivateTrigger(UnityEngine.Object target)
    {
        Destroy(target);
    }
}
