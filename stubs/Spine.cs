// Stand-in for Spine's skeleton animation runtime: it keeps which animation runs and moves its time
// on each frame by timeScale; nothing is drawn.
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		public string animation { get; private set; }
		public bool loop { get; private set; }
		public float time;

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			animation = animationName;
			this.loop = loop;
			time = 0;
		}
	}
}

public class SkeletonAnimation : MonoBehaviour
{
	public string AnimationName;
	public bool loop;
	public float timeScale = 1;
	public Spine.AnimationState state = new Spine.AnimationState();

	void Update ()
	{
		state.time += Time.deltaTime * timeScale;
	}
}
