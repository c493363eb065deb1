/*
 * Loads levelName through HudManager behind the loadingScreen texture, needing both. It fires only
 * when the outgoing target list is empty.
 */
using UnityEngine;

[AddComponentMenu("ESE Triggers/Level Change")]
public class LevelChange : Trigger
{
	public Texture2D loadingScreen;

    public string levelName = "Level_01";
	
	protected override void ActivateTrigger() 
	{
        HudManager loader = HudManager.Instance;

		if (loader && loadingScreen)
		{
			loader.ChangeLevel(loadingScreen, levelName);
		}
	}
}
