// A small replacement for DOTween (DG.Tweening): only DOScaleZ, which moves a transform's localScale.z to
// its end value over game time, run by a hidden behaviour of the Unity stand-in's player loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {

	public static class ShortcutExtensions {
		public static void DOScaleZ (this Transform target, float endValue, float duration) {
			TweenRunner[] runners = Object.FindObjectsOfType<TweenRunner>();
			TweenRunner runner = runners.Length > 0 ? runners[0] : new GameObject("[DOTween]").AddComponent<TweenRunner>();
			runner.tweens.Add(new ScaleZTween { target = target, startValue = target.localScale.z, endValue = endValue, startTime = Time.time, duration = duration });
		}
	}

	internal class ScaleZTween {
		public Transform target;
		public float startValue;
		public float endValue;
		public float startTime;
		public float duration;
	}

	// moves every running tween on, linearly, each frame; a finished tween is dropped
	internal class TweenRunner : MonoBehaviour {
		internal readonly List<ScaleZTween> tweens = new List<ScaleZTween>();

		private void Update () {
			foreach (ScaleZTween tween in tweens.ToArray()) {
				float t = tween.duration <= 0f ? 1f : System.Math.Min((Time.time - tween.startTime) / tween.duration, 1f);
				Vector3 scale = tween.target.localScale;
				scale.z = tween.startValue + (tween.endValue - tween.startValue) * t;
				tween.target.localScale = scale;
				if (t >= 1f) {
					tweens.Remove(tween);
				}
			}
		}
	}
}
