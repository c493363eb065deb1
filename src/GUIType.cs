/*
 * Identifies GUI screens by explicit numeric codes, with None as zero.
 */
using UnityEngine;

public enum GUIType {
	None			=	0x0000,
	MainMenu		=	0x0001,
	OptionsMenu		=	0x0002,
	ExitSplashMenu	=	0x0003,
	Hud				=	0x0004,
	Dialog			=	0x0005,
	FullScreen		=	0x0006,
}
