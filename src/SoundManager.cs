/*
 * Each Play method plays its own clip once through one shared source, layered over any sound still
 * playing.
 */
using UnityEngine;

/// <summary>
/// Lives in the immortals prefab; plays each sound through the AudioSource beside it.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	/// <summary>
	/// Each clip belongs to exactly one Play method below.
	/// </summary>
	public AudioClip lightningCritical;
	public AudioClip artefactFired;
	public AudioClip health;
	public AudioClip pickGold;
	public AudioClip uiTap;
	public AudioClip pickChest;
	public AudioClip pickTreasure;

	AudioSource source;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Must run before any Play call, since source stays null until Init fetches the AudioSource
	/// here.
	/// </summary>
	public void Init()
	{
		source = GetComponent<AudioSource>();
	}

	public void PlaySoundLightningCritical()
	{
		source.PlayOneShot(lightningCritical);
	}

	public void PlaySoundArtefactFired()
	{
		source.PlayOneShot(artefactFired);
	}

	public void PlaySoundHealth()
	{
		source.PlayOneShot(health);
	}

	public void PlaySoundPickGold()
	{
		source.PlayOneShot(pickGold);
	}

	public void PlayUITapSound()
	{
		source.PlayOneShot(uiTap);
	}

	public void PlaySoundPickChest()
	{
		source.PlayOneShot(pickChest);
	}

	/// <summary>
	/// Used for treasure pickups; chests and gold have their own clips.
	/// </summary>
	public void PlaySoundPickTreasure()
	{
		source.PlayOneShot(pickTreasure);
	}
}
