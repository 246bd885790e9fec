/*
 * Holds the award amounts for one rank: daily and weekly values for both the kill and the chicken
 * rankings.
 */
using System;

[DataFromJson(typeof (RankAwardList), jsonPath = "Assets/Data/Raw/rank.json", assetPath = "Assets/Resources/Data/Rank.asset")]
[Serializable]
public class RankAwardData
{
  public int rank;
  public int rankDayKill;
  public int rankDayChicken;
  public int rankWeekKill;
  public int rankWeekChicken;
}
