// Stand-in for the Unity engine's math, time, log and layer helpers that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float i_X, float i_Y, float i_Z)
        {
            x = i_X;
            y = i_Y;
            z = i_Z;
        }

        public static Vector3 zero { get { return new Vector3(0.0f, 0.0f, 0.0f); } }
        public static Vector3 up { get { return new Vector3(0.0f, 1.0f, 0.0f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return MathF.Sqrt(sqrMagnitude); } }

        /// <summary>Length 1, or zero for a vector too short to have a direction.</summary>
        public Vector3 normalized
        {
            get { return magnitude > 1e-5f ? this * (1.0f / magnitude) : zero; }
        }

        public static Vector3 operator +(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x + i_B.x, i_A.y + i_B.y, i_A.z + i_B.z); }
        public static Vector3 operator -(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x - i_B.x, i_A.y - i_B.y, i_A.z - i_B.z); }
        public static Vector3 operator *(Vector3 i_A, float i_F) { return new Vector3(i_A.x * i_F, i_A.y * i_F, i_A.z * i_F); }

        public static float Dot(Vector3 i_A, Vector3 i_B) { return i_A.x * i_B.x + i_A.y * i_B.y + i_A.z * i_B.z; }
        public static float Distance(Vector3 i_A, Vector3 i_B) { return (i_A - i_B).magnitude; }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
        }
    }

    public static class Mathf
    {
        public static float Abs(float i_Value) { return MathF.Abs(i_Value); }
        public static int Max(int i_A, int i_B) { return Math.Max(i_A, i_B); }
        public static int FloorToInt(float i_Value) { return (int)MathF.Floor(i_Value); }
        public static float Clamp(float i_Value, float i_Min, float i_Max) { return MathF.Min(MathF.Max(i_Value, i_Min), i_Max); }
        public static float Lerp(float i_A, float i_B, float i_T) { return i_A + (i_B - i_A) * Clamp(i_T, 0.0f, 1.0f); }

        public static float MoveTowards(float i_Current, float i_Target, float i_MaxDelta)
        {
            return i_Current + Clamp(i_Target - i_Current, -i_MaxDelta, i_MaxDelta);
        }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static float Range(float i_Min, float i_Max)
        {
            return i_Min + (float)s_Random.NextDouble() * (i_Max - i_Min);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object i_Message)
        {
            Console.WriteLine(i_Message);
        }
    }

    public static class LayerMask
    {
        static Dictionary<string, int> s_Layers = new Dictionary<string, int>();

        /// <summary>Layers are numbered in the order their names are first asked.</summary>
        public static int NameToLayer(string i_Name)
        {
            if (!s_Layers.ContainsKey(i_Name)) s_Layers[i_Name] = s_Layers.Count;
            return s_Layers[i_Name];
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
