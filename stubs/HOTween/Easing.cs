// Stand-in for the HOTween tween library (Holoville.HOTween easing): the standard Penner ease
// equations, on a time fraction t from 0 to 1 giving a value fraction (the Back eases overshoot).
using System;

namespace Holoville.HOTween.Core.Easing {
	internal static class EaseEquations {
		const float S = 1.70158f, HalfPi = (float)(Math.PI / 2);

		internal static float Ease(EaseType e, float t) {
			switch (e) {
			case EaseType.EaseInSine: return 1 - (float)Math.Cos(t * HalfPi);
			case EaseType.EaseOutSine: return (float)Math.Sin(t * HalfPi);
			case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
			case EaseType.EaseInQuad: return t * t;
			case EaseType.EaseOutQuad: return -t * (t - 2);
			case EaseType.EaseInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case EaseType.EaseInCubic: return t * t * t;
			case EaseType.EaseOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.EaseInBack: return t * t * ((S + 1) * t - S);
			case EaseType.EaseOutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
			case EaseType.EaseInBounce: return Holoville.HOTween.Easing.BounceEquations.In(t);
			case EaseType.EaseInOutBounce: return Holoville.HOTween.Easing.BounceEquations.InOut(t);
			// Ease types not listed, EaseOutBounce among them, come out linear in this stub, where
			// HOTween gives each its own curve.
			default: return t;
			}
		}
	}
}

namespace Holoville.HOTween.Easing {
	internal static class BounceEquations {
		internal static float Out(float t) {
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
		internal static float In(float t) { return 1 - Out(1 - t); }
		internal static float InOut(float t) { return t < 0.5f ? In(t * 2) * 0.5f : Out(t * 2 - 1) * 0.5f + 0.5f; }
	}
}
