// Stand-in for UnityEngine.Video.VideoPlayer and VideoClip (not Unity's code): they hold their
// values; nothing is played.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object { }

    public sealed class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        bool playing;

        public bool isPlaying => playing;

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
