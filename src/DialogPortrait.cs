/*
 * Pairs a portrait texture with the dialog side showing it.
 */
using UnityEngine;

[System.Serializable]
public class DialogPortrait {
	public Texture2D picture;
	public bool displayOnTheRight = false;
}
