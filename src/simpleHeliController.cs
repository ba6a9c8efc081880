/*
 * Drives a physics-based helicopter from two virtual joysticks or keyboard keys by applying forces
 * and yaw rotations to a Rigidbody each physics step, while leaning a separate child model for
 * visual tilt. FixedUpdate reads input and adds lift that grows with how far the craft fell since
 * the last step. While the engine runs, it holds engine force between half and full maximum, and
 * it slows the craft above a height ceiling. SetupPlane places the craft at a start point and
 * clears its flags, and Update then holds it still until the first climb input. The trigger and
 * collision callbacks sort contacts into harmless ones, boundary markers and crashes; a crash sets
 * dead, stops the engine and sleeps the body, after which FixedUpdate only damps velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ControlFreak2;

/// <summary>
/// Expects a Rigidbody on the same GameObject; every method fetches it with GetComponent instead of
/// keeping a reference.
/// </summary>
public class simpleHeliController : MonoBehaviour
{
	public TouchController left_touch_controller;		// 左手コントローラ
	public TouchController right_touch_controller; 		// 右手コントローラ
	public Transform helibody;							// モデルのトランスフォームリセレンス
	public float maxEngineForce;						// 最大浮力
	public float curEngineForce;					    // 現在浮力
	/// <summary>
	/// Position stored at the end of each live physics step; both the lift compensation and notice
	/// compare against it, so the first comparison is against the zero vector.
	/// </summary>
	Vector3 _lastPos;								    // 直近の座標
	public float maxAngle;							    // 最大角度
	public float tiltSpeed;							    // モデルの傾く速さ
	public bool HeliBladesHitting;						// 機体衝突
	public bool dead;									// 機体死亡フラグ
	public Transform heliCenter;						// 機体重心
	public Transform firePos;							// 炎のポジション
	public GameObject firePrefab;						// 炎のプレフェブ(トリガー衝突時)
	public GameObject firePrefab1;						// 炎のプレフェブ(衝突時)
	public Transform waterFallPos;						// 水のポジション
	public GameObject waterPrefab;						// 水しぶきのプレフェブ
	public AudioSource otherAudioSource;				// 効果音再生用オーディオソース
	public AudioClip crashSound;						// 効果音
	bool stopEngine;									// ストップエンジンフラグ
	public int gearLevel;								// ギアレベル
	public float maxHeight;								// 最高到達点
	public bool enable_control;							// 機体操作フラグ
	public GameObject boundaryTex;						// プレイヤーの進行制限エリアのテクスチャ(境界線)
	float rotateAngle;									// 回転角度
	Quaternion targetAngle;					            // 目標角度(未使用)
	float rightRotateAngle;							    // 右回転角度
	bool leftRotateFlag;								// 左回転フラグ
	bool rightRotateFlag;								// 右回転フラグ
	float leftRotateAngle;								// 左回転角度
	/// <summary>
	/// Absolute vertical distance moved in the last live step, in either direction;
	/// OnCollisionEnter treats more than 0.1 as a hard impact on Course colliders.
	/// </summary>
	public float notice;								// 落下速度(空中)
	public Transform[] targetRings;						// ゲートリング
	public GameObject ringIndicateArrow;				// ゲートを指す矢印の表示
	bool initStateFlag;									// 機体初期化フラグ
	public Transform heliBody;							// 機体のトランスフォームリファレンス
	bool triggerEnterFlag;								// トリガー衝突フラグ(衝突判定1回のみ)
	bool collisionEnterFlag;							// コリジョン衝突フラグ(衝突判定1回のみ)
	private int[] _input = new int[4];					// 入力ベクトル
	/// <summary>
	/// Multiplier on the balancing force in FixedUpdate; at 1 the upward push equals mass times
	/// 9.8, which exactly cancels the gravity set in Start.
	/// </summary>
	private int param = 1;								// 弾むプレイヤーの制御変数
	bool rightControllerEnableFlag;						// 右・左バーチャルジョイスティックの操作可能状態
	/// <summary>
	/// Grows only while climb input is held; reaching 0.5 seconds enables control, and landing or
	/// crashing resets it.
	/// </summary>
	float upFlyTime;									// 上昇タイマー

	void Start ()
	{
		// Start needs heliCenter assigned; the gravity set below is global to the scene and
		// matches the 9.8 used by the balancing force.
		curEngineForce = maxEngineForce;			// 現在の浮力を最大浮力に設定
		// RigidbodyのcenterOfMassを機体の重心に設定
		this.gameObject.GetComponent<Rigidbody>().centerOfMass = transform.InverseTransformPoint(heliCenter.position);
		// 重力の設定
		Physics.gravity = new Vector3(0.0f, -9.8f, 0.0f);
	}

	void Update ()
	{
		// SetupPlane raises this flag and the first climb input clears it, so the body is pinned
		// still every frame between a reset and takeoff.
		if(initStateFlag)
		{
			// IsKinematicをtrueからfalseに切り替えた際の挙動の不具合解決
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		}
	}

	void FixedUpdate ()
	{
		if(!dead)
		{
			float lift = 0.0f;
			// Lift grows with the distance fallen since the last step; for example, a drop of 0.05
			// gives 0.05 * 12 = 0.6, which is added to every thrust below.
			if(transform.position.y <= _lastPos.y)		// 機体が下降している場合(空中にいる場合)
			{
				lift = (_lastPos.y - transform.position.y) * 12.0f; 		// 下降速度に応じた補正値を求める
			}
			else
			{
				lift = 0.0f;
			}
			
			// 弾むボールの挙動制御
			gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * gameObject.GetComponent<Rigidbody>().mass * 9.8f * param);

			// 上昇制御			
			if(left_touch_controller.GetAxis("Vertical") > 0.5f || CF2Input.GetKey(KeyCode.Y))				// 左仮想ジョイスティックの上か、キーボードで「Y」が押された場合
			{
				upFlyTime += Time.fixedDeltaTime;			// タイマー更新

				Debug.Log("up");
				if(upFlyTime >= 0.5f)						// タイマーが0.5秒を超えたら
				{
					enable_control = true;
				}

				// Climb input raises engine force by 10 per second, but while the engine runs the
				// clamp further down eases it back toward maxEngineForce and caps it there.
				curEngineForce += Time.fixedDeltaTime * 10;
				// 機体の制御
				GetComponent<Rigidbody>().isKinematic = false;
				initStateFlag = false;			// 機体初期化フラグを折る
				// For example, with curEngineForce 100 and lift 0.6 the upward push is (100 + 0.6)
				// * 1.3 = 130.78.
				gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * (curEngineForce + lift) * 1.3f);

			}

			// 下降制御
			if(left_touch_controller.GetAxis("Vertical") < -0.5f || CF2Input.GetKey(KeyCode.H))			// 左仮想ジョイスティックの下か、キーボードで「H」が押された場合
			{
				// Descent scales by maxEngineForce rather than the current force, so its push does
				// not weaken as curEngineForce falls.
				gameObject.GetComponent<Rigidbody>().AddForce(Vector3.down * (maxEngineForce + lift) * 1.3f);
				curEngineForce -= Time.fixedDeltaTime * 10;
				Debug.Log("down");
			}

			// 右移動制御
			if(left_touch_controller.GetAxis("Horizontal") > 0.5f || CF2Input.GetKey(KeyCode.J))			// 左仮想ジョイスティックの右か、キーボードで「J」が押された場合
			{
				// Strafing pushes with (curEngineForce + lift) * 1.15, and the model leans toward
				// -2.5 times maxAngle on Z by a fixedDeltaTime fraction each step.
				gameObject.GetComponent<Rigidbody>().AddForce(transform.right * (curEngineForce + lift) * 2.3f * 0.5f);		// 移動速度0.5倍
				// 少し傾く(傾き制御)
				Quaternion target = Quaternion.Euler(0, 0, -maxAngle * 2.5f);
				helibody.localRotation = Quaternion.Lerp(helibody.localRotation, target, Time.fixedDeltaTime);
			}

			// 左移動制御
			if(left_touch_controller.GetAxis("Horizontal") < -0.5f || CF2Input.GetKey(KeyCode.G))		// 左仮想ジョイスティックの左か、キーボードで「G」が押された場合
			{
				gameObject.GetComponent<Rigidbody>().AddForce(-transform.right * (curEngineForce + lift) * 2.3f * 0.5f);	// 移動速度0.5倍
				// 少し傾く(傾き制御)
				Quaternion target = Quaternion.Euler(0, 0, maxAngle * 2.5f);
				helibody.localRotation = Quaternion.Lerp(helibody.localRotation, target, Time.fixedDeltaTime);

			}

			// 進行制御
			if(right_touch_controller.GetAxis("Vertical") > 0.5f || CF2Input.GetKey(KeyCode.W))			// 右仮想ジョイスティックの上か、キーボードで「W」が押された場合
			{
				// Forward and backward exclude each other; when neither is held, the else branch
				// slerps the model back to the root rotation, which also undoes the roll from
				// strafing.
				gameObject.GetComponent<Rigidbody>().AddForce(transform.forward * (curEngineForce + lift) * 1.3f);
				// 機体を前方に移動させる処理を行う前に機体を傾けさせる
				Quaternion target = Quaternion.Euler(maxAngle, 0, 0);
				helibody.localRotation = Quaternion.Lerp(helibody.localRotation, target, Time.fixedDeltaTime);
			}
			else if(right_touch_controller.GetAxis("Vertical") < -0.5f || CF2Input.GetKey(KeyCode.S))	// 右仮想ジョイスティックの下か、キーボードで「S」が押された場合
			{
				gameObject.GetComponent<Rigidbody>().AddForce(-transform.forward * (curEngineForce + lift) * 1.3f);
				// 機体を後方に移動させる処理を行う前に機体を傾けさせる
				Quaternion target = Quaternion.Euler(-maxAngle, 0, 0);
				helibody.localRotation = Quaternion.Lerp(helibody.localRotation, target, Time.fixedDeltaTime);
			}
			else
			{
				// 機体を傾かせない(元に戻す)
				helibody.rotation = Quaternion.Slerp(helibody.rotation, transform.rotation, Time.fixedDeltaTime * 1.5f);
			}

			// Yaws at 23 degrees per second (20 * 2.3 * 0.5) while held; rightRotateAngle builds
			// up to a cap of 23 and feeds the coasting turn below.
			if(right_touch_controller.GetAxis("Horizontal") > 0.5f || CF2Input.GetKey(KeyCode.D))		// 右仮想ジョイスティックの右か、キーボードで「D」が押された場合
			{
				rightRotateAngle += Time.fixedDeltaTime * 20.0f * 2.3f * 0.5f;
				if(rightRotateAngle > 23)
				{
					rightRotateAngle = 23;
				}
				transform.Rotate(Vector3.up * Time.fixedDeltaTime * 20.0f * 2.3f * 0.5f);
				rightRotateFlag = true;
			}
			
			if(right_touch_controller.GetAxis("Horizontal") < -0.5f || CF2Input.GetKey(KeyCode.A))		// 右仮想ジョイスティックの左か、キーボードで「A」が押された場合
			{
				leftRotateAngle += Time.fixedDeltaTime * 20.0f * 2.3f * 0.5f;
				if(leftRotateAngle > 23)
				{
					leftRotateAngle = 23;
				}
				transform.Rotate(-Vector3.up, Time.fixedDeltaTime * 20.0f * 2.3f * 0.5f);
				leftRotateFlag = true;
			}
			//右移動してない時
			if(rightRotateAngle > 0 && !rightRotateFlag)
			{
				// After release, the stored angle decays toward zero and keeps turning the craft
				// at that many degrees per second, so the turn eases out; the flags are cleared at
				// the end of every step, so they only reflect this step's input.
				rightRotateAngle = Mathf.Lerp(rightRotateAngle, 0, Time.fixedDeltaTime);
				transform.Rotate(Vector3.up * Time.fixedDeltaTime * rightRotateAngle);
			}
			//左移動してない時
			if(leftRotateAngle > 0 && !leftRotateFlag)
			{
				leftRotateAngle = Mathf.Lerp(leftRotateAngle, 0, Time.fixedDeltaTime);
				transform.Rotate(-Vector3.up * Time.fixedDeltaTime * leftRotateAngle);
			}
			if(rightRotateAngle < 0)
			{
				rightRotateAngle = 0.0f;
			}

			//エンジンが止まってない時
			if(!stopEngine)
			{
				// While running, force is held between 0.5 and 1 times maxEngineForce and eased
				// upward; for example, with max 100 a value of 30 jumps to 50 and then lerps up.
				// Once stopEngine is set, only the zero floor below applies.
				if(curEngineForce < maxEngineForce * 0.5f)
				{
					curEngineForce = maxEngineForce * 0.5f;
				}
				curEngineForce = Mathf.Lerp(curEngineForce, maxEngineForce, Time.fixedDeltaTime);
				if(curEngineForce > maxEngineForce)
				{
					curEngineForce = maxEngineForce;
				}
			}
			if(curEngineForce < 0)
			{
				curEngineForce = 0;
			}

			//落下速度を計算
			notice = Mathf.Abs(transform.position.y - _lastPos.y);
			//移動前の座標をここで格納
			_lastPos = transform.position;

			// 常に機体が最高到達点よりも高い位置にいないか確認する
			if(transform.position.y > maxHeight && !GetComponent<Rigidbody>().isKinematic)
			{
				// Above maxHeight the velocity is slerped toward the craft's down axis, with a
				// speed equal to the excess height, which pulls the craft back under the ceiling.
				gameObject.GetComponent<Rigidbody>().velocity = Vector3.Slerp(gameObject.GetComponent<Rigidbody>().velocity, -transform.up * (transform.position.y - maxHeight), Time.deltaTime * 2.0f);
			}
		}
		// Runs even when dead: any non-kinematic velocity is damped toward zero each step and acts
		// as drag.
		if(!GetComponent<Rigidbody>().isKinematic)
		{
			gameObject.GetComponent<Rigidbody>().velocity = Vector3.Lerp(gameObject.GetComponent<Rigidbody>().velocity, Vector3.zero, Time.fixedDeltaTime);
		}
		// The ceiling is reassigned every step, so an Inspector value lasts only until the first
		// FixedUpdate.
		maxHeight = 129.4f;
		rightRotateFlag = false;
		leftRotateFlag = false;
	}

	//エンジン出力パーセンテージ取得
	public float GetEngineForceValue()
	{
		// Fraction of full power, normally 0.5 to 1 while the engine runs; a maxEngineForce of 0
		// yields infinity or NaN.
		return curEngineForce / maxEngineForce;
	}



	//重心を変えて回転させる処理
	public void RotateAround(float force)
    {
		//リップボディのアドオフフォースでやってしまうと物理挙動エンジンがうまく動作しないので
		//ここで機体に影響を及ぼす力を直接変えちゃいます
		if(curEngineForce > 0.0f)
        {
			// Eases only the Y angular velocity toward -force scaled by the power fraction and
			// keeps X and Z; for example, force 2 at full power targets -2 rad/s.
			gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.Lerp(gameObject.GetComponent<Rigidbody>().angularVelocity, new Vector3(gameObject.GetComponent<Rigidbody>().angularVelocity.x, -force * (curEngineForce / maxEngineForce), gameObject.GetComponent<Rigidbody>().angularVelocity.z), Time.deltaTime);
		}
	}

	//エンジン減速制御
	public void EngineSlowDown(float value)
	{
		if(curEngineForce > maxEngineForce * 0.75f)
        {
			// Acts only above 75% power and subtracts value times maxEngineForce per second; a
			// running engine's FixedUpdate then lerps the force back toward maximum.
			curEngineForce -= Time.deltaTime * (maxEngineForce * value);
        }
	}

	//飛行機のセットアップ
	public void SetupPlane(Transform startPos, Transform[] targets)
	{
		// Resets pose, motion, control and crash flags, but leaves dead unchanged.
		transform.position = startPos.position;
		transform.forward = startPos.forward;
		transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
		transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		
		gameObject.GetComponent<Rigidbody>().WakeUp();
		gearLevel = 1;
		enable_control = false;
		targetRings = targets;
		ringIndicateArrow.SetActive(true);
		stopEngine = false;
		// Makes Update hold the body still until the first climb input clears this flag.
		initStateFlag = true;
		helibody.localRotation = Quaternion.identity;
		collisionEnterFlag = false;
		triggerEnterFlag = false;
		upFlyTime = 0.0f;
	}

	//トリガー衝突判定(物理的影響は受けない)
	void OnTriggerEnter(Collider col)
	{
		// Passing a ring's pointCol stops the engine. The list of names and tags filters out other
		// triggers, so only colliders not on the list count as a crash, and triggerEnterFlag
		// allows one crash per setup.
		if(col.GetComponent<Collider>().name == "pointCol")				// リングを通過した場合
		{
			stopEngine = true;			// エンジン停止
		}
		else if (dead == false && triggerEnterFlag == false && col.name != "Coll" && col.name != "col" && col.name != "pointCol" && col.name != "Alert" && col.tag != "sphere" && col.name != "LOC")
		{
			triggerEnterFlag = true;			// トリガー衝突フラグをセット
			otherAudioSource.PlayOneShot(crashSound);	// 衝突時の音を鳴らす
			
			// 水か、水以外の地形(当たり判定)かで生成を切り替える
			if(col.name != "Nighttime Water")
			{
				// 地形(当たり判定)に衝突した場合
				StartCoroutine(make_fire_particle());		// コルーチン呼び出し
			}
			else
			{
				// 水に衝突した場合
				StartCoroutine(make_water_particle());		// コルーチン呼び出し
			}
		}
	}

	//コリジョン衝突判定(物理処理)
	void OnCollisionEnter(Collision coll)
	{
		// リミットライン侵入時の処理
		if(coll.collider.name == "LOC" && coll.collider.tag != "sphere")
		{
			// For a boundary contact, a marker is spawned at the first contact point facing along
			// its normal and destroyed after one second, and the crash logic is skipped.
			var contact = coll.contacts[0];
			Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, contact.normal);
			Vector3 position = contact.point;
			GameObject exp = Instantiate(boundaryTex, position, rotation) as GameObject;
			Destroy(exp, 1.0f);
			return;
		}
		else
		{
			Debug.Log(coll.collider.name);
			// Any other collision while alive makes the body kinematic and removes control; the
			// checks below decide whether the collision is fatal.
			if(dead == false)			// 機体が衝突する前に死んでない場合
			{
				// 以下は衝突時に地形内部に機体が潜り込んで動かないバグの対策
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				// 衝突時にiskinematicに変更
				GetComponent<Rigidbody>().isKinematic = true;
				// 機体操作を不可にする
				enable_control = false;
				// 上昇タイマーをリセット
				upFlyTime = 0.0f;
				// A Course collider kills only if the last step moved more than 0.1 vertically; a
				// slower contact acts as a landing, and the craft stays kinematic until the next
				// climb input releases it.
				if(notice > 0.1f && coll.collider.tag == "Course")		// 機体の落下速度が0.1以上かつコースに当たり判定として衝突した場合
				{
					Instantiate(firePrefab1, firePos.position, Quaternion.identity);	// 衝突時の炎エフェクトを生成
					dead = true;							// 機体はゲームオーバー
					collisionEnterFlag = true;				// 衝突フラグを設定
					otherAudioSource.PlayOneShot(crashSound);
					this.gameObject.GetComponent<Rigidbody>().Sleep();	// 機体の挙動をスリープにする
					stopEngine = true;						// エンジン停止
				}
				// A collider tagged neither Course, col nor sphere is fatal whatever the speed.
				if(coll.collider.tag != "Course" && coll.collider.tag != "col" && coll.collider.tag != "sphere")
				{
					Instantiate(firePrefab1, firePos.position, Quaternion.identity);
					dead = true;
					collisionEnterFlag = true;
					otherAudioSource.PlayOneShot(crashSound);
					this.gameObject.GetComponent<Rigidbody>().Sleep();
					stopEngine = true;
				}
			}
		}
	}

	//炎エフェクト生成
	IEnumerator make_fire_particle()
	{
		//炎のプレフェブを生成
		Instantiate(firePrefab, firePos.position, Quaternion.identity);

		// Death comes 0.3 seconds after the effect spawns, so FixedUpdate still applies input
		// forces during that window.
		yield return new WaitForSeconds(0.3f);

		dead = true;
		this.gameObject.GetComponent<Rigidbody>().Sleep();
		stopEngine = true;
		upFlyTime = 0.0f;

	}

	IEnumerator make_water_particle()
	{
		// Same sequence as the fire coroutine, but spawns the splash at waterFallPos.
		Instantiate(waterPrefab, waterFallPos.position, Quaternion.identity);

		yield return new WaitForSeconds(0.3f);

		dead = true;
		this.gameObject.GetComponent<Rigidbody>().Sleep();
		stopEngine = true;
		upFlyTime = 0.0f;
	}
}
