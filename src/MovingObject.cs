using UnityEngine;

/// <summary>
/// Base of everything that walks the level: hit points and stats, a straight run to a target (no
/// pathfinding), hurt, death, knockback and the tile it stands on.
/// </summary>
public class MovingObject : MonoBehaviour
{
    public class Movement
    {
        public Vector3 m_To;
        public Vector3 m_Dir;
    }

    public Transform _transform;
    protected Rigidbody _rigidbody;
    protected bool bIsPlayer;

    public int m_MaxHP;
    public int m_HP;
    public int m_AttackPower;
    public int m_Defense;
    public float mHurtKnockback;

    protected int mTileX;
    protected int mTileY;
    protected int mTileIndex;

    bool m_IsMoving;

    protected Movement MovementData { get; } = new Movement();
    protected float RotateSpeed { get; set; }
    protected float MaxSpeed { get; set; }
    protected float AccSpeed { get; set; }
    protected float MinSpeed { get; set; }
    protected float WantedSpeedAtDistance { get; set; }
    protected float CurrentSpeed { get; private set; }

    protected virtual void Awake()
    {
        _transform = transform;
        _rigidbody = GetComponent<Rigidbody>();
    }

    /// <summary>False when i_To is where it stands; else a run there starts.</summary>
    public bool StartMoveTo(Vector3 i_To)
    {
        if (Vector3.Distance(_transform.position, i_To) < 0.01f)
        {
            return false;
        }
        ChangeMoveTo(i_To);
        m_IsMoving = true;
        return true;
    }

    public bool StartChargeTo(Vector3 i_To)
    {
        return StartMoveTo(i_To);
    }

    public void ChangeMoveTo(Vector3 i_To)
    {
        MovementData.m_To = i_To;
        MovementData.m_Dir = (i_To - _transform.position).normalized;
    }

    public void StopMoveTo()
    {
        m_IsMoving = false;
        CurrentSpeed = 0.0f;
    }

    /// <summary>
    /// Each frame of a run: the speed rises by AccSpeed a second toward MaxSpeed, and falls toward
    /// MinSpeed within WantedSpeedAtDistance of the target.
    /// </summary>
    protected void UpdateMovingSpeed()
    {
        if (m_IsMoving)
        {
            float dist = Vector3.Distance(_transform.position, MovementData.m_To);
            float wanted = Mathf.Lerp(MinSpeed, MaxSpeed, dist / WantedSpeedAtDistance);
            CurrentSpeed = Mathf.MoveTowards(CurrentSpeed, wanted, AccSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// One frame of a run at CurrentSpeed, without passing the target, turning toward it when
    /// i_Turn. Returns false once arrived.
    /// </summary>
    public bool UpdateMovement(bool i_Turn)
    {
        Vector3 toTarget = MovementData.m_To - _transform.position;
        bool arrived = toTarget.magnitude <= CurrentSpeed * Time.deltaTime;
        if (arrived)
        {
            _transform.position = MovementData.m_To;
        }
        else
        {
            MovementData.m_Dir = toTarget.normalized;
            _transform.position += MovementData.m_Dir * (CurrentSpeed * Time.deltaTime);
        }

        if (i_Turn)
        {
            Vector3 forward = _transform.forward;
            forward += (MovementData.m_Dir - forward) * Mathf.Clamp(RotateSpeed * Time.deltaTime, 0.0f, 1.0f);
            _transform.LookAt(_transform.position + forward);
        }

        UpdateTileData();
        return !arrived;
    }

    /// <summary>HP loses the damage less the defense, never below 0. A non-player dies at 0.</summary>
    public virtual void Hurt(int i_Damage, Vector3 i_Origin, bool i_Charge)
    {
        m_HP = Mathf.Max(m_HP - Mathf.Max(i_Damage - m_Defense, 0), 0);
        if (!bIsPlayer && m_HP <= 0)
        {
            Dead();
        }
    }

    public virtual void Dead()
    {
        gameObject.SetActive(false);
    }

    /// <summary>Pushes the body i_Strength units away from i_Origin, along the floor.</summary>
    protected void KnockBack(Vector3 i_Pos, Rigidbody i_Body, Vector3 i_Origin, float i_Strength)
    {
        Vector3 away = i_Pos - i_Origin;
        away.y = 0.0f;
        i_Body.transform.position += away.normalized * i_Strength;
    }

    public virtual void UpdateTileData()
    {
        float size = LevelBuilder.Instance.m_TileSize;
        mTileX = Mathf.FloorToInt(_transform.position.x / size);
        mTileY = Mathf.FloorToInt(_transform.position.z / size);
        mTileIndex = mTileY * LevelBuilder.Instance.m_Columns + mTileX;
    }
}
