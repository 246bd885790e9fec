/*
 * Drives the shrinking safe zone. StartPoisonRing takes a server ring message and places two
 * scaled markers: bPosSpr for the current ring and sPosSpr for the next. LateUpdate counts down
 * the motionless time and updates the countdown text each second. When it runs out, two HOTween
 * tweens move and shrink the current marker onto the next ring over mobileTime, and the manager
 * idles until the next StartPoisonRing. After the last ring arrives, the next-ring marker and text
 * are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Holoville.HOTween;

public class PoisonRingManager : MonoBehaviour
{
    /// <summary>
    /// Compared with maxRing in OnArrive to detect the last ring.
    /// </summary>
    private int curRing =1;
    public int maxRing =0;

    public Vector3 bigDotPos;
    public Vector3 smallDotPos;
    public ProtoCode.S2CPoisonRing bigRingInfoData;
    /// <summary>
    /// Only its radius is used, copied from nextRadius in ResetData.
    /// </summary>
    public ProtoCode.S2CPoisonRing smallRingInfoData =new ProtoCode.S2CPoisonRing();
    private float distance;

    public bool isStart =false;
    public bool isExecutingCommand = false;
    private float elapsedTime;
    private float secondTime;
    private int ringReadyMoveTime;//下次收回倒计时

    public GameObject bPosSpr;
    public GameObject sPosSpr;

    public Vector3 bigPos;
    public Vector3 smallPos;

    public Text distanceText;
    public Text shrinkText;

    /// <summary>
    /// Current ring size is read from the marker's x scale, or 0 with no marker.
    /// </summary>
    public float CurScale
    {
        get { 
            if (bPosSpr != null)
            {
                return bPosSpr.transform.localScale.x;
            }
            return 0f;
        }
    }

    private static PoisonRingManager _instance;
    /// <summary>
    /// Set in Awake by the latest instance; before that the getter logs and returns null.
    /// </summary>
    public static PoisonRingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("[PoisonRingManager] _instance is null");
            }
            return _instance;
        }
    }

    private System.Random _random;
    void Awake()
    {
        _instance = this;
        _random = new System.Random(PlayerData.Instance.randomSpeed);
    }

   public void StartPoisonRing(ProtoCode.S2CPoisonRing poisonRing)
    {
        curRing = poisonRing.id;
        maxRing = poisonRing.total;
        InitPoisonRingData(poisonRing);
        ResetData(poisonRing);
        isStart = true;
        isExecutingCommand = true;
    }

    private void InitPoisonRingData(ProtoCode.S2CPoisonRing poisonRing)
    {
        // Ring centres take the server's x and z at the fixed height 15.05.
        bigPos = new Vector3(poisonRing.bigPos.x, 15.05f, poisonRing.bigPos.z);
        smallPos = new Vector3(poisonRing.smallPos.x, 15.05f, poisonRing.smallPos.z);
    }

   private void ResetData(ProtoCode.S2CPoisonRing poisonRing)
    {
        elapsedTime = 0;
        bigRingInfoData = poisonRing;
        smallRingInfoData.radius= poisonRing.nextRadius;

        ringReadyMoveTime = bigRingInfoData.motionlessTime;
        bigDotPos = bigPos;
        smallDotPos = smallPos;
        SetRingDot();
    }

    public void RefreshPoisonDistanceInfo(Vector3 playerPos)
    {
        if (isStart)
        {
            // Distance to the next ring's edge is distance to its centre minus its radius,
            // truncated to int and floored at 0. For example, 30 from centre with radius 20 shows
            // 10, and inside the ring shows 0.
            int distanceValue = (int)(Vector3.Distance(playerPos, sPosSpr.transform.position) - smallRingInfoData.radius);
            distanceText.text =  (distanceValue <=0? 0 : distanceValue).ToString();
        }
    }

    private void RefreshPoisonCountDownInfo(int remainingTime, bool isStartMove = false)
    {
        if (isStartMove)
        {
            shrinkText.text = EldaTec.Localization.Get("IDS_DES_RESTRICTING_2");
        }
        else
        {
            if (remainingTime < 0)
            {
                remainingTime = 0;
            }
            shrinkText.text = string.Format(EldaTec.Localization.Get("IDS_DES_RESTRICTING_1"), remainingTime);
        }
    }

    public void SetRingDot()
    {
        if (!bPosSpr.gameObject.activeSelf)
        {
            bPosSpr.gameObject.SetActive(true);
        }
        if (!sPosSpr.gameObject.activeSelf)
        {
            sPosSpr.gameObject.SetActive(true);
        }
        RefreshPoisonCountDownInfo(ringReadyMoveTime);
        bPosSpr.transform.position = bigDotPos;
        bPosSpr.transform.localScale = new Vector3(bigRingInfoData.radius, bigRingInfoData.radius, bigRingInfoData.radius);

        sPosSpr.transform.position = smallDotPos;
        sPosSpr.transform.localScale = new Vector3(smallRingInfoData.radius, smallRingInfoData.radius, smallRingInfoData.radius);

        GameMain.Instance.smallMap.SetRingDot(smallDotPos, bigDotPos, smallRingInfoData.radius, bigRingInfoData.radius);
    }

    void LateUpdate()
    {
        if (!isStart)
            return;
        if (!isExecutingCommand)
            return;
        elapsedTime += Time.deltaTime;

        // elapsedTime alone decides when shrinking starts; the ringReadyMoveTime ticks only drive
        // the text.
        if (elapsedTime >= bigRingInfoData.motionlessTime)
        {
            Moving();
            Scaling();
            // Clearing isExecutingCommand stops LateUpdate until another StartPoisonRing sets it
            // again.
            elapsedTime = 0;
            isExecutingCommand = false;
            RefreshPoisonCountDownInfo(ringReadyMoveTime, true);
        }
        else
        {
            secondTime += Time.deltaTime;
            if (secondTime >= 1)
            {
                // Subtracting 1 instead of zeroing carries leftover fractions over, so the ticks
                // stay near one per second.
                secondTime--;
                ringReadyMoveTime--;
                RefreshPoisonCountDownInfo(ringReadyMoveTime);
            }
        }
    }

    //移动
    private void Moving()
    {
        // Moving and Scaling tween the same transform for the same mobileTime; only the scale
        // tween calls OnArrive.
        HOTween.Init();
        var param = new TweenParms();
        param.Prop("position", smallDotPos);
        param.Ease(EaseType.Linear);
        HOTween.To(bPosSpr.transform, bigRingInfoData.mobileTime, param);
    }

    //缩放
    private void Scaling()
    {
        HOTween.Init();
        var param = new TweenParms();
        param.Prop("localScale", new Vector3(smallRingInfoData.radius, smallRingInfoData.radius, smallRingInfoData.radius));
        param.Ease(EaseType.Linear);
        param.OnComplete(OnArrive);
        HOTween.To(bPosSpr.transform, bigRingInfoData.mobileTime, param);
    }

    private void OnArrive()
    {
        // OnArrive acts only when this ring is the last one.
        if(curRing == maxRing)
        {
            if (sPosSpr.gameObject.activeSelf)
            {
                sPosSpr.gameObject.SetActive(false);
                isExecutingCommand = false;
                shrinkText.text = string.Empty;
            }
            return;
        }
    }
}
