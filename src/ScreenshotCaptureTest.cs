using UnityEngine;
using System.Collections;

public class ScreenshotCaptureTest : MonoBehaviour
{
	/** Number used in the next screenshot's filename. */
	private int i;
	
	/** OPTIONS */ 
	/** This checks if we should take screenshots or not. */
	public bool bEnabled;
	/// <summary>
	/// Prevents a second capture loop while one is running.
	/// </summary>
	private bool bStarted = false;
	public float timeBetweenShots = 0.5f;
	
	/** END OPTIONS */ 

	/** This is the main update function. */
	public void Update()
	{
		if(bEnabled && !bStarted)
		{
			/** Start the coroutine. */
			bStarted = true;
			StartCoroutine("takeSS");
		}
		
		// Block toggles capture, so blocking in play also starts or stops screenshots.
		if(InputButton.ButtonDown (ButtonNames.Block))
		{
			print("blocking");
			if(bEnabled){bEnabled = false; print("Stopped taking screenshots");}
			else{bEnabled = true; print("Started taking screenshots");}
		}
	}
	
	/** Take a screenshot then wait timeBetweenShots seconds before taking another one. */
	public IEnumerator takeSS()
	{
		// The counter restarts at 0 each run, so earlier files with the same name are overwritten.
		Application.CaptureScreenshot("Screenshot"+i+".png");
		i++;
		yield return new WaitForSeconds(timeBetweenShots);
        // Disabling does not stop capture at once; one more wait has to pass before the loop ends.
        if(bEnabled){StartCoroutine("takeSS");}
		else{bStarted = false;}
	}
}
