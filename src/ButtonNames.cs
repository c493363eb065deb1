/*
 * Lists named input actions and axes: movement, camera, menus, combat and four item slots.
 */
using UnityEngine;

public enum ButtonNames
{
	Horizontal,
	Vertical,
	Attack,
	Use,
	Jump,
	CameraX,
	CameraY,
	MouseScrollWHeel,
	WindowShakeX,
	WindowShakeY,
	Menu,
	MenuGamePad,
	Block,
	Item,
	RadialMenu,
	SelectItemSlot01,
	SelectItemSlot02,
	SelectItemSlot03,
	SelectItemSlot04,
}
