/*
 * Plays music and sound effects from the shared holder object. It uses one looping background
 * AudioSource and a fixed pool of effect sources created at registration. Each effect takes the
 * first idle source, so only as many effects as the pool holds can sound at once and extra
 * requests are dropped. Instance registers with six effect sources on first use if Regist was not
 * called. Each Regist call adds a new component and replaces the stored instance.
 */
using UnityEngine;

namespace ELROREL.Core
{
	public class SoundManager : MonoBehaviour
	{
		private static SoundManager _Instance;
		private AudioSource _backgroundAudioSource;
		private AudioSource[] _effectAudioSources;
		public static SoundManager Instance
		{
			get
			{
				if (SoundManager._Instance == null)
				{
					SoundManager.Regist(6);
				}
				return SoundManager._Instance;
			}
		}
		public static void Regist(int effectAudioSourceNumber = 6)
		{
			SoundManager._Instance = ManagerHolder.ManagerObject.AddComponent<SoundManager>();
			SoundManager._Instance.initialize(effectAudioSourceNumber);
		}
		private void initialize(int effectAudioSourceNumber)
		{
			gameObject.AddComponent<AudioListener>();
			this._backgroundAudioSource = gameObject.AddComponent<AudioSource>();
			this._backgroundAudioSource.loop = true;
			// A count of zero gives an empty pool, and PlayEffect then plays nothing.
			this._effectAudioSources = new AudioSource[effectAudioSourceNumber];
			for (int i = 0; i < effectAudioSourceNumber; i++)
			{
				this._effectAudioSources[i] = gameObject.AddComponent<AudioSource>();
			}
		}
		public void Play()
		{
			this.PlayBackground();
		}
		public void Stop()
		{
			this.StopBackground();
			this.StopEffect();
		}
		public void PlayBackground(AudioClip clip, float volume, float pitch)
		{
			this._backgroundAudioSource.clip = clip;
			this._backgroundAudioSource.volume = volume;
			this._backgroundAudioSource.pitch = pitch;
			this._backgroundAudioSource.Play();
		}
		public void PlayBackground(AudioClip clip)
		{
			this.PlayBackground(clip, 0.6f, 1f);
		}
		/// <summary>
		/// Resumes the current clip only. StopBackground clears the clip, so after a stop this does
		/// nothing until a clip is passed in again.
		/// </summary>
		public void PlayBackground()
		{
			if (this._backgroundAudioSource.clip != null)
			{
				this._backgroundAudioSource.Play();
			}
		}
		public void StopBackground()
		{
			if (this._backgroundAudioSource.isPlaying)
			{
				this._backgroundAudioSource.Stop();
				this._backgroundAudioSource.clip = null;
			}
		}
		public void PlayEffect(AudioClip clip, float volume, float pitch)
		{
			// Sources are scanned in array order and the first idle one is used; if every source
			// is busy, the clip is skipped without notice.
			for (int i = 0; i < this._effectAudioSources.Length; i++)
			{
				AudioSource audioSource = this._effectAudioSources[i];
				if (!audioSource.isPlaying)
				{
					audioSource.clip = clip;
					audioSource.volume = volume;
					audioSource.pitch = pitch;
					audioSource.Play();
					break;
				}
			}
		}
		public void PlayEffect(AudioClip clip)
		{
			this.PlayEffect(clip, 1f, 1f);
		}
		public void PlayEffectByDistance(AudioClip clip, float volume, float pitch, Vector3 self, Vector3 target, float sqrMaxDistance)
		{
			float sqrMagnitude = (target - self).sqrMagnitude;
			if (sqrMagnitude < sqrMaxDistance)
			{
				// Volume falls off linearly with squared distance. With sqrMaxDistance 100 and a
				// target 5 units away, sqrMagnitude is 25 and volume is scaled by 75/100 = 0.75.
				// At or beyond the limit nothing plays.
				volume *= (sqrMaxDistance - sqrMagnitude) / sqrMaxDistance;
				this.PlayEffect(clip, volume, pitch);
			}
		}
		public void PlayEffectByDistance(AudioClip clip, Vector3 self, Vector3 target, float sqrMaxDistance)
		{
			this.PlayEffectByDistance(clip, 1f, 1f, self, target, sqrMaxDistance);
		}
		public void StopEffect()
		{
			for (int i = 0; i < this._effectAudioSources.Length; i++)
			{
				AudioSource audioSource = this._effectAudioSources[i];
				if (audioSource.isPlaying)
				{
					audioSource.Stop();
					audioSource.clip = null;
				}
			}
		}
	}
}
