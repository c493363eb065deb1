/*
 * Gives the camera per-layer cull distances; zero entries keep other layers at the far clip plane.
 */
using UnityEngine;

public class CameraDistanceCulling : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		float distance = 90.0f;
		float show = 50.0f;
		float hide = 25.0f;
		
		float[] layers = new float[32];
		layers[29] = hide;
		layers[30] = show;
		layers[31] = distance;
		
		camera.layerCullDistances = layers;
		
	}
}
