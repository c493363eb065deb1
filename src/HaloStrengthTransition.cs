/*
 * Exposes the scene's halo strength as the float that the base transition steps toward its
 * destination.
 */
using UnityEngine;

public class HaloStrengthTransition : AbstractFloatTransition
{
	protected override float FloatFrom()
	{
        return RenderSettings.haloStrength;
	}
	
	protected override void FloatTo(float floatFrom)
	{
        RenderSettings.haloStrength = floatFrom;
	}
}
