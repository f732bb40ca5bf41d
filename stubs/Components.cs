/*
 * Stand-in for UnityEngine's engine components and assets: AudioSource (a clip that does not loop stops
 * after its length), Animator (the states of its controller are set by whoever builds the object: it
 * restarts in its first state when it goes live, and a timed state moves on to the next),
 * SpriteRenderer, ParticleSystem, Rigidbody, and the assets AudioClip, Sprite and TextAsset. Nothing is
 * heard or drawn.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;

        public override string ToString() { return text; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool m_Playing;
        private float m_Time;

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            m_Playing = clip != null;
            m_Time = 0f;
        }

        public void Stop() { m_Playing = false; }

        internal override void OnLive(bool live)
        {
            if (!live) m_Playing = false;
        }

        internal override void Tick(float deltaTime)
        {
            if (!m_Playing || loop) return;
            m_Time += deltaTime;
            if (m_Time >= clip.length) m_Playing = false;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public bool IsName(string name) { return m_Name == name; }
    }

    public class Animator : Behaviour
    {
        private List<KeyValuePair<string, float>> m_States = new List<KeyValuePair<string, float>>();
        private Dictionary<string, float> m_Parameters;
        private int m_State;
        private float m_Time;

        // For whoever builds the object: a state that lasts seconds (0: until the next restart).
        public void AddState(string name, float seconds)
        {
            m_States.Add(new KeyValuePair<string, float>(name, seconds));
        }

        public void SetBool(string name, bool value) { SetFloat(name, value ? 1f : 0f); }

        public void SetFloat(string name, float value)
        {
            if (m_Parameters == null) m_Parameters = new Dictionary<string, float>();
            m_Parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Parameters != null && m_Parameters.TryGetValue(name, out value) ? value : 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_Name = m_State < m_States.Count ? m_States[m_State].Key : "";
            return info;
        }

        internal override void OnLive(bool live)
        {
            if (live) { m_State = 0; m_Time = 0f; }
        }

        internal override void Tick(float deltaTime)
        {
            if (m_State + 1 >= m_States.Count || m_States[m_State].Value <= 0f) return;
            m_Time += deltaTime;
            if (m_Time >= m_States[m_State].Value) { m_Time = 0f; m_State++; }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public float time;

        public void Pause() { }

        public void Stop() { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }
}
