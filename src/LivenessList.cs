using System.Collections;

/// <summary>
/// Liveness box table, one row per box in box order.
/// </summary>
public class LivenessList : AssetData<LivenessData>
{
    /// <summary>
    /// awardID and awardNum must have the same number of entries; awardNum entries are ints.
    /// </summary>
    protected override object ConvertData(object go)
    {
        Hashtable ht = go as Hashtable;
        LivenessData livenessData = new LivenessData();
        string[] ids = (ht["awardID"] as string).Split(',');
        string[] nums = (ht["awardNum"] as string).Split(',');
        for (int i = 0; i < ids.Length; i++)
        {
            AwardData awardData = new AwardData();
            awardData.itemID = ids[i];
            awardData.amount = int.Parse(nums[i]);
            livenessData.awardList.Add(awardData);
        }
        return livenessData;
    }
}
