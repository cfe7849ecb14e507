// Stand-in for the Papae audio library (Papae.UnitySDK.Managers): the sound device writes
// "music: NAME" and "sound: NAME" when they would be heard, and nothing while muted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Papae.UnitySDK.Managers
{
    public enum MusicTransition { Swift, LinearFade, CrossFade }

    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance { get; private set; }

        public List<AudioClip> playlist = new List<AudioClip>();
        AudioClip currentMusic;
        bool isMusicOn = true;

        public bool IsSoundOn { get; set; } = true;

        /// <summary>Turning music back on resumes the current theme.</summary>
        public bool IsMusicOn
        {
            get => isMusicOn;
            set
            {
                var resume = value && !isMusicOn;
                isMusicOn = value;
                if (resume && currentMusic != null) Debug.Log("music: " + currentMusic.name);
            }
        }

        void Awake()
        {
            Instance = this;
        }

        public AudioClip GetClipFromPlaylist(string clipName) => playlist.Find(clip => clip.name == clipName);

        public void PlayBGM(AudioClip clip, MusicTransition transition)
        {
            currentMusic = clip;
            if (IsMusicOn) Debug.Log("music: " + clip.name);
        }

        public void PlayOneShot(AudioClip clip, Action callback)
        {
            if (IsSoundOn) Debug.Log("sound: " + clip.name);
            callback?.Invoke();
        }
    }
}
