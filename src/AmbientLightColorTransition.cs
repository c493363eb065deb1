/*
 * Supplies the scene's ambient light colour as the value a colour transition reads and writes.
 */
using UnityEngine;

public class AmbientLightColorTransition : AbstractColorTransition
{
	protected override Color ColorFrom()
	{
        return RenderSettings.ambientLight;
	}
	
	protected override void ColorTo(Color colorFrom)
	{
        RenderSettings.ambientLight = colorFrom;

	}
}
