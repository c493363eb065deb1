/*
 * On start, restores normal time scale and locks the cursor.
 */
using UnityEngine;

public class LockCursorSimple : MonoBehaviour
{
	void Start()
	{
		Time.timeScale = 1;
		Screen.lockCursor = true;
	}
}
