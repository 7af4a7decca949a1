using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays animator states by name and calls back when the current state reaches a normalized time.
/// </summary>
public class MecanimControl : MonoBehaviour
{
    public const string HorseIdle = "HorseIdle";
    public const string HorseRun = "HorseRun";
    public const string HorseChargeWall = "HorseChargeWall";
    public const string KnightCelebration = "KnightCelebration";
    public const string KnightHurt = "KnightHurt";
    public const string KnightDead = "KnightDead";

    class AnimEvent
    {
        public string m_State;
        public float m_Time;
        public int m_Type;
        public Action<int> m_Callback;
        public bool m_Once;
    }

    public Animator m_Anim;
    List<AnimEvent> m_Events = new List<AnimEvent>();

    public void SetTarget(string i_State)
    {
        m_Anim.Play(i_State);
    }

    /// <summary>
    /// Calls i_Callback(i_Type) once i_State has played to i_Time; a one-shot event is then removed.
    /// </summary>
    public void AddEvent(string i_State, float i_Time, int i_Type, Action<int> i_Callback, bool i_Once)
    {
        m_Events.Add(new AnimEvent { m_State = i_State, m_Time = i_Time, m_Type = i_Type, m_Callback = i_Callback, m_Once = i_Once });
    }

    void Update()
    {
        AnimatorStateInfo info = m_Anim.GetCurrentAnimatorStateInfo(0);
        foreach (AnimEvent animEvent in m_Events.ToArray())
        {
            if (info.IsName(animEvent.m_State) && info.normalizedTime >= animEvent.m_Time)
            {
                if (animEvent.m_Once)
                {
                    m_Events.Remove(animEvent);
                }
                animEvent.m_Callback(animEvent.m_Type);
            }
        }
    }
}
