// Stand-in of the Unity engine: renderers, camera, animator, particles and the immediate GUI; they keep state and draw
// nothing (the animator sends its clips' animation events).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] list = { new Material { name = "Default-Material" } };
        int ownerId;

        // As in Unity, the renderer's own copies of its materials (a copied renderer gets new ones).
        public Material[] materials
        {
            get
            {
                if (ownerId != GetInstanceID())
                {
                    list = list.Select(m => m == null ? null : (Material)m.CopyFields()).ToArray();
                    ownerId = GetInstanceID();
                }
                return list;
            }
            set
            {
                list = value ?? new Material[0];
                ownerId = 0;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // A plain perspective projection onto the screen; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * (Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((p.x / (scale * aspect) + 1) / 2 * Screen.width, (p.y / scale + 1) / 2 * Screen.height, p.z);
        }

        // The ray from the camera through a screen point (RectTransformUtility uses it).
        internal Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2 - 1) * tan * aspect, (position.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Animator : Behaviour
    {
        // The clips' animation events, as the host lists the controllers: for a value of an integer
        // parameter, the messages that the state's clip sends to the animator's object, at their times.
        public static readonly Dictionary<string, Dictionary<int, KeyValuePair<float, string>[]>> ClipEvents =
            new Dictionary<string, Dictionary<int, KeyValuePair<float, string>[]>>();

        Dictionary<string, int> integers = new Dictionary<string, int>();
        Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        KeyValuePair<float, string>[] clip;
        float clipTime;
        int nextEvent;

        // As in Unity, a copied animator starts afresh from its controller: its own parameters, no clip playing.
        internal override void ResetState()
        {
            integers = new Dictionary<string, int>();
            layerWeights = new Dictionary<int, float>();
            clip = null;
        }

        public void SetInteger(string name, int value)
        {
            bool changed = !integers.TryGetValue(name, out int old) || old != value;
            integers[name] = value;
            // A new value enters its state: its clip plays from the start.
            if (changed && ClipEvents.TryGetValue(name, out var states))
            {
                states.TryGetValue(value, out clip);
                clipTime = 0;
                nextEvent = 0;
            }
        }

        // Plays the clips a frame further and sends the events they pass.
        internal static void Step()
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Animator animator in go.components.OfType<Animator>().ToList())
                {
                    if (!animator.enabled || animator.destroyed || animator.clip == null)
                        continue;
                    animator.clipTime += Time.deltaTime;
                    KeyValuePair<float, string>[] playing = animator.clip;
                    while (animator.clip == playing && animator.nextEvent < playing.Length && playing[animator.nextEvent].Key <= animator.clipTime)
                        go.SendMessage(playing[animator.nextEvent++].Value, null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    // Nothing is drawn.
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}
