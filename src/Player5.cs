/*
 * A jumpable character whose jump key flips gravity to the opposite side of the same axis instead
 * of giving a jump impulse, and whose Space swaps movement and gravity axes without needing a
 * wall. Each frame copies Rigidbody2D velocity into a per-axis array, applies movement, the flip,
 * the axis swap and then gravity, and writes it back. Movement follows per-axis key weights, so
 * with no input the target speed is zero. Gravity acceleration, terminal velocity and the gravity
 * direction are always re-signed together, so Gravity sees a consistent direction.
 */
using UnityEngine;

//波Player
/// <summary>
/// 目標ブロックであるプレイヤー
///
/// 特定の座標に向かって一定速度で移動する
/// 収集した宝(ゴールオブジェクト)をプレイヤーのタイプ(色)にコーティングする
/// 特定の地形の場合、落下以外でも永続ダメージを受ける
/// 
/// 波に揺られて軌道がめちゃくちゃになる余り半反射
/// (落下中)リバース		ZXY三次元
/// ダメージ窓			移動ブロック不能
/// 床					移動ブロック不能
/// 天井				移動ブロック不能
/// 壁(横軸メイン)		移動ブロック不能
/// 壁(縦軸)			移動ブロック不能
/// </summary>
public class Player5 : PlayerJumpable
{
	/// <summary>
	/// Declared with new, so this event's notifications are apart from the base class event of the
	/// same name.
	/// </summary>
	new public static event PresentWindowUpdateNotifyFunction PresentWindowUpdateNotify;
	// プレイヤーの速度成分 リセット液など
	private float[] axisCurrentVelocity;

	// 現在情報
	private float currentGravityAcceleration;
	private float currentTerminalVelocity;

	/// <summary>
	/// True only in the frame after a flip, which forces at least one frame between two gravity
	/// flips.
	/// </summary>
	private bool instantRereverseCondition;

	/// <summary>
	/// デバイスがオンのときに実行する
	/// 変数の初期化等
	/// </summary>
	protected override void Awake() {
		base.Awake();

		// キャラクタータイプに応じて色,特性の変更
		Type = CharacterType.LightBrown;

		// 移動特性
		Property = CharacterProperty.JumpableAD;
	}

	/// <summary>
	/// off -> on
	/// 初期化処理
	/// </summary>
	protected override void OnEnable() {
		base.OnEnable();
		axisCurrentVelocity = new float[2];

		if ( !IsRetrying ) {
			GetBasicDirectionAndAxis();
		} else { // リトライしたとき
			GetSaveDirectionAndAxis();
		}

		// 重力加速度の初期設定（-9.81)
		currentGravityAcceleration = Abs(gravityAcceleration) * axisGravityDirection[GravityAxis];
		// 終端速度の初期設定（-98.1)
		currentTerminalVelocity = Abs(terminalVelocity) * axisGravityDirection[GravityAxis];

		instantRereverseCondition = false;

		// Lockout after an axis swap: the count runs 0 to 11 and resets at 11 > 10, so eleven
		// frames are skipped.
		skillUsingTime = 10;	// その機能で使用している時間を数える（初期値）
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

		currentVelocity = playerRB.velocity;

		axisCurrentVelocity[AxSbyteX] = currentVelocity.x;
		axisCurrentVelocity[AxSbyteY] = currentVelocity.y;

		// 短期的な押しっぱなし、入力判定(Update内でのみ有効)
		GetKeyCheck();
		// 長期的な押しっぱなし、入力チェック(もちろん離したらfalse)
		// 短期的な押しての再オーバーロードのように使用できない
		GetKeyDownCheck();

		// The key weights must be set before Move reads them.
		SetAxisKeyWeights();	// X・Y軸キーの初期化
		Move();
		// Flipping before Gravity makes this frame's acceleration already point the new way.
		Reverse();

		ChangeGravityAxis();

		Gravity(ref axisCurrentVelocity[GravityAxis],AxDirToVec2[SetAD(axisGravityDirection[GravityAxis],GravityAxis)]);

		// イベントなどによる移動がなくても、重力により勝手に移動する系のオブジェクトに関しては以下をコメントアウト可能

		currentVelocity.x = axisCurrentVelocity[AxSbyteX];
		currentVelocity.y = axisCurrentVelocity[AxSbyteY];

		playerRB.velocity = currentVelocity;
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

		// 押された方向への入力を優先して記録(if、横軸入力非検出ならば実行しない)
		if ( axisKeyWeight[MoveAxis] != 0 ) {
			// Facing is kept only on real input, so letting go keeps the last facing while the
			// target speed drops to zero.
			axisFixGazeDirection[MoveAxis] = axisKeyWeight[MoveAxis];
		}
		// 移動軸へののキー入力を打ち消し(異なるx方向へ入力しながらのy方向はx方向へ影響されない)
		// 00.9.18	MoveAxisがX,Yのとき、それぞれ0(^1),1(^0)で割前キー入力値が残るため、ここでの打ち消しが必要
		axisKeyWeight[MoveAxis ^ 1] = 0;

		// Multiplying by the key weights makes the target zero with no input; only the
		// movement-axis slot goes to SettingMoveVelocity.
		axisTargetVelocity[AxSbyteX] *= axisKeyWeight[AxSbyteX];
		axisTargetVelocity[AxSbyteY] *= axisKeyWeight[AxSbyteY];

		// 重力加速度への加算処理 (対象の現在速度)
		SettingMoveVelocity(ref axisCurrentVelocity[MoveAxis],
								ref axisTargetVelocity[MoveAxis],
								acceleration);
	}

	// リバース処理
	private void Reverse() {
		// はねる効果
		Landing(ref axisCurrentVelocity[GravityAxis],
						axisGravityDirection[GravityAxis]);

	 	// 優先されているジャンプ方向からキーをピックアップ・格納
		SetJumpDirection();

		// ジャンプ先予約
		if ( isGetKeyDown[AxDirToKey[SetAD(JumpDirection, GravityAxis)]] ) {
			if ( isJumpReservationPossible || extentionJumpCount < extentionJumpMaxCount ) {
				isJumpReservationing = true;
			}
		}
		
		// 一時的にリザベをfalseにして同時に押して、後押しキーを押したようにキー入力に変更した場合消える予定
		if ( isJumpReservationing && !IsJumping && !instantRereverseCondition) {
			// No velocity is set here; the player is only pulled the other way from the next
			// Gravity call on.
			currentGravityAcceleration *= -1;
			axisGravityDirection[GravityAxis] = (sbyte)(axisGravityDirection[GravityAxis] * -1);
			currentTerminalVelocity *= -1;
			extentionJumpCount = extentionJumpMaxCount;

			// 入力をここで初期化するべきか
			AudioSystem.Component.AudioAllocation(
				AudioSystem.ChannelType.SFX_Player,
				AudioSystem.SourceType.PlayerJump
			);

			instantRereverseCondition = true;
			
			if ( PresentWindowUpdateNotify != null ) {
				PresentWindowUpdateNotify();
			}
		} else {
			// Any frame without a flip clears the guard, so a held reservation can flip again one
			// frame later.
			instantRereverseCondition = false;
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

		// Unlike the wall-checked version, this swap only needs Space and skill availability.
		if ( isGetKeyDown[KeyCode.Space] && SkillUsePossible && skillUsingCount == -1 ) {
			// 軸交換
			MoveAxis ^= 1;
			GravityAxis ^= 1;

			// 入力方向交換
			axisFixGazeDirection[MoveAxis] = (sbyte)(axisGravityDirection[MoveAxis] * -1);
			axisGravityDirection[GravityAxis] = axisFixGazeDirection[GravityAxis];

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
	/// 下方向への加速度 & floatに値を入れる(ref) (下方向はマイナス)
	/// マイナスは右方向なので左にする
	/// </summary>
	/// <param name="cVelocity">文字通り現在の速度</param>
	/// <param name="rayVector">文字通り重力方向</param>
	private void Gravity(ref float cVelocity, Vector2 rayVector) {
		// -1,1の方向に射影
		float n = rayVector.x + rayVector.y;
			
		cVelocity += currentGravityAcceleration;

		// Multiplying by n (±1) lets the terminal-velocity cap work for either gravity sign.
		if (cVelocity * n > currentTerminalVelocity * n)	{
			cVelocity = currentTerminalVelocity;
		}
	}
}
