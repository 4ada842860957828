/*
 * A jumpable character with gravity fixed downward. Gravity and the jet both work by passing a
 * target speed and a step to SettingMoveVelocity on the y velocity. Holding Up after the apex of a
 * jump swaps the terminal velocity for a slower one, so the player floats down and gives off
 * particles. Space starts a jet that ends any jump and steers y velocity toward
 * maxPropulsionVelocity for skillUsingTime frames. Update runs input, horizontal move, jump, jet
 * and then gravity on one copied velocity before writing it back.
 */
using UnityEngine;

// jetめそっど

/// <summary>
/// 目標ブロックであるプレイヤー
/// つち落としのように加速する
///
/// 特定の座標に向かって一定速度で移動する
/// 収集した宝(ゴールオブジェクト)をプレイヤーのタイプ(色)にコーティングする
/// 特定の地形の場合、落下以外でも永続ダメージを受ける
/// 
/// 2	ジェッ問題	
/// 落下中	ジャンプ	ふわっとする
/// ダメージ窓			移動ブロック不能
/// 床					移動ブロック不能
/// 天井				両者不能(差によって落下のように仕様可能)
/// 壁(横軸メイン)		移動ブロック可能
/// 壁(縦軸)			処理追加のため調整中
/// </summary>
public class Player7 : PlayerJumpable
{
	// 定数設定(キャラクターの個人差)
	private readonly float basicTerminalVelocity   = -12.0f;

	// ふわっとしているとき
	private readonly float floatingTerminalVelocity = -3.0f;
	/// <summary>
	/// Particles burst when the counter passes this value, so a burst comes every third frame while
	/// floating.
	/// </summary>
	private readonly int particleActiveCount = 2;		// パーティクル爆ぜまでのカウント

	/// <summary>
	/// Step size and target speed that Jet gives SettingMoveVelocity for the y velocity during the
	/// jet.
	/// </summary>
	private readonly float propulsionAcceleration = 1.47f;
	private readonly float maxPropulsionVelocity = 8.0f;

	// 現在情報
	float currentTerminalVelocity;
	/// <summary>
	/// True from a jump's start until the y velocity drops to 0.01 or below; floating is only
	/// allowed once it is false.
	/// </summary>
	bool  isFolding;
	int   currentParticleActiveCount;
	float currentPropulsionVelocity;

	/// <summary>
	/// デバイスがオンのときに実行する
	/// 変数の初期化等
	/// </summary>
	protected override void Awake() {
		base.Awake();
		// キャラクタータイプに応じて色,特性の変更
		Type = CharacterType.Jadeblue;

		// 移動特性
		Property = CharacterProperty.JumpableUD;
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

		// Replaced by basicTerminalVelocity in any frame where Up is not held.
		currentTerminalVelocity = terminalVelocity;	// 今回設定できないルール

		isFolding = true;

		currentParticleActiveCount = 0;

		currentPropulsionVelocity = maxPropulsionVelocity;

		skillUsingTime = 80;	// その機能で使用している時間を数える（初期値）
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

		// 短期的な押しっぱなし、入力判定(Update内でのみ有効)
		GetKeyCheck();
		// 長期的な押しっぱなし、入力チェック(もちろん離したらfalse)
		// 短期的な押しての再オーバーロードのように使用できない
		GetKeyDownCheck();

		SetAxisKeyWeights();
		Move();
		Jump();
		Jet();

		Gravity();

		// イベントなどによる移動がなくても、重力により勝手に移動する系のオブジェクトに関しては以下をコメントアウト可能
		playerRB.velocity = currentVelocity;
	}

	/// <summary>
	/// 移動
	/// </summary>
	private void Move() {
		// 気体状態 （気 => 減速値を代入して減速させる）
		axisTargetVelocity[AxSbyteX] = basicVelocity
									 + BoolToSbyte[isGetKey[KeyCode.LeftShift]]
									 * decelerationWeight;

		// 押された方向への入力を優先して記録(if、横軸入力非検出ならば実行しない)
		if ( axisKeyWeight[AxSbyteX] != 0 ) {
			axisFixGazeDirection[AxSbyteX] = axisKeyWeight[AxSbyteX];
		}

		// Zero horizontal input gives a zero target, so the player slows toward a stop at rate
		// acceleration.
		axisTargetVelocity[AxSbyteX] *= axisKeyWeight[AxSbyteX];

		// 重力加速度への加算処理 (対象の現在速度)
		// x軸なのでcurrentVelocity.x
		SettingMoveVelocity(ref currentVelocity.x,	
							ref axisTargetVelocity[AxSbyteX],
							acceleration);
    }

    /// <summary>
	/// ジャンプ
	/// </summary>
    private void Jump() {
        // Clearing the flag at or past the apex lets the float below start only while falling.
        if (currentVelocity.y <= 0.01f) {
            isFolding = false;
        }

        // 重力下方向に関してだけは"重力"が支配的
        Landing(ref currentVelocity.y, DirSbyteDown);

        SetJumpDirection();

        // ジャンプ台詞に反応(上下以外ジャンプしちゃダメ)
        if ( isGetKey[KeyCode.UpArrow] ) {
            if ( isGetKeyDown[KeyCode.UpArrow] ) {
                // ジャンプ先予約が可能のとき
                if ( isJumpReservationPossible || extentionJumpCount < extentionJumpMaxCount ) {
                    isJumpReservationing = true;
                }
            }

            // ジャンプ台詞押しっぱなし(一発ジャンプ含む)
            // 折りたたみ状態かつジャンプ先予約が発動中でないとき
            if ( !isFolding && !isJumpReservationPossible ) {
                currentTerminalVelocity = floatingTerminalVelocity;

                currentParticleActiveCount++;
                if (currentParticleActiveCount > particleActiveCount) {	// パーティクル爆ぜ
                    ParticleSystem.AfterimageEffect(
                        playerRB.position,
                        Vector2.up,
                        CharacterColor[Type],
                        0.5f, 0.5f, 1.0f);

                    currentParticleActiveCount = 0;
                }
            }
        } else {
            jumpCount = jumpMaxCount;
            // Releasing Up ends the jump and restores the normal fall cap of -12.
            currentTerminalVelocity = basicTerminalVelocity;
        }

        // イベントとジャンプするタイミングが被らないように
        if ( isJumpReservationing && !IsJumping && !skillUsing ) {
            // 通常ジャンプカウント・ジャンプ継続カウントリセット
            jumpCount = 0;
            extentionJumpCount = extentionJumpMaxCount;
            isFolding = true;

            // 入力をここで初期化するべきか
            AudioSystem.Component.AudioAllocation(
                AudioSystem.ChannelType.SFX_Player,
                AudioSystem.SourceType.PlayerJump
            );
        }

        // 上ヒットしたとき
        if ( PlayerJumpable.CeilBoxRay.RayState == BoxRay.RayOption.Enter) {
            jumpCount = jumpMaxCount;
        }

        if ( jumpCount < jumpMaxCount ) {
		    // Adds |gravityAcceleration|, the same step that Gravity passes later this frame, on
		    // top of targetJumpVelocity.
		    currentVelocity.y = targetJumpVelocity + Abs(gravityAcceleration); 
            jumpCount++;
        }
    }

    /// <summary>
	/// スキル発動
	/// </summary>
    private void Jet() {
        // スキルで使っている時間
        if ( skillUsingCount != -1 ) {
			skillUsingCount++;

			// 使用中
			if ( skillUsingCount <= skillUsingTime ) {
                // Counts 1–80 push y velocity toward +8 in steps of 1.47; a particle is drawn on
                // each even count.
                SettingMoveVelocity(ref currentVelocity.y, ref currentPropulsionVelocity, Abs(propulsionAcceleration));

                if ( skillUsingCount % 2 == 0 ) {
                    ParticleSystem.AfterimageEffect(
					    playerRB.position,
					    Vector2.down,
					    CharacterColor[Type],
					    0.5f, 0.5f, 1.0f);
                }
            } else {
				// Ends at count 81. The Space check below still runs in this call, so holding
				// Space can start the next jet at once.
				skillUsing = false;
				skillUsingCount = -1;
			}

		}

		// スペース押したかつ発動中ではない
		if ( isGetKey[KeyCode.Space] && SkillUsePossible && skillUsingCount == -1 ) {
			jumpCount = jumpMaxCount;

			skillUsing = true;	// スキル使用中
			skillUsingCount++;

			AudioSystem.Component.AudioAllocation(
				AudioSystem.ChannelType.SFX_Player,
				AudioSystem.SourceType.PlayerSkillJet
			);
		}
    }

	/// <summary>
	/// 重力のみを単体で行う
	/// </summary>
	private void Gravity() {
		// Runs after Jet, so gravity still acts every frame, and the fall cap in use depends on
		// whether the float is active.
		SettingMoveVelocity(ref currentVelocity.y, ref currentTerminalVelocity, Abs(gravityAcceleration));
	}
}
