/*
 * Holds inspector references to a player model's animator, transform and trail colour.
 */
using UnityEngine;

public class PlayerModelController : MonoBehaviour {

	public Animator PlayerModelAnimator;
	public Transform PlayerModelTransform;
	public Color TrailColor;
		
}
