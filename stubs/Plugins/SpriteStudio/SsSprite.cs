// Stand-in for the SpriteStudio SsSprite component: no drawing; it plays its animation frame counter over time, paused or playing.
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	const float FramesPerSecond = 30f;

	/// <summary>
	/// Whether the animation starts playing at Start.
	/// </summary>
	public bool PlayAtStart = true;

	/// <summary>
	/// The current animation frame.
	/// </summary>
	public float AnimFrame { get; set; }

	bool playing;

	void Start()
	{
		if (PlayAtStart)
		{
			Play();
		}
	}

	void Update()
	{
		if (playing)
		{
			AnimFrame += Time.deltaTime * FramesPerSecond;
		}
	}

	public void Play()
	{
		playing = true;
	}

	public void Pause()
	{
		playing = false;
	}
}
