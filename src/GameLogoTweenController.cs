/*
 * Fires tween-in and tween-out triggers on a separate logo Animator and forwards the lid call to
 * the transition; TransitionLogo fires this object's own Animator trigger 0.2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameLogoTweenController : MonoBehaviour
{
	public Animator animatedLogo;
	public Transition transition;
	
	Animator animator;
	// Start is called before the first frame update
	void Start()
	{
		// Cached here for TransitionLogoWithDelay, so TransitionLogo must not run before Start.
		animator = GetComponent<Animator>();
	}

	void ShowAnimatedLogo()
	{
		animatedLogo.SetTrigger("TweenInTrigger");
	}

	public void HideTweenLogo()
	{
		animatedLogo.SetTrigger("TweenOutTrigger");
	}
	
	public void PutLidBackOn()
	{
		transition.PutLidBackOn();
	}
	
	public void TransitionLogo()
	{
		// Runs as a coroutine on this MonoBehaviour, so the delayed trigger stops firing if the
		// object is disabled.
		StartCoroutine(TransitionLogoWithDelay());
	}
	
	public IEnumerator TransitionLogoWithDelay()
	{
		yield return new WaitForSeconds(0.2f);
		animator.SetTrigger("TransitionTrigger");
	}
}
