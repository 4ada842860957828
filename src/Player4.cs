/*
 * A character that moves only by teleporting. Each arrow press casts a ray that way, and if the
 * first thing hit is on the TeleportBox layer rather than Platform, the player is put at that
 * box's position. On enable the collider becomes a trigger and the player snaps to a TeleportBox
 * within a 3.8 radius. Space turns on a timed invulnerability, followed by a lockout before it can
 * be used again. Velocity stays untouched except for being zeroed while inactive.
 */
using UnityEngine;

/// <summary>
/// 目標ブロックであるプレイヤー
///
/// 特定の座標に向かって一定速度で移動する
/// 収集した宝(ゴールオブジェクト)をプレイヤーのタイプ(色)にコーティングする
/// 特定の地形の場合、落下以外でも永続ダメージを受ける
/// 
/// ぬるり		ZXY三次元
/// ダメージ窓			移動ブロック不能
/// 床					移動ブロック不能
/// 天井				見えな〜い
/// 壁(横軸)			移動ブロック不能
/// 壁(縦軸)			移動ブロック不能
/// 透明				ぬるり付近のみ可視可,パーティクル×2
/// </summary>
public class Player4 : Player
{
	private RaycastHit2D detectRay;
	private float rayPosWeight;
	/// <summary>
	/// One layer name serves both the ray masks and the layer check in Move.
	/// </summary>
	private string MoveableBoxName;
	private readonly float initRayDistance = 3.8f;
	private readonly float rayDistance = 4.8f;

	// スキルの継続時間
	// skillUsingTime < enduringTime => 0
	private readonly int enduringTime = 30;

	/// <summary>
	/// デバイスがオンのときに実行する
	/// 変数の初期化等
	/// </summary>
	protected override void Awake() {
		base.Awake();
		// キャラクタータイプに応じて色の変更
		Type = CharacterType.Pink;

		// 移動特性
		Property = CharacterProperty.ZGravity;

		// 移動可能なオブジェクトの名前を割り当てる(型によってコンポーネントを返すso参考)
		MoveableBoxName = "TeleportBox";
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

		// 自身の幅が1.0なので半分(0.5) + 0.01の値を新しい基準値とする
		rayPosWeight = GetComponent<Transform>().localScale.x / 2.0f + 0.01f;

		skillUsingTime = 60;	// その機能で使用している時間を数える（初期値）
		skillUsingCount = -1;	// -1は使用していないことを示す（初期値）
		
		// With 30 and 60 this check passes silently; it only logs.
		if ( enduringTime >= skillUsingTime ) {
			Debug.Log("Invalid setting of enduringTime");
		}

		// As a trigger the player passes through blocks instead of colliding, since it never moves
		// by velocity.
		GetComponent<BoxCollider2D>().isTrigger = true;
		// 球の半径・レイを飛ばす方向・レイの飛ばす長さ・精査するレイヤー名
		RaycastHit2D startPointHit = Physics2D.CircleCast(playerRB.position,
													initRayDistance,
													Vector2.zero,
													0
													, LayerMask.GetMask(MoveableBoxName));

		// Scaleが一定になったのでワールド座標とローカル座標が一致
		// ローカルポジション => 親からの相対位置
		// ワールドポジション => ワールド座標での絶対位置
		if ( startPointHit.collider != null ) {
			// Takes whichever box the cast returned; with no box in range the player stays where
			// it is.
			playerRB.position = startPointHit.collider.gameObject.transform.position;
		} else {
			Debug.Log(	"Start Point Not Found");	// スタートポイントを見つけられませんでした
		}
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

		// 短期的な押しっぱなし、入力判定(Update内でのみ有効)
		GetKeyCheck();
		// 長期的な押しっぱなし、入力チェック(もちろん離したらfalse)
		// 短期的な押しての再オーバーロードのように使用できない
		GetKeyDownCheck();

		Move();

        Endure();
	}

	private void Move() {
		// 使いたいフレーム間の間に一定速度で移動
		// ここで移動処理を伝える
		// y軸が北向き

		// sbyteにすることでcsに用意されているbyteを用いた定数宣言はオーバーロードされず
		// 直接sbyte e.reg.: 0, +1, -1, の方法
		// bool -> int(0, 1)かつ一回だけ掛ければいい

		// 形式 コードに乗ずる値 = その方向に応じたbool値 * そのbool値を任意の値を-1 or 1 に设定する
		sbyte x = (sbyte)( DirSbyteLeft * BoolToSbyte[isGetKeyDown[KeyCode.LeftArrow]] + DirSbyteRight * BoolToSbyte[isGetKeyDown[KeyCode.RightArrow]]);
		sbyte y = (sbyte)( DirSbyteDown * BoolToSbyte[isGetKeyDown[KeyCode.DownArrow]] + DirSbyteUp    * BoolToSbyte[isGetKeyDown[KeyCode.UpArrow]]);

		// x | y is nonzero for any pressed direction, so diagonal presses cast a diagonal ray.
		// Teleporting is disabled while invulnerable.
		if ( ( x | y ) != 0 && !enduring ) {
			axisFixGazeDirection[AxSbyteX] = x;
			axisFixGazeDirection[AxSbyteY] = y;

			Vector2 teleportDirection = new Vector2(x, y);

			// The ray stops at the first hit on either layer, so a Platform closer than a box
			// blocks that teleport.
			detectRay = Physics2D.Raycast(playerRB.position + teleportDirection * rayPosWeight,
										   teleportDirection,
										   rayDistance,
										   LayerMask.GetMask(MoveableBoxName, "Platform")
										);     


			if ( detectRay.collider != null ) {
				if ( detectRay.collider.gameObject.layer == LayerMask.NameToLayer(MoveableBoxName) ) {
					ParticleSystem.TeleportEffect(
						playerRB.position,
						detectRay.collider.gameObject.transform.position
					);
					playerRB.position = detectRay.collider.gameObject.transform.position;
				}
			}
		}
	}

	/// <summary>
	/// 耐久スキルの使用
	/// </summary>
	private void Endure() {
		// スキルで使っている時間
		if ( skillUsingCount != -1 ) {
			// Timeline from a press at count 0: counts 1–30 stay invulnerable, invulnerability
			// ends at 31, and the count resets at 61, after which Space works again.
			skillUsingCount++;

			// 終わったら
			if ( skillUsingCount > skillUsingTime ) {
				skillUsingCount = -1;
			} else if ( skillUsingCount > enduringTime ) {
                enduring = false;	// ダメージ不能状態解除
                skillEffect.color = ColorProperty.UnactiveAlpha;	// 使用えふぇけ不可視		
            }
			return;
		}

		if ( isGetKeyDown[KeyCode.Space] && SkillUsePossible && skillUsingCount == -1 ) {
			enduring = true;	// ダメージ不能状態
		
			AudioSystem.Component.AudioAllocation(
				AudioSystem.ChannelType.SFX_Player,
				AudioSystem.SourceType.PlayerSkillEndure
			);

			skillEffect.color = ColorProperty.ActiveAlpha;	// 使用えふぇけ可視化

			// 使用中
			skillUsingCount++;
		}
	}
}
