/*
 * Selects one of three color components: colorR, colorG or colorB.
 */
using UnityEngine;

public enum ColorType {
	colorR,
	colorG,
	colorB,
}
