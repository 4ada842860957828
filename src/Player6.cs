/*
 * A character that moves at constant speed in the direction of its last single-axis arrow press,
 * with no acceleration or gravity. For the first 60 frames after enable it is invulnerable. Each
 * frame it checks the collision detector for damage, then sets velocity directly. Space starts a
 * charge that freezes the player, then teleports it teleportDistance units along quantumJumpAxis
 * in its facing direction.
 */
using UnityEngine;

/// <summary>
/// クォークっぽいプレイヤー
/// クオントムジャンプ
/// 三次元ジャンプ(クォントムジャンプ	ZXY三次元)
/// ダメージ窓			移動ブロック不能
/// 床					移動ブロック可能
/// 天井				移動ブロック可能
/// 壁(横軸メイン)		移動ブロック可能
/// 壁(縦軸)			移動ブロック可能
/// </summary>
public class Player6 : Player
{	
	/// <summary>
	/// Holds the axis whose facing is nonzero; the teleport uses this axis.
	/// </summary>
	private sbyte quantumJumpAxis;
    private int   currentEarlyEnduringCount;    // 発動時間カウント(スキルとして使用したわけではない)

	private readonly float teleportDistance = 3.5f;	// テレポートする距離
	private readonly int earlyEnduringTime = 60;	// 強発動時間

    // 発動していないときfalse
    // 発動したらtrue => earlyEnduringTime経過で解除
	private bool	 earlyEnduring;           // 強発動中判定

	/// <summary>
	/// デバイスがオンのときに実行する
	/// 変数の初期化等
	/// </summary>
	protected override void Awake() {
		base.Awake();
		// キャラクタータイプに応じて色の変更
		Type = CharacterType.Dandelion;

		// 移動特性
		Property = CharacterProperty.ZGravity;
	}

	/// <summary>
	/// off -> on
	/// 初期化処理
	/// </summary>
	protected override void OnEnable() {
		base.OnEnable();

		if ( !IsRetrying ) {
			GetBasicDirectionAndAxis();
		} else { // リトライしたとき
			GetSaveDirectionAndAxis();
		}

		// Picks X when the loaded facing has an X component, otherwise Y.
		quantumJumpAxis = (axisFixGazeDirection[AxSbyteX] != DirSbyteNone) ? AxSbyteX : AxSbyteY;

		currentEarlyEnduringCount = 0;

		// Starts the start-up invulnerability on every enable, retries included.
		earlyEnduring = true;	// 初期にtrueにしている

		skillUsingTime = 30;	// その機能で使用している時間を数える（初期値）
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

		// Runs before the damage check, so invulnerability for this frame is already set when
		// Damaged may be called.
		EarlyEndure();		// 早期耐性設定

		// ダメージを受けてたら
		if ( collisionDetector.CollisionCount > 0 ) {
			Damaged(false);
		}

		currentVelocity = playerRB.velocity;
		// 短期的な押しっぱなし、入力判定(Update内でのみ有効)
		GetKeyCheck();
		// 長期的な押しっぱなし、入力チェック(もちろん離したらfalse)
		// 短期的な押しての再オーバーロードのように使用できない
		GetKeyDownCheck();

		Move();
		QuantumJump();	// スキル

		// 移動
		playerRB.velocity = currentVelocity;
	}

    /// <summary>
	/// 初期設定として発動中であるから、初期化後実行でオンにする
	/// 発動始まりから指定の時間だけ発動し続ける
	/// </summary>
	private void EarlyEndure() {
		if ( earlyEnduring ) {
			currentEarlyEnduringCount++;

			// Frames 1–60 keep enduring true; the 61st turns it and the effect off for good until
			// the next enable.
			if ( currentEarlyEnduringCount > earlyEnduringTime ) {
				enduring = false;			// ダメージ不能解除
				earlyEnduring = false;		// 発動状態解除
                skillEffect.color = ColorProperty.UnactiveAlpha;	// 使用えふぇけ不可視
			} else {
				enduring = true;			// ダメージ不能
				skillEffect.color = ColorProperty.ActiveAlpha;	// 使用えふぇけ可視化
			}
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

		// 入力方向を指定
		sbyte x = (sbyte)(DirSbyteLeft * BoolToSbyte[isGetKeyDown[KeyCode.LeftArrow]]
						+ DirSbyteRight * BoolToSbyte[isGetKeyDown[KeyCode.RightArrow]]);
		sbyte y = (sbyte)(DirSbyteDown * BoolToSbyte[isGetKeyDown[KeyCode.DownArrow]]
						+ DirSbyteUp * BoolToSbyte[isGetKeyDown[KeyCode.UpArrow]]);

		// X,Y軸が異なる入力のとき
		// 00.9.19	同じ軸状態の入力があった場合、軸が飛ばずに斜めに代入される(x != yのときだったのx^yに変更)
		if ( ( x ^ y ) % 2 != 0 ) {
			axisFixGazeDirection[AxSbyteX] = x;
			axisFixGazeDirection[AxSbyteY] = y;
			quantumJumpAxis = (x != 0)  ? AxSbyteX : AxSbyteY;
		}

		// 現在速度に代入(移動)
		currentVelocity.x = axisFixGazeDirection[AxSbyteX] * axisTargetVelocity[AxSbyteX];
		currentVelocity.y = axisFixGazeDirection[AxSbyteY] * axisTargetVelocity[AxSbyteY];
	}

	/// <summary>
	/// クォントム
	/// </summary>
	private void QuantumJump() {

		// ジャンプで使っている時間
		if ( skillUsingCount != -1 ) {
			skillUsingCount++;

			// 終わったら
			if ( skillUsingCount > skillUsingTime ) {
				// Fires at count 31, one frame after the 30-frame charge. The position jumps 3.5
				// units along quantumJumpAxis in the current facing direction.
				playerRB.position += AxDirToVec2[SetAD(axisFixGazeDirection[quantumJumpAxis], quantumJumpAxis)] * teleportDistance;
				skillUsing = false;
				skillUsingCount = -1;
				AudioSystem.Component.AudioAllocation(
					AudioSystem.ChannelType.SFX_Player,
					AudioSystem.SourceType.PlayerSkillFireOrQuantumJumpFinish
				);

                ParticleSystem.RadialEffect(
                    playerRB.position,
                    CharacterColor[Type],
                    8.0f, 0.2f, 2.0f					// 基本値
                );
			} else if ( skillUsing ) {	// 準備中は停止
				// QuantumJump runs after Move, so this zero replaces Move's velocity for the whole
				// charge.
				currentVelocity = Vector2.zero;
			}

			return;
		}

		if ( isGetKeyDown[KeyCode.Space] && SkillUsePossible && skillUsingCount == -1 ) {
			skillUsing = true;	// スキル使用中

			skillUsingCount++;

			AudioSystem.Component.AudioAllocation(
				AudioSystem.ChannelType.SFX_Player,
				AudioSystem.SourceType.PlayerSkillQuantumJumpReady
			);
		}
	}
}
