using System;
using System.Collections.Generic;

/// <summary>
/// One liveness box and its rewards. In liveness.json the rewards are the parallel comma lists
/// awardID and awardNum, e.g. "jin-bi,youqitong" and "100,20".
/// </summary>
[Serializable]
[DataFromJson(typeof(LivenessList), jsonPath = "Assets/Data/Raw/liveness.json", assetPath = "Assets/Resources/Data/Liveness.asset")]
public class LivenessData
{
    public List<AwardData> awardList = new List<AwardData>();
}
