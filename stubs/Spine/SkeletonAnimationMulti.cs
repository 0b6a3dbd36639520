// A plain stand-in of Spine's renderer component SkeletonAnimationMulti (spine-unity), which is not rebuilt here:
// it keeps the animation and flip it is given and prints a line when the animation changes.
using System;
using UnityEngine;

namespace Spine.Unity {
	public class SkeletonAnimationMulti : MonoBehaviour {
		public string AnimationName { get; private set; }
		public bool Loop { get; private set; }
		public bool FlipX { get; private set; }

		public void SetAnimation(string name, bool loop) {
			bool changed = name != AnimationName;
			AnimationName = name;
			Loop = loop;
			if (changed) Console.Out.WriteLine($"[Spine] {(gameObject != null ? gameObject.name : GetType().Name)}: {name}");
		}

		public void SetFlipX(bool flip) => FlipX = flip;
	}
}
