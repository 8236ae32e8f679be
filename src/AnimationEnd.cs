/*
 * When AnimationEndEvent is called, sends an AnimationEnd message to the scene object named
 * Credits Manager.
 */
using UnityEngine;

public class AnimationEnd : MonoBehaviour {
	
	public void AnimationEndEvent () {
		GameObject.Find ("Credits Manager").SendMessage ("AnimationEnd");
	}
}
