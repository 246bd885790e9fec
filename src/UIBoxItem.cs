/*
 * Shows one box offer and counts down free boxes. InitItemData fills the icon, name and
 * description from the box table. For boxType 1 it shows the free button when remTime is zero or
 * less, or a countdown otherwise. For other types it shows the buy button with remTime as the
 * cost. OnTimerBySecond ticks the countdown and switches to the free button at zero. Pressing
 * shows the box's tip at the item's position and releasing hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using EldaTec;
using EldaTec.UIFrame;
using ProtoCode;

public class UIBoxItem : MonoBehaviour {

	public Image icon;
	public Text nameText;
	public Text descText;
	public Image costIcon;
	public Text costText;
	public Button btnBuy;
	public Button btnFree;
	public GameObject itemInfo;
	public Text timeText;

	private int _time = -1;
	private ProtoCode.BoxData _data;
	private UIBox _target;

	public TouchEventGameObject touchEvent;

	void Start () {
		Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;

		touchEvent.OnPointerDownEvent += OnPointerDownEvent;
		touchEvent.OnPointerUpEvent += OnPointerUpEvent;
	}

	public void InitItemData(UIBox target, ProtoCode.BoxData data)
	{
		_target = target;
		_data = data;

		icon.sprite = Resources.Load(Singleton<DataManager>.Instance.boxDataList.GetData(data.boxID).icon, typeof(Sprite)) as Sprite;
		nameText.text = Localization.Get (Singleton<DataManager>.Instance.boxDataList.GetData (data.boxID).name);
		descText.text = Localization.Get (Singleton<DataManager>.Instance.boxDataList.GetData (data.boxID).desc);
		if (data.boxType == 1)
		{
			//免费
            _time = data.remTime;
            if (data.remTime <= 0)
            {
                btnFree.gameObject.SetActive(true);
                itemInfo.gameObject.SetActive(false);
            }
			else
            {
				btnFree.gameObject.SetActive(false);
                itemInfo.gameObject.SetActive(true);
                timeText.text = Utils.GetTimeStr(data.remTime);
            }
			btnBuy.gameObject.SetActive(false);
		}
		else
		{
			//购买
			btnFree.gameObject.SetActive(false);
			btnBuy.gameObject.SetActive(true);
			itemInfo.gameObject.SetActive(false);
			costText.text = data.remTime.ToString();
		}
	}

	void OnTimerBySecond()
	{
		if (_data != null && _data.boxType == 1)
        {
            // Once _time is 0 or less the countdown stops, so a box that is already free does not
            // tick.
            if (_time > 0)
            {
                _time--;
                timeText.text = Utils.GetTimeStr(_time);
                if (_time <= 0)
                {
                    btnFree.gameObject.SetActive(true);
                    itemInfo.gameObject.SetActive(false);
                }
            }
        }
	}

	void OnDestroy () {
        // Skips unsubscribing when the timer manager is gone or has no handlers.
        if (Singleton<TimerManager>.Instance != null && Singleton<TimerManager>.Instance.OnTimerBySecond != null)
		{
			Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
		}
			
		touchEvent.OnPointerDownEvent -= OnPointerDownEvent;
		touchEvent.OnPointerUpEvent -= OnPointerUpEvent;
    }

	public void BuyOnClick()
	{
		// Passes the purchase to the owning UIBox with this box's id.
		_target.OpenBox(_data.boxID);
	}

	private void OnPointerDownEvent()
	{
		// Converts the item's world position to screen space with the UI camera, then to a canvas
		// position for the tip.
		Vector2 v1 = Utils.ScreenPos_to_UGUIPos (Singleton<UIManagerN>.Instance.uiCanvas.transform as RectTransform, Singleton<UIManagerN>.Instance.uiCanvas.worldCamera.WorldToScreenPoint (touchEvent.transform.position), touchEvent, Singleton<UIManagerN>.Instance.uiCanvas.worldCamera);

		Singleton<UIManagerN>.Instance.ShowTouchItemTips (Localization.Get (Singleton<DataManager>.Instance.boxDataList.GetData(_data.boxID).tipsDesc), v1);
	}

	private void OnPointerUpEvent()
	{
		Singleton<UIManagerN>.Instance.HideTouchItemTips ();
	}

	void Update () {
	}
}
