// Stand-in for Unity's AudioSource and AudioClip (engine not available here): no sound is output; the
// source keeps its play state, which ends on Stop or when a non-looping clip of known length has run out.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        float playStart, oneShotEnd;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                float now = Time.unscaledTime;
                return now < oneShotEnd || playing && (loop || clip == null || clip.length <= 0 || now - playStart < clip.length);
            }
        }

        public void Play()
        {
            playing = true;
            playStart = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            oneShotEnd = Mathf.Max(oneShotEnd, Time.unscaledTime + clip.length);
        }
    }

    public class AudioClip : Object
    {
        // Stand-in data: the clip's length in seconds (0 when unknown).
        public float length { get; set; }
    }
}
