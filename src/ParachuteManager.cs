/*
 * Runs the player's parachute descent, from the plane drop to the landing. PassengerPlaneTakeOff
 * starts the plane with the player hidden aboard and points the camera at the plane. When the
 * plane arrives, PassengerPlane calls PlayerDrop, which re-enables this component, subscribes the
 * joystick and shows the parachute. Holding the joystick steers the player horizontally through
 * Move, and Update lowers the player at dropSpeed every frame; at groundHeight, PlayerLanded
 * undoes the drop setup. LateUpdate sends the flight state to the server only when the heading or
 * a speed changed.
 */
using UnityEngine;
using EldaTec;
using MELMEMEX.Conflict.Model;

/// <summary>
/// 降落伞管理
/// </summary>
public class ParachuteManager : Singleton<ParachuteManager> {
	//直升飞机
	public PassengerPlane passengerPlane;
    /// <summary>
    /// Set by PlayerDrop; Update and LateUpdate read it while _isDrop is true.
    /// </summary>
    public PlayerActor player;

	/// <summary>
	/// 是否开始降落
	/// </summary>
	private bool _isDrop;

	/// <summary>
	/// 水平移动速度
	/// </summary>
	float horMoveSpeed;
	/// <summary>
	/// 垂直移动速度
	/// </summary>
	float verMoveSpeed;

	/// <summary>
	/// 左右移动的速度
	/// </summary>
	public float parachuteMoveSpeed = 5;
	/// <summary>
	/// 下降的速度
	/// </summary>
	public float dropSpeed = 10;
	/// <summary>
	/// 可以降落到陆地上的高
	/// </summary>
	public float groundHeight = 20;

	/// <summary>
	/// 最后一次的移动偏角
	/// </summary>
	private Vector3 lastDir = Vector3.forward;

    //上个位置
    Vector3 originPos = Vector3.zero;
	//左右移动角度
	Vector3 horMoveEuler = Vector3.zero;
	//上下移动角度
	Vector3 verMoveEuler = Vector3.down;

    //水平移动的欧亚拉角
    private Vector3 _lastHorMoveEuler = Vector3.zero;
    //左右移动的速度
    private float _horMoveSpeed = -1;
    //上下移动的速度
    private float _verMoveSpeed = -1;
    
	// Use this for initialization
	void Start () {
		// These defaults hold until the first steering input: no horizontal speed, straight down
		// at dropSpeed.
		horMoveEuler = Vector3.zero;
		horMoveSpeed = 0;

		verMoveEuler = Vector3.down;
		verMoveSpeed = dropSpeed;
	}

    /// <summary>
    /// 等待直升机起飞
    /// </summary>
	public void WaitForPassengerPlaneTakeOff() {
		string content = "等待客机起飞";
		UIMessageBox.Instance.ShowMessageContent(content, MB_TYPE.MB_SCALE_TEXT, 1.3f);
    }

	/// <summary>
    /// 直升机起飞
    /// </summary>
	public void PassengerPlaneTakeOff(Vector3 startPos, Vector3 targetPos, float speed, PlayerActor passenger) {
		// The order matters: InitData places the plane, CarryPassenger attaches the player so the
		// plane moves it each frame, and StartFly starts the plane's Update.
		passengerPlane.InitData (startPos, targetPos, speed);
		passengerPlane.CarryPassenger (passenger.transform);
		passengerPlane.StartFly ();

		// The player stays hidden until PlayerDrop reactivates it.
		passenger.gameObject.SetActive (false);

        Singleton<SenderProxy>.Instance.SynPlayerBaseData(false);

        GameMain.Instance.goodsRoot.SetActive (true);

		//摄像机跟随飞机
		GameMain.Instance.cameraFollow.FollowTarget (FollowType.Plane, passengerPlane.transform);

        // During the guide the normal controls stay. Otherwise they are removed until PlayerLanded
        // restores the listener and the skill panel.
        if(!PlayerData.Instance.isGuiding) {
            passenger.RemoveCallbackListener();
            GameMain.Instance.joystick.SetActive(false);
            GameMain.Instance.uiSkillInfo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 角色跳伞
    /// </summary>
	public void PlayerDrop(PlayerActor player) {
		// Re-enables Update after an earlier landing turned it off.
		enabled = true;

		_isDrop = true;

        this.player = player;

        player.gameObject.SetActive (true);

        // Releases the player so the plane stops moving it; originPos starts at the release point.
        passengerPlane.ThrowPassenger (player.transform);
        originPos = player.transform.position;
        
        GameMain.Instance.cameraFollow.FollowTarget(FollowType.Parachute, player.transform);
        
		//添加降落伞的控制
		AddParachuteControl ();
		// The joystick is shown here even though PassengerPlaneTakeOff may have hidden it.
		GameMain.Instance.joystick.SetActive (true);
        
        player.actor.SetAction(EnumRoleAction.PARACHUTING);
        player.actor.SetParachute(true);
    }

	public void PlayerLanded() {
		_isDrop = false;

		RemoveParachuteControl ();        
        
		Vector3 pos = player.transform.position;
		// The height is replaced by MapDefine.hidePosition.y while x and z stay.
		player.transform.position = new Vector3 (pos.x, MapDefine.hidePosition.y, pos.z);
		player.ac.SimpleMove (Vector3.zero);

        //上报角色降落在某处
        if(!PlayerData.Instance.isAIModel) {
            Singleton<SenderProxy>.Instance.SynPlayerBaseData(true);
        }

        GameMain.Instance.cameraFollow.FollowTarget(FollowType.Player, player.transform);

        player.AddCallbackListner();

        GameMain.Instance.uiSkillInfo.gameObject.SetActive(true);
		//设置角色状态
		player.actor.SetAction (EnumRoleAction.IDLE);
        player.actor.SetParachute(false);
	}

	/// <summary>
	/// 降落伞的控制
	/// </summary>
	public void AddParachuteControl() {
        // Must be paired with RemoveParachuteControl; adding twice would subscribe each handler
        // twice.
        Joystick.OnJoystickHolding += OnJoystickHolding;
        Joystick.OnJoystickMoveStart += OnJoystickMoveStart;
        Joystick.OnJoystickMoveEnd += OnJoystickMoveEnd;
    }

    public void RemoveParachuteControl() {
        Joystick.OnJoystickHolding -= OnJoystickHolding;
        Joystick.OnJoystickMoveStart -= OnJoystickMoveStart;
        Joystick.OnJoystickMoveEnd -= OnJoystickMoveEnd;
    }

    private void OnJoystickHolding(Joystick joystick) {
        if (joystick.joystickType != EnumJoystickType.Move) return;
        // Only the move stick steers. Its axis is normalized, so any tilt gives the full
        // parachuteMoveSpeed.
        Vector2 dir = new Vector2(joystick.joystickAxis.x, joystick.joystickAxis.y);
        dir.Normalize();
        Move(new Vector3(dir.x, 0, dir.y));
    }

    private void OnJoystickMoveStart(Joystick joystick) {

    }

    private void OnJoystickMoveEnd(Joystick joystick) {
        // Releasing the stick stops horizontal drift, and LateUpdate then reports the zero speed.
        horMoveSpeed = 0;
    }

    void Move(Vector3 dir) {
		// A turn smaller than ClientDefine.minAngleOffset keeps the previous direction, so small
		// stick wobbles change neither the facing nor the heading that gets sent.
		if(Vector3.Angle(lastDir, dir) < ClientDefine.minAngleOffset){
			dir = lastDir;
		}else{
			lastDir = dir;
		}

        // The player's position is what gets sent to the server as the origin.
        originPos = player.transform.position;
        // The heading is stored as Euler angles and sent as a Y angle.
        horMoveEuler = Quaternion.LookRotation(dir).eulerAngles;
        horMoveSpeed = parachuteMoveSpeed;
		player.actor.myTransform.rotation = Quaternion.LookRotation(dir);
		// Moves by speed times frame time, which is 5 units per second at the default speed.
		player.transform.position += dir * horMoveSpeed * Time.deltaTime;
    }
    	
    void Update () {
        if (_isDrop == false) return;

		Transform tf = player.transform;
		verMoveSpeed = dropSpeed;
		// verMoveEuler points straight down. At dropSpeed 10 and groundHeight 20, a player
		// released at height 220 lands after about 20 seconds.
		tf.position += verMoveEuler * verMoveSpeed * Time.deltaTime;

		if (tf.position.y <= groundHeight) {
            // PlayerLanded clears _isDrop, so LateUpdate sends nothing more; disabling the
            // component stops Update until the next PlayerDrop.
            PlayerLanded();
			enabled = false;
		}
	}

    void LateUpdate() {
        if (_isDrop == false) return;

        if (player == null) return;
        
        // The last-sent speeds start at -1, so the first frame of the first drop always sends.
        if (horMoveEuler != _lastHorMoveEuler || horMoveSpeed != _horMoveSpeed || verMoveSpeed != _verMoveSpeed) {
            Singleton<SenderProxy>.Instance.SendPlayerFly(player.roleData.id, originPos, horMoveEuler.EulerToY(), horMoveSpeed, verMoveSpeed);
            _lastHorMoveEuler = horMoveEuler;
            _horMoveSpeed = horMoveSpeed;
            _verMoveSpeed = verMoveSpeed;
        }
    }

}
