using UnityEngine;
using System.Collections;
using System;

namespace ELROREL.Core.Tool
{

	[Serializable]
	public class PlayAudioData{

		public float delay;
		public AudioClip audioClip;

	}

	/// <summary>
	/// 播放声音脚本
	/// 可通过设置 datas 控制播放多段音乐
	/// </summary>
	[AddComponentMenu("ELROREL/Core/Tool/PlayAudio")]
	public class PlayAudio : MonoBehaviour {
		/// <summary>
		///  延时设置
		/// </summary>
		public PlayAudioData[] datas;
		/// <summary>
		/// 当对象挂载是否自动播放
		/// </summary>
		public bool autoPlay = true;

		void OnEnable(){
			if(autoPlay){
				Play ();
			}
		}

		void OnDisable(){
			// Disabling drops every clip still waiting on its delay.
			Stop ();
		}

		/// <summary>
		/// 播放声音
		/// </summary>
		public void Play(){
			// Each clip gets its own coroutine, so every delay counts from this Play call rather
			// than from the previous clip.
			for (int idx = 0; idx < datas.Length; idx++) {
				StartCoroutine(playAudioClip(datas[idx].delay,datas[idx].audioClip));				
			}
		}
		/// <summary>
		/// 停止播放
		/// </summary>
		public void Stop(){
			// Stops every coroutine on this component, not only the audio ones.
			StopAllCoroutines ();
		}

		/// <summary>
		/// 播放音频片段
		/// </summary>
		/// <param name="delay">延迟时间</param>
		/// <param name="audioClip">音效</param>
		IEnumerator playAudioClip(float delay,AudioClip audioClip){
			// Waits in scaled time, so a timeScale of 0 holds clips back.
			yield return new WaitForSeconds (delay);
			ManagerHolder.GetSoundManager.PlayEffect (audioClip);
		}
	}
}
