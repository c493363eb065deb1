/*
 * Scrolls the renderer's main texture; DoActivateTrigger pauses or resumes it.
 */
using UnityEngine;

public class ScrollingTextures : MonoBehaviour {

	// In and out streams, for bouy markers.
	public float horizontalScrollSpeed = 0.25F;
	public float verticalScrollSpeed = 0.25F;
	private bool scroll = true;
	
    public void FixedUpdate () {
			if (scroll)
			{
	        // The offset comes from Time.time rather than being accumulated, so resuming jumps
	        // ahead.
	        float verticalOffset = Time.time * verticalScrollSpeed;
			float horizontalOffset = Time.time * horizontalScrollSpeed;
	        renderer.material.mainTextureOffset = new Vector2(horizontalOffset , verticalOffset);
			}
    }
	
	public void DoActivateTrigger()
	{
		// toggle scrolling;
		scroll = !scroll;
	}
	

}
