/*
 * Drives one in-battle item slot. It sets up the icon, count text, armor pips and cooldown from
 * item data, and then either reacts to a plain button click or, in joystick mode, follows the
 * skill joystick's press, move-start, hold and release events. A press checks for freezing,
 * rolling, guide locks and cooldown, claims GameMain.isPressSkill and starts the weapon's opening
 * pose. A release does one of three things: it cancels if the touch ends inside the cancel
 * rectangle, ends a napalm stream, or fires the skill along the joystick direction and deducts
 * ammo. RefreshItemNum reports the new count to GameMain and starts the cooldown that Update
 * drains; Update also deducts one unit per interval while a durative skill is held.
 */
using UnityEngine;
using UnityEngine.UI;
using InJoy.RuntimeDataProtection;

/// <summary>
/// 技能按钮
/// </summary>
public class UISkillButton : MonoBehaviour
{
    [SerializeField]
    public Button btnSkill;
    [SerializeField]
    public Image cdImg;
    [SerializeField]
    public Text numText;
    [SerializeField]
    public GameObject btnReplace;
    [SerializeField]
    public Image armorHp;
    [SerializeField]
    public Image[] armorLevel;

    /// <summary>
    /// Cooldown length in seconds. Update removes 1/countDownTime of the fill each second, so a
    /// 2-second cooldown drops the overlay by 0.5 per second. Items that are not of Skill type keep
    /// the 0.1 default.
    /// </summary>
    private EncryptFloat countDownTime = 0.1f;
    /// <summary>
    /// Denominator for both the count text and the armor bar.
    /// </summary>
    private EncryptInt maxNum = 0;

    /// <summary>
    /// True while the cooldown overlay is draining. It blocks presses, aiming and IsCanAttack.
    /// </summary>
    private bool isCDing = false;
    private bool isJoystick = false;
    public Joystick joystick;

    /// <summary>
    /// Key into itemDict and itemNumDict, set by InitSkillInfo. Most methods index with it.
    /// </summary>
    private string _itemId;

    private string replaceId;
    private EncryptInt replaceNum;
    /// <summary>
    /// The pending map pickup that RepalceItem places into this slot and then removes from the map.
    /// </summary>
    private MapCell replaceMapCell;

    /// <summary>
    /// 是否为按住时使用技能
    /// </summary>
    private bool _isDurativeSkill = false;
    /// <summary>
    /// 耐久技能持续时间(每秒扣一次)
    /// </summary>
    private float _durativeTime = 0f;
    /// <summary>
    /// 持续技能消耗间隔
    /// </summary>
    private int _durativeInterval = 1;

    /// <summary>
    /// Set only by a press that passes its checks. Release handling proceeds only while it is set,
    /// and both release and running out of ammo clear it.
    /// </summary>
    private bool isPress = false;

    /// <summary>
    /// Reset at every press and set at move start, so holding aims only after the current gesture
    /// has actually moved.
    /// </summary>
    private bool isMoveStart = false;

    private SkillInfoData skillInfo;

    /// <summary>
    /// Slot index handed to GameMain.RefreshItem whenever this button reports a count.
    /// </summary>
    private EncryptInt pos = 0;

    private EnumItemType _type;

    private void Start()
    {
        cdImg.fillAmount = 0;
        SetReplaceIcon(false);
    }

    void AddJoystickListener()
    {
        joystick.OnSkillJoystickPress += OnJoystickPress;
        joystick.OnSkillJoystickMoveStart += OnJoystickMoveStart;
        joystick.OnSkillJoystickHolding += OnJoystickHolding;
        joystick.OnSkillJoystickMoveEnd += OnJoystickMoveEnd;
    }

    void RemoveJoystickListener()
    {
        joystick.OnSkillJoystickPress -= OnJoystickPress;
        joystick.OnSkillJoystickMoveStart -= OnJoystickMoveStart;
        joystick.OnSkillJoystickHolding -= OnJoystickHolding;
        joystick.OnSkillJoystickMoveEnd -= OnJoystickMoveEnd;
    }

    /// <summary>
    /// Reloads the cooldown, max count and icon for a new item id without touching _itemId,
    /// listeners or the cooldown state. The icon comes from Resources.Load here, not from the
    /// object pool. Armor overrides the stack-based max with var1.
    /// </summary>
    public void ResetSkillInfo(string itemId)
    {
        EnumItemType type = DataManager.Instance.itemDataList.itemDict[itemId].type;
        if (type == EnumItemType.Skill)
        {
            int skillid = DataManager.Instance.itemDataList.itemDict[itemId].var1;
            this.countDownTime = DataManager.Instance.skillInfoList.GetData(skillid).coolDown;
        }

        this.maxNum = DataManager.Instance.itemDataList.itemDict[itemId].stack;
        if (type == EnumItemType.Armor)
        {
            this.maxNum = DataManager.Instance.itemDataList.itemDict[itemId].var1;
        }

        btnSkill.image.sprite = Resources.Load(DataManager.Instance.itemDataList.itemDict[itemId].icon, typeof(Sprite)) as Sprite;
        btnSkill.image.SetNativeSize();
    }

    /// <summary>
    /// Main setup. It stores the slot identity, derives the per-type data, sets the icon and
    /// position, chooses between joystick and button input, and clears any running cooldown.
    /// </summary>
    public void InitSkillInfo(string id, Vector3 position, int _maxNum, int _pos, bool _isJoystick = true)
    {
        _itemId = id;
        pos = _pos;
        isJoystick = _isJoystick;
        maxNum = _maxNum;

        _type = DataManager.Instance.itemDataList.itemDict[_itemId].type;
        if (_type == EnumItemType.Skill)
        {
            int skillid = DataManager.Instance.itemDataList.itemDict[_itemId].var1;
            this.skillInfo = DataManager.Instance.skillInfoList.GetData(skillid);
            this.countDownTime = DataManager.Instance.skillInfoList.GetData(skillid).coolDown;
            // A var2 of -1 marks an item that consumes nothing, so its count text is hidden.
            // float.Parse throws if var2 is not numeric.
            if (float.Parse(DataManager.Instance.itemDataList.itemDict[_itemId].var2) == -1)
            {
                numText.gameObject.SetActive(false);
            }
        }

        // All pips are hidden, then the first var3 are shown; for example, with four pips and var3
        // = 2 the first two become visible. var3 must not exceed armorLevel.Length, or indexing
        // throws.
        if (_type == EnumItemType.Armor)
        {
            int armorNum = this.armorLevel.Length;
            int activeNum = DataManager.Instance.itemDataList.itemDict[_itemId].var3;
            for (int j = 0; j < armorNum; j++)
            {
                armorLevel[j].gameObject.SetActive(false);
            }
            for (int i = 0; i < activeNum; i++)
            {
                armorLevel[i].gameObject.SetActive(true);
            }
            // For armor, var1 replaces the _maxNum passed in.
            this.maxNum = DataManager.Instance.itemDataList.itemDict[_itemId].var1;
        }
        
        btnSkill.image.sprite = ObjectPool.GetPrefab<Sprite>(DataManager.Instance.itemDataList.itemDict[_itemId].icon);
        btnSkill.image.SetNativeSize();

        transform.localPosition = position;

        // In joystick mode the Button component is disabled, so input arrives only through the
        // joystick events subscribed here.
        if (isJoystick == true)
        {
            AddJoystickListener();
            btnSkill.enabled = false;
            joystick.gameObject.SetActive(true);
        }
        else
        {
            btnSkill.enabled = true;
            joystick.gameObject.SetActive(false);
        }
        isCDing = false;
        cdImg.fillAmount = 0f;
    }

    /// <summary>
    /// If the pending item is not armor and the player already holds that item id, the button is
    /// simply hidden and nothing is swapped. Armor always swaps.
    /// </summary>
    public void OnClickRepalce()
    {
        if (DataManager.Instance.itemDataList.GetData(replaceMapCell.itemData.id).type != EnumItemType.Armor &&
            GameMain.Instance.localPlayerActor.roleData.itemNumDict.ContainsKey(replaceMapCell.itemData.id))
        {
            SetReplaceIcon(false);
            return;
        }
        RepalceItem();
    }

    /// <summary>
    /// Acts only for "potion_hp_1" when at least one is held and no supply is in progress. It plays
    /// the sound, marks the potion as the current item and shows the cure amount read from var2.
    /// Other items do nothing on click.
    /// </summary>
    public void OnClickSKill()
    {
        if (GameMain.Instance.localPlayerActor.roleData.IsFreezing())
        {
            return;
        }
        if (SkillManager.Instance.isShoot || GameMain.Instance.isPressSkill || GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }
        if (_itemId == "potion_hp_1")
        {
            if ((int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[_itemId] > 0)
            {
                if (GameMain.Instance.IsSupplying())
                {
                    return;
                }

                SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/eat_hp_potion");
                GameMain.Instance.UMSetCurUseWeaponData(_itemId);
                GameMain.Instance.ShowCureInfo(_itemId, float.Parse(DataManager.Instance.itemDataList.itemDict[_itemId].var2));
            }
        }
    }

    /// <summary>
    /// Same check as the public overload, but with the GameObject-parameter signature.
    /// </summary>
    private void OnClickRepalce(GameObject go)
    {
        if (DataManager.Instance.itemDataList.GetData(replaceMapCell.itemData.id).type != EnumItemType.Armor &&
            GameMain.Instance.localPlayerActor.roleData.itemNumDict.ContainsKey(replaceMapCell.itemData.id))
        {
            SetReplaceIcon(false);
            return;
        }

        RepalceItem();
    }

    /// <summary>
    /// Puts the pending cell's item and count into slot pos through RefreshItem, takes the cell off
    /// the map and hides the replace button.
    /// </summary>
    private void RepalceItem(bool isAutoReplce = false)
    {
        GameMain.Instance.RefreshItem(GameMain.Instance.localPlayerActor.roleData.id, replaceMapCell.itemData.id, replaceMapCell.num, pos, true);
        GameMain.Instance.RemoveItemToMap(replaceMapCell.id);

        SetReplaceIcon(false);
    }

    public void SetReplaceIcon(bool isVisible)
    {
        btnReplace.SetActive(isVisible);
    }

    public void SetReplaceWeaponInfo(string itemId, int num, MapCell cell)
    {
        this.replaceId = itemId;
        this.replaceNum = num;
        this.replaceMapCell = cell;

        // Picking up "fist" swaps at once, without offering the replace button.
        if (itemId == "fist")
        {
            SetReplaceIcon(false);
            RepalceItem(true);
        }
        else
        {
            SetReplaceIcon(true);
        }
    }

    /// <summary>
    /// Shows the count as "n/max", for example "3/10". For armor, the bar fill is the used
    /// fraction: with max 10 and n = 3 it becomes (10 - 3) / 10 = 0.7.
    /// </summary>
    public void RefreshNum(int n)
    {
        if (numText.gameObject.activeSelf)
        {
            numText.text = n.ToString() + "/" + maxNum;
        }

        if (DataManager.Instance.itemDataList.itemDict[_itemId].type == EnumItemType.Armor)
        {
            armorHp.fillAmount = ((int)maxNum - n) * 1.0f / maxNum;
        }
    }

    /// <summary>
    /// 是否可以使用技能
    /// </summary>
    /// <param name="consumeNum">消耗数量</param>
    /// <returns>是否可用</returns>
    private bool IsCanAttack(out int consumeNum)
    {
        consumeNum = 0;
        if (isCDing)
            return false;

        if (float.Parse(DataManager.Instance.itemDataList.itemDict[_itemId].var2) != -1)
        {
            consumeNum = DataManager.Instance.itemDataList.itemDict[_itemId].var3;
        }

        if ((int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[_itemId] < consumeNum)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Inclusive rectangle test of the current touch against cancelSkillPos to cancelSkillPos +
    /// cancelSkillSize. With position (100,50) and size (200,80), a touch inside x 100–300 and y
    /// 50–130 counts as a cancel.
    /// </summary>
    private bool IsInCancelSkillRanage()
    {
        if (joystick.GetCurrentTouchPos().x >= GameMain.Instance.cancelSkillPos.x &&
            joystick.GetCurrentTouchPos().x <= GameMain.Instance.cancelSkillPos.x + GameMain.Instance.cancelSkillSize.x &&
            joystick.GetCurrentTouchPos().y >= GameMain.Instance.cancelSkillPos.y &&
            joystick.GetCurrentTouchPos().y <= GameMain.Instance.cancelSkillPos.y + GameMain.Instance.cancelSkillSize.y
            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Accepts movement only after a successful press, outside cooldown and while not rolling. It
    /// then switches the player to joystick aiming.
    /// </summary>
    private void OnJoystickMoveStart(Joystick joystick)
    {
        if (joystick.joystickType != EnumJoystickType.Skill || GameMain.Instance.localPlayerActor.roleData.IsFreezing())
        {
            return;
        }

        if (isCDing || !isPress || GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }

        isMoveStart = true;
        GameMain.Instance.localPlayerActor.SetOpenFireOpModel(EnumAttackDir.Joystick);
    }

    /// <summary>
    /// On every hold event it interrupts supply. The flamethrower turns the actor to face the stick
    /// direction, and in joystick aiming mode the assist scope and direction follow the stick, with
    /// the extra flag set only for "awm".
    /// </summary>
    private void OnJoystickHolding(Joystick joystick)
    {
        if (joystick.joystickType != EnumJoystickType.Skill || GameMain.Instance.localPlayerActor.roleData.IsFreezing())
        {
            return;
        }

        if (!isMoveStart || isCDing || !isPress || GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }
        GameMain.Instance.InterruptionSupply();

        if (_itemId == "flamethrower")
        {
            GameMain.Instance.localPlayerActor.actor.transform.rotation = Quaternion.LookRotation(new Vector3(joystick.JoystickAxis.x, 0, joystick.JoystickAxis.y));
        }

        if (GameMain.Instance.localPlayerActor.opModel == EnumAttackDir.Joystick)
        {        
            GameMain.Instance.SkillAssistScope(joystick.joystickAxis);
            GameMain.Instance.SetSkillAssistDir(Quaternion.LookRotation(new Vector3(joystick.JoystickAxis.x, 0, joystick.JoystickAxis.y)), _itemId == "awm");
        }
    }

    private void OnJoystickPress(Joystick joystick)
    {
        // Cleared before any rejection, so movement left over from a previous gesture can never
        // drive aiming.
        isMoveStart = false;
        if (joystick.joystickType != EnumJoystickType.Skill || GameMain.Instance.localPlayerActor.roleData.IsFreezing())
        {
            return;
        }

        if (GameMain.Instance.localPlayerActor == null)
        {
            return;
        }

        if (SkillManager.Instance.isShoot || GameMain.Instance.isPressSkill || GameMain.Instance.localPlayerActor.actor.curAction == EnumRoleAction.ROLL)
        {
            return;
        }

        // While the guide is running and it locks this button, the joystick is dimmed and its
        // thumb hidden, so the press has no effect.
        if (PlayerData.Instance.isGuiding && Singleton<UIGuideInMap>.Instance != null)
        {
            if (!Singleton<UIGuideInMap>.Instance.isCanSkillButton)
            {
                joystick.SetLighting(0);
                joystick.thumbIcon.gameObject.SetActive(false);
                return;
            }
            else
            {
                Singleton<UIGuideInMap>.Instance.guideStep2.HideSkillInfo();
            }
        }
            
        if (isCDing)
        {
            joystick.SetLighting(0);
            joystick.thumbIcon.gameObject.SetActive(false);
            return;
        }
        GameMain.Instance.InterruptionSupply(); //打断补充弹药
        GameMain.Instance.InterruptionLoadBox(); //打断开宝箱

        // These are set before the ammo check, so a press with too little ammo still holds
        // isPressSkill until the release clears it.
        isPress = true;
        GameMain.Instance.isPressSkill = true;

        int consumeNum = 0;
        if(!IsCanAttack(out consumeNum))
        {
            return;
        }

        GameMain.Instance.UMSetCurUseWeaponData(_itemId);

        joystick.SetLighting(1);
        btnSkill.image.rectTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

        // skillInfo is set only for Skill-type items, so this branch relies on joystick slots
        // holding one. atkRange 6 starts a durative stream: the flamer pose begins, var3 becomes
        // the deduction interval in seconds, and the first consumption is deducted right away.
        if (skillInfo.atkRange == 6)
        {
            GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.ATK_FLAMERS_START);
            GameMain.Instance.localPlayerActor.actor.ShowCurWeaponModel(_itemId, GameMain.Instance.localPlayerActor.roleData.sex, false, true);
            this._isDurativeSkill = true;
            this._durativeInterval = DataManager.Instance.itemDataList.GetData(_itemId).var3;

            RefreshItemNum(consumeNum);
        }
        else
        {

            // The sniper rifle adds the infrared line and a camera stretch, and MassSave plays a
            // cast pose. Every non-durative skill then shows the aiming assist.
            if (skillInfo.id == (int)EnumSkillType.SkillRifle)
            {
                GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.ATK_SNIPER_START);
                GameMain.Instance.localPlayerActor.actor.ShowCurWeaponModel(_itemId, GameMain.Instance.localPlayerActor.roleData.sex, false, true);
                ShowSnipeInfrared(skillInfo.id);
                GameMain.Instance.PlayCameraStretch();
            }
            else if (skillInfo.id == (int)EnumSkillType.MassSave)
            {
                GameMain.Instance.localPlayerActor.actor.isSkipSeparation = false;
                GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.CAST);
                GameMain.Instance.localPlayerActor.actor.ShowCurWeaponModel(_itemId, GameMain.Instance.localPlayerActor.roleData.sex, false, true);
            }

            GameMain.Instance.localPlayerActor.ShowSKillAssist(skillInfo.id);

        }

    }

    /// <summary>
    /// Takes a pooled red-line effect, attaches it to the actor at zero local offset and rotation,
    /// and stores it in actor.sniper.
    /// </summary>
    private void ShowSnipeInfrared(int skillID)
    {
        GameObject infrared = ObjectPool.GetGameObject("Prefabs/Effect/Weapon_Gun/Weapon_Gun_SniperRifle_RedThread");
        infrared.transform.SetParent(GameMain.Instance.localPlayerActor.actor.transform);
        infrared.transform.localPosition = Vector3.zero;
        infrared.transform.localRotation = Quaternion.identity;
        Infrared infraredScript = infrared.GetComponent<Infrared>();
        infraredScript.PlayInfrared(skillID);
        GameMain.Instance.localPlayerActor.actor.sniper = infrared;
        
    }

    private void OnJoystickMoveEnd(Joystick joystick)
    {
        if (joystick.joystickType != EnumJoystickType.Skill || GameMain.Instance.localPlayerActor.roleData.IsFreezing())
        {
            return;
        }

        if (isPress == false)
            return;

        // Fire and press state and the durative timer are cleared before branching, so a cancelled
        // release also ends the press.
        GameMain.Instance.localPlayerActor.actor.isOpenFire = false;
        isPress = false;
        _durativeTime = 0f;
        GameMain.Instance.isPressSkill = false;

        if (IsInCancelSkillRanage() == true)
        {
            GameMain.Instance.OnCancelSkill(skillInfo.id);
            return;
        }

        // Ending a napalm stream deducts nothing here, because Update has already deducted during
        // the hold. The Play-phase buff is removed unless GetCurrBuffId returns -1.
        if (skillInfo.id == (int)EnumSkillType.Napalm)
        {
            GameMain.Instance.localPlayerActor.actor.DestroyMuzzleEffect();
            GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.ATK_FLAMERS_END);
            GameMain.Instance.localPlayerActor.actor.HideCurWeaponModel();
            GameMain.Instance.localPlayerActor.actor.ClearActionSeparation();

            int buffId = skillInfo.GetCurrBuffId(EnumBufferTakeEffect.Play);
            if (buffId != -1)
            {
                GameMain.Instance.localPlayerActor.RemoveSkillBuffer(buffId);
            }
        }
        else
        {
            int consumeNum = 0;
            if (!IsCanAttack(out consumeNum))
            {
                return;
            }

            // Fires along the stick direction flattened onto the ground plane and normalized, then
            // deducts and starts the cooldown because isMoveEnd is true.
            GameMain.Instance.OnPlaySkill(skillInfo, new Vector3(joystick.joystickAxis.x, 0, joystick.joystickAxis.y).normalized);

            RefreshItemNum(consumeNum, true);
        }
    }

    private void RefreshItemNum(int consumeNum, bool isMoveEnd = false)
    {
        // For example, holding 1 with a consumption of 1 gives 0, which takes the empty path.
        int temp = (int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[_itemId] - consumeNum;
        // When empty, it reports zero, ends any napalm stream, resets the durative state and
        // button scale, starts the cooldown, and resets and unsubscribes the joystick. The button
        // then takes no joystick input until InitSkillInfo subscribes it again.
        if (temp <= 0)
        {
            temp = 0;
            GameMain.Instance.RefreshItem(GameMain.Instance.localPlayerActor.roleData.id, _itemId, temp, pos);

            if (skillInfo.id == (int)EnumSkillType.Napalm)
            {
                GameMain.Instance.localPlayerActor.actor.DestroyMuzzleEffect();
                GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.ATK_FLAMERS_END);
                GameMain.Instance.localPlayerActor.actor.HideCurWeaponModel();
                GameMain.Instance.localPlayerActor.actor.ClearActionSeparation();

                int buffId = skillInfo.GetCurrBuffId(EnumBufferTakeEffect.Play);
                if (buffId != -1)
                {
                    GameMain.Instance.localPlayerActor.RemoveSkillBuffer(buffId);
                }
            }

            isPress = false;
            this._isDurativeSkill = false;
            this._durativeInterval = 1;
            GameMain.Instance.isPressSkill = false;

            btnSkill.image.rectTransform.localScale = new Vector3(1f, 1f, 1f);

            isCDing = true;
            cdImg.fillAmount = 1;

            joystick.ResetJoystick();
            RemoveJoystickListener();

            return; //无子弹
        }

        // Only a release starts the cooldown when ammo remains; the first deduction of a durative
        // press does not.
        if (isMoveEnd)
        {
            isCDing = true;
            cdImg.fillAmount = 1;
        }

        GameMain.Instance.RefreshItem(GameMain.Instance.localPlayerActor.roleData.id, _itemId, temp, pos);
    }

    /// <summary>
    /// Unsubscribes only in joystick mode, matching where InitSkillInfo subscribed.
    /// </summary>
    private void OnDestroy()
    {
        if (isJoystick == true)
        {
            RemoveJoystickListener();
        }
    }

    void Update()
    {
        if (isCDing)
        {
            // Image.fillAmount is clamped to the range 0 to 1, so the subtraction lands exactly on
            // 0 and the equality check ends the cooldown.
            cdImg.fillAmount -= (1f / countDownTime) * Time.deltaTime;
            if (cdImg.fillAmount == 0)
            {
                isCDing = false;
            }
        }
        else if (isPress && this._isDurativeSkill)
        {
            // Time accumulates, and each time a full interval passes it is subtracted and one unit
            // is deducted. With an interval of 1 and 1.02 s accumulated, one unit is taken and
            // 0.02 s is carried over.
            this._durativeTime += Time.deltaTime;
            if (this._durativeTime >= this._durativeInterval)
            {
                this._durativeTime -= this._durativeInterval;
                this.RefreshItemNum(1);
            }
        }
    }
}
