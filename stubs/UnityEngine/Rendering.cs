// Stand-in for Unity's rendering, animation and audio: no picture and no sound here, each component only
// keeps the state the game sets (sprites, colours, sorting, animator parameters, what is playing).
// The orthographic Camera maps screen points to the world as Unity's does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
    }

    public class Renderer : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        Material m_Material;

        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
    }

    public sealed class Canvas : Behaviour { }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        [SerializeField] int m_State;
        [SerializeField] float m_Speed = 1f;
        [SerializeField] internal string m_EventTrigger, m_EventFunction;
        [SerializeField] internal float m_EventTime;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name) h = unchecked(h * 31 + c);
            return h;
        }

        /// <summary>Sets the trigger; the clip it starts sends its animation event, if one is declared, to the object's scripts at its time.</summary>
        public void SetTrigger(string name)
        {
            // The trigger stays set in this stub, while Unity clears a trigger once a transition
            // uses it.
            m_Parameters[StringToHash(name)] = true;
            if (name != m_EventTrigger) return;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) mb.Invoke(m_EventFunction, m_EventTime);
        }
        public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(StringToHash(name), out v) && (bool)v; }
        public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { m_Parameters[id] = value; }
        public int GetInteger(int id) { object v; return m_Parameters.TryGetValue(id, out v) ? (int)v : 0; }
        /// <summary>
        /// The layer and normalizedTime arguments are ignored in this stub. Unity starts the state
        /// on that layer at the given normalized time.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { m_State = stateNameHash; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { fullPathHash = m_State }; }
    }

    public class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] Audio.AudioMixerGroup m_OutputAudioMixerGroup;
        bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get { return m_OutputAudioMixerGroup; } set { m_OutputAudioMixerGroup = value; } }
        public bool isPlaying { get { return m_Playing; } }
        /// <summary>
        /// No time passes for the clip in this stub, so isPlaying stays true until Stop is called.
        /// In Unity, isPlaying turns false when a clip that does not loop ends.
        /// </summary>
        public void Play() { m_Playing = m_Clip != null; }
        /// <summary>
        /// This stub plays nothing and leaves isPlaying as it was. Unity plays the clip through
        /// this source at the given volume scale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public void Stop() { m_Playing = false; }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                return Engine.All().Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float UnitsPerPixel { get { return 2f * m_OrthographicSize / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var offset = new Vector3((position.x - pixelWidth / 2f) * UnitsPerPixel, (position.y - pixelHeight / 2f) * UnitsPerPixel, position.z);
            return transform.position + transform.rotation * offset;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(offset.x / UnitsPerPixel + pixelWidth / 2f, offset.y / UnitsPerPixel + pixelHeight / 2f, offset.z);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
