// Stand-in for Unity's audio: clips are names, and what is played is recorded in Host.Sounds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Host.Sounds.Add(clip);
    }
}
