// A small stand-in for Master Audio, not the library itself: it plays nothing, but keeps each sound
// that the game asks for in a list, with whether it was paused or stopped, so a run can read it.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
    public class PlayingSound
    {
        public string name;
        public bool paused;
        public bool stopped;

        public void Pause() { paused = true; }

        public void Stop(bool fade) { stopped = true; }
    }

    public class PlaySoundResult
    {
        public PlayingSound ActingVariation;
    }

    public static class MasterAudio
    {
        public static readonly List<PlayingSound> Sounds = new List<PlayingSound>();

        public static PlaySoundResult PlaySound(string name)
        {
            var sound = new PlayingSound { name = name };
            Sounds.Add(sound);
            return new PlaySoundResult { ActingVariation = sound };
        }

        public static void StopMixer()
        {
            foreach (PlayingSound sound in Sounds)
                sound.stopped = true;
        }
    }
}
