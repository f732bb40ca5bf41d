/*
 * Stand-in for the Unity player's own loop, which the engine does not expose: the host (example/, or a
 * test) registers the scene builders, loads a scene, feeds input and runs frames. Each frame sends
 * Start (before a behaviour's first update), FixedUpdate, Update, the engine's own updates (animators,
 * audio) and LateUpdate to live behaviours, then carries out a pending Application.LoadLevel.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static string s_NextScene;

        public static Dictionary<string, Action> m_Scenes = new Dictionary<string, Action>();
        public static string m_Scene;
        public static bool m_Quit;

        // The live objects of the scene, in the order they were made.
        public static List<GameObject> Objects()
        {
            return s_Objects.FindAll(go => go.activeInHierarchy);
        }

        // A prefab: kept out of the scene, so it never wakes and is never found.
        public static void MakeAsset(GameObject go)
        {
            go.m_Asset = true;
        }

        internal static void Sync(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) c.Sync();
            foreach (GameObject child in go.m_Children.ToArray()) Sync(child);
        }

        public static void LoadScene(string name)
        {
            s_NextScene = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (go.m_Parent == null && !go.m_Keep) Object.Destroy(go);
            m_Scene = name;
            m_Scenes[name]();
        }

        public static void PressKey(KeyCode key)
        {
            Input.s_Keys.Add(key);
        }

        public static void SetMouse(bool held, Vector3 position)
        {
            Input.s_Held = held;
            Input.mousePosition = position;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (Component c in Live())
                if (c.m_Live && !c.m_Started) { c.m_Started = true; c.Send("Start"); }
            Send("FixedUpdate");
            Send("Update");
            foreach (Component c in Live())
                if (c.m_Live) c.Tick(deltaTime);
            Send("LateUpdate");
            Input.s_Keys.Clear();
            Input.s_WasHeld = Input.s_Held;
            if (s_NextScene != null && !m_Quit) LoadScene(s_NextScene);
        }

        private static void Send(string message)
        {
            foreach (Component c in Live())
                if (c.m_Live && c.m_Started) c.Send(message);
        }

        private static List<Component> Live()
        {
            List<Component> live = new List<Component>();
            foreach (GameObject go in s_Objects)
                foreach (Component c in go.m_Components)
                    if (c.m_Live) live.Add(c);
            return live;
        }

        internal static void Quit()
        {
            foreach (Component c in Live()) c.Send("OnApplicationQuit");
            m_Quit = true;
        }

        // Ends everything that was running, as a new start of the program would find it.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.m_Parent == null) Object.Destroy(go);
            s_NextScene = null;
            m_Scene = null;
            m_Quit = false;
            Input.s_Keys.Clear();
            Input.s_Held = Input.s_WasHeld = false;
        }
    }
}
