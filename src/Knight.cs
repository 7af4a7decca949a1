/*
 * Keeps the knight's auto targets and block flag and plays its animations through m_Mecanim. Horse
 * must be set before CheckToAttack runs, because range is measured from the horse's _transform.
 * HurtStart and DeadStart write the animator's "side" float before switching state.
 */
using UnityEngine;

/// <summary>
/// The knight riding the horse: its auto targets, its block and its own animations.
/// </summary>
public class Knight : MonoBehaviour
{
    [HideInInspector] public PlayerController Horse;

    public MecanimControl m_Mecanim;
    public float m_AttackRange = 3.0f;
    public bool m_Blocking;

    [HideInInspector] public MovingObject m_AutoEnemyAttack;
    [HideInInspector] public MovingObject m_CurrenEnemyAttack;
    [HideInInspector] public InteractiveObject m_AutoInteractWith;

    public void CancelAutoEnemyAttack()
    {
        m_AutoEnemyAttack = null;
        m_CurrenEnemyAttack = null;
    }

    public void CancelAutoInteract()
    {
        m_AutoInteractWith = null;
    }

    /// <summary>
    /// An inactive enemy never counts. The range is inclusive, so at the default 3.0 an enemy
    /// exactly 3 units away can be attacked.
    /// </summary>
    public bool CheckToAttack(MovingObject i_Enemy)
    {
        return i_Enemy.gameObject.activeSelf && Vector3.Distance(Horse._transform.position, i_Enemy._transform.position) <= m_AttackRange;
    }

    public bool IsBlocking()
    {
        return m_Blocking;
    }

    public void Celebration()
    {
        m_Mecanim.SetTarget(MecanimControl.KnightCelebration);
    }

    public void HurtStart(float i_Side)
    {
        m_Mecanim.m_Anim.SetFloat("side", i_Side);
        m_Mecanim.SetTarget(MecanimControl.KnightHurt);
    }

    public void DeadStart(float i_Side)
    {
        m_Mecanim.m_Anim.SetFloat("side", i_Side);
        m_Mecanim.SetTarget(MecanimControl.KnightDead);
    }
}
