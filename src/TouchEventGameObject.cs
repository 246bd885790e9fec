/*
 * Forwards pointer down and pointer up on this UI object to two parameterless delegates that other
 * code assigns; either one may be left null.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchEventGameObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler{

	public CommonDelegate.DelegateVoid_Void OnPointerDownEvent;
	public CommonDelegate.DelegateVoid_Void OnPointerUpEvent;

	#region 拖拽
	/// <summary>
	/// Even empty, these drag handlers make the EventSystem deliver drags to this object rather
	/// than to a parent that handles them.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
	}
	#endregion

	#region IPointerDownHandler Implementation
	public void OnPointerDown(PointerEventData eventData)
	{
		if (OnPointerDownEvent != null) {
			OnPointerDownEvent();
		}
	}
	#endregion

	#region IPointerUpHandler Implementation
	public void OnPointerUp(PointerEventData eventData)
	{
		if (OnPointerUpEvent != null) {
			OnPointerUpEvent();
		}
	}
	#endregion


	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
		
}
