// Stand-in for the Unity engine's objects: a plain host for the game's scripts, not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_Destroyed;

        /// <summary>
        /// Clones a GameObject with its children and components. References inside the cloned
        /// hierarchy point at the clone's own objects.
        /// </summary>
        public static Object Instantiate(Object i_Original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree((GameObject)i_Original, map);
            clone.name += "(Clone)";
            foreach (Object copy in map.Values)
            {
                if (!(copy is Component)) continue;
                for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(copy);
                        if (value is Object reference && map.ContainsKey(reference))
                        {
                            field.SetValue(copy, map[reference]);
                        }
                        else if (value is Object[] array)
                        {
                            Array remapped = (Array)array.Clone();
                            for (int k = 0; k < array.Length; k++)
                            {
                                if (array[k] != null && map.ContainsKey(array[k])) remapped.SetValue(map[array[k]], k);
                            }
                            field.SetValue(copy, remapped);
                        }
                    }
                }
            }
            return clone;
        }

        static GameObject CloneTree(GameObject i_Source, Dictionary<Object, Object> i_Map)
        {
            GameObject copy = new GameObject(i_Source.name);
            copy.layer = i_Source.layer;
            copy.SetActive(i_Source.activeSelf);
            copy.transform.localPosition = i_Source.transform.localPosition;
            copy.transform.localEulerAngles = i_Source.transform.localEulerAngles;
            copy.transform.localScale = i_Source.transform.localScale;
            i_Map[i_Source] = copy;
            i_Map[i_Source.transform] = copy.transform;
            foreach (Component component in i_Source.m_Components)
            {
                if (component is Transform) continue;
                Component clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour) behaviour.m_Awake = behaviour.m_Started = false;
                copy.Attach(clone);
                i_Map[component] = clone;
            }
            foreach (Transform child in i_Source.transform.m_Children)
            {
                CloneTree(child.gameObject, i_Map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        public static void Destroy(Object i_Object, float i_Delay = 0.0f)
        {
            EngineLoop.DestroyLater(i_Object, i_Delay);
        }

        /// <summary>The first live object of type T in the scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineLoop.Find<T>();
        }

        /// <summary>As in the engine, a destroyed object equals null.</summary>
        public static bool operator ==(Object i_A, Object i_B)
        {
            bool aNull = i_A is null || i_A.m_Destroyed;
            bool bNull = i_B is null || i_B.m_Destroyed;
            return (aNull && bNull) || (!aNull && !bNull && ReferenceEquals(i_A, i_B));
        }

        public static bool operator !=(Object i_A, Object i_B)
        {
            return !(i_A == i_B);
        }
    }

    public sealed class GameObject : Object
    {
        public int layer;
        internal List<Component> m_Components = new List<Component>();
        internal bool m_IsAsset;

        public GameObject(string i_Name)
        {
            name = i_Name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>Active, in the scene (not an asset) and not destroyed, with all its parents.</summary>
        internal bool IsLive
        {
            get
            {
                Transform parent = transform.parent;
                return !m_Destroyed && !m_IsAsset && activeSelf && (parent == null || parent.gameObject.IsLive);
            }
        }

        public void SetActive(bool i_Value)
        {
            activeSelf = i_Value;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            Attach(component);
            return component;
        }

        internal void Attach(Component i_Component)
        {
            i_Component.gameObject = this;
            m_Components.Add(i_Component);
            EngineLoop.Register(i_Component);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_Components)
            {
                if (component is T found) return found;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int k = 0; found == null && k < transform.m_Children.Count; k++)
            {
                found = transform.m_Children[k].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awake;
        internal bool m_Started;

        public void Invoke(string i_Method, float i_Delay)
        {
            EngineLoop.AddInvoke(this, i_Method, i_Delay);
        }

        public void CancelInvoke(string i_Method)
        {
            EngineLoop.CancelInvoke(this, i_Method);
        }
    }

    /// <summary>
    /// Children move with their parent; no rotation is inherited, so localEulerAngles is the world
    /// rotation.
    /// </summary>
    public class Transform : Component
    {
        Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        /// <summary>Keeps the world position, as the engine does.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        internal void SetParent(Transform i_Parent, bool i_KeepWorld)
        {
            Vector3 world = position;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = i_Parent;
            if (i_Parent != null) i_Parent.m_Children.Add(this);
            if (i_KeepWorld) position = world;
        }

        float Yaw { get { return localEulerAngles.y * MathF.PI / 180.0f; } }

        public Vector3 forward
        {
            get
            {
                float pitch = localEulerAngles.x * MathF.PI / 180.0f;
                return new Vector3(MathF.Sin(Yaw) * MathF.Cos(pitch), -MathF.Sin(pitch), MathF.Cos(Yaw) * MathF.Cos(pitch));
            }
        }

        public Vector3 right
        {
            get { return new Vector3(MathF.Cos(Yaw), 0.0f, -MathF.Sin(Yaw)); }
        }

        /// <summary>Turns forward toward the target; the up is always the world's.</summary>
        public void LookAt(Vector3 i_Target, Vector3 i_WorldUp = default)
        {
            Vector3 dir = (i_Target - position).normalized;
            if (dir.sqrMagnitude == 0.0f) return;
            localEulerAngles = new Vector3(-MathF.Asin(dir.y) * 180.0f / MathF.PI, MathF.Atan2(dir.x, dir.z) * 180.0f / MathF.PI, 0.0f);
        }
    }
}
