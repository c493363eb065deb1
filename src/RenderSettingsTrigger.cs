using UnityEngine;

/// <summary>
/// This trigger sets render settings, like lightmaps, fog, halo, etc...
/// </summary>
[AddComponentMenu("ESE Triggers/Render Settings Trigger")]
public class RenderSettingsTrigger : Trigger
{
    /// <summary>
    /// true if this setting should transition instantly instead over a period of time
    /// </summary>
    public bool instant;

    /// <summary>
    /// Press set to apply ambient light settings to the scene over a period of time. The inspector will
    /// only show one aspect of this light
    /// </summary>
    public Color ambientColor;

    /// <summary>
    /// Press set to apply flare settings to the scene over a period of time. The inspector will
    /// only show one aspect of this light
    /// </summary>
    public float flareStrength;

    /// <summary>
    /// Press set to apply fog settings to the scene over a period of time. The inspector will
    /// only show one aspect of this light
    /// </summary>
    public Color fogColor;

    /// <summary>
    /// Press set to apply fog settings to the scene over a period of time. The inspector will
    /// only show one aspect of this light
    /// </summary>
    public float fogDensity;

    /// <summary>
    /// true to turn fog on in the scene, false to turn it off
    /// </summary>
    public bool fog;

    /// <summary>
    /// Press set to apply halo settings to the scene over a period of time. The inspector will
    /// only show one aspect of this light
    /// </summary>
    public float haloStrength;

    /// <summary>
    /// If not instant: This is a percentage of the transition between the color set by render settings to the
    /// color this trigger wants to transition to. On the high end (0.1) will be very quick, on the low
    /// end (0.0001) will be very slow.
    /// </summary>
    public float factor = 0.01f;

    /// <summary>
    /// If not instant: This is the time in seconds it takes between transitions
    /// </summary>
    public float time = 1f;

    /// <summary>
    /// Called when the trigger activates changing the render settings specified
    /// </summary>
    protected override void ActivateTrigger()
    {
        // set fog to be whatever was given whether this is instant or not
        RenderSettings.fog = fog;

        // The fog on/off flag was set above, before this branch, so fog switches immediately even
        // when the colors and density transition gradually.
        if (!instant)
        {
            // transition between all the aspects specified
            StartCoroutine(TransitionManager.Instance.TransitionAmbientLightTo(ambientColor, factor, time));
            // Each aspect runs in its own coroutine on this trigger, so they advance in parallel
            // with the same factor and time rather than one after another.
            StartCoroutine(TransitionManager.Instance.TransitionFogTo(fogColor, factor, time));
            // The density transition receives the same factor and time as the color transitions,
            // so all of them step together.
            StartCoroutine(TransitionManager.Instance.TransitionFogDensityTo(fogDensity, factor, time));
            StartCoroutine(TransitionManager.Instance.TransitionFlareStrengthTo(flareStrength, factor, time));
            StartCoroutine(TransitionManager.Instance.TransitionHaloStrengthTo(haloStrength, factor, time));
        }
        else
        {
            // apply all the settings instantly
            RenderSettings.ambientLight = ambientColor;
            RenderSettings.flareStrength = flareStrength;
            RenderSettings.fogColor = fogColor;
            RenderSettings.fogDensity = fogDensity;
            // All five settings are applied in a single frame with no interpolation, and factor
            // and time are ignored.
            RenderSettings.haloStrength = haloStrength;
        }
    }
}
