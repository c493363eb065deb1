/*
 * Exposes the scene's flare strength as the float that the base transition steps toward its
 * destination.
 */
using UnityEngine;

public class FlareStrengthTransition : AbstractFloatTransition
{
	protected override float FloatFrom()
	{
        return RenderSettings.flareStrength;
	}
	
	protected override void FloatTo(float floatFrom)
	{
        RenderSettings.flareStrength = floatFrom;
	}
}
