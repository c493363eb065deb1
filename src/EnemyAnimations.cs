/*
 * Reuses CharacterAnimation unchanged for enemies and requires a CharacterState.
 */
using UnityEngine;

[AddComponentMenu("ESE Enemy/Animations")]
[RequireComponent(typeof(CharacterState))]
public class EnemyAnimations : CharacterAnimation
{	

}
