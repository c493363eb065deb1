/*
 * Puts the configured centerText into the DialogGUI singleton and enables it. Like any no-argument
 * activation, it runs only with an empty target list.
 */
using UnityEngine;

[AddComponentMenu("ESE Triggers/Center Text Trigger")]
public class PromptTrigger : Trigger
{
    public CenterText centerText;

    protected override void ActivateTrigger()
    {
        DialogGUI dialog = DialogGUI.Instance;
        if (dialog)
        {
            dialog.centerText = centerText;
            dialog.EnableGUI = true;
        }
    }
}
