/*
 * Holds every game sound as a field. On waking it publishes itself as the static Instance and
 * takes the AudioSource on its own object, and other scripts then play a sound with
 * Instance.playAudio.
 */
using UnityEngine;

/// <summary>
/// Holds every sound of the game and plays one at a time on its AudioSource.
/// </summary>
public class AudioController : MonoBehaviour {

	public static AudioController Instance;

	public AudioClip bomb;
	public AudioClip click;
	public AudioClip dead;
	public AudioClip fire1;
	public AudioClip fire3;
	public AudioClip heal1;
	public AudioClip heal2;
	public AudioClip heal3;
	public AudioClip hit1;
	public AudioClip hit2;
	public AudioClip hit4;
	public AudioClip hit5;
	public AudioClip hit6;
	public AudioClip hit7;
	public AudioClip ice1;
	public AudioClip ice2;
	public AudioClip ice3;
	public AudioClip ice4;
	public AudioClip lose;
	public AudioClip rock;
	public AudioClip shock;
	public AudioClip skill;

	private AudioSource source;

	private void Awake()
	{
		// The most recent Awake wins, so the scene should hold one of these.
		Instance = this;
		// Requires an AudioSource on the same object, which BattleScene adds before this
		// component.
		source = GetComponent<AudioSource>();
	}

	public void playAudio(AudioClip clip)
	{
		// PlayOneShot leaves the source's own clip unchanged.
		source.PlayOneShot(clip);
	}
}
