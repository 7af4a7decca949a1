/*
 * Controls the player's horse through a small state machine. MoveTo walks it to a point, Holding
 * and Released form a drag-to-charge gesture, and collisions during a charge hurt enemies and
 * break breakable objects. Update ticks the machine only while the game is not paused; each paused
 * frame forces idle and drops automatic attack and interaction targets. Start reads the equipped
 * indices from EquipmentManager to pick meshes, textures, sword and shield and, outside test mode,
 * max HP, attack and defense. Hurt chooses between blocking, knockback and death, and death starts
 * the end game two seconds later.
 */
using UnityEngine;


public class PlayerController : MovingObject
{
    /// <summary>
    /// Charge length in world units; it is also reused as the moving state's MaxSpeed and as the
    /// upper bound of the idle sound delay.
    /// </summary>
    const float m_ChargeDistance = 15.0f;
    const float m_MinSqrDistToCharge = 2.5f;
    /// <summary>
    /// Seconds the drag must stay at least 2 units long before a release can start a charge.
    /// </summary>
    const float m_MinTimeToCharge = 1.25f;


    /// <summary>
    /// Values are cast to int for StateMachine; fail and success are registered without callbacks.
    /// </summary>
    public enum States
    {
        idle,
        moving,

        charge,
        holding,

        fail,
        success,
    }
    
    public Knight m_Knight;
    public GameObject m_EndCamSequence;

    // Hold Aim
    public GameObject m_FloorMarker;
    public GameObject m_FloorInteract;

    //Slash Animation
    public Animation m_SlashFx;
    [HideInInspector]public FaceCamera m_SlashScript;

    //Joust Visuals
    public GameObject m_JoustingChargeOriginal;
    /// <summary>
    /// Replaced in Awake by the component on a fresh copy of m_JoustingChargeOriginal.
    /// </summary>
    public JoustingTimeAdjust m_JoustingCharge;
    public Animation m_JoustingTrail;
    /// <summary>
    /// Lets StartCharge and CancelCharge fire once each time the drag crosses the 2 unit threshold.
    /// </summary>
    bool bChargeAnimPlaying = false;

    // for equipment....
    public SkinnedMeshRenderer m_KnightRenderer;
    public SkinnedMeshRenderer m_HorseRenderer;
    public GameObject[] m_SwordGameObj;
    public GameObject[] m_ShieldGameObjs;

    // hud......
    private HudWindow oHudWindow;
    private int mKey;

    MecanimControl  m_Mecanim;
    float m_CurrentDirAnimSpeed;
    float m_CurrentMoveAnimSpeed;

    Vector3 m_HoldingStartPos;
    Vector3 m_HoldingCurrentPos;
    float m_Timer;
    bool bActiveTexture;
    /// <summary>
    /// Last tile index that triggered enemy activation. It is zeroed while paused, so the first
    /// tile update after a pause activates enemies again unless the tile index is 0.
    /// </summary>
    float mOldTileIndex;

    public GameObject mDamageBarRef;
    private GameObject mDamageBarObj;
    private DamageMeter mDamageMeter;

    [HideInInspector]public bool m_IsDead;

    bool m_IsBrakingCharge;
    bool m_IsBrakingMove;
    float m_CurrentBrakeSpeed;


    /// <summary>
    /// Set on each holding update while a charge is possible; Released needs it together with an
    /// expired timer.
    /// </summary>
    bool m_ChargeEnabled;

    StateMachine m_SM;

    #region Properties

    public HudWindow Hud {get{return oHudWindow;}}
    
    /// <summary>
    /// Setting Key before Start throws, since oHudWindow is only assigned there.
    /// </summary>
    public int Key
    {
        get { return mKey; }
        set 
        { 
            mKey = value;
            oHudWindow.SetKey(mKey);
        }
    }

    public float CurrentDirAnimSpeed
    {
        get { return m_CurrentDirAnimSpeed; }
    }

    public float CurrentMoveAnimSpeed
    {
        get { return m_CurrentMoveAnimSpeed; }
    }

    public States CurrentState
    {
        get { return (States)m_SM.CurrentState; }
    }

    #endregion

    #region Unity
    void OnDestroy()
    {
        m_SM = null;
    }

    protected override void Awake()
    {
        base.Awake();

        //Fill Joust Visual
        GameObject go = Instantiate(m_JoustingChargeOriginal) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        m_JoustingCharge = go.GetComponent<JoustingTimeAdjust>();
        foreach (GameObject gameobj in m_JoustingCharge.m_Waves)
        {
            gameobj.SetActive(false);
        }

        _rigidbody = GetComponent<Rigidbody>();
        bIsPlayer = true;
        m_SlashScript = m_SlashFx.GetComponentInChildren<FaceCamera>();

        m_Mecanim = gameObject.GetComponentInChildren<MecanimControl>();
        m_Knight.Horse = this;

        InitStateMachine();

        // desatach hold particle
        m_FloorMarker.transform.parent = null;
        m_FloorMarker.SetActive(false);
        m_FloorInteract.transform.parent = null;
        m_FloorInteract.SetActive(false);
    }

    void Start()
    {
        // Tournaments always show the last sword in m_SwordGameObj; everything else uses the
        // equipped indices.
        if (Singleton<GameplayManager>.Instance.IsTournament)
        {
            UpdateVisual(-1, -1, m_SwordGameObj.Length-1, -1);
        }
        else
        {
            UpdateVisual();
        }
        _transform.LookAt(LevelBuilder.Instance.GetRoomAtIndex(2).__transform.position);
        m_SM.SetState((int)States.idle);

        oHudWindow = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.Hud) as HudWindow;

        // In test mode the stats keep the values MovingObject already holds. Otherwise, with
        // m_Equip_Armor at 1 for example, m_MaxHP becomes mValueArmor[1] and HP starts full.
        if (ProgressionManager.Instance.m_TestMode == false)
        {
            m_MaxHP = EquipmentManager.Instance.mValueArmor[EquipmentManager.Instance.m_Equip_Armor];
            m_AttackPower = EquipmentManager.Instance.mValueSword[EquipmentManager.Instance.m_Equip_Sword];
            m_Defense = EquipmentManager.Instance.mValueHelmet[EquipmentManager.Instance.m_Equip_Helmet];
            m_HP = m_MaxHP;
        }


        InitDamageMeter();

        m_Mecanim.SetTarget(MecanimControl.HorseIdle);
    }

    /// <summary>
    /// A -1 argument falls back to the equipped index. The armor index picks both knight texture
    /// and mesh, and the helmet index picks the shield. An index outside its array throws.
    /// </summary>
    void UpdateVisual(int i_knight = -1,int i_Horse = -1,int i_Sword = -1,int i_Shield = -1)
    {
        if (i_knight == -1) i_knight = EquipmentManager.Instance.m_Equip_Armor;
        if (i_Horse == -1) i_Horse = EquipmentManager.Instance.m_Equip_Horse;
        if (i_Sword == -1) i_Sword = EquipmentManager.Instance.m_Equip_Sword;
        if (i_Shield == -1) i_Shield = EquipmentManager.Instance.m_Equip_Helmet;
        
        // Renderer.materials returns per-renderer instances, so the shared material is not
        // changed.
        m_KnightRenderer.materials[0].mainTexture = EquipmentManager.Instance.m_KnightTextures[i_knight];
        m_KnightRenderer.sharedMesh = EquipmentManager.Instance.m_KnightMeshs[i_knight];
        m_HorseRenderer.materials[0].mainTexture = EquipmentManager.Instance.m_HorseTextures[i_Horse];

        

        // All swords and shields are hidden before the chosen one is shown, so exactly one of each
        // stays active.
        foreach (GameObject go in m_SwordGameObj)
        {
            go.SetActive(false);
        }
        m_SwordGameObj[i_Sword].SetActive(true);

        foreach (GameObject go in m_ShieldGameObjs)
        {
            go.SetActive(false);
        }
        m_ShieldGameObjs[i_Shield].SetActive(true);
    }

    protected void Update()
    {
        if (Singleton<GameplayManager>.Instance.IsGamePaused == false) // disregard player movement in Pause screen.
        {
            UpdateMovingSpeed();
            UpdateAnimationValues();

            m_SM.OnUpdate();
        }
        else
        {
            // Forced on every paused frame, so a move, hold or charge does not continue after the
            // game resumes.
            m_SM.SetState((int)PlayerController.States.idle);
            m_Knight.CancelAutoEnemyAttack();
            m_Knight.CancelAutoInteract();
            mOldTileIndex = 0.0f;
        }
    }

    void LateUpdate()
    {
        m_SM.OnLateUpdate();
    }

    void FixedUpdate()
    {
        m_SM.OnFixedUpdate();
    }
    #endregion

    public void CancelMoveTo()
    {
        if (CurrentState == States.moving)
        {
            m_SM.SetState((int)States.idle);
        }
    }

    /// <summary>
    /// Only idle or moving accept a destination. While already moving, the target is changed in
    /// place; otherwise moving is entered only when StartMoveTo returns true.
    /// </summary>
    public void MoveTo(Vector3 i_MoveTo, bool i_OnInteractObj)
    {
        if (CanMove())
        {
            m_FloorInteract.SetActive(false);
            
            m_Knight.CancelAutoInteract();
            m_Knight.m_AutoEnemyAttack = null;
            m_Knight.m_CurrenEnemyAttack = null;

            if (CurrentState == States.moving)
            {
                if (m_Knight.m_AutoEnemyAttack == null && m_Knight.m_AutoInteractWith == null)
                {
                    m_FloorMarker.SetActive(true);
                    m_FloorMarker.GetComponent<Animation>().Play();
                }
                ChangeMoveTo(i_MoveTo);
            }
            else
            {
                if (StartMoveTo(i_MoveTo))
                {
                    m_SM.SetState((int)States.moving);
                }
            }
        }
    }

    /// <summary>
    /// Clears the automatic targets on every call, and passing i_UpdatePos as false keeps the last
    /// drag point. The point is flattened to the player's height so the drag vector stays
    /// horizontal. The holding state can only be entered from idle.
    /// </summary>
    public void Holding(Vector3 i_HoldPos, bool i_UpdatePos = true)
    {
        m_Knight.m_AutoInteractWith = null;
        m_Knight.m_AutoEnemyAttack = null;

        if (i_UpdatePos == true)
        {
            m_HoldingCurrentPos = i_HoldPos;
            m_HoldingCurrentPos.y = _transform.position.y;
        }

        if ((States)m_SM.CurrentState == States.idle)
        {
            m_SM.SetState((int)States.holding);
        }
    }

    /// <summary>
    /// Only acts in holding, and the charge heads away from the drag. With the player at the origin
    /// and the point dragged to (0, 0, -3), dir is (0, 0, 3) and the target is (0, 0, 15). An early
    /// release, or a failed StartChargeTo, goes back to idle.
    /// </summary>
    public void Released()
    {
        if (CurrentState == States.holding)
        {
            if (m_Timer <= 0.0f && m_ChargeEnabled)
            {
                m_ChargeEnabled = false;
                m_FloorMarker.SetActive(false);

                Vector3 dir = m_HoldingStartPos - m_HoldingCurrentPos;
                
                Vector3 target = _transform.position + (dir.normalized * m_ChargeDistance);
                if (StartChargeTo(target))
                {
                    m_SM.SetState((int)States.charge);
                }
                else
                {
                    m_SM.SetState((int)States.idle);
                }
            }
            else
            {
                m_SM.SetState((int)States.idle);
            }
        }
    }

    public bool IsMoving()
    {
        States crState = CurrentState;
        return (crState == States.charge) || (crState == States.moving);
    }

    public void SuccessCelebration()
    {
        m_SM.SetState((int)States.success);

		InputManager.Instance.DetectionEnable = false;
        m_Knight.Celebration();
    }

    /// <summary>
    /// holding, charge, fail and success all block MoveTo.
    /// </summary>
    private bool CanMove()
    {
        States crState = CurrentState;
        return (crState == States.idle) || (crState == States.moving);
    }


    void InitDamageMeter()
    {
        mDamageBarObj = Instantiate(mDamageBarRef) as GameObject;
        mDamageBarObj.transform.parent = transform.parent;
        mDamageMeter = mDamageBarObj.GetComponent<DamageMeter>();
        Debug.Log("InitDamageMeter");
    }

    #region State Machine Management
    /// <summary>
    /// idle gets only enter and exit callbacks, and fail and success get none.
    /// </summary>
    void InitStateMachine()
    {
        m_SM = new StateMachine();
        m_SM.AddState((int)States.idle);
        m_SM.AddState((int)States.charge);
        m_SM.AddState((int)States.holding);
        m_SM.AddState((int)States.moving);
        m_SM.AddState((int)States.fail);
        m_SM.AddState((int)States.success);

        m_SM.AddCallback((int)States.idle, StateMachine.CallbackType.LOAD, StateIdle_Enter);
        m_SM.AddCallback((int)States.idle, StateMachine.CallbackType.UNLOAD, StateIdle_Exit);

        m_SM.AddCallback((int)States.moving, StateMachine.CallbackType.LOAD, StateMoving_Enter);
        m_SM.AddCallback((int)States.moving, StateMachine.CallbackType.UPDATE, StateMoving_Update);
        m_SM.AddCallback((int)States.moving, StateMachine.CallbackType.UNLOAD, StateMoving_Exit);

        m_SM.AddCallback((int)States.holding, StateMachine.CallbackType.LOAD, StateHolding_Enter);
        m_SM.AddCallback((int)States.holding, StateMachine.CallbackType.UPDATE, StateHolding_Update);
        m_SM.AddCallback((int)States.holding, StateMachine.CallbackType.UNLOAD, StateHolding_Exit);

        m_SM.AddCallback((int)States.charge, StateMachine.CallbackType.LOAD, StateCharge_Enter);
        m_SM.AddCallback((int)States.charge, StateMachine.CallbackType.UPDATE, StateCharge_Update);
        m_SM.AddCallback((int)States.charge, StateMachine.CallbackType.UNLOAD, StateCharge_Exit);
    }

    void StateIdle_Enter()
    {
        m_Mecanim.SetTarget(MecanimControl.HorseIdle);

        IdleHorseSound();

        // Entering idle drops an auto-interact target that is out of range of the stop position
        // and an auto-attack target that CheckToAttack rejects.
        if (m_Knight.m_AutoInteractWith != null && 
            !m_Knight.m_AutoInteractWith.IsInRange(_transform.position))
        {
            m_Knight.CancelAutoInteract();
        }

        if (m_Knight.m_AutoEnemyAttack != null &&
            !m_Knight.CheckToAttack(m_Knight.m_AutoEnemyAttack))
        {
            m_Knight.CancelAutoEnemyAttack();
        }
    }

    void StateIdle_Exit()
    {
        // Cancels the pending self-rescheduled idle sound so it does not play after idle ends.
        CancelInvoke("IdleHorseSound");
    }

    void IdleHorseSound()
    {
        // Before the game starts, no sound plays and the chain stops until idle is entered again.
        // Otherwise the next call is scheduled 5 to 15 seconds later.
        if (Singleton<GameplayManager>.Instance.IsGameStarted == true)
        {
            Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.pl_pmk_horse_idle, gameObject);
            float cd_value = Random.Range(5.0f, m_ChargeDistance);
            Invoke("IdleHorseSound", cd_value);
        }
    }

    void StateCharge_Enter()
    {
        // Charge tuning is far faster than walking: MaxSpeed 50 against 15, AccSpeed 50 against 5
        // and RotateSpeed 20 against 7. These values persist until another state sets them.
        RotateSpeed = 20.0f;
        MaxSpeed = 50.0f;
        AccSpeed = 50.0f;
        MinSpeed = 0.0f;
        WantedSpeedAtDistance = 1.0f;
        Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.pl_pmk_charge02, gameObject);
        m_Mecanim.SetTarget(MecanimControl.HorseRun);
        m_IsBrakingCharge = false;
        m_IsBrakingMove = false;

        //Joust Fx
        m_JoustingTrail.Play("fxJoustingTrailIN");
    }

    void StateCharge_Update()
    {
        // When UpdateMovement returns false, the charge turns into braking and the current speed
        // is captured. Two one-shot events on the wall-charge animation, registered with 0.5 and
        // 1.0, then stop the slide (BrakeMoveEnded) and return to idle (BrakeEnded).
        if (m_IsBrakingCharge == false)
        {
            if (UpdateMovement(true) == false)
            {
                m_IsBrakingMove = true;
                m_IsBrakingCharge = true;
                m_CurrentBrakeSpeed = CurrentSpeed;

                m_Mecanim.AddEvent(MecanimControl.HorseChargeWall, 0.5f, 0, BrakeMoveEnded, true);
                m_Mecanim.AddEvent(MecanimControl.HorseChargeWall, 1.0f, 0, BrakeEnded, true);

                m_Mecanim.SetTarget(MecanimControl.HorseChargeWall);
            }
        }
        else
        {
            if (m_IsBrakingMove)
            {
                // The slide speed decays toward zero by deltaTime times 5 each frame. From 50 with
                // a 0.02 second frame, the speed drops to 45 and the player moves 0.9 units
                // forward.
                m_CurrentBrakeSpeed = Mathf.Lerp(m_CurrentBrakeSpeed, 0.0f, Time.deltaTime * 5.0f);
                _transform.position += _transform.forward * (Time.deltaTime * m_CurrentBrakeSpeed);
            }
        }
    }

    void BrakeMoveEnded(int i_Type)
    {
        m_IsBrakingMove = false;
    }

    void BrakeEnded(int i_Type)
    {
        m_SM.SetState((int)States.idle);
    }

    void StateCharge_Exit()
    {
        StopMoveTo();

        //Joust Fx
        m_JoustingTrail.Play("fxJoustingTrailOUT");
    }

    /// <summary>
    /// Both hold points start at the player's position, so the drag stays zero until Holding
    /// reports a point.
    /// </summary>
    void StateHolding_Enter()
    {
        m_HoldingCurrentPos = _transform.position;
        m_HoldingStartPos = _transform.position;

        m_Timer = m_MinTimeToCharge;

        m_Mecanim.SetTarget(MecanimControl.HorseIdle);
        m_ChargeEnabled = false;

        bActiveTexture = false;
    }

    void StateHolding_Update()
    {
        // The horse faces away from the drag, toward one unit beyond the start point; a zero drag
        // keeps the current facing.
        Vector3 dir = m_HoldingStartPos - m_HoldingCurrentPos;
        if (dir.sqrMagnitude > 0.0f)
        {
            Vector3 pos = m_HoldingStartPos + dir.normalized;
            _transform.LookAt(pos, Vector3.up);
        }

        float dist = Vector3.Distance(m_HoldingStartPos, m_HoldingCurrentPos);
        if (dist >= 2.0f)
        {
            m_Timer -= Time.deltaTime;
        }

        // A charge is offered only once the timer has expired and the drag is still long. The
        // marker then sits 15 units ahead in the charge direction, at height 0.05.
        bool isCharging = m_Timer <= 0.0f && dist >= 2.0f;
        if (isCharging)
        {
            if (!bActiveTexture)
            {
                bActiveTexture = true;
                m_FloorMarker.SetActive(true);
                m_FloorMarker.GetComponent<Animation>().Play();
            }

            Vector3 chargeDir = m_HoldingStartPos - m_HoldingCurrentPos;
            Vector3 target = _transform.position + (chargeDir.normalized * m_ChargeDistance);
            target.y = 0.05f;
            m_FloorMarker.transform.position = target;

            m_ChargeEnabled = true;
        }
        else
        {
            m_ChargeEnabled = false;
            if (bActiveTexture)
            {
                bActiveTexture = false;
                m_FloorMarker.SetActive(false);
            }
        }

        //Play Charge Anim
        if (dist >= 2.0f)
        {
            // The first frame the drag reaches 2 units restarts the timer at 1.25 seconds and
            // undoes that frame's decrement, so a charge needs 1.25 seconds of unbroken long drag.
            // Falling below 2 units cancels the effect, and the wait restarts on the next
            // crossing.
            if (bChargeAnimPlaying == false)
            {
                Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.pl_pmk_charge01, gameObject);
                m_Timer = m_MinTimeToCharge;
                m_JoustingCharge.StartCharge(m_MinTimeToCharge);
                bChargeAnimPlaying = true;
            }
        }
        else
        {
            if (bChargeAnimPlaying)
            {
                m_JoustingCharge.CancelCharge();
                bChargeAnimPlaying = false;
            }
        }

    }

    void StateHolding_Exit()
    {
        // The charge effect is cancelled on every exit, including a release into charge.
        m_JoustingCharge.CancelCharge();
        bChargeAnimPlaying = false;
    }

    void StateMoving_Enter()
    {
        Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.pl_pmk_horse_move, gameObject);
        m_Mecanim.SetTarget(MecanimControl.HorseRun);

        AccSpeed = 5.0f;
        RotateSpeed = 7.0f;
        MaxSpeed = m_ChargeDistance;
        MinSpeed = 1.0f;
        WantedSpeedAtDistance = 10.0f;

        if (m_Knight.m_AutoEnemyAttack == null && m_Knight.m_AutoInteractWith == null)
        {
            m_FloorMarker.SetActive(true);
            m_FloorMarker.GetComponent<Animation>().Play();
        }

        // An auto-interact target that is not in range of the destination is dropped, and the
        // floor marker is shown as for a plain move.
        if (m_Knight.m_AutoInteractWith != null)
        {         
            if (!m_Knight.m_AutoInteractWith.IsInRange(MovementData.m_To))
            {
                Debug.Log("Path Block!!");
                m_Knight.CancelAutoInteract();

                m_FloorMarker.SetActive(true);
                m_FloorMarker.GetComponent<Animation>().Play();
            }
        }
            
    }

    void StateMoving_Update()
    {
        // The marker follows the current destination, lifted 0.1 units, because ChangeMoveTo can
        // change the destination mid-walk.
        m_FloorMarker.transform.position = MovementData.m_To + (Vector3.up * 0.1f);

        if (!UpdateMovement(true))
        {
            m_SM.SetState((int)States.idle);
        }
    }

    void StateMoving_Exit()
    {
        Singleton<FabricManager>.Instance.StopSFX_3D(FabricManagerID.SoundEvent.pl_pmk_horse_move, gameObject);
        m_FloorMarker.SetActive(false);
        StopMoveTo();
    }
    #endregion
    
    void UpdateAnimationValues()
    {
        // If the forward dot is 0.9 or less, the direction target is a full 1 or -1 by side.
        // Otherwise it is 1 minus the dot, signed by side, so a dot of 0.95 toward the right gives
        // 0.05.
        float crFrontDot = Vector3.Dot(_transform.forward, MovementData.m_Dir);
        float crRightDot = Vector3.Dot( _transform.right, MovementData.m_Dir);

        float crTargetAnimSpeed = 0.0f;
        if(crFrontDot <= 0.9f)
        {
            crTargetAnimSpeed = (crRightDot >= 0.0f)?1.0f:-1.0f;
        }
        else
        {
            crTargetAnimSpeed = 1.0f - Mathf.Abs(crFrontDot);

            crTargetAnimSpeed *= (crRightDot >= 0.0f)?1.0f:-1.0f;
        }
        
        // Smoothed at RotateSpeed, so the blend reacts faster with charge tuning (20) than with
        // walking tuning (7).
        m_CurrentDirAnimSpeed = Mathf.Lerp(m_CurrentDirAnimSpeed, crTargetAnimSpeed, RotateSpeed * Time.deltaTime);
        m_Mecanim.m_Anim.SetFloat("horseMoveDir", m_CurrentDirAnimSpeed);

        // Speed above MinSpeed as a share of MaxSpeed, clamped to 0..1: walking at 8 with MinSpeed
        // 1 and MaxSpeed 15 gives 7/15, about 0.47.
        m_CurrentMoveAnimSpeed = Mathf.Clamp(CurrentSpeed - MinSpeed, 0.0f, CurrentSpeed) / MaxSpeed;
        m_CurrentMoveAnimSpeed = Mathf.Clamp(m_CurrentMoveAnimSpeed, 0.0f, 1.0f);

        m_Mecanim.m_Anim.SetFloat("horseMoveSpeed", m_CurrentMoveAnimSpeed);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only a charge breaks breakable objects and hurts enemies on contact. Enemies take
        // m_AttackPower with the charge flag set and become the damage meter's target.
        if (CurrentState == States.charge)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Interactive"))
            {
                InteractiveObject type = collision.gameObject.GetComponent<InteractiveObject>();
                if (type != null && type.m_Type == InteractiveObject.Type.breakable)
                {
                    type.DoInteraction();
                }
            }

            if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                MovingObject mvt = collision.gameObject.GetComponent<MovingObject>();
                SetDamageBarEnemy(mvt);
                mvt.Hurt(m_AttackPower, _transform.position, true);
            }
        }

        // A wall hit sends any state to idle, including a charge before its braking finishes.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            m_SM.SetState((int)States.idle);
        }
    }

    void OnCollisionStay(Collision collision)
    {
        // Repeats the charge contact effects on every physics step while contact lasts, so one
        // charge can hit the same enemy several times.
        if (CurrentState == States.charge)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Interactive"))
            {
                InteractiveObject type = collision.gameObject.GetComponent<InteractiveObject>();
                if (type != null && type.m_Type == InteractiveObject.Type.breakable)
                {
                    type.DoInteraction();
                }
            }

            if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                MovingObject mvt = collision.gameObject.GetComponent<MovingObject>();
                SetDamageBarEnemy(mvt);
                mvt.Hurt(m_AttackPower, _transform.position, true);
            }
        }
    }


    /// <summary>
    /// Collectables and doors react whatever state the player is in.
    /// </summary>
    void OnTriggerEnter(Collider oCollider)
    {
        if (oCollider.gameObject.GetComponent<AbstractCollectable>() != null)
        {
            AbstractCollectable collec = oCollider.gameObject.GetComponent<AbstractCollectable>();
            collec.DoCollect(0);
        }

        Door door = oCollider.gameObject.GetComponent<Door>();
        if (door != null)
        {
            door.DoInteraction();
        }
    }
    
    public void StopMovement()
    {
            m_SM.SetState((int)PlayerController.States.idle);
    }
    
    public void SetDamageBarEnemy(MovingObject oEnemy)
    {
        mDamageMeter.init(oEnemy._transform, oEnemy);
    }

    #region Damage dealing....
    public override void Hurt(int i_Damage, Vector3 i_Origin, bool bCharge)
    {
        // Damage is taken when the knight is not blocking and the player is not holding, and
        // charge hits always get through; any other hit only shows block feedback.
        if ((!m_Knight.IsBlocking() &&  CurrentState != States.holding) || bCharge)
        {
            base.Hurt(i_Damage, i_Origin, bCharge);

            if (bCharge == true)
            {
                FeedbackManager.Instance.addFeedback(_transform, FeedbackManager.FeedbackType.ChargeHit, string.Empty);
            }

            Vector3 hurtDir = (i_Origin - _transform.position).normalized;
            float rightDot = Vector3.Dot(hurtDir, _transform.right);

            // While HP remains, the knight plays a hurt reaction toward the hit side and is
            // knocked back from the origin.
            if (m_HP > 0.0f)
            {
                m_Knight.HurtStart(rightDot);
                KnockBack(_transform.position, _rigidbody, i_Origin, mHurtKnockback);
            }
            else
            {
				InputManager.Instance.DetectionEnable = false;

                // The death side is bucketed: below 0.3 becomes 0, above 0.7 becomes 1, and
                // anything else becomes 0.5. DeadStart gets 1 minus that value, so 0.8 leads to
                // DeadStart(0).
                if(rightDot < 0.3f)
                {
                    rightDot = 0.0f;
                }
                else if(rightDot > 0.7f)
                {
                    rightDot = 1.0f;
                }
                else
                {
                    rightDot = 0.5f;
                }
                m_Knight.DeadStart(1.0f - rightDot);
                Dead();
            }
        }
        else
        {
            FeedbackManager.Instance.addFeedback(_transform, FeedbackManager.FeedbackType.block, "Block");
        }
    }

    public override void Dead()
    {
        // The m_IsDead flag makes later calls do nothing, so the kill feedback and DoEndgame run
        // once, two seconds after input is turned off.
        if (!m_IsDead)
        {
            FeedbackManager.Instance.addFeedback(_transform, FeedbackManager.FeedbackType.DefaultKill, string.Empty);
            Hud.StopAlert();
            m_IsDead = true;

			InputManager.Instance.DetectionEnable = false;

            Invoke("DoEndgame", 2.0f);
        }
    }
    
    void DoEndgame()
    {
        GameplayManager.Instance.doEndGame(false);
    }
    #endregion
    
    public override void UpdateTileData()
    {
        base.UpdateTileData();
        // Enemies near the player are activated only when the tile index changes, not on every
        // update.
        if(mTileIndex != mOldTileIndex)
        {
            mOldTileIndex = mTileIndex;
            LevelBuilder.Instance.ActivateEnemyNearTile( mTileX, mTileY , mTileIndex );
        }
    }
}
