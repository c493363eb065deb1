using UnityEngine;

/// <summary>
/// Orbits the camera around its parent at a fixed distance and keeps it looking at the parent. The
/// camera stick turns it through GameInput, so the invert and speed options apply here.
/// </summary>
[AddComponentMenu("ESE Camera/Orbital Camera")]
public class OrbitalCamera : MonoBehaviour
{
	/// <summary>
	/// While locked the camera keeps its angles, for example while the item wheel reads the camera
	/// stick.
	/// </summary>
	public bool cameraLock = false;
	public float distance = 4.0f;
	public float pitch = 15.0f;
	public float minPitch = -60.0f;
	public float maxPitch = 80.0f;
	
	private float yaw;
	
	public void Start ()
	{
		ResetCamera();
	}
	
	public void LateUpdate ()
	{
		if (!cameraLock)
		{
			// The speeds are in degrees per second.
			yaw += GameInput.GetCameraHorizontalSpeed() * Time.deltaTime;
			pitch = Mathf.Clamp(pitch + GameInput.GetCameraVerticalSpeed() * Time.deltaTime, minPitch, maxPitch);
		}
		PlaceCamera();
	}
	
	/// <summary>
	/// Puts the camera behind its parent, facing the way the parent faces.
	/// </summary>
	public void ResetCamera ()
	{
		yaw = transform.parent.eulerAngles.y;
		PlaceCamera();
	}
	
	private void PlaceCamera ()
	{
		Transform target = transform.parent;
		transform.position = target.position + Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 0, -distance);
		transform.LookAt(target);
	}
}
