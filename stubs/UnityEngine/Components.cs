// Stand-in for the Unity components that these scripts only tell what to do: Animator, Animation,
// ParticleSystem, AudioSource (with AudioClip), Renderer (with Material), and the asset types Sprite
// and RuntimeAnimatorController. Unity is not rebuilt here: each is a plain record of what it was
// told, for a test to read, and an AudioSource plays for its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Every trigger set and every state played, in order.</summary>
        public List<string> triggers = new List<string>();
        public List<string> played = new List<string>();
        public Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void Play(string stateName) => played.Add(stateName);
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
    }

    public class Animation : Behaviour
    {
        /// <summary>Every clip played, in order; "" for the default clip.</summary>
        public List<string> played = new List<string>();

        public void Play() => played.Add("");
        public void Play(string animation) => played.Add(animation);
    }

    public class ParticleSystem : Component
    {
        public int clears;
        public bool isPlaying;

        public void Clear() => clears++;
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startTime;

        /// <summary>Until the clip's length has passed, unless it loops.</summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            playing = true;
            startTime = Time.time + delay;
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }
}
