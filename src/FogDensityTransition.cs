/*
 * Exposes fog density so the float transition steps it once every Factor seconds.
 */
using UnityEngine;

public class FogDensityTransition : AbstractFloatTransition
{
	protected override float FloatFrom()
	{
        return RenderSettings.fogDensity;
	}
	
	protected override void FloatTo(float floatFrom)
	{
        RenderSettings.fogDensity = floatFrom;
	}
}
