/*
 * Checks the tables that Play.Start loads into DataManager, and a few Utils lookups that read
 * them. Every test starts the game through Data() and then reads or overwrites rows in the
 * singleton.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DataTests
{
    static DataManager Data()
    {
        Play.Start();
        return DataManager.Instance;
    }

    [Fact]
    public void TablesAreFilledAtStart()
    {
        var log = new List<string>();
        // Start-up logging is captured here, and the finally puts console output back even if
        // starting throws.
        UnityEngine.Debug.Output = log.Add;
        DataManager data;
        try
        {
            data = Data();
        }
        finally
        {
            UnityEngine.Debug.Output = System.Console.WriteLine;
        }
        Assert.DoesNotContain(log, l => l.StartsWith("ERROR") || l.StartsWith("EXCEPTION"));
        string name = data.GetRandomNickName();
        Assert.Contains(name, data.NamesCharacters);
        Assert.False(string.IsNullOrEmpty(name));

        ItemData handgun = data.itemDataList.GetData("handgun");
        Assert.Equal(EnumItemType.Skill, handgun.type);
        // The handgun's var1 holds the id of its skill row.
        Assert.NotNull(data.skillInfoList.GetData(handgun.var1));

        Assert.IsType<int>(data.CurGlobalConfig.getConfig("fix_name_need_gold"));
        // A full room of 20 is one player and 19 bots, each with a distinct name.
        Assert.True(data.robotNameList.dataList.Select(r => r.name).Distinct().Count() >= 19);
    }

    [Theory]
    [InlineData("Rider", true)]
    [InlineData("   ", false)]
    [InlineData("theAdmin", false)]
    public void NewPlayerNamesAreCheckedAgainstTheBadCharacters(string name, bool valid)
    {
        Data();
        Assert.Equal(valid, Utils.ValidateNewplayerName(name));
    }

    [Fact]
    public void ErrorCodesMapToTheirTextKeys()
    {
        Data();
        Assert.Equal("IDS_DES_NAME_REPETITION", Utils.GetErrorIDS(1004));
        // An unknown error code falls back to the generic unknown-error key.
        Assert.Equal("IDS_DES_UNKNOWN_ERROR", Utils.GetErrorIDS(424242));
    }

    [Fact]
    public void ABuffRowMayLastAFractionOfASecond()
    {
        DataManager data = Data();
        data.skillBuffDataList.ParseRawManual("{\"50\": {\"buffID\": 50, \"buffType\": 4, \"varInt\": 0, \"varFloat\": 0, \"buffTime\": 1.5," +
            " \"buffSuperposition\": 1, \"buffSuperpositionVar\": 0, \"effectPath\": \"\"}}");
        // InitData runs after the manual parse, and the check is that a fractional buffTime of 1.5
        // survives into time.
        data.skillBuffDataList.InitData();
        Assert.Equal(1.5f, data.skillBuffDataList.GetData(50).time);
    }

    [Fact]
    public void EveryModelOfARobotTypeIsDrawnByItsWeight()
    {
        DataManager data = Data();
        data.robotTypeList.ParseRawManual("{\"7\": {\"id\": 7, \"weight\": 100, \"rollP\": 5, \"grenadeP\": 0, \"type\": 2, \"idelTime\": 2, \"equip\": \"1\"," +
            " \"birthTime\": 4, \"viewRange\": 20, \"deviation_k\": 0.25, \"deviation_b\": 1, \"model\": \"Prefabs/Role/AIRole,Prefabs/Role/AIRole2\"," +
            " \"modelWeight\": \"1,1\", \"changeWeaponTime\": 1.5, \"moveSpeed\": 5}}");
        // Assert.Single shows that ParseRawManual replaced the whole table with this one row.
        RobotTypeData robot = Assert.Single(data.robotTypeList.dataList);
        // Both models have weight 1, so each of the 100 draws picks either one with chance one
        // half. The chance that one of them never comes up is 2 × 0.5^100.
        var drawn = Enumerable.Range(0, 100).Select(i => robot.GetModelByWeight()).Distinct().OrderBy(m => m);
        Assert.Equal(new[] { "Prefabs/Role/AIRole", "Prefabs/Role/AIRole2" }, drawn);
    }
}
