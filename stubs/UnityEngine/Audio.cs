// Stand-in for Unity's audio: clips are names, and what is played is recorded in Host.Sounds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;

        public void PlayOneShot(AudioClip clip) => Host.Sounds.Add(clip);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) => Host.Sounds.Add(clip);
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }
}
