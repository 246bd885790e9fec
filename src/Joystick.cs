/*
 * Turns pointer input on a UI element into a 2D axis. A press shows the thumb, and for the Move
 * type it jumps the pad to the touch point. Holding starts at the press for other types and at
 * drag start for Move. While holding, Update rebuilds the axis from the latest touch position
 * every frame and raises the holding events. The static events are shared by all joysticks, while
 * the OnSkill delegates belong to one instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//摇杆
public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler{

    public delegate void JoystickEventHandler(Joystick joystick);
    /// <summary>
    /// Static events: subscribers get calls from every Joystick and must use the argument to tell
    /// them apart.
    /// </summary>
    public static event JoystickEventHandler OnJoystickHolding;
    public static event JoystickEventHandler OnJoystickMoveStart;
    public static event JoystickEventHandler OnJoystickMoveEnd;
    public static event JoystickEventHandler OnJoystickPress;

    // skill
    public JoystickEventHandler OnSkillJoystickHolding;
    public JoystickEventHandler OnSkillJoystickPress;
    public JoystickEventHandler OnSkillJoystickMoveStart;
    public JoystickEventHandler OnSkillJoystickMoveEnd;

    public EnumJoystickType joystickType;

    bool isHolding;

    /// <summary>
    /// Thumb offset divided by radius; with isLimitInCircle on, each component stays within -1 to
    /// 1.
    /// </summary>
    public Vector2 joystickAxis = Vector2.zero;

    public RectTransform joystickImage; //类似画板，我们这里可以定义成全屏的

    public RectTransform joyRectTransform; //摇杆rect

    public Image background; //摇杆底板
    public Image thumbIcon; //摇杆把手
    public Image dir;

    public bool isLimitInCircle = true;

    public int radius = 100;

    float minAlpha = 0.3f;

    Vector2 currentTouchPos;

    /// <summary>
    /// Makes the move-start events fire once per press; release and ResetJoystick clear it.
    /// </summary>
    bool isStartDrag;

    /// <summary>
    /// Camera of the first press, reused for every later screen-to-local conversion.
    /// </summary>
    Camera _camera;

    Vector2 lastJoystickAxis = Vector2.zero; //记录上一帧的摇杆轴向

    public Vector2 JoystickAxis
    {
        get
        {
            return joystickAxis;
        }
    }

    public Vector2 LastJoystickAxis
    {
        get
        {
            return lastJoystickAxis;
        }
    }

    public bool IsHolding {
        get {
            return isHolding;
        }
        set {
            isHolding = value;
        }
    }

    void Awake()
    {
        background.transform.localPosition = Vector3.zero;
        thumbIcon.transform.localPosition = Vector3.zero;

        thumbIcon.gameObject.SetActive(false);

        SetJoystickSize(radius);

        if (joystickType == EnumJoystickType.Skill)
        {
            minAlpha = 0.01f;
        }
        else
        {
            minAlpha = 0.3f;
        }

        SetLighting(minAlpha);
    }

    public Vector2 GetCurrentTouchPos()
    {

        return currentTouchPos;
    }

    void Update()
    {
        if (IsHolding)
        {
            CalculateJoystickAxis(currentTouchPos);

            if (OnJoystickHolding != null) {
                OnJoystickHolding(this);
            }

            if (OnSkillJoystickHolding != null) {
                OnSkillJoystickHolding(this);
            }
        }
    }

    #region 注入摇杆事件
    public void OnPointerDown(PointerEventData eventData)
    {
        if (_camera == null)
        {
            // It is cached only once, so the first press decides the camera from then on.
            _camera = eventData.pressEventCamera;
        }

        if (joystickType != EnumJoystickType.Skill) {
            SetLighting(1.0f);
        }


        if (joystickType == EnumJoystickType.Move)
        {
            // Scales the screen position into a 1136 by 640 layout; for example, x 1136 on a
            // 2272-pixel-wide screen gives 568.
            Vector3 pos = new Vector3(1136f / Screen.width * eventData.position.x, 640f / Screen.height * eventData.position.y, 0);

            joyRectTransform.anchoredPosition = pos;
        }

        else {
            // Non-Move types hold from the press. Move waits for OnBeginDrag, so a tap only places
            // the pad.
            isHolding = true;
        }

        thumbIcon.transform.localPosition = Vector3.zero;
        thumbIcon.gameObject.SetActive(true);

        currentTouchPos = eventData.position;

        if (OnJoystickPress != null)
        {
            OnJoystickPress(this);
        }

        if (OnSkillJoystickPress != null)
        {
            OnSkillJoystickPress(this);
        }


    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Clearing this lets the next drag raise the move-start events again.
        isStartDrag = false;
        currentTouchPos = eventData.position;
        thumbIcon.transform.localPosition = Vector3.zero;


        if (joystickType == EnumJoystickType.Skill) {
            SetLighting(minAlpha);
        }

        else
        {
            FadeOut(1.0f, minAlpha);
        }

        thumbIcon.gameObject.SetActive(false);

        if (joystickType == EnumJoystickType.Move)
        {
            // The Move type returns to its rest spot at (144, 144).
            joyRectTransform.anchoredPosition3D = new Vector3(144f, 144f, 0);
        }


        // This is cleared before the end events fire, so handlers see IsHolding as false.
        isHolding = false;

        if (OnJoystickMoveEnd != null)
        {
            OnJoystickMoveEnd(this);
        }

        if (OnSkillJoystickMoveEnd != null)
        {
            OnSkillJoystickMoveEnd(this);
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (joystickType == EnumJoystickType.Move) {
            isHolding = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {

        if (!isStartDrag)
        {
            isStartDrag = true;
            if (OnJoystickMoveStart != null)
            {
                OnJoystickMoveStart(this);
            }

            if (OnSkillJoystickMoveStart != null)
            {
                OnSkillJoystickMoveStart(this);
            }

        }

        // Only the position is stored here; Update computes the axis from it.
        currentTouchPos = eventData.position;

    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }

    #endregion

    //计算摇杆的微量
    void CalculateJoystickAxis(Vector2 touchPos)
    {
        Vector3 offset = Vector3.zero;

        Vector2 joyLocalPos;

        // If the point cannot be mapped into joystickImage, the offset stays zero before the
        // subtraction.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickImage, new Vector3(touchPos.x, touchPos.y, 0), _camera, out joyLocalPos))
        {
            offset = new Vector3(joyLocalPos.x, joyLocalPos.y, 0);
        }

        offset = offset - transform.localPosition;

        if (isLimitInCircle && offset.magnitude > radius)
        {
            // Clamps to the rim: with radius 100, an offset of (300, 400) has length 500 and
            // becomes (60, 80), giving an axis of (0.6, 0.8).
            offset = offset.normalized * radius;
        }

        thumbIcon.transform.localPosition = offset;

        // The previous axis is kept before it is overwritten; release does not reset it.
        lastJoystickAxis = joystickAxis;
        // radius has to be nonzero; without the clamp the axis can go past 1.
        joystickAxis = new Vector2(offset.x / radius, offset.y / radius);
    }

    #region 设置摇杆的尺寸信息
    void SetJoystickSize(int radius)
    {
    }
    #endregion

    #region 设置透明度

    public void SetLighting(float alpha) {
        background.color = new Color(255, 255, 255, alpha);
    }

    void FadeOut(float fromAlpha, float toAlpha)
    {
        SetLighting(toAlpha);
    }

    #endregion

    #region 拨动动画部分：

    void OnFadeOutTween(float value)
    {
        background.color = new Color(255, 255, 255, value);
    }

    #endregion

    #region 重置摇杆

    /// <summary>
    /// Hides the pad fully with alpha 0 and clears the hold state without raising any end events.
    /// </summary>
    public void ResetJoystick() {
        SetLighting(0f);

        thumbIcon.gameObject.SetActive(false);

        isStartDrag = false;
        isHolding = false;
    }

    #endregion

}
