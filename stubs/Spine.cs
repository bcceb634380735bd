// Stand-in for Spine's Unity runtime: the skeleton keeps its skin and facing.
using System;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public string skin;
		public bool flipX;
		public void SetSkin(string skinName) { skin = skinName; }
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimator : MonoBehaviour
	{
		public Skeleton skeleton = new Skeleton();
	}

	public class SkeletonAnimation : MonoBehaviour { }

	public class SpineSkin : Attribute { }
}
