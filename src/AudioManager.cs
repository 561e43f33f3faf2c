/*
 * Plays one-shot sound effects through an AudioSource it adds to itself in Awake.
 */
using UnityEngine;

public class AudioManager : SingletonMonobehaviour<AudioManager>
{
	private AudioSource _source;

	private void Awake()
	{
		_source = gameObject.AddComponent<AudioSource>();
	}

	public void PlayFX(AudioClip clip)
	{
		_source.PlayOneShot(clip);
	}
}
