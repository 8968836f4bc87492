// Stand-in for the Unity engine's rendering, animation and audio components, logging and the data folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
        public Material sharedMaterial => material;
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh => mesh;
    }

    public class Animator : Component
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// There is no audio device: a clip played is only recorded.
    /// </summary>
    public class AudioSource : Component
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder named by GAME_DATA_PATH, else a folder under the user's local application data.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cube-game");
    }
}
