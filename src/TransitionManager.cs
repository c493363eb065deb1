using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Needs a FullScreenBackgroundGUI on the same object, since the fades draw through it. Each
/// transition kind runs as its own component added to this object.
/// </summary>
[RequireComponent(typeof(FullScreenBackgroundGUI))]
[AddComponentMenu("GALNENIX Ambient/Ambient Manager")]
public class TransitionManager : MonoBehaviour
{
	#region instanceCode
	private              GUIColorAlphaTransition   cameraFade;
	private              AmbientLightColorTransition  ambientTransition;
	private              FogColorTransition        fogTransition;
	private              FogDensityTransition      fogDensityTransition;
	private              FlareStrengthTransition      flareStrengthTransition;
	private              HaloStrengthTransition        haloStrengthTransition;
	private FullScreenBackgroundGUI fullScreen;
	private Texture2D colorFadeTexture;
	
	private static TransitionManager instance;
	
	public static TransitionManager Instance
	{
		get
		{
			// Looks up the scene once and caches the result. If no TransitionManager exists, it
			// logs an error and returns null, so callers get null rather than an exception.
			if(instance == null)
			{
				instance =  (TransitionManager)FindObjectOfType(typeof(TransitionManager));
				if (!instance)
					{ 
						Debug.LogError("TransitionManager could not find itself!!");
					}
			}
			
			return instance;
		}
	}
	
	public void Start()
	{
		// Cached in Start, so FadeOut and FadeIn called before Start runs would find fullScreen
		// unset.
		fullScreen = GetComponent<FullScreenBackgroundGUI>();
	}
	
	/// <summary>
	/// Clears the static cache so a later play session does not reuse a destroyed instance.
	/// </summary>
	public void OnApplicationQuit()
	{
		instance = null;
	}
	
	/// <summary>
    /// Transitions the ambient.
    /// </summary>
	/// <param name='newAmbient'>
    /// New ambient.
    /// </param>
	/// <param name='factor'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	public IEnumerator TransitionAmbientLightTo(Color newAmbient,float factor,float time)
	{
		// Starting a new ambient transition stops and destroys any ambient transition still
		// running. Only one of each kind runs at a time; the same holds for the methods below.
		ambientTransition = CreateTransition<AmbientLightColorTransition>(ambientTransition,factor,time);
		yield return StartCoroutine(ambientTransition.StartTransition(newAmbient));
	}
	
	/// <summary>
    /// Transitions the fog.
    /// </summary>
    /// <param name='newFogColor'>
    /// New fog color.
    /// </param>
	/// <param name='factor'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	public IEnumerator TransitionFogTo(Color newFogColor,float factor,float time)
	{
		fogTransition = CreateTransition<FogColorTransition>(fogTransition,factor,time);
		yield return StartCoroutine(fogTransition.StartTransition(newFogColor));
	}
	
	/// <summary>
    /// Transitions the fog density.
    /// </summary>
	/// <param name='strength'>
    /// New fog strength.
    /// </param>
	/// <param name='factor'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	public IEnumerator TransitionFogDensityTo(float strength, float factor,float time)
	{
		fogDensityTransition = CreateTransition<FogDensityTransition>(fogDensityTransition,factor,time);
		yield return StartCoroutine(fogDensityTransition.StartTransition(strength));
	}
	
	/// <summary>
    /// Transitions the flare strength.
    /// </summary>
	/// <param name='strength'>
    /// New Flare strength.
    /// </param>
	/// <param name='factor'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	
	public IEnumerator TransitionFlareStrengthTo(float strength, float factor,float time)
	{
		flareStrengthTransition = CreateTransition<FlareStrengthTransition>(flareStrengthTransition,factor,time);
		yield return StartCoroutine(flareStrengthTransition.StartTransition(strength));
	}
	
		/// <summary>
    /// Transitions the halo strength.
    /// </summary>
	/// <param name='strength'>
    /// New halo strength.
    /// </param>
	/// <param name='factor'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	
	public IEnumerator TransitionHaloStrengthTo(float strength, float factor,float time)
	{
		haloStrengthTransition = CreateTransition<HaloStrengthTransition>(haloStrengthTransition,factor,time);
		yield return StartCoroutine(haloStrengthTransition.StartTransition(strength));
	}
	
		/// <summary>
    /// Fades the out using a color.
    /// </summary>
	/// <param name='color'>
    /// color to Fade to.
    /// </param>
	/// <param name='factor'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	public IEnumerator FadeOut(Color color,float factor,float time)
	{
		// Paints the colour into a 1x1 texture, made on the first colour fade and reused after.
		// Apply uploads the pixel, because SetPixel alone does not change what is drawn.
		if(!colorFadeTexture)
			colorFadeTexture = new Texture2D(1,1);
		Texture2D fadeTexture = colorFadeTexture;
			fadeTexture.SetPixel(0,0,color);
			fadeTexture.Apply();
		yield return StartCoroutine(FadeOut(fadeTexture,factor,time));
	}
	
		/// <summary>
    /// Fades the out using a texture2D to fade to.
    /// </summary>
	/// <param name='fadeTexture'>
    /// texture to fade using.
    /// </param>
	/// <param name='factor'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	public IEnumerator FadeOut(Texture2D fadeTexture,float factor,float time)
	{
		// The fade component is shared by FadeOut and FadeIn, so starting either one cancels a
		// fade still in progress.
		cameraFade = CreateTransition<GUIColorAlphaTransition>(cameraFade,factor,time);
		cameraFade.FullScreen = fullScreen;
		
		fullScreen.fullScreenImage = fadeTexture;
		// The overlay is enabled before the alpha starts moving so the first tick is visible.
		fullScreen.EnableGUI = true;
		
		// A target alpha of 1 fades the image in over the scene. The overlay stays on afterwards,
		// so the screen stays covered until a FadeIn uncovers it.
		yield return StartCoroutine(cameraFade.StartTransition(1f));
	}
	
		/// <summary>
    /// Fades the in using a color to fade from.
    /// </summary>
	/// <param name='color'>
    /// color to fade from.
    /// </param>
	/// <param name='fadeLength'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	public IEnumerator FadeIn(Color color, float fadeLength, float time)
	{
		if(!colorFadeTexture)
			colorFadeTexture = new Texture2D(1,1);
		Texture2D fadeTexture = colorFadeTexture;
			fadeTexture.SetPixel(0,0,color);
			fadeTexture.Apply();
		yield return StartCoroutine(FadeIn(fadeTexture,fadeLength,time));
	}
	
		/// <summary>
    /// Fades the in using a texture2d to fade from
    /// </summary>
	/// <param name='fadeTexture'>
    /// Texture to fade in with
    /// </param>
	/// <param name='factor'>
    /// Determines how fast the transition will take place.  Higher numbers are faster.
    /// </param>
	/// <param name='time'>
    /// Determines how long the transition will last.
    /// </param>
	public IEnumerator FadeIn(Texture2D fadeTexture, float factor,float time)
	{
		cameraFade = CreateTransition<GUIColorAlphaTransition>(cameraFade,factor,time);
		cameraFade.FullScreen = fullScreen;
		
		fullScreen.fullScreenImage = fadeTexture;
		fullScreen.EnableGUI = true;
		
		// A target alpha of 0 fades the image away. The overlay is then disabled.
		yield return StartCoroutine(cameraFade.StartTransition(0f));
		fullScreen.EnableGUI = false;
	}
	
	private void StopTransition<T>(T currentTransition) where T : MonoBehaviour, ITransition
	{
		// Unity's bool conversion treats both null and destroyed components as false. A missing
		// previous transition is therefore skipped.
		if(currentTransition)
		{
			currentTransition.StopTransition();
			Destroy(currentTransition);
		}
	}

	/// <summary>
	/// Callers must store the return value; the new component is only reachable through it. Time is
	/// set here, before the transition starts.
	/// </summary>
	private T CreateTransition<T>(T currentTransition,float factor, float time) where T : MonoBehaviour, ITransition
	{
		StopTransition<T>(currentTransition);
		T create = gameObject.AddComponent<T>();		
		create.Factor = factor;
		create.Time = time;
		return create;
	}
	
	
	/// <summary>
	/// Stops and destroys every entry. The list itself is left unchanged and still holds the
	/// destroyed components.
	/// </summary>
	private void StopTransitions<T>(List<T> currentTransitions) where T : MonoBehaviour, ITransition
	{
		foreach(T transition in currentTransitions)
		{
			transition.StopTransition();
			Destroy(transition);
		}
	}
	
	/// <summary>
	/// Returns a fresh list of count new components. Only Factor is set on them; Time keeps its
	/// default. A count of zero or less gives an empty list.
	/// </summary>
	private List<T> CreateTransitions<T>(List<T> currentTransitions,int count,float factor) where T : MonoBehaviour, ITransition
	{
		StopTransitions<T>(currentTransitions);
		List<T> createList = new List<T>();
		for(int i = 0; i < count; i++)
		{
			T create = gameObject.AddComponent<T>();
			create.Factor = factor;
			createList.Add(create);
		}
		return createList;
	}

	#endregion
}
