using UnityEngine;
using System.Collections;

/// <summary>
/// A class to fade the camera out and in either with, a color, or texture
/// </summary>
[AddComponentMenu("ESE Interface/Fade Manager")]
public class CameraFadeManager : MonoBehaviour
{
    // the gui texture used for fading the camera
    private GameObject fade;
    
    // static singleton property
    private static CameraFadeManager instance;
    
    /// <summary>
    /// A static property that returns the active singleton of the Fade Manager
    /// </summary>
    public static CameraFadeManager Instance
    {
        // Found lazily: while no instance is cached, every access searches the scene again. If no
        // manager exists, an error is logged and null is returned, so callers then fail on member
        // access. The negated check uses Unity's object test, so a destroyed manager also counts
        // as missing.
        get
        {
            // if no manager has been assigned...
            if (instance == null)
            {
                // ...try and find it...
                instance = (CameraFadeManager)FindObjectOfType(typeof(CameraFadeManager));

                // ...if it still can't be found...
                if (!instance)
                {
                    // ...send an error
                    Debug.LogError("CameraFadeManager could not find itself!!");
                }
            }

            // return the instance
            return instance;
        }
    }
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public void Start()
	{
        // create a new object for the gui texture
        fade = new GameObject("Fade");

        // add the gui texture component to it
		fade.AddComponent<GUITexture>();

        // center the texture on screen and draw it above other gui elements
        fade.transform.position = new Vector3(0.5f, 0.5f, 1000f);
	}
	
	/// <summary>
	/// Fades the out to a new texture
	/// </summary>
	/// <param name="fadeTexture">The new texture to fade to</param>
	/// <param name="fadeLength">The length of the fade in seconds</param>
	public IEnumerator FadeOut(Texture2D fadeTexture, float fadeLength)
	{
        // set the gui texture to our fade texture
        fade.guiTexture.texture = fadeTexture;
        
        // wait for the fade faction to complete
		yield return StartCoroutine(FadeOut(fadeLength))	;
	}
	
	/// <summary>
	/// Fades to a specific color
	/// </summary>
	/// <param name="color">The color to fade to</param>
	/// <param name="fadeLength">The length of the fade in seconds</param>
	public IEnumerator FadeOut(Color color, float fadeLength)
	{
        // create a new texture
        Texture2D fadeTexture = new Texture2D(1, 1);

        // set it's color to whatever color was given
        fadeTexture.SetPixel(0, 0, color);

        // apply the texture
        fadeTexture.Apply();

        // wait for the fade to complete
        yield return StartCoroutine(FadeOut(fadeTexture, fadeLength));
	}
	
	/// <summary>
	/// Fades in from a specific color
	/// </summary>
	/// <param name="color">The color to fade in from</param>
	/// <param name="fadeLength">The length of the fade in seconds</param>
	public IEnumerator FadeIn(Color color, float fadeLength)
	{
        // create a new texture for the fade
        Texture2D fadeTexture = new Texture2D(1, 1);

        // set it's pixel to be whatever color was given
        fadeTexture.SetPixel(0, 0, color);

        // apply that texture
        fadeTexture.Apply();

        // wait for the fade in to complete
        yield return StartCoroutine(FadeIn(fadeTexture, fadeLength));
	}
	
	/// <summary>
	/// Fades in to a specific texture
	/// </summary>
	/// <param name="fadeTexture">the texture to fade in from</param>
	/// <param name="fadeLength">The length of the fade in seconds</param>
	public IEnumerator FadeIn(Texture2D fadeTexture, float fadeLength)
	{
        // set the fade texture's texture to be whatever texture was given
        fade.guiTexture.texture = fadeTexture;

        // wait for the fade to complete
        yield return StartCoroutine(FadeIn(fadeLength));
	}
	
	/// <summary>
	/// Fades out
	/// </summary>
	/// <param name="fadeLength">The length of the fade in seconds</param>
	IEnumerator FadeOut(float fadeLength)
	{
        // get the gui texture's original color
        Color c = fade.guiTexture.color;

        // set it's new color to actually be transparent
        c.a = 0f;

        // apply that color
        fade.guiTexture.color = c;

        // set a timer
        float f = 0f;

        // while the timer is less than the length of the fade...
        while (f < fadeLength)
        {
            // advance the timer
            f += Time.deltaTime;

            // get the fade's color again
            c = fade.guiTexture.color;

            // set its opacity based on how much over the fade length it is
            // at the end of the fade it should be opaque
            c.a = Mathf.InverseLerp(0f, fadeLength, f);

            // apply that new color
            fade.guiTexture.color = c;

            // wait a frame and do it all again
            yield return null;
        }

        // once out of the loop make sure the fade is completely opaque
        c = fade.guiTexture.color;
        // The loop can exit before alpha reaches 1. When fadeLength is zero or negative the loop
        // never runs, and this line is the only place the overlay becomes opaque. Inside the loop,
        // InverseLerp clamps the overshoot. For example, with fadeLength 1 and deltaTime 0.3, f
        // goes 0.3, 0.6, 0.9, 1.2 and alpha goes 0.3, 0.6, 0.9, 1.
        c.a = 1f;

        // apply the new color
        fade.guiTexture.color = c;

        // wait a frame
        yield return null;
    }

    /// <summary>
    /// Fades in
    /// </summary>
    /// <param name="fadeLength">The length of the fade in seconds</param>
    IEnumerator FadeIn(float fadeLength)
	{
        // set a timer
        float f = 0f;

        // the fade's color
        Color c;

        // for the fade length...
        while (f < fadeLength)
		{
            // advance the timer
            f += Time.deltaTime;

            // get the fade's color again
            c = fade.guiTexture.color;

            // set the opacity of the fade relative to the timer: when it reaches the end of the fade
            // it should be transparent
			c.a = Mathf.InverseLerp(fadeLength, 0f, f);
            
            // apply the new color
			fade.guiTexture.color = c;
            
            // wait a frame
			yield return null;
		}

        // once out of the loop make sure the fade is completely transparent
        c = fade.guiTexture.color;
		// Unlike FadeOut, FadeIn never forces alpha to 1 first. The swapped InverseLerp bounds
		// give 1 - f/fadeLength, so the overlay is already partly see-through on the first frame.
		// For example, with fadeLength 2 and f 0.5, alpha is 0.75. A zero or negative length skips
		// the loop and lands here, clearing the overlay at once. The final yield holds the
		// coroutine one extra frame, so a caller waiting on it resumes a frame after the last
		// alpha change.
		c.a = 0f;
        
        // apply the new color
		fade.guiTexture.color = c;

        // wait a frame
        yield return null;
	}
}
