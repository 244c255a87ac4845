// Stand-in for NGUI, the UI toolkit: labels and sprites keep their values, and a tweener keeps only whether it
// plays and which way. Nothing is drawn or animated.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UITweener : MonoBehaviour
{
	public int tweenGroup;
	public float delay;
	public bool forward = true;

	public void Play(bool forward = true)
	{
		this.forward = forward;
		enabled = true;
	}

	// Nothing moves, so there is no position to rewind.
	public void ResetToBeginning() { }
}

public class TweenAlpha : UITweener { }
public class TweenPosition : UITweener { }
public class TweenColor : UITweener { }

// Plays the tweeners of its own object whose group is tweenGroup; playDirection Reverse turns the direction round.
public class UIPlayTween : MonoBehaviour
{
	public int tweenGroup;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;

	public void Play(bool forward)
	{
		if (playDirection == AnimationOrTween.Direction.Reverse) forward = !forward;
		foreach (UITweener t in gameObject.GetComponents<UITweener>())
			if (t.tweenGroup == tweenGroup) t.Play(forward);
	}
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
