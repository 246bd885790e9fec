/*
 * Builds a random nickname from three rows of the table: the prefix of one row, the suffix of
 * another and the postfix of a third. The rows are first narrowed to a single sex value by a
 * FindAll filter, and the three parts are joined with no separator.
 */
using System;
using System.Collections.Generic;

public class NickNameDataList : AssetData<NickNameData>
{
  public string GetNickName()
  {
    // Range(0, 0) yields 0 in Unity, so only rows with sex 0 are used.
    int sex = UnityEngine.Random.Range(0, 0);
    List<NickNameData> nickDataListBySex = this.GetNickDataListBySex(sex);
    List<NickNameData> nickNameDataList = new List<NickNameData>();
    // Int Range excludes the max, so any row of the filtered list may be picked.
    int index1 = UnityEngine.Random.Range(0, nickDataListBySex.Count);
    // These two indices are bounded by global config counts, not by the filtered list's size, so
    // those counts must not exceed the number of rows with sex 0.
    int index2 = UnityEngine.Random.Range(0, (int) Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("player_name_suffixEn_count"));
    int index3 = UnityEngine.Random.Range(0, (int) Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("player_name_postfixEn_count"));
    NickNameData nickNameData1 = nickDataListBySex[index1];
    nickNameDataList.Add(nickNameData1);
    NickNameData nickNameData2 = nickDataListBySex[index2];
    nickNameDataList.Add(nickNameData2);
    NickNameData nickNameData3 = nickDataListBySex[index3];
    nickNameDataList.Add(nickNameData3);
    // For example, picked rows with prefixEn "Ab", suffixEn "cd" and postfixEn "ef" give "Abcdef".
    return string.Format("{0}{1}{2}", nickNameDataList[0].prefixEn, nickNameDataList[1].suffixEn, nickNameDataList[2].postfixEn);
  }

  private List<NickNameData> GetNickDataListBySex(int sex)
  {
    // Returns a new list on each call; it is empty when no row has that sex.
    return this.dataList.FindAll(data => data.sex == sex);
  }
}
