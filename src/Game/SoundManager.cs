/*
 * Plays looping menu music or a rotating list of level tracks, and starts the next track three
 * seconds before the current one ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class SoundManager : BaseSoundManager<SoundManager>
	{
		public AudioClip menuMusic;
		public List<AudioClip> levelMusic;

		int nextSong;

		void Start()
		{
			if(levelMusic != null)
			{
				masterVolume = 0.4f;
				// Swaps a random clip into slot 0 so the first track varies, while the rest keep
				// their order.
				if(levelMusic.Count > 0)
				{
					AudioClip swap = levelMusic[0];
					int index = Random.Range(0, levelMusic.Count);
					levelMusic[0] = levelMusic[index];
					levelMusic[index] = swap;
				}
			}
		}

		protected override void Update()
		{
			base.Update();

			if(levelMusic != null && musicAudioSource.isPlaying && !musicAudioSource.loop && musicAudioSource.time > musicAudioSource.clip.length-3 && musicAudioSource.clip == levelMusic[(nextSong + levelMusic.Count - 1) % levelMusic.Count])
				PlayLevelMusic();
		}

		public void PlayMenuMusic()
		{
			if(menuMusic != null)
				PlayMusic(menuMusic, 1.0f, true);
		}

		public void PlayLevelMusic()
		{
			if(levelMusic != null && levelMusic.Count > 0)
			{
				PlayMusic(levelMusic[nextSong], 1.0f, false);
				nextSong++;
				if(nextSong >= levelMusic.Count)
					nextSong = 0;
			}
		}
	}
}
