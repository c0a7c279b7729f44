// Stand-in for Unity's renderers, Light, Camera and audio (UnityEngine.Audio): they keep the values
// the scripts set; nothing is drawn, and a played clip is printed as the only way to hear it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MeshRenderer : Component
    {
        public uint renderingLayerMask { get; set; } = 1;
    }

    public class SkinnedMeshRenderer : Component
    {
        public uint renderingLayerMask { get; set; } = 1;
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera whose object is active.</summary>
        public static Camera main => EngineHost.objects.Where(go => go.activeInHierarchy)
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log($"[sound] {clip.name}");
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Rendering
{
    // Lever imports this namespace without using a type from it.
    internal static class RenderingNamespace
    {
    }
}
