/*
 * Plays the named Animator state on start; an empty name leaves the Animator untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAnimationController : MonoBehaviour
{
	public string AnimationName;

	private void Start()
	{
		if (AnimationName == string.Empty)
		{
			return;
		}

		GetComponent<Animator>().Play(AnimationName);
	}
}
