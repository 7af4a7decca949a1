using System;
using System.Collections.Generic;

/// <summary>
/// States are ints with optional callbacks. SetState runs UNLOAD of the old state and LOAD of the
/// new one; setting the state it is already in does nothing.
/// </summary>
public class StateMachine
{
    public enum CallbackType
    {
        LOAD,
        UPDATE,
        UNLOAD,
        LATE_UPDATE,
        FIXED_UPDATE,
    }

    Dictionary<int, Action[]> m_Callbacks = new Dictionary<int, Action[]>();
    int m_CurrentState = -1;

    public int CurrentState
    {
        get { return m_CurrentState; }
    }

    public void AddState(int i_State)
    {
        m_Callbacks[i_State] = new Action[Enum.GetValues<CallbackType>().Length];
    }

    public void AddCallback(int i_State, CallbackType i_Type, Action i_Callback)
    {
        m_Callbacks[i_State][(int)i_Type] += i_Callback;
    }

    public void SetState(int i_State)
    {
        if (i_State != m_CurrentState)
        {
            Run(CallbackType.UNLOAD);
            m_CurrentState = i_State;
            Run(CallbackType.LOAD);
        }
    }

    public void OnUpdate()
    {
        Run(CallbackType.UPDATE);
    }

    public void OnLateUpdate()
    {
        Run(CallbackType.LATE_UPDATE);
    }

    public void OnFixedUpdate()
    {
        Run(CallbackType.FIXED_UPDATE);
    }

    void Run(CallbackType i_Type)
    {
        Action[] callbacks;
        if (m_Callbacks.TryGetValue(m_CurrentState, out callbacks) && callbacks[(int)i_Type] != null)
        {
            callbacks[(int)i_Type]();
        }
    }
}
