/*
 * Flies the plane in a straight line from start to target at a fixed speed, moving a carried
 * passenger to its position each frame. ParachuteManager sets it up with InitData, CarryPassenger
 * and StartFly. On arrival, a passenger still carried that has a PlayerActor goes to
 * ParachuteManager.PlayerDrop, and the plane deactivates itself.
 */
using UnityEngine;

/// <summary>
/// 直升飞机
/// </summary>
public class PassengerPlane : MonoBehaviour {
	//是否开始
	private bool _isStart;
	//初始坐标
	private Vector3 _startPos;
	//目标位置
	private Vector3 _targetPos;
	//移动速度
	private float _speed;
	//乘客
	private Transform _passenger;

	public void StartFly(){
		_isStart = true;
	}
	//初始化相关数据
	public void InitData(Vector3 startPos, Vector3 targetPos, float speed){
		_startPos = startPos;
		_targetPos = targetPos;
		_speed = speed;

		transform.position =_startPos;
		transform.LookAt (targetPos);
	}
	//将玩家装到飞机上
	public void CarryPassenger(Transform passenger){
		_passenger = passenger;
	}
    //把玩家甩出去
    public void ThrowPassenger(Transform passenger){
        // The argument is not used; whatever passenger is carried is released.
        _passenger = null;
	}

    void Update () {
		if (_isStart == false)
			return;

		transform.position = Vector3.MoveTowards (transform.position, _targetPos, _speed * Time.deltaTime);

        if (_passenger != null)
        {
            _passenger.transform.position = transform.position;
        }

        // The plane has arrived once it is within 1 unit of the target (squared distance under 1).
        if ((transform.position - _targetPos).sqrMagnitude < 1f) {
			_isStart = false;

            if (_passenger != null)
            {
                PlayerActor pa = _passenger.GetComponent<PlayerActor>();
                if (pa != null)
                {
                    ParachuteManager.Instance.PlayerDrop(pa);
                }
            }

			// Deactivating stops Update until the plane is reactivated.
			gameObject.SetActive (false);
		}
	}
}
