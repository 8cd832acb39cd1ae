// Stand-in for the Unity engine's UnityEngine.AudioSource, Animator, Renderer and SpriteRenderer.
// Art and sound are not here, so they show and play nothing; they keep what the code sets, and
// an AudioSource tracks whether it is playing.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            if (playing)
            {
                playing = false;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                playing = true;
                paused = false;
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }
    }

    public sealed class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material material { get; } = new Material();
    }

    public sealed class SpriteRenderer : Renderer
    {
    }
}
