/*
 * Supplies the scene's fog colour as the value a colour transition reads and writes.
 */
using UnityEngine;

public class FogColorTransition : AbstractColorTransition
{
	protected override Color ColorFrom()
	{
        return RenderSettings.fogColor;
	}
	
	protected override void ColorTo(Color colorFrom)
	{
        RenderSettings.fogColor = colorFrom;

	}
}
