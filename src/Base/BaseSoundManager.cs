/*
 * Controls global and per-object audio through a single persistent manager. Each frame Update
 * eases realVolume toward mutedVolume while master mute is on, or toward masterVolume otherwise,
 * and writes it to AudioListener.volume. Music plays on one AudioSource held by the manager and is
 * switched through named coroutines that fade out the current track and fade in the next;
 * PlayMusic and StopMusic cancel those coroutines by name before starting new ones. Effects play
 * on an AudioSource on the target object, added if missing, and take the effects mute state
 * current at the moment of playing.
 */
using Base;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Manage the sound. Must be inherited and also have its object copy.
    /// </summary>
    public abstract class BaseSoundManager<T> : BaseSingleton<T> where T : BaseSoundManager<T>
    {
        [HideInInspector]
        public float masterVolume = 1;
        private bool muteMusic;
        private bool muteEffects;
        private bool muteMaster;
        private float lastMusicVolume = 1;
        protected float mutedVolume;
        /// <summary>
        /// realVolume starts at 0, so the master level fades up from silence after startup.
        /// </summary>
        protected float realVolume;
        protected AudioSource musicAudioSource;
        protected override void Awake()
        {
            base.Awake();
            // Reuses an AudioSource already on the object, else adds one; all music goes through
            // this source.
            musicAudioSource = GetComponent<AudioSource>();
            if (musicAudioSource == null)
            {
                musicAudioSource = gameObject.AddComponent<AudioSource>();
            }
        }
        protected virtual void Update()
        {
            if (muteMaster)
            {
                if (realVolume > mutedVolume)
                {
                    // Moves one volume unit per real second, so a timeScale of 0 does not freeze
                    // the fade.
                    realVolume -= Time.unscaledDeltaTime;
                    realVolume = Mathf.Clamp(realVolume, 0, 1);
                }
            }
            else
            {
                if (realVolume < masterVolume)
                {
                    realVolume += Time.unscaledDeltaTime;
                    // Min stops the ramp exactly at masterVolume; e.g. from 0 to 0.5 takes half a
                    // second of real time.
                    realVolume = Mathf.Clamp(Mathf.Min(realVolume, masterVolume), 0, 1);
                }
                else if (realVolume > masterVolume)
                {
                    realVolume -= Time.unscaledDeltaTime;
                    realVolume = Mathf.Clamp(Mathf.Max(realVolume, masterVolume), 0, 1);
                }
            }
            AudioListener.volume = realVolume;
        }
        public virtual void MuteMaster(bool mute, bool immediate = false)
        {
            muteMaster = mute;
            if (immediate)
            {
                // Jumps straight to mutedVolume and skips the ramp; when unmuting, Update then
                // ramps up from there.
                realVolume = mutedVolume;
            }
        }
        public virtual void MuteMusic(bool mute)
        {
            muteMusic = mute;
            if (mute == false)
            {
                // Restores the volume last passed to PlayMusic.
                musicAudioSource.volume = lastMusicVolume;
            }
            else
            {
                musicAudioSource.volume = 0;
            }
        }
        public virtual void MuteEffects(bool mute)
        {
            muteEffects = mute;
        }
        /// <summary>
        /// It can play the sound for as many as you need at the same time
        /// </summary>
        public virtual void PlayOneShotSound(GameObject g, AudioClip sound, float volume = -1)
        {
            if (sound != null)
            {
                AudioSource audioSource = g.GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    audioSource = g.AddComponent<AudioSource>();
                }
                // A negative volume, the default, keeps the source's current volume.
                if (volume >= 0)
                {
                    audioSource.volume = volume;
                }
                // Mute is set per call, so sounds started before MuteEffects keep their earlier
                // mute state.
                audioSource.mute = muteEffects;
                audioSource.PlayOneShot(sound);
            }
        }
        /// <summary>
        /// It can only play one sound per object
        /// </summary>
        public virtual void PlaySound(GameObject g, AudioClip sound, float volume = -1, bool loop = false)
        {
            if (sound != null)
            {
                AudioSource audioSource = g.GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    audioSource = g.AddComponent<AudioSource>();
                }
                if (volume >= 0)
                {
                    audioSource.volume = volume;
                }
                audioSource.mute = muteEffects;
                if (audioSource.isPlaying)
                {
                    // Stopping first means a new clip replaces whatever this source was playing.
                    audioSource.Stop();
                }
                audioSource.clip = sound;
                audioSource.loop = loop;
                audioSource.Play();
            }
        }
        /// <summary>
        /// It can stop the sound for only one object
        /// </summary>
        public virtual void StopSound(GameObject g, AudioClip sound, bool stopAll = false)
        {
            if (sound != null)
            {
                AudioSource audioSource = g.GetComponent<AudioSource>();
                if (audioSource != null)
                {
                    if (audioSource.isPlaying)
                    {
                        // stopAll still needs a non-null sound, because the null check above comes
                        // first.
                        if (audioSource.clip == sound || stopAll)
                        {
                            audioSource.Stop();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Bundles the three music arguments because StartCoroutine by name passes a single
        /// parameter.
        /// </summary>
        protected class ChangeMusicData
        {
            public AudioClip clip;
            public float volume = 1;
            public bool loop = true;
            public ChangeMusicData(AudioClip clip, float volume, bool loop)
            {
                this.clip = clip;
                this.volume = volume;
                this.loop = loop;
            }
        }
        public virtual void PlayMusic(AudioClip music, float volume = 1, bool loop = true)
        {
            // Ignores a request for the clip already playing; a stopped clip, even the same one,
            // is started again.
            if (music != null && (musicAudioSource.clip != music || !musicAudioSource.isPlaying))
            {
                lastMusicVolume = volume;
                // StopCoroutine by name only stops coroutines started by name, which is why every
                // start here uses names.
                StopCoroutine("ChangeMusic");
                StopCoroutine("FadeOutMusic");
                StopCoroutine("FadeInMusic");
                ChangeMusicData changeMusicData = new ChangeMusicData(music, volume, loop);
                if (musicAudioSource.isPlaying)
                {
                    StartCoroutine("ChangeMusic", changeMusicData);
                }
                else
                {
                    StartCoroutine("FadeInMusic", changeMusicData);
                }
            }
        }
        protected virtual IEnumerator FadeOutMusic()
        {
            // Steps down by a tenth of the starting volume every 0.1 real seconds, so a fade takes
            // about one second; e.g. 0.8 drops by 0.08 per step.
            float delta = musicAudioSource.volume;
            while (musicAudioSource.isPlaying && musicAudioSource.volume > 0)
            {
                musicAudioSource.volume -= delta * 0.1f;
                yield return new WaitForSecondsRealtime(0.1f);
            }
            musicAudioSource.volume = 0;
            musicAudioSource.Stop();
        }
        protected virtual IEnumerator ChangeMusic(ChangeMusicData changeMusicData)
        {
            // Waiting on the nested coroutine makes the new track start only after the fade out
            // has stopped the old one.
            yield return StartCoroutine("FadeOutMusic");
            yield return StartCoroutine("FadeInMusic", changeMusicData);
        }
        protected virtual IEnumerator FadeInMusic(ChangeMusicData changeMusicData)
        {
            musicAudioSource.clip = changeMusicData.clip;
            musicAudioSource.loop = changeMusicData.loop;
            musicAudioSource.Play();
            musicAudioSource.volume = 0;
            float delta = changeMusicData.volume;
            // Exits early if music gets muted, and the line below then leaves it at 0; a target
            // volume of 0 skips the loop.
            while (musicAudioSource.isPlaying && !muteMusic && musicAudioSource.volume < changeMusicData.volume)
            {
                musicAudioSource.volume += delta * 0.1f;
                yield return new WaitForSecondsRealtime(0.1f);
            }
            musicAudioSource.volume = muteMusic ? 0 : changeMusicData.volume;
        }
        public virtual void StopMusic()
        {
            StopCoroutine("ChangeMusic");
            StopCoroutine("FadeOutMusic");
            StopCoroutine("FadeInMusic");
            // Running fades are cancelled first so none of them raises the volume again after this
            // fade out begins.
            StartCoroutine("FadeOutMusic");
        }
    }
}
