using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Plays the music on the AudioSource of its own object; it starts silent.
    /// </summary>
    public class SoundManager : PersistentSingleton<SoundManager>
    {
        public void playMusic()
        {
            GetComponent<AudioSource>().Play();
        }

        public void stopMusic()
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
