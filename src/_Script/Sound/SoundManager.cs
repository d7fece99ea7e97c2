/*
 * Plays the game's music and sound effects and stores the on/off settings in PlayerPrefs. Music
 * uses a single AudioSource that SetSound loads. SetSfx plays an effect on the SfxAudioSource
 * entry whose index matches the effect, so the two sfx arrays line up by index. Each setting reads
 * as FirstTime until its key has been saved, and FirstTime is treated like on. PlaySound and
 * PlaySfx change a setting and save it.
 */
using System;
using UnityEngine;

namespace _Script.Sound
{
    
       
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// The first instance to run Awake keeps the reference; later ones still start music in
        /// their own Awake.
        /// </summary>
        public static SoundManager SoundManagerInstance;

        [Header("Audio Source For sound.")] 
        public AudioSource SoundAudioSource;

        [Header("Sfx Audio Source.")] 
        public AudioSource[] SfxAudioSource;

        [Header("Game Audio clip sound Array")] 
        public AudioClip[] AudioclipListForSoundArray;
        
        [Header("Game Audio clip sfx Array")] 
        public AudioClip[] AudioclipListForSfxArray;

        /// <summary>
        /// The PlayerPrefs keys that hold the music and sfx settings as 1 or 0.
        /// </summary>
        private const string SoundPlayerpreferenceKey = "Sound";
        private const string SfxPlayerPreferenceKey = "Sfx";
        // Start is called before the first frame update
        void Awake()
        {
            if (SoundManagerInstance == null)
            {
                SoundManagerInstance = this;
            }
            PlayMusicFirstTime();
        }

        public AudioclipListForSound SetSound
        {
            set
            {
                // The enum value is used directly as an array index. An index past the end is
                // ignored without any error.
                int setToAudioSound = (int) value;
                if (setToAudioSound >= AudioclipListForSoundArray.Length)
                {
                    return;
                }

                // A missing or destroyed clip converts to false through UnityEngine.Object, so an
                // empty slot is skipped.
                if (!AudioclipListForSoundArray[setToAudioSound])
                {
                    return;
                }

                AudioClip soundToBePlayed = AudioclipListForSoundArray[setToAudioSound];
                SoundAudioSource.clip = soundToBePlayed;
                // The clip is always assigned, but it starts playing only when music is on or not
                // yet set.
                if (IsSoundOn == MusicCondition.MusicOn || IsSoundOn == MusicCondition.FirstTime)
                {
                    SoundAudioSource.Play();
                }
            }
        }
        /*
         * This property to add the type of sfx song in sfx audio source .
         */
        public AudioclipListForSfx SetSfx
        {
            set
            {
                int setToAudioSound = (int)value;
                if (setToAudioSound >= AudioclipListForSfxArray.Length)
                {
                    return;
                }

                if (!AudioclipListForSfxArray[setToAudioSound])
                {
                    return;
                }

                AudioClip soundToBePlayed = AudioclipListForSfxArray[setToAudioSound];
                // Unlike music, the clip is assigned only when sfx is enabled, and it goes to the
                // source at the same index. SfxAudioSource therefore needs an entry for every clip
                // index that gets played.
                if (IsSfxon == SfxCondition.SfxOn || IsSfxon == SfxCondition.FirstTime)
                {
                    SfxAudioSource[setToAudioSound].clip = soundToBePlayed;
                    SfxAudioSource[setToAudioSound].Play();
                }
            }
        }
        /*
         * To store sound first time .
         */
        public static MusicCondition IsSoundOn
        {
            // A missing key means FirstTime, a stored 1 means MusicOn, and any other stored value
            // means MusicOff.
            get =>
                !PlayerPrefs.HasKey(SoundPlayerpreferenceKey)
                    ? MusicCondition.FirstTime
                    : PlayerPrefs.GetInt(SoundPlayerpreferenceKey, 0) == 1
                        ? MusicCondition.MusicOn
                        : MusicCondition.MusicOff;
            // Only MusicOn is saved as 1, so saving FirstTime writes 0 and later reads back as
            // MusicOff.
            private set => PlayerPrefs.SetInt(SoundPlayerpreferenceKey, value == MusicCondition.MusicOn ? 1 : 0);
        }
        /*
         * To Store Sfx first time .
         */
        public static SfxCondition IsSfxon
        {
            get =>
                !PlayerPrefs.HasKey(SfxPlayerPreferenceKey)
                    ? SfxCondition.FirstTime
                    : PlayerPrefs.GetInt(SfxPlayerPreferenceKey, 0) == 1
                        ? SfxCondition.SfxOn
                        : SfxCondition.SfxOff;
            private set => PlayerPrefs.SetInt(SfxPlayerPreferenceKey, value == SfxCondition.SfxOn ? 1 : 0);
        }

        /*This function will add play for first time if the sound and sfx status is off
         so that play button will pressed 
         */
        public void PlayMusicFirstTime()
        {
            // When music is saved as off, SetSound only assigns the clip without playing it. The
            // second assignment below then starts playback only in the on or first-time cases.
            if (IsSoundOn !=MusicCondition.MusicOn && IsSoundOn != MusicCondition.FirstTime)
            {
                SetSound = AudioclipListForSound.MainMenuMusic;
                SoundAudioSource.Pause();
            }
            SetSound = AudioclipListForSound.MainMenuMusic;
        }
        /*
         * This function will play sound according to its turn .
         */
        public void PlaySound(bool soundOn)
        {
            // The flag works the other way round from its name: false starts playback and saves
            // MusicOn, and true pauses and saves MusicOff.
            if (!soundOn)
            {
                SoundAudioSource.Play();
                IsSoundOn = MusicCondition.MusicOn;
            }
            else 
            {
                SoundAudioSource.Pause();
                IsSoundOn = MusicCondition.MusicOff;
            }
        }

        /*
         * This function will play sfx sound according to its turn .
         */
        public void PlaySfx(bool sfxOn)
        {
            if (!sfxOn)
            {
                // Turning sfx on only saves the setting; nothing plays until the next SetSfx
                // assignment.
                IsSfxon = SfxCondition.SfxOn;
            }
            else
            {
                // Turning sfx off pauses every sfx source, including ones that are not playing.
                foreach (var t in SfxAudioSource)
                {
                    t.Pause();
                }

                IsSfxon = SfxCondition.SfxOff;
            }
        }
    }
}
