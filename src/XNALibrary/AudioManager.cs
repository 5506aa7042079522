using System.IO;
using Microsoft.Xna.Framework.Audio;

namespace XNALibrary
{
    /// <summary>
    /// Plays the cues of one XACT project: one song at a time, and any number of sounds.
    /// </summary>
    public class AudioManager
    {
        AudioEngine engine;
        WaveBank waveBank;
        SoundBank soundBank;
        Cue song;

        /// <summary>
        /// Opens folder/name.xgs, .xwb and .xsb under the content root.
        /// </summary>
        public void XACTProject(string folder, string name)
        {
            string path = Path.Combine(GameManager.content.RootDirectory, folder, name);
            engine = new AudioEngine(path + ".xgs");
            waveBank = new WaveBank(engine, path + ".xwb");
            soundBank = new SoundBank(engine, path + ".xsb");
        }

        /// <summary>
        /// Stops the song playing and plays the cue in its place.
        /// </summary>
        public void PlaySong(string cue)
        {
            if (song != null)
                song.Stop(AudioStopOptions.Immediate);
            song = soundBank.GetCue(cue);
            song.Play();
        }

        public void PlaySound(string cue)
        {
            soundBank.PlayCue(cue);
        }

        public void Update()
        {
            engine.Update();
        }
    }
}
