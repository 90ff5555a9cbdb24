// Stand-in for 2D Toolkit (tk2d), the sprite renderer. Art is blank: a sprite keeps its
// collection and sprite name, and an animation clip is a name, fps, frame count, event frames and
// loop or once. Only the members that the scripts and the start's scene building call.
using System;
using System.Linq;
using UnityEngine;

public class tk2dSpriteCollectionData : UnityEngine.Object
{
	public tk2dSpriteCollectionData(string name) { this.name = name; }
}

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	public tk2dSpriteCollectionData Collection;
	public string CurrentSpriteName;

	public void SetSprite(string spriteName) { CurrentSpriteName = spriteName; }

	public void SetSprite(tk2dSpriteCollectionData collection, string spriteName)
	{
		Collection = collection;
		CurrentSpriteName = spriteName;
	}
}

public class tk2dClippedSprite : MonoBehaviour
{
	public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
	public Vector3 scale = Vector3.one;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class tk2dUITextInput : MonoBehaviour
{
	public string Text = "";
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 8f;
	public int frameCount = 1;
	public int[] eventFrames = new int[0];
	public bool loop;
}

public class tk2dSpriteAnimation : UnityEngine.Object
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string clipName)
	{
		return clips.FirstOrDefault(c => c.name == clipName);
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public string DefaultClipName;
	public bool playAutomatically;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	[NonSerialized] tk2dSpriteAnimationClip current;
	[NonSerialized] bool playing;
	[NonSerialized] float clipTime;
	[NonSerialized] int frame;

	public tk2dSpriteAnimationClip CurrentClip { get { return current; } }

	void Start()
	{
		if (playAutomatically)
		{
			Play();
		}
	}

	public tk2dSpriteAnimationClip GetClipByName(string clipName) { return Library.GetClipByName(clipName); }

	public bool IsPlaying(string clipName) { return playing && current != null && current.name == clipName; }

	public void Play() { Play(current ?? GetClipByName(DefaultClipName)); }

	public void Play(string clipName)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(clipName);
		if (clip == null)
		{
			throw new ArgumentException("no clip named " + clipName + " in the animation library");
		}
		Play(clip);
	}

	// The clip already playing is not restarted.
	public void Play(tk2dSpriteAnimationClip clip)
	{
		if (playing && current == clip)
		{
			return;
		}
		current = clip;
		playing = true;
		clipTime = 0f;
		frame = 0;
	}

	public void StopAndResetFrame()
	{
		playing = false;
		clipTime = 0f;
		frame = 0;
	}

	// Advances by fps x deltaTime, raising AnimationEventTriggered on entering an event frame and
	// AnimationCompleted once when a once-clip ends.
	void Update()
	{
		if (!playing)
		{
			return;
		}
		tk2dSpriteAnimationClip clip = current;
		clipTime += Time.deltaTime;
		int target = (int)(clipTime * clip.fps);
		while (frame < target && playing && current == clip)
		{
			frame++;
			if (!clip.loop && frame >= clip.frameCount)
			{
				playing = false;
				frame = clip.frameCount - 1;
				if (AnimationCompleted != null)
				{
					AnimationCompleted(this, clip);
				}
				return;
			}
			int shown = frame % clip.frameCount;
			if (clip.eventFrames.Contains(shown) && AnimationEventTriggered != null)
			{
				AnimationEventTriggered(this, clip, shown);
			}
		}
	}
}
