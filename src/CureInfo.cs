/*
 * Runs a timed progress bar for drinking a healing potion or opening a box, shown as a slider and
 * a seconds countdown. StartCure resets the timer; StartLoadBox also stores a completion callback.
 * At zero, Update sets the local player idle and then either applies the heal for SUPPLY or runs
 * the callback and hides the panel. InterruptionSupply stops the timer early with neither.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CureInfo : MonoBehaviour {

    public Text timeText;
    public Slider slider;

    private float elapsedTime;
    private float cdTime;
    private float countDownTime;
    public bool isRunning;
    private bool isPlayCure;
    public EnumLoadItemType type;

    private string subItemJson;
    private int itemDictKey;
    private Vector3 itemPos;

    private Action _handleOpenBox;

    void Start()
    {
    }

    public void StartCure(float time, EnumLoadItemType _type)
    {
        elapsedTime = 0;
        cdTime = time;
        countDownTime = time;
        isRunning = true;
        isPlayCure = false;
        type = _type;
    }

    public void StartLoadBox(float time, EnumLoadItemType _type, Action handleOpenBox)
    {
        StartCure(time, _type);
        _handleOpenBox = handleOpenBox;
    }

    void Update()
    {
        if (isRunning)
        {
            elapsedTime += Time.deltaTime;
            countDownTime -= Time.deltaTime;
            // On the finishing frame the text and slider below still update once more, showing
            // 0.00s and a full bar.
            if (countDownTime <= 0f)
            {
                isRunning = false;
                countDownTime = 0;
                GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.IDLE);
                if (type == EnumLoadItemType.SUPPLY)
                {
                    SupplyBlood();
                }
                else
                {
                    if (_handleOpenBox != null)
                        _handleOpenBox();
                    GameMain.Instance.HideCureInfo();
                }
            }
            // "f2" keeps two decimals, e.g. 1.5 is shown as "1.50s".
            timeText.text = Convert.ToDecimal(countDownTime).ToString("f2") + "s";
            slider.value = elapsedTime / cdTime;
            // The end-of-cure animation starts 0.3 s before the timer ends, and isPlayCure limits
            // it to once per run.
            if (!isPlayCure && type == EnumLoadItemType.SUPPLY && countDownTime <= 0.3f)
            {
                isPlayCure = true;
                GameMain.Instance.localPlayerActor.actor.SetAction(EnumRoleAction.CURE_END);
            }
        }
    }

    public void InterruptionSupply()
    {
        isRunning = false;
        GameMain.Instance.HideCureInfo();
    }

    public void SupplyBlood()
    {
        ItemData curCureItemData = DataManager.Instance.itemDataList.itemDict["potion_hp_1"];
        // One potion is taken from the local count, floored at 0. The count dictionary must
        // already hold the potion id.
        int itemNum = (int)GameMain.Instance.localPlayerActor.roleData.itemNumDict[curCureItemData.id] - 1;
        if (itemNum < 0)
        {
            itemNum = 0;
        }

        GameMain.Instance.RefreshItem(GameMain.Instance.localPlayerActor.roleData.id, curCureItemData.id, itemNum, 7, false);
        GameMain.Instance.HideCureInfo();
        GameMain.Instance.UMSetCurUseWeaponData(curCureItemData.id + "use_sucessful");

        // Health rises by var3, capped at the configured max. For example, hp 80 with var3 30 and
        // max 100 gives 100.
        int curHp = (int)GameMain.Instance.localPlayerActor.roleData.propDict[RolePropKey.Hp];
        int addValue = curCureItemData.var3;
        int allValue = curHp + addValue;
        int maxHp = (int)DataManager.Instance.CurGlobalConfig.getConfig("hp");
        if (allValue > maxHp)
        {
            allValue = maxHp;
        }
        GameMain.Instance.RefreshHp(GameMain.Instance.localPlayerActor.roleData.id, curCureItemData.var1, allValue, "[CureInfo]SupplyBlood", false);
        PlayerData.Instance.potionUseNum++;
    }
}
