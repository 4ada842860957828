/*
 * Drives one player character each frame: it reads the Rigidbody2D velocity into a two-slot
 * per-axis array, changes the movement-axis slot from input and the gravity-axis slot from jumping
 * and gravity, then writes the array back as the new velocity. The character never stops moving
 * along its facing direction. Space swaps which axis is movement and which is gravity, but only
 * when the push box ray reports a block ahead. A second box ray just ahead reverses the movement
 * direction on contact. LateUpdate moves both rays to the current facing side, so the next
 * Update's checks look the right way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 目標ブロックであるプレイヤー
///
/// 特定の座標に向かって一定速度で移動する
/// 収集した宝(ゴールオブジェクト)をプレイヤーのタイプ(色)にコーティングする
/// 特定の地形の場合、落下以外でも永続ダメージを受ける
/// 
/// 強制落下巻き戻し移動	ZXY三次元
/// ダメージ窓			移動ブロック不能
/// 床					移動ブロック不能
/// 天井				両者不能(差によって落下のように仕様可能)
/// 壁(横軸メイン)		移動ブロック可能
/// 壁(縦軸)			処理追加のため調整中
/// よってRigdid2Dのシミュレートはほぼ使用不可
/// </summary>
public class Player3 : PlayerJumpable
{
	/// <summary>
	/// Declared with new, so subscribers to this event get its notifications apart from the base
	/// class event of the same name.
	/// </summary>
	new public static event PresentWindowUpdateNotifyFunction PresentWindowUpdateNotify;
	// プレイヤーの速度成分 リセット液など
	private float[] axisCurrentVelocity;

	// 現在情報
	private float currentGravityAcceleration;
	private float currentTerminalVelocity;

	// 判定用レイ
	private sbyte      pushRayDirection;		// 探索方向
	/// <summary>
	/// An Enter state on this ray is one of the conditions ChangeGravityAxis needs before it swaps
	/// axes.
	/// </summary>
	private BoxRay     PushBoxRay;		// 探索方向にあるブロック判定(true:あり&壊れた)
	private Transform  PushBoxRayTF;	// 探索方向にあるブロック判定の形状
	private Vector2    pushRayOriginScale;

	// 重力軸変更中の形状埋め込み判定のためのレイ
	private BoxRay     PintBoxRay;	// 現在向いている方向にあるブロック判定(有:True)
	private Transform  PintBoxRayTF;	// 向いている方向にあるブロック判定の形状

	/// <summary>
	/// Set in the frame Reverse runs and cleared by Push once the pint ray no longer reports Enter.
	/// ChangeGravityAxis runs before Push, so it sees the previous frame's value and refuses to
	/// swap right after a bounce.
	/// </summary>
	private bool	   evePushCondition;	// リバース判定の遅延用 重力方向反対方向に壁　＆＆　重力方向から吸い付き解除 のどちらか条件を満たしたときにtrue
	
	// 現在のジャンプキーを格納する
	private KeyCode jumpKey;

	/// <summary>
	/// Distance from the player centre at which LateUpdate places the push ray, along the facing
	/// direction.
	/// </summary>
	private readonly float pushRayDistance = 1.8f;
	/// <summary>
	/// Extra scale that LateUpdate adds to the push ray along the facing axis.
	/// </summary>
	private readonly float pushRayScaleWeight = 2.2f;

	/// <summary>
	/// デバイスがオンのときに実行する
	/// 変数の初期化等
	/// </summary>
	protected override void Awake() {
		base.Awake();

		// キャラクタータイプに応じて色,特性の変更
		Type = CharacterType.Coralpink;

		// 移動特性
		Property = CharacterProperty.JumpableAD;

		// Both rays are looked up as child objects by name; if a child is missing, Find returns
		// null and the GetComponent line after it throws.
		PushBoxRayTF = transform.Find("PushBoxRay");
		PushBoxRay = PushBoxRayTF.gameObject.GetComponent<BoxRay>();

		PintBoxRayTF = transform.Find("PintBoxRay");
		PintBoxRay   = PintBoxRayTF.gameObject.GetComponent<BoxRay>();
	
		// The unscaled size is kept once, so LateUpdate rebuilds the push ray scale from it each
		// frame instead of growing it further every frame.
		pushRayOriginScale = PushBoxRayTF.localScale;
	}

	/// <summary>
	/// off -> on
	/// 初期化処理
	/// </summary>
	protected override void OnEnable() {
		base.OnEnable();
		// A fresh array drops any velocity left over from before the object was disabled.
		axisCurrentVelocity = new float[2];

		pushRayDirection = DirSbyteNone;

		// Retrying takes the saved direction and axes instead of the basic ones; the gravity
		// values below are signed from whichever set was loaded.
		if ( !IsRetrying ) {
			GetBasicDirectionAndAxis();
		} else { // リトライしたとき
			GetSaveDirectionAndAxis();
		}

		// 重力加速度の初期設定（-9.81)
		currentGravityAcceleration = Abs(gravityAcceleration) * axisGravityDirection[GravityAxis];
		// 終端速度の初期設定（-98.1)
		currentTerminalVelocity = Abs(terminalVelocity) * axisGravityDirection[GravityAxis];

		// リザべは必ずしも入力情報からではなく外部からの変更による不定の値の可能性があるためリセット
		jumpKey = KeyCode.None;
		evePushCondition = false;

		// Lockout after an axis swap: the count runs 0 to 6 and resets at 6 > 5, so
		// ChangeGravityAxis skips six frames.
		skillUsingTime = 5;		// その機能で使用している時間を数える（初期値）
		skillUsingCount = -1;	// -1は使用していないことを示す（初期値）
	}

	/// <summary>
	/// Updateメソッド
	/// </summary>
	private void Update() {
		// プレイヤーが活動可能+クリア状態に遷移したときにDisableにするのでレアだが、ゲームオブジェクトは動的なため
		if ( !OnActive ) {
			playerRB.velocity = new Vector2(0.0f, 0.0f);
			return;
		}

		// Reading back the physics velocity lets collisions from the last step feed into this
		// frame's changes.
		currentVelocity = playerRB.velocity;

		axisCurrentVelocity[AxSbyteX] = currentVelocity.x;
		axisCurrentVelocity[AxSbyteY] = currentVelocity.y;

		// 短期的な押しっぱなし、入力判定(Update内でのみ有効)
		GetKeyCheck();
		// 長期的な押しっぱなし、入力チェック(もちろん離したらfalse)
		// 短期的な押しての再オーバーロードのように使用できない
		GetKeyDownCheck();

		// Order matters: Jump sets the gravity-axis speed before Gravity adds this frame's
		// acceleration, and the axis swap happens before Push and Gravity use the new axes.
		Move();
		Jump();

		ChangeGravityAxis();

		Push(ref axisCurrentVelocity[MoveAxis]);

		Gravity(ref axisCurrentVelocity[GravityAxis],AxDirToVec2[SetAD(axisGravityDirection[GravityAxis],GravityAxis)]);

		// イベントなどによる移動がなくても、重力により勝手に移動する系のオブジェクトに関しては以下をコメントアウト可能

		currentVelocity.x = axisCurrentVelocity[AxSbyteX];
		currentVelocity.y = axisCurrentVelocity[AxSbyteY];

		playerRB.velocity = currentVelocity;
	}

	/// <summary>
	/// Updete後に実行される可視化
	/// </summary>
	protected override void LateUpdate() {
		base.LateUpdate();

		// MoveAxisがゼロなら止める == 押しっぱなし入力チェックでどこも押されていないときに実行しない
		if ( MoveAxis != AxSbyteO ) {
			// Skipped when MoveAxis equals AxSbyteO, so the rays keep their last placement.
			pushRayDirection = axisFixGazeDirection[MoveAxis];

			PushBoxRayTF.localPosition   = AxDirToVec2[SetAD(pushRayDirection, MoveAxis)]
											 * pushRayDistance;
			// For a unit vector pointing in the facing direction, multiplying by pushRayDirection
			// again cancels the sign. For example, facing left gives (-1,0)·-1·2.2 = (+2.2,0), so
			// the ray always lengthens along the facing axis.
			PushBoxRayTF.localScale      = pushRayOriginScale
											 + AxDirToVec2[SetAD(pushRayDirection, MoveAxis)]
											 * pushRayDirection
											 * pushRayScaleWeight;
			// The pint ray sits only 0.05 ahead, so it reports contact almost at the body's edge.
			PintBoxRayTF.localPosition = AxDirToVec2[SetAD(pushRayDirection, MoveAxis)] * 0.05f;// 1.0f - スケール（最大1.0 => 1.0/Scale）
		}
	}

	/// <summary>
	/// 移動
	/// </summary>
	private void Move() {
		// 気体状態 （気 => 減速値を代入して減速させる）
		axisTargetVelocity[AxSbyteX] = axisTargetVelocity[AxSbyteY]
										 = basicVelocity
										 + BoolToSbyte[isGetKey[KeyCode.LeftShift]]
										 * decelerationWeight;

		// 移動する方向に応じて、ターゲット速度にx反転処理
		axisTargetVelocity[MoveAxis] *= axisFixGazeDirection[MoveAxis];

		// 重力加速度への加算処理 (対象の現在速度)
		SettingMoveVelocity(ref axisCurrentVelocity[MoveAxis],
								ref axisTargetVelocity[MoveAxis],
								acceleration);
	}

	/// <summary>
	/// The jump pushes along the gravity axis against the gravity sign, so after an axis swap the
	/// jump key and jump direction follow the new gravity.
	/// </summary>
	private void Jump() {
		// 地面のブロック
		// はねる効果
		Landing(ref axisCurrentVelocity[GravityAxis],
						axisGravityDirection[GravityAxis]);

	 	// 優先されているジャンプ方向からキーをピックアップ・格納
		SetJumpDirection();
		jumpKey = AxDirToKey[SetAD(JumpDirection, GravityAxis)];

		// Letting go of the jump key sets jumpCount to its maximum, which ends any jump still in
		// progress.
		if ( isGetKey[jumpKey] ) {
			if ( isGetKeyDown[jumpKey] ) {
				// ジャンプ先予約が可能のとき
				if ( isJumpReservationPossible || extentionJumpCount < extentionJumpMaxCount ) {
					isJumpReservationing = true;
				}
			}
		} else {
			jumpCount = jumpMaxCount;
		}
		
		// イベントとジャンプするタイミングが被らないように
		if ( isJumpReservationing && !IsJumping ) {
			// 通常ジャンプカウント・ジャンプ継続カウントリセット
			jumpCount = 0;
			extentionJumpCount = extentionJumpMaxCount;

			// 入力をここで初期化するべきか
			AudioSystem.Component.AudioAllocation(
				AudioSystem.ChannelType.SFX_Player,
				AudioSystem.SourceType.PlayerJump
			);
		}

		// 上ヒットしたとき
		if ( PlayerJumpable.CeilBoxRay.RayState == BoxRay.RayOption.Enter ) {
			// Hitting a ceiling also sets jumpCount to its maximum, so the upward push stops at
			// once.
			jumpCount = jumpMaxCount;
		}

        if ( jumpCount < jumpMaxCount ) {
			// The extra |currentGravityAcceleration| cancels what Gravity adds later in this same
			// frame, leaving targetJumpVelocity against gravity.
			axisCurrentVelocity[GravityAxis]
				= (targetJumpVelocity + Abs(currentGravityAcceleration))
				* axisGravityDirection[GravityAxis] * -1;	// -1 => 重力最大値(重力加速度 + ジャンプ速度) 
			jumpCount++;
        }
	}

	/// <summary>
	/// 重力の向きを変更する
	/// </summary>
	private void ChangeGravityAxis() {

		//  使用していたら
		if ( skillUsingCount != -1 ) {
			skillUsingCount++;
			if ( skillUsingCount > skillUsingTime ) {
				skillUsingCount = -1;
			}
			return;
		}

		// Needs a fresh Space press, skill availability, a block seen by the push ray, and no
		// reverse in the previous frame.
		if ( isGetKeyDown[KeyCode.Space] && SkillUsePossible
				&& PushBoxRay.RayState == BoxRay.RayOption.Enter && !evePushCondition) {

			// 軸交換
			MoveAxis ^= 1;
			GravityAxis ^= 1;

			// 入力方向交換
			axisFixGazeDirection[MoveAxis] = (sbyte)(axisGravityDirection[MoveAxis] * -1);
			// The new gravity direction is the old facing on that axis. For example, moving right
			// (+1 on X) with gravity down (-1 on Y) becomes gravity +1 on X, toward the wall, and
			// movement +1 on Y, away from the old floor.
			axisGravityDirection[GravityAxis] = axisFixGazeDirection[GravityAxis];

			// Clearing these slots leaves each axis with only one role: a facing direction on the
			// movement axis and a gravity sign on the gravity axis.
			axisFixGazeDirection[GravityAxis] = DirSbyteNone; // 入力方向から除外
			axisGravityDirection[MoveAxis] = DirSbyteNone;

			// 加速度交換
			currentGravityAcceleration = Abs(currentGravityAcceleration)
											* axisGravityDirection[GravityAxis];
			currentTerminalVelocity = Abs(currentTerminalVelocity)
											* axisGravityDirection[GravityAxis];

			skillUsingCount++;

			AudioSystem.Component.AudioAllocation(
				AudioSystem.ChannelType.SFX_Player,
				AudioSystem.SourceType.PlayerSkillChangeGravityAxis
			);

		    ParticleSystem.RadialEffect(
				playerRB.position,
				CharacterColor[Type],
			  	8.0f, 0.2f, 2.0f					// 基本値
		  	);

			if ( PresentWindowUpdateNotify != null ) {
				PresentWindowUpdateNotify();
			}

		}
	}

	/// <summary>
	/// 帰納的処理のためにhit値を読み取ってのレイの参照速度変更
	/// </summary>
	/// <param name="cVelocity">現在速度</param>
	private void Push(ref float cVelocity) {
		// Contact ahead flips both the movement speed and the facing direction. Without contact
		// the delay flag is released.
		if ( PintBoxRay.RayState == BoxRay.RayOption.Enter ) {
			Reverse(ref axisCurrentVelocity[MoveAxis], ref axisFixGazeDirection[MoveAxis]);
		} else {
			evePushCondition = false;
		}
	}

	/// <summary>
	/// 移動方向を正から負へ変える・入力方向を正から負へ変える・1フレーム遅延させる変数更新
	/// </summary>
	/// <param name="cVelocity">移動軸の現在速度</param>
	/// <param name="fDirection">文字通りFix方向</param>
	private void Reverse(ref float cVelocity, ref sbyte fDirection) {
		cVelocity = cVelocity * -1;
		fDirection = (sbyte)(fDirection * -1);
		evePushCondition = true;
	}

	/// <summary>
	/// 下方向への加速度 & floatに値を入れる(ref) (下方向はマイナス)
	/// マイナスは右方向なので左にする
	/// </summary>
	/// <param name="cVelocity">文字通り現在の速度</param>
	/// <param name="rayVector">文字通り重力方向</param>
	private void Gravity(ref float cVelocity, Vector2 rayVector) {
		// -1,1の方向に射影
		float n = rayVector.x + rayVector.y;
			
		cVelocity += currentGravityAcceleration;

		// Multiplying both sides by n (±1 for an axis-aligned unit vector) makes the cap work in
		// either direction. For example, with n = -1 and terminal -98.1, a speed of -100 gives 100
		// > 98.1, so it is clamped to -98.1.
		if (cVelocity * n > currentTerminalVelocity * n)	{
			cVelocity = currentTerminalVelocity;
		}
	}
}
