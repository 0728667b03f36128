/*
 * Plays the game's sound effects and background music through serialized AudioSources, scheduling
 * each play in a DOTween sequence so that a delay can be given. Effects with several variants pick
 * one clip at random per call and play it with PlayOneShot on a shared source. Single-clip effects
 * call Play on their own source, and the cannon hit and PlayClipAt move their source to a world
 * position first. A music fade is tracked in one tween field along with the volume it started
 * from, so any later music call can kill the fade and restore that volume. The last sound-mute
 * state is kept so that sources created at run time start muted or unmuted like the serialized
 * ones.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
	[Header("Audio Clip(s)")]
	[SerializeField] private AudioClip[] axeHitClip;
	[SerializeField] private AudioClip[] swordHitClip;
	[SerializeField] private AudioClip[] playerDeadClip;
	/// <summary>
	/// Start replaces the pistol and SMG arrays with clips loaded from Resources, so inspector
	/// values for these two are overwritten.
	/// </summary>
	[SerializeField] private AudioClip[] playerPistolClip;
	[SerializeField] private AudioClip[] playerSMGClip;

	[Header("Audio Source(s)")]
	public AudioSource bgMusic;
	public AudioSource buttonAS;
	[SerializeField] private AudioSource coinCollect;
	[SerializeField] private AudioSource swordAttack;
	[SerializeField] private AudioSource playerAS;
	[SerializeField] private AudioSource baseComplete;
	[SerializeField] private AudioSource baseConstructing;
	[SerializeField] private AudioSource enemyTowerFall;
	[SerializeField] private AudioSource playerTowerFall;
	[SerializeField] private AudioSource upgrade;
	[SerializeField] private AudioSource battleStart;
	[SerializeField] private AudioSource canonHit;
	[SerializeField] private AudioSource playerGun;

	/// <summary>
	/// Holds every source made by CreateSfxSource so that MuteSounds reaches them as well.
	/// </summary>
	private readonly List<AudioSource> createdSources = new List<AudioSource>();
	private AudioSource oneShotSource;
	private Tween musicFade;
	/// <summary>
	/// Holds the volume captured when a fade starts; both StopFade and the fade's completion write
	/// it back to bgMusic.
	/// </summary>
	private float musicVolume;
	/// <summary>
	/// Holds the last value given to MuteSounds and is applied to sources created afterwards.
	/// </summary>
	private bool soundsMuted;

	// The on-off switches are the ToggleButton PlayerPrefs keys; a missing key reads as off.
	public static bool IsMusicOn => PlayerPrefs.GetInt(ToggleType.IsMusic.ToString()) != 0;
	public static bool IsSoundOn => PlayerPrefs.GetInt(ToggleType.IsSound.ToString()) != 0;

	private async void Start()
	{
		playerPistolClip = Resources.LoadAll<AudioClip>("Sounds/Tower/Pistol");
		playerSMGClip = Resources.LoadAll<AudioClip>("Sounds/Tower/SMG");
		// Music follows GameManager's status, while effects follow the IsSound key.
		bgMusic.mute = !GameManager.Instance.GetMusicStatus();
		MuteSounds(!IsSoundOn);
	}

	private void PlayAudioAt(AudioSource audioSource, Vector3 position, float delay = 0.0f)
	{
		DOTween.Sequence()
			.AppendInterval(delay)
			.AppendCallback(() =>
			{
				// The position is set inside the callback, so with a delay the source moves only
				// when it starts to sound.
				audioSource.transform.position = position;
				audioSource.Play();
			})
			.Play();

	}

	private void PlayAudio(AudioSource audioSource, float delay = 0.0f)
	{
		DOTween.Sequence()
			.AppendInterval(delay)
			.AppendCallback(() => { audioSource.Play(); })
			.Play();
	}

	private void PlayRandomClipsAS(AudioSource audioSource, AudioClip[] clips, float delay = 0.0f)
	{
		DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
		{
			// The int overload of Random.Range excludes its upper bound, so three clips give index
			// 0, 1 or 2. PlayOneShot lets consecutive shots overlap on the same source instead of
			// cutting each other off.
			var _clip = clips[Random.Range(0, clips.Length)];
			audioSource.PlayOneShot(_clip);
		}).Play();
	}

	/// <summary>
	/// Pistol and SMG shots share the playerGun source and differ only in the clip set.
	/// </summary>
	public void PlayPistolShot() => PlayRandomClipsAS(playerGun, playerPistolClip);
	public void PlaySMGShot() => PlayRandomClipsAS(playerGun, playerSMGClip);

	public void PlayArrowShot()
	{
	}

	public void PlayDeadAudio() => PlayRandomClipsAS(playerAS, playerDeadClip);
	public void PlaySwordHitAudio() => PlayRandomClipsAS(swordAttack, swordHitClip);
	public void PlayAxeHitAudio() => PlayRandomClipsAS(swordAttack, axeHitClip);

	public void PlayBaseCompleteAudio() => PlayAudio(baseComplete);

	public void PlayBaseConstructingAudio() => PlayAudio(baseConstructing);

	public void StopBaseConstructingAudio() => baseConstructing.Stop();
	public void PlayGetCoinAudio() => PlayAudio(coinCollect);
	public void PlayEnemyTowerFallAudio() => PlayAudio(enemyTowerFall);

	public void PlayPlayerTowerFallAudio() => PlayAudio(playerTowerFall);
	public void PlayUpgradeAudio() => PlayAudio(upgrade);
	public void PlayBattleStartAudio() => PlayAudio(battleStart);
	public void PlayCanonHitAudio(Vector3 position) => PlayAudioAt(canonHit, position);

	/// <summary>
	/// Only the mute flag flips; playback position keeps advancing while muted.
	/// </summary>
	public void ToggleMusic() => bgMusic.mute = !bgMusic.mute;

	public void PlayMusic()
	{
		// Killing a running fade restores the saved volume first, so the music does not resume at
		// a faded level.
		StopFade();
		bgMusic.mute = false;
		// Playback starts only if the track is stopped, so calling this while music runs does not
		// restart it.
		if (!bgMusic.isPlaying)
			bgMusic.Play();
	}

	public void StopMusic()
	{
		StopFade();
		bgMusic.Stop();
	}

	// Fades the music out and stops it; the volume is back for the next PlayMusic.
	public void FadeOutMusic(float duration)
	{
		StopFade();
		// The volume is saved before the tween runs so that it can be put back once the tween
		// reaches zero.
		musicVolume = bgMusic.volume;
		musicFade = DOTween.To(() => bgMusic.volume, v => bgMusic.volume = v, 0f, duration).OnComplete(() =>
		{
			musicFade = null;
			bgMusic.Stop();
			bgMusic.volume = musicVolume;
		});
	}

	private void StopFade()
	{
		// The guard matters because before any fade musicVolume is still 0, and writing it would
		// silence the music.
		if (musicFade == null) return;
		musicFade.Kill();
		musicFade = null;
		bgMusic.volume = musicVolume;
	}

	// Mutes or unmutes every source except the music.
	public void MuteSounds(bool mute)
	{
		soundsMuted = mute;
		// The list is rebuilt on each call; the null check skips inspector slots left unassigned.
		var sources = new List<AudioSource> { buttonAS, coinCollect, swordAttack, playerAS, baseComplete, baseConstructing, enemyTowerFall, playerTowerFall, upgrade, battleStart, canonHit, playerGun };
		sources.AddRange(createdSources);
		foreach (var source in sources)
		{
			if (source != null)
				source.mute = mute;
		}
	}

	/// <summary>
	/// For example, LoadClip("Tower", "Pistol") loads the asset at "Sounds/Tower/Pistol".
	/// </summary>
	public AudioClip LoadClip(string group, string name) => Resources.Load<AudioClip>($"Sounds/{group}/{name}");

	// Sources made at run time sit under this object and follow the sound switch like the
	// serialized ones.
	public AudioSource CreateSfxSource(AudioClip clip)
	{
		var source = new GameObject("Sfx").AddComponent<AudioSource>();
		// Parenting keeps the created sources under the manager, so they are destroyed along with
		// it.
		source.transform.SetParent(transform);
		source.clip = clip;
		source.mute = soundsMuted;
		createdSources.Add(source);
		return source;
	}

	// One shared source plays these one-shots, moved to each position like PlayAudioAt.
	public void PlayClipAt(AudioClip clip, Vector3 position, float delay = 0.0f, float pitch = 1f)
	{
		// The shared source is created on the first call and reused after that. Its clip stays
		// null because PlayOneShot receives the clip on each call.
		if (oneShotSource == null)
			oneShotSource = CreateSfxSource(null);

		DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
		{
			oneShotSource.transform.position = position;
			// Pitch persists on the shared source, so every call sets it and the default of 1
			// undoes any earlier change.
			oneShotSource.pitch = pitch;
			oneShotSource.PlayOneShot(clip);
		}).Play();
	}
}
