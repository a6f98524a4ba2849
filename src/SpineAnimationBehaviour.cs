/*
 * Lets other scripts choose, restart and freeze the neighbouring SkeletonAnimation's animation.
 * setAnim only stores the name and loop, which take effect once resetAnimation passes them to the
 * state's track 0.
 */
using UnityEngine;

/// <summary>
/// Drives the SkeletonAnimation on its own object.
/// </summary>
public class SpineAnimationBehaviour : MonoBehaviour
{
	private SkeletonAnimation _skeleton;

	void Awake ()
	{
		_skeleton = GetComponent<SkeletonAnimation>();
	}

	public void setAnim (string name, bool loop)
	{
		_skeleton.AnimationName = name;
		_skeleton.loop = loop;
	}

	public void resetAnimation ()
	{
		_skeleton.state.SetAnimation(0, _skeleton.AnimationName, _skeleton.loop);
	}

	public void pauseAnimation ()
	{
		_skeleton.timeScale = 0;
	}
}
