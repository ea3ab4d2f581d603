// Stand-in for the tk2d sprite toolkit (tk2dBaseSprite, tk2dSprite, tk2dTiledSprite,
// tk2dAnimatedSprite, tk2dSpriteAnimator, tk2dSpriteAnimationClip, tk2dSpriteCollectionData):
// sprites keep colour, scale, sprite id and a size for their bounds (art is blank); animations
// run on the frame clock and report when their clip's length has passed. Nothing is drawn.
using UnityEngine;

// Referenced only as a type (src/tk2dRuntime); placeholder sprites need no collection contents.
public class tk2dSpriteCollectionData : MonoBehaviour {
}

// Like the toolkit's, a sprite brings the renderer that would draw it.
[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;
	// Stand-in: the blank sprite's untrimmed size in units, before scale.
	public Vector2 size = new Vector2(64, 64);

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }

	protected virtual Vector2 BaseSize() { return size; }

	// Local bounds, centred on the sprite's anchor, scaled by the sprite scale.
	public Bounds GetBounds() {
		Vector2 s = BaseSize();
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), 0));
	}

	public Bounds GetUntrimmedBounds() { return GetBounds(); }
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dTiledSprite : tk2dBaseSprite {
	public Vector2 dimensions = new Vector2(64, 64);

	protected override Vector2 BaseSize() { return dimensions; }

	// Its box collider, when it has one, covers the tiles, which grow from the bottom centre along y.
	void Update() {
		BoxCollider c = GetComponent<BoxCollider>();
		if (c != null) {
			c.size = new Vector3(Mathf.Abs(dimensions.x), Mathf.Abs(dimensions.y), c.size.z);
			c.center = new Vector3(0, dimensions.y / 2, 0);
		}
	}
}

public class tk2dSpriteAnimationClip {
	public string name = "default";
	public int frames = 10;
	public float fps = 30f;
	public bool loop;

	public float Length { get { return frames / fps; } }

	// Advances a play time by dt; true once a non-looping clip has played its whole length.
	public bool Step(ref float time, float dt) {
		time += dt;
		if (time < Length) return false;
		if (loop) { time %= Length; return false; }
		return true;
	}
}

public class tk2dAnimatedSprite : tk2dSprite {
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public AnimationCompleteDelegate animationCompleteDelegate;
	public tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
	public int clipId;
	float time;
	public bool Playing { get; private set; }

	public void Play() { time = 0; Playing = true; }

	void Update() {
		if (Playing && clip.Step(ref time, Time.deltaTime)) {
			Playing = false;
			if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
		}
	}
}

// Base of src/tk2dUISpriteAnimator, which overrides LateUpdate to step on the UI clock.
public class tk2dSpriteAnimator : MonoBehaviour {
	public tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	float time;
	public bool Playing { get; private set; }

	public void Play() { time = 0; Playing = true; }

	public virtual void LateUpdate() { UpdateAnimation(Time.deltaTime); }

	public void UpdateAnimation(float deltaTime) {
		if (Playing && clip.Step(ref time, deltaTime)) {
			Playing = false;
			if (AnimationCompleted != null) AnimationCompleted(this, clip);
		}
	}
}
