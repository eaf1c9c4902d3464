/*
 * Plays clips at a given volume through the AudioSource on its own object, reached through a
 * static handle.
 */
using UnityEngine;

public class SFXControllerScript : MonoBehaviour
{
	public static SFXControllerScript instance { get; private set; }

	AudioSource audioSource;

	protected void Awake()
	{
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	public void PlaySound(AudioClip clip, float volume)
	{
		audioSource.PlayOneShot(clip, volume);
	}
}
