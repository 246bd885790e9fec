/*
 * Holds the runtime state of one buff or debuff on a role. InitData stamps the start time and
 * reads the type, the effect time and the tick intervals from the skill buff table. The remaining
 * timer fields start at zero for a caller to advance.
 */
using UnityEngine;

public class BuffData
{
    public int id;
    public string senderNickName = string.Empty;
    public int senderID;
    //Debff开始时间
    public float createTime;
    //当前状态 是否还在buff中
    public bool isBuffering;

    public EnumBufferType type;
    //是不是持续性伤害
    public bool isDurativeHit;
    //持续伤害时间间隔
    public float durativeHitInterval;
    //持续伤害间隔计时
    public float durativeHitTime;
    //当前持续伤害时间
    public float durativeTime;
    //buff增益起效时间
    public float takeEffectTime;
    //buff增益间隔时间
    public float durativeInterval;
    //技能ID
    public int skillID;

    public void InitData(int _id, int _skillID)
    {
        durativeTime = 0;
        durativeHitTime = 0;
        id = _id;
        skillID = _skillID;
        createTime = Time.time;
        isBuffering = true;

        type = (EnumBufferType)(Singleton<DataManager>.Instance.skillBuffDataList.GetData(id).type);
        // Stored as an absolute value because a table time of -1 or less marks a lasting effect.
        // For example, -1 becomes 1.
        takeEffectTime = Mathf.Abs(Singleton<DataManager>.Instance.skillBuffDataList.GetData(id).time);

        ///Debff持续伤害
        if(type == EnumBufferType.Blood)
        {
            // Blood buffs read varFloat as their effect interval whether or not the effect is
            // lasting.
            durativeInterval = Singleton<DataManager>.Instance.skillBuffDataList.GetData(id).varFloat;
        }

        ///持续性debff
        if (Singleton<DataManager>.Instance.skillBuffDataList.GetData(id).time <= -1)
        {
            // A table time of -1 or below flags lasting damage. For Blood buffs the tick interval
            // then comes from the skill's cdTime, not from the buff table.
            isDurativeHit = true;
            if (type == EnumBufferType.Blood)///Debff持续伤害
            {
                durativeHitInterval = Singleton<DataManager>.Instance.skillInfoList.GetData(skillID).cdTime;
            }
        }
    }
}
