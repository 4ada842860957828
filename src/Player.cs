/*
 * Shared base for the player characters. It holds the key snapshots, the axis-and-sign direction
 * encoding, velocity easing, sprite choice, death and retry. Most state is static, so every
 * subclass instance reads and writes the same rigidbody, arrays and flags. Awake and Start run
 * their bodies only until OnDestroy clears their guards, and OnEnable resets per-life values. The
 * subclasses shown copy rigidbody velocity into currentVelocity, refresh keys, call
 * SetAxisKeyWeights and SettingMoveVelocity, then write the velocity back. LateUpdate then derives
 * IsFloating and the sprite from the resulting state.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Player : MonoBehaviour
{
    /// <summary>
    /// Equals the number of CharacterType values that come before Unoffered.
    /// </summary>
    public static readonly int CharacterCount = 8;

    public enum CharacterType
    {
        Skyblue,
        Emerald,
        Coralpink,
        Pink,
        LightBrown,
        Dandelion,
        Jadeblue,
        Ivory,
        Unoffered,
    }
    /// <summary>
    /// Channels are given as 0–255 and divided by 255 into Unity's 0–1 range, e.g. Skyblue
    /// (82,182,242) becomes about (0.32,0.71,0.95).
    /// </summary>
    public static readonly Dictionary<CharacterType,Color> CharacterColor = new Dictionary<CharacterType,Color>()
    {
        {CharacterType.Skyblue,new Color(82,182,242,255)/255},
        {CharacterType.Emerald,new Color(0,208,162,255)/255},
        {CharacterType.Coralpink,new Color(248,128,82,255)/255},
        {CharacterType.Pink,new Color(236,116,152,255)/255},
        {CharacterType.LightBrown,new Color(162,74,28,255)/255},
        {CharacterType.Dandelion,new Color(232,218,46,255)/255},
        {CharacterType.Jadeblue,new Color(42,176,188,255)/255},
        {CharacterType.Ivory,new Color(248,248,232,255)/255},
        {CharacterType.Unoffered,new Color(180,180,180,255)/255}
    };

    public enum CharacterProperty
    {
        JumpableUD,
        JumpableAD,
        ZGravity
    }
    
    /// <summary>
    /// Turns a flag into a 0/1 multiplier, so a held key can switch a term on, e.g. Shift held adds
    /// 1 × decelerationWeight.
    /// </summary>
    protected static readonly Dictionary<bool, sbyte> BoolToSbyte = new Dictionary<bool, sbyte>()
    {
        {false, 0},
        {true, 1}
    };
    /// <summary>
    /// Left and down share -1, and right and up share 1; the axis is carried separately, and SetAD
    /// combines the two.
    /// </summary>
    public static readonly sbyte DirSbyteLeft = -1;
    public static readonly sbyte DirSbyteRight = 1;
    public static readonly sbyte DirSbyteDown = -1;
    public static readonly sbyte DirSbyteUp = 1;
    public static readonly sbyte DirSbyteNone = 0;

    public CharacterType Type { get; protected set; }
    public CharacterProperty Property { get; protected set; }
    public bool IsJumping { get; protected set; }
    /// <summary>
    /// True only while the velocity component along the gravity axis points away from gravity;
    /// recomputed every LateUpdate.
    /// </summary>
    private bool IsFloating { get; set; }
    public static sbyte JumpDirection { get; protected set; }

    //jump,pcketでxy軸進行方向を調べるのに使う、X軸とY軸
    public static readonly sbyte AxSbyteX = 0;
    public static readonly sbyte AxSbyteY = 1;
    /// <summary>
    /// AxSbyteO means "no axis". It is the unset value after Awake and ZGravity's gravity axis, and
    /// it must never index the two-element direction arrays.
    /// </summary>
    public static readonly sbyte AxSbyteO = 2;
    /// <summary>
    /// SetAD gives -1/1 for X and -2/2 for Y, with 0 for none, so one sbyte key carries both axis
    /// and sign.
    /// </summary>
    public static readonly Dictionary<sbyte, Vector2> AxDirToVec2 = new Dictionary<sbyte, Vector2>()
    {
        { DirSbyteNone, Vector2.zero },
        { SetAD(DirSbyteLeft , AxSbyteX), Vector2.left} ,
        { SetAD(DirSbyteRight , AxSbyteX), Vector2.right} ,
        { SetAD(DirSbyteDown , AxSbyteY), Vector2.down} ,
        { SetAD(DirSbyteUp , AxSbyteY), Vector2.up} ,
    };
    public static readonly Dictionary<sbyte, int> AxDirToAngle = new Dictionary<sbyte, int>()
    {
        { DirSbyteNone, 0 },
        { SetAD(DirSbyteLeft , AxSbyteX), 0 } ,
        { SetAD(DirSbyteRight , AxSbyteX), 180 } ,
        { SetAD(DirSbyteDown , AxSbyteY), 90 } ,
        { SetAD(DirSbyteUp , AxSbyteY), 270 }
    };
    protected static readonly Dictionary<sbyte, KeyCode> AxDirToKey = new Dictionary<sbyte, KeyCode>()
    {
            { DirSbyteNone, KeyCode.None},
            { SetAD(DirSbyteLeft , AxSbyteX), KeyCode.LeftArrow} ,
            { SetAD(DirSbyteRight , AxSbyteX), KeyCode.RightArrow} ,
            { SetAD(DirSbyteDown , AxSbyteY), KeyCode.DownArrow} ,
            { SetAD(DirSbyteUp , AxSbyteY), KeyCode.UpArrow} ,
    };

    /// <summary>
    /// Both hold AxSbyteX, AxSbyteY or AxSbyteO and are used directly as indexes into the [X, Y]
    /// direction arrays.
    /// </summary>
    public static sbyte MoveAxis { get; protected set; }
    public static sbyte GravityAxis { get; protected set; }

    protected int skillUsingTime = 0;
    protected float skillUsingCount = 0;
    protected bool skillUsing = false;
    protected bool enduring = false;

    /// <summary>
    /// Added to the current position in Damaged rather than assigned, which moves the dead player
    /// away by this offset.
    /// </summary>
    private static readonly Vector3 UnactivePosition = new Vector3(820, 820, -12);

    //方向転換
    /// <summary>
    ///  方向は直交するX軸とY軸で方向を表現
    ///  [ {X軸方向}, {Y軸方向} ]
    /// </summary>
    public static sbyte[] AxisFixGazeDirection
    {
        // Returns the live static array, so a caller's writes change shared state.
        // GetBasicDirectionAndAxis swaps in new arrays, so references taken before it no longer
        // track the player.
        get
        {
            return axisFixGazeDirection;
        }
    }
    /// <summary>
    ///  方向は直交するX軸とY軸で方向を表現
    ///  [ {X軸方向}, {Y軸方向} ]   GravityAxisで指定
    /// </summary>
    public static sbyte[] AxisGravityDirection
    {
        get
        {
            return axisGravityDirection;
        }
    }

    //入力取得
    protected static Dictionary<KeyCode, bool> isGetKey = new Dictionary<KeyCode, bool>()
    {
        { KeyCode.LeftArrow,false },{ KeyCode.RightArrow,false },
        { KeyCode.UpArrow,false },{ KeyCode.DownArrow,false },
        { KeyCode.Space,false },
        { KeyCode.LeftShift,false },{ KeyCode.LeftControl,false }
    };
    /// <summary>
    /// Holds only five keys; reading LeftShift or LeftControl here would throw
    /// KeyNotFoundException.
    /// </summary>
    protected static Dictionary<KeyCode, bool> isGetKeyDown = new Dictionary<KeyCode, bool>()
    {
        { KeyCode.LeftArrow,false },{ KeyCode.RightArrow,false },
        { KeyCode.UpArrow,false },{ KeyCode.DownArrow,false },
        { KeyCode.Space,false }
    };
    /// <summary>
    /// Every key in both snapshot dictionaries has an entry here, so the lookups in the check
    /// methods succeed; setting one false makes that key read as released.
    /// </summary>
    public static Dictionary<KeyCode, bool> ableKey = new Dictionary<KeyCode, bool>()
    {
        { KeyCode.LeftArrow,true },{ KeyCode.RightArrow,true },
        { KeyCode.UpArrow,true },{ KeyCode.DownArrow,true },
        { KeyCode.Space,true },
        { KeyCode.LeftShift,true },{ KeyCode.LeftControl,true }
    };

    protected static void GetKeyCheck()
    {
        // Outside the Play receive type every key reads false, whatever is physically pressed.
        bool receivable = KeyReceiveSystem.Type == KeyReceiveSystem.ReceiveType.Play;
        // Loops over a copied key list so the dictionary can be written inside the loop without
        // disturbing the enumeration.
        foreach (KeyCode key in new List<KeyCode>(isGetKey.Keys))
            isGetKey[key] = Input.GetKey(key) && ableKey[key] && receivable;
    }
    protected static void GetKeyDownCheck()
    {
        bool receivable = KeyReceiveSystem.Type == KeyReceiveSystem.ReceiveType.Play;
        foreach (KeyCode key in new List<KeyCode>(isGetKeyDown.Keys))
            isGetKeyDown[key] = Input.GetKeyDown(key) && ableKey[key] && receivable;
    }

    //共通の性質を持たせる関数
    protected static Rigidbody2D playerRB;
    private static SpriteRenderer playerSR;
    private static Sprite[] playerSprites;
    protected static CollisionDetector collisionDetector;
    protected static ChangeEffect changeEffect;
    protected static SpriteRenderer skillEffect;

    private static bool AwakeProcessed = false;
    /// <summary>
    /// どの属性の為のプレイヤーか判定し要素を初期化する
    /// </summary>
    protected virtual void Awake()
    {
        // Only the first Player to wake caches components into the static fields; later instances
        // keep using that first object's components until OnDestroy resets the guard.
        if (AwakeProcessed) return;

        playerRB = GetComponent<Rigidbody2D>();
        playerSR = GetComponent<SpriteRenderer>();
        playerSprites = GetComponent<PlayerSprites>().sprites;
        collisionDetector = GetComponent<CollisionDetector>();
        // Transform.Find returns null for a missing child, so both children must exist or this
        // line throws.
        changeEffect = transform.Find("ChangeEffect").gameObject.GetComponent<ChangeEffect>();
        skillEffect = transform.Find("SkillEffect").gameObject.GetComponent<SpriteRenderer>();

        axisFixGazeDirection = new sbyte[] { DirSbyteNone, DirSbyteNone };
        axisGravityDirection = new sbyte[] { DirSbyteNone, DirSbyteNone };
        // AxSbyteO marks both axes as unset, which GetBasicDirectionAndAxis tests to apply its
        // defaults.
        MoveAxis = AxSbyteO;
        GravityAxis = AxSbyteO;

        changeEffect.gameObject.SetActive(false);
        skillEffect.color = ColorProperty.UnactiveAlpha;

        AwakeProcessed = true;
    }

    //共通の性質を持たせる関数
    protected static sbyte[] axisKeyWeight;
    protected static Vector2 currentVelocity;
    protected static float[] axisTargetVelocity;
    /// <summary>
    /// Each axis becomes -1, 0 or 1, e.g. Left alone gives X = -1 and Left with Right gives 0. It
    /// needs the array that OnEnable allocates.
    /// </summary>
    protected void SetAxisKeyWeights()
    {
        axisKeyWeight[AxSbyteX]
                    = (sbyte)(DirSbyteLeft * BoolToSbyte[isGetKey[KeyCode.LeftArrow]]
                            + DirSbyteRight * BoolToSbyte[isGetKey[KeyCode.RightArrow]]);
        axisKeyWeight[AxSbyteY]
            = (sbyte)(DirSbyteDown * BoolToSbyte[isGetKey[KeyCode.DownArrow]]
                    + DirSbyteUp * BoolToSbyte[isGetKey[KeyCode.UpArrow]]);
    }
    /// <summary>
    /// 目標速度に到達するよう速度を変化させる
    /// ここで書いてある増減判定関数は弄らなくてよき
    /// </summary>
    /// <param name="currentVelocity">現在速度</param>
    /// <param name="targetVelocity">目標速度</param>
    /// <param name="acceleration">加速度</param>
    protected void SettingMoveVelocity(ref float currentVelocity, ref float targetVelocity, float acceleration)
    {
        // Steps currentVelocity toward the target by acceleration. For example, from 11 toward 12
        // with acceleration 2 it reaches 13, and the sign check below then snaps it to 12. An
        // equal pair yields direction 0 and nothing changes.
        int currentMoveDirection = FindMoveDirection(targetVelocity, currentVelocity);
        currentVelocity += acceleration * currentMoveDirection;
        // A changed comparison sign means the step overshot the target, so the value is clamped to
        // the target instead.
        if (currentMoveDirection != FindMoveDirection(targetVelocity, currentVelocity)) currentVelocity = targetVelocity;
    }
    private int FindMoveDirection(float tv, float cv)
    {
        if (tv < cv) return -1;
        else if (tv == cv) return 0;
        else return 1;
    }
    /// <summary>
    /// With Shift held the target speed becomes 12 + 1 × -5 = 7.
    /// </summary>
    protected readonly float decelerationWeight = -5;
    protected readonly float basicVelocity = 12;
    protected readonly float acceleration = 2;

    //共通の性質を持たせる関数
    protected readonly float gravityAcceleration = -1.2f;
    /// <summary>
    /// Floor for falling speed. The subclasses add gravityAcceleration each frame until they reach
    /// it, so from rest it takes 10 frames at -1.2.
    /// </summary>
    protected readonly float terminalVelocity = -12;

    //Updateで使用される各々のキャラ固有の処理まとめ
    protected virtual void LateUpdate()
    {
        // With gravity down (-1) on Y, a rising vy of 5 gives 5 × -1 × -1 = 5 > 0, so the player
        // is floating; vy -3 gives -3, so not.
        if (Property != CharacterProperty.ZGravity)
            IsFloating = (GravityAxis == AxSbyteY ? currentVelocity.y : currentVelocity.x) * axisGravityDirection[GravityAxis] * -1 > 0;
        else IsFloating = false;

        //プレイヤーの向き・スプライト変更
        SetPlayerSprite();
    }

    private void SetPlayerSprite()
    {

        // On the X move axis, facing ±X alone picks sprite 0, ±Y alone picks 1 and both pick 2; on
        // Y the picks are 4, 5 and 6. Rising while jumping adds 3.
        if (MoveAxis == AxSbyteX)
            playerSR.sprite = playerSprites[(int)Abs(axisFixGazeDirection[AxSbyteX]) + (int)Abs(axisFixGazeDirection[AxSbyteY]) * 2 - 1 + BoolToSbyte[IsJumping && IsFloating] * 3];
        else if (MoveAxis == AxSbyteY)
            playerSR.sprite = playerSprites[(int)Abs(axisFixGazeDirection[AxSbyteX]) * 2 + (int)Abs(axisFixGazeDirection[AxSbyteY]) + 3 + BoolToSbyte[IsJumping && IsFloating] * 3];

        // Along gravity on X the sprite flips unless gravity points left; otherwise it flips when
        // facing left.
        playerSR.flipX = ((GravityAxis == AxSbyteX) ? (axisGravityDirection[GravityAxis] == DirSbyteLeft) ? false : true : (axisFixGazeDirection[AxSbyteX] >= 0) ? false : true);
        // Off the Y gravity axis the factor (GravityAxis - 1) is -1 for X and 1 for O, so facing
        // up flips under X gravity and facing down flips under none.
        playerSR.flipY = ((GravityAxis == AxSbyteY) ? (axisGravityDirection[GravityAxis] == DirSbyteDown) ? false : true : (axisFixGazeDirection[AxSbyteY] * (GravityAxis - 1) > 0 || axisFixGazeDirection[AxSbyteY] == 0) ? false : true);
    }

    /// <summary>
    /// Both paths end in ChangeColorReflect, which reads Type, so Type must already hold the new
    /// character.
    /// </summary>
    public void ChanracterChangeEffect()
    {
        if (IsRetrying) ChangeColorReflect();
        else
        {
            changeEffect.gameObject.SetActive(true);
            // The colour swap is delayed by half of activeCount, read as frames at FrameRate; for
            // example 30 gives 0.25 s. A retry applies the colour at once instead.
            Invoke("ChangeColorReflect", (changeEffect.activeCount / 2f) / SinabroSystem.FrameRate);
        }
    }
    public void ChangeColorReflect()
    {
        playerSR.color = CharacterColor[Type];
    }

    /// <summary> /// 被弾して死亡する /// </summary> /// <param name="enduringIgnore">被弾時死亡無効を無視するか</param>
    public void Damaged(bool enduringIgnore = false)
    {
        // Parsed as (enduring && !enduringIgnore) || IsDamaged, so a repeat hit while already dead
        // is always ignored.
        if (enduring && !enduringIgnore || IsDamaged) return;

        IsDamaged = true;
        AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Player, AudioSystem.SourceType.PlayerDamaged);
        ParticleSystem.RadialEffect(playerRB.position, CharacterColor[Type], 8f, 0.2f, 3);
        // The sum is narrowed to Vector2 before assignment, so x and y get the offset and z ends
        // at 0.
        Vector2 a = transform.position + UnactivePosition;
        transform.position = a;

        // Subscribers run while OnActive is still true and the sprite is still visible.
        if (PlayerDamagedNotify != null) PlayerDamagedNotify();

        OnActive = false;
        // Only alpha is cleared, so the RGB tint survives and Retry just restores alpha 1.
        Color tmpColor = playerSR.color;
        tmpColor.a = 0;
        playerSR.color = tmpColor;
        UISystem.Component.EventOperation(UISystem.Type.Notification, NotificationUISystem.NotificationType.RetryInformation);
    }
    /// <summary> /// 死亡状態からリトライしてリスポーン /// </summary>
    public void Retry()
    {
        // While this is true, ChanracterChangeEffect applies colour at once and the subclasses'
        // OnEnable load the saved direction instead of the default.
        IsRetrying = true;
        AudioSystem.Component.SFX_PlayerStop();
        // Drops a colour swap still pending from ChanracterChangeEffect so it cannot fire after
        // the respawn.
        CancelInvoke(nameof(ChangeColorReflect));
        PlaySystem.Component.RetryPlay();

        if (PlayerRetryNotify != null) PlayerRetryNotify();

        OnActive = true;
        Color tmpColor = playerSR.color;
        tmpColor.a = 1;
        playerSR.color = tmpColor;
        // Cleared only after the restore, so everything above still sees a retry in progress and a
        // dead player.
        IsRetrying = false;
        IsDamaged = false;
    }


    public delegate void PlayerSkillUseNotifyFunction();
    /// <summary>
    /// Static events: one subscription covers whichever Player subclass is active.
    /// </summary>
    public static event PlayerSkillUseNotifyFunction PlayerSkillUseNotify;
    public delegate void PlayerDamagedNotifyFunction();
    public static event PlayerDamagedNotifyFunction PlayerDamagedNotify;
    public delegate void PlayerRetryNotifyFunction();
    public static event PlayerRetryNotifyFunction PlayerRetryNotify;
    public delegate void PresentWindowUpdateNotifyFunction();

    /// <summary>
    /// While false, the subclasses' Update zero the rigidbody velocity and skip all movement.
    /// </summary>
    public static bool OnActive { get; set; }
    public static bool IsDamaged { get; protected set; }
    public static bool IsRetrying { get; protected set; }
    public bool SkillUsePossible { get; set; }

    //特性差が出る関数
    protected virtual void OnEnable()
    {
        // Fresh arrays each enable, so no key weight or target speed leaks from a previous life.
        axisKeyWeight = new sbyte[2];
        currentVelocity = new Vector2(0, 0);
        axisTargetVelocity = new float[2];
        JumpDirection = DirSbyteNone;

        GetComponent<BoxCollider2D>().isTrigger = false;
        playerRB.velocity = new Vector2(0, 0);
        transform.localEulerAngles = new Vector3(0, 0, 0);
        // Gravity characters start airborne and must land before jumping; ZGravity has nothing to
        // land on.
        IsJumping = (Property == CharacterProperty.ZGravity) ? false : true;
        IsFloating = false;
        skillUsingTime = 0;
        skillUsingCount = 0;
        SkillUsePossible = false;
        skillUsing = false;
        enduring = false;
    }


    /// <summary>
    ///  基礎となる方向をセットする / リスポーン時にセーブした方向をセットする
    /// </summary>
    protected void GetBasicDirectionAndAxis()
    {
        #region 軸方向初期化 セーブ状態をみる事により基礎となる方向と進行方向初期化に対応
        // An unset move axis means nothing was saved yet, so the default is facing right on X.
        if (MoveAxis == AxSbyteO)
        {
            axisFixGazeDirection = new sbyte[] { DirSbyteRight, DirSbyteNone };
            MoveAxis = AxSbyteX;
        }
        #endregion

        switch (Property)
        {
            case CharacterProperty.JumpableAD:
            case CharacterProperty.ZGravity:
                #region 生成に左右ランダム配置を実装しても機能するように

                // OR with DirSbyteRight keeps -1 (all bits set) and turns 0 into 1, so facing
                // stays left or right but never none.
                if (MoveAxis == AxSbyteY) axisFixGazeDirection = new sbyte[] { axisFixGazeDirection[AxSbyteY], DirSbyteNone };
                else if (GravityAxis == AxSbyteO) axisFixGazeDirection = new sbyte[] { (sbyte)(axisFixGazeDirection[AxSbyteX] | DirSbyteRight), DirSbyteNone };
                MoveAxis = AxSbyteX;
                // JumpableAD gets gravity down on Y, while ZGravity gets no gravity axis at all.
                axisGravityDirection = new sbyte[] { DirSbyteNone, (Property == CharacterProperty.JumpableAD) ? DirSbyteDown : DirSbyteNone };
                GravityAxis = (Property == CharacterProperty.JumpableAD) ? AxSbyteY : AxSbyteO;
                break;
            #endregion
            case CharacterProperty.JumpableUD:
                #region 生成に左右ランダム配置を実装しても機能するように
 
                // Only an unset gravity axis is replaced; a gravity axis already chosen is kept as
                // is.
                if (GravityAxis == AxSbyteO)
                {
                    //重力方向を常に下に
                    if (MoveAxis == AxSbyteX) axisFixGazeDirection = new sbyte[] { (sbyte)(axisFixGazeDirection[AxSbyteX] | DirSbyteRight), DirSbyteNone };
                    else axisFixGazeDirection = new sbyte[] { (sbyte)(axisFixGazeDirection[AxSbyteY] | DirSbyteRight), DirSbyteNone };
                    axisGravityDirection = new sbyte[] { DirSbyteNone, DirSbyteDown };
                    GravityAxis = AxSbyteY;
                }
                #endregion
                // Movement and gravity on the same axis only produce a log entry; nothing is
                // corrected.
                if (MoveAxis == GravityAxis) Debug.Log("Axis variables has problem");

                break;
        }
    }
    protected void GetSaveDirectionAndAxis()
    {
        // CopyTo writes into the existing arrays, so they must exist and have at least as many
        // elements as the saved ones; held references stay valid.
        PlaySystem.Component.AxisFixGazeDirection.CopyTo(axisFixGazeDirection,0);
        PlaySystem.Component.AxisGravityDirection.CopyTo(axisGravityDirection,0);
        MoveAxis = PlaySystem.Component.MoveAxis;
        GravityAxis = PlaySystem.Component.GravityAxis;
    }

    /// <summary>
    /// Axis variables set snippet
    /// </summary>
    /// <param name="direction">Direction</param>
    /// <param name="axis">現在の進行軸を指定</param>
    /// <returns></returns>
    public static sbyte SetAD(sbyte direction , sbyte axis)
    {
        // Multiplies the sign by axis+1, e.g. Down on Y is -1 × 2 = -2 and Right on X is 1 × 1 =
        // 1; axis O would give ±3, which no table contains.
        return (sbyte)(direction * (axis + 1));
    }
    /// <summary>
    ///  Axis variables set snippet
    /// </summary>
    /// <param name="direction">Direction</param>
    /// <param name="axis">現在の進行軸を指定</param>
    /// <returns></returns>
    public static sbyte SetAD(Direction direction , Axis axis)
    {
        // Same encoding through the enums, whose underlying values match the sbyte constants.
        return (sbyte)((sbyte)direction * ((sbyte)axis + 1));
    }
    /// <summary>
    /// Flips the sign of negatives; used so sprite indexes and jump speeds take magnitudes.
    /// </summary>
    protected float Abs(float num) { return num * ((num < 0) ? -1 : 1); }
    public enum Direction
    {
        LeftOrDown = -1,
        RightOrUp = 1,
        None = 0
    }
    public enum Axis
    {
        X,
        Y,
        O
    }



    protected static sbyte[] axisFixGazeDirection;
    protected static sbyte[] axisGravityDirection;

    private static bool StartProcessed = false;
    // Start is called before the first frame update
    protected void Start()
    {
        // Runs once across instances, after Awake and OnEnable have already set direction and
        // axis.
        if (StartProcessed) return;
        OnActive = true;
        IsDamaged = false;
        IsRetrying = false;
        // Called after OnEnable, so PlaySystem receives the direction and axis OnEnable
        // established.
        PlaySystem.Component.SetSaveDirectionAndAxis();

        StartProcessed = true;
    }

    protected virtual void OnDestroy()
    {
        // Lets the next Player to be created cache components and run Start again.
        AwakeProcessed = false;
        StartProcessed = false;
    }
}
