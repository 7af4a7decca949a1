// Stand-in for the Unity engine's animation, rendering and camera components. There is no art and
// no renderer: meshes, textures and materials are named placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public string clip { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Play(string i_Clip)
        {
            clip = i_Clip;
            isPlaying = true;
        }
    }

    /// <summary>Every state lasts one second: the normalized time grows with Time.deltaTime.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        string m_State;
        internal float m_Time;

        public void Play(string i_State)
        {
            m_State = i_State;
            m_Time = 0.0f;
        }

        public void SetFloat(string i_Name, float i_Value)
        {
            m_Floats[i_Name] = i_Value;
        }

        public float GetFloat(string i_Name)
        {
            return m_Floats.TryGetValue(i_Name, out float value) ? value : 0.0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int i_Layer)
        {
            return new AnimatorStateInfo(m_State, m_Time);
        }
    }

    public struct AnimatorStateInfo
    {
        string m_Name;

        internal AnimatorStateInfo(string i_Name, float i_Time)
        {
            m_Name = i_Name;
            normalizedTime = i_Time;
        }

        public float normalizedTime { get; private set; }

        public bool IsName(string i_Name)
        {
            return m_Name == i_Name;
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        /// <summary>The renderer's own materials.</summary>
        public Material[] materials;
        public Mesh sharedMesh;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Mesh : Object
    {
    }

    public class Texture : Object
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }
}
