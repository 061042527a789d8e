/*
 * Plays the game's music and sound effects through XACT from one shared instance. initSounds must
 * run first: it creates the audio engine and its wave and sound banks, and until it runs
 * sharedManager returns null. A static table maps each BPSound value to a cue name, so playing a
 * sound means looking up that name in the sound bank. The menu music and the game music each keep
 * their own cue, so starting one track stops the other.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Beach_Paddle
{
    /// <summary>
    /// Each value is used as an index into soundStrings, so every value needs an entry there.
    /// </summary>
    public enum BPSound 
    { 
        BonusPicked,
        EnemyTouch,
        LeftPaddle, 
        RightPaddle,
        Rire,
        MainMenu,
        GameMusic
    };

    public class BSoundManager
    {
        static BSoundManager singleton = null;
        static string[] soundStrings;

        GameLoop ref_game;

        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        /// <summary>
        /// These are kept so that playMMSound and playGameBGSound can stop the other track; effect
        /// cues are never kept.
        /// </summary>
        Cue cue_mm, cue_gamebg;

        static BSoundManager()
        {
            initSoundStrings();
        }

        private BSoundManager() { }
        private BSoundManager(GameLoop gl)
        {
            ref_game = gl;

            // The engine is created first because both banks are built against it.
            audioEngine = new AudioEngine("Content/Sounds/BPSounds.xgs");
            waveBank = new WaveBank(audioEngine, "Content/Sounds/BPWB.xwb");
            soundBank = new SoundBank(audioEngine, "Content/Sounds/BPSB.xsb");
        }

        public static BSoundManager initSounds(GameLoop gl)
        {
            if (singleton == null)
                singleton = new BSoundManager(gl);

            return singleton;
        }

        public static BSoundManager sharedManager 
        { 
            get 
            {
                return singleton;
            }
        }

        static void initSoundStrings()
        {
            // The array is sized for the seven BPSound values. Adding a value means growing this
            // array and naming its cue below, or indexing past the end throws.
            soundStrings = new string[7];

            soundStrings[(int)BPSound.BonusPicked] = "BonusPicked";
            soundStrings[(int)BPSound.EnemyTouch] = "EnemyHurt";
            soundStrings[(int)BPSound.LeftPaddle] = "LeftPaddle";
            soundStrings[(int)BPSound.RightPaddle] = "RightPaddle";
            soundStrings[(int)BPSound.Rire] = "Rire";
            soundStrings[(int)BPSound.MainMenu] = "MainMenu";
            soundStrings[(int)BPSound.GameMusic] = "GameMusic";
        }

        public void playMMSound()
        {
            if (cue_gamebg != null)
            {
                // AsAuthored lets the cue end the way its XACT settings define, instead of cutting
                // it off at once.
                if (cue_gamebg.IsPlaying)
                    cue_gamebg.Stop(AudioStopOptions.AsAuthored);
            }

            // A new cue is fetched on each call and replaces the one held before, which is stopped.
            if (cue_mm != null && cue_mm.IsPlaying)
                cue_mm.Stop(AudioStopOptions.AsAuthored);
            cue_mm = soundBank.GetCue(soundStrings[(int)BPSound.MainMenu]);
            cue_mm.Play();
        }
        public void playGameBGSound()
        {
            if (cue_mm != null)
            {
                if (cue_mm.IsPlaying)
                    cue_mm.Stop(AudioStopOptions.AsAuthored);
            }

            if (cue_gamebg != null && cue_gamebg.IsPlaying)
                cue_gamebg.Stop(AudioStopOptions.AsAuthored);
            cue_gamebg = soundBank.GetCue(soundStrings[(int)BPSound.GameMusic]);
            cue_gamebg.Play();
        }
        public void playSound(BPSound s) 
        {
            // PlayCue starts an instance without returning a handle, so these effects cannot be
            // stopped from here.
            soundBank.PlayCue(soundStrings[(int)s]);
        }
    }
}
