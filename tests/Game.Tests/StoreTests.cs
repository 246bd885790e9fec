/*
 * Drives the lobby's store, shops, vitality, ad, box, task and rank panels through Play commands
 * and direct handler calls. Each test then checks both the client's PlayerData and the role record
 * kept by Play.Server. Every test starts from NewGuestInLobby, whose new role holds 1000 gold and
 * 50 diamonds, and the numbers asserted below count from there. Changes a test writes straight
 * into the server record reach the client only after Play.Start(keepPrefs: true) logs in again,
 * which is why several tests restart before checking. The constructor and Dispose give each test
 * its own server.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using PropKey = EnumPlayerDataKey.EnumPlayerPropKey;

// The lobby's store and reward jobs, from the Player's commands, against the stand-in server.
public class StoreTests : IDisposable
{
    public StoreTests()
    {
        Play.StartServer();
    }

    public void Dispose()
    {
        Play.End();
    }

    // Guest login and a new role, up to the lobby, with the first-run guide closed.
    static void NewGuestInLobby()
    {
        Play.NewGuest();
        // A max vitality above zero shows the role data has arrived before the guide's OK button
        // is clicked.
        Play.Until(() => PlayerData.Instance.vitMaxValue > 0);
        Play.Do("click UIGuide(Clone)/OKButton");
    }

    static StandIn.RoleRecord Role
    {
        // Looks up the server's record of the client's current role on every use, so assertions
        // see server state rather than the client's copy.
        get { return Play.Server.State.FindRole(PlayerData.Instance.role_mine.roleID); }
    }

    static string Message()
    {
        return Play.Text("prompt/Image/Text");
    }

    static void Click(Component row)
    {
        // Invokes the button's onClick directly, for rows held as objects rather than paths, then
        // advances one 30 fps frame so the handler's UI changes show.
        row.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        EngineHost.Frame(1f / 30f);
    }

    [Fact]
    public void HeroStoreBuysCraftsAndEquips()
    {
        NewGuestInLobby();
        // Pieces of the soldier on the server, seen by the client after a new login.
        Role.Items.Add(new ProtoCode.ItemInfo { itemID = "piece_soldier", itemCount = 20 });
        Play.Start(keepPrefs: true);
        Play.Until(() => Play.Scene == "Title");
        Play.Do("click StoreButton");
        UIStore store = Commands.Find<UIStore>("uiStore");
        // Five hero rows: row 1 shows 0/10 pieces, and row 2 shows the 20 pieces added above as
        // 20/20, which makes its compose button active.
        Assert.Equal(5, store.itemList.Count);
        Assert.Equal("0/10", store.itemList[1].costValueText.text);
        Assert.Equal("20/20", store.itemList[2].costValueText.text);
        Assert.True(store.itemList[2].btnCompose.activeSelf);

        // The nurse costs 200 diamonds, 50 are held.
        Play.Do("click itemPrefab(Clone)[3]");
        Assert.Equal("200", Play.Text("UIStoreDialog(Clone)/costValueText"));
        Play.Do("click btnBuy");
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_NO_DIAMOND"), Message());
        Play.Do("click UIStoreDialog(Clone)/CloseButton");

        // The girl, the second row, costs 1000 gold: bought and worn.
        Play.Do("click itemPrefab(Clone)[1]");
        Play.Do("click btnBuy");
        // Waits for both the model switch and the gold going from 1000 to 0 before checking the
        // gold label and the server's modelID.
        Play.Until(() => PlayerData.Instance.role_mine.modelID == "normal_woman" && PlayerData.Instance.gold == 0);
        Assert.Equal("0", Play.Text("uiPlayerInfo/goldText"));
        Assert.Equal("normal_woman", Role.Info.modelID);
        Assert.True(Play.Shown("UIStoreDialog(Clone)/btnYes"));
        Play.Do("click UIStoreDialog(Clone)/CloseButton");

        // The survivor is owned: worn again.
        Assert.True(store.itemList[0].btnNo.activeSelf);
        Play.Do("click btnNo");
        Play.Until(() => PlayerData.Instance.role_mine.modelID == "normal_man");
        Assert.Equal("normal_man", Role.Info.modelID);

        // The soldier's pieces are complete: crafted from them.
        store.itemList[2].ComposeOnClick();
        Play.Until(() => PlayerData.Instance.role_mine.modelID == "hero_soldier");
        Assert.Equal("hero_soldier", Role.Info.modelID);
        Assert.False(PlayerData.Instance.itemDict.ContainsKey("piece_soldier"));
        Assert.Equal(1, PlayerData.Instance.itemDict["hero_soldier"].itemType);
    }

    [Fact]
    public void TheDialogShowsEachPricesCurrency()
    {
        NewGuestInLobby();
        Play.Do("click StoreButton");
        Play.Do("click itemPrefab(Clone)[1]");
        UnityEngine.UI.Image icon = Commands.Find<UnityEngine.UI.Image>("UIStoreDialog(Clone)/costValueIcon");
        // The same Image is reused by every dialog opening, so its first sprite is kept to compare
        // by reference once a diamond-priced row has swapped it.
        Sprite gold = icon.sprite;
        Play.Do("click UIStoreDialog(Clone)/CloseButton");

        // The nurse is priced in diamonds, then the girl in gold again, in the same dialog.
        Play.Do("click itemPrefab(Clone)[3]");
        Assert.Equal("zuanshi", icon.sprite.name);
        Play.Do("click UIStoreDialog(Clone)/CloseButton");
        Play.Do("click itemPrefab(Clone)[1]");
        Assert.Same(gold, icon.sprite);
    }

    [Fact]
    public void TooLittleGoldIsRefused()
    {
        NewGuestInLobby();
        Play.Do("click StoreButton");
        UIStore store = Commands.Find<UIStore>("uiStore");
        Click(store.itemList[2]);
        // Row 2 costs 3000 against 1000 held, so the buy is refused and the server's gold stays at
        // 1000.
        Assert.Equal("3000", Play.Text("UIStoreDialog(Clone)/costValueText"));
        Play.Do("click btnBuy");
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_NO_MONEY"), Message());
        Assert.Equal(1000, Role.Info.props[(int)PropKey.Gold]);
    }

    [Fact]
    public void GoldForDiamonds()
    {
        NewGuestInLobby();
        Play.Do("click goldBtn");
        Assert.True(Play.Shown("uiGetGold"));
        UIGetGoldShop shop = Commands.Find<UIGetGoldShop>("uiGetGold");
        // Three offers: the last costs more diamonds than the 50 held, and the first trades 10
        // diamonds for 1000 gold, so 1000 + 1000 = 2000 gold and 50 − 10 = 40 diamonds, with the
        // diamonds checked on the server too.
        Assert.Equal(3, shop.itemGoldList.Count);

        Click(shop.itemGoldList[2]);
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_NO_DIAMOND"), Message());

        Click(shop.itemGoldList[0]);
        Play.Until(() => Play.Shown("GetGold(Clone)"));
        Assert.Equal("X1000", Play.Text("GetGold(Clone)/goldLabel"));
        Assert.Equal("2000", Play.Text("uiPlayerInfo/goldText"));
        Assert.Equal("40", Play.Text("uiPlayerInfo/diamondsText"));
        Assert.Equal(40, Role.Info.props[(int)PropKey.Hc]);
    }

    /// <summary>
    /// Records each payment request as productId and buyNum instead of paying, so a tap can be
    /// checked without a purchase.
    /// </summary>
    class Billing : SDKInterfaceDefault
    {
        public readonly List<string> Paid = new List<string>();

        public override void Pay(U8PayParams data)
        {
            Paid.Add(data.productId + " x" + data.buyNum);
        }
    }

    [Fact]
    public void DiamondRowsCallPayAndNothingIsCredited()
    {
        NewGuestInLobby();
        var billing = new Billing();
        // Written into the SDK singleton's private static _instance field by reflection before the
        // shop is opened, so the shop's Pay call lands in Billing.
        typeof(U8SDKInterface).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, billing);
        Play.Do("click diamondsBtn");
        UIGetDiamond shop = Commands.Find<UIGetDiamond>("uiGetDiamond");
        Assert.Equal(4, shop.itemList.Count);
        Assert.Equal("-", shop.itemList[0].costValueText.text);

        Click(shop.itemList[1]);
        // One Pay of diamond_330 x1, and currGetDiamond records 330, yet a second of engine time
        // later diamonds are still 50 on client and server: the tap only asks for payment.
        Assert.Equal(new[] { "diamond_330 x1" }, billing.Paid);
        Assert.Equal(330, PlayerData.Instance.currGetDiamond);
        EngineHost.Run(1f);
        Assert.Equal(50, PlayerData.Instance.diamonds);
        Assert.Equal(50, Role.Info.props[(int)PropKey.Hc]);
    }

    [Fact]
    public void VitalityBuyAdAndRefill()
    {
        NewGuestInLobby();
        // The client's gameConsumeVit equals the server constant, showing the vitality settings
        // arrived at login.
        Assert.Equal(StandIn.StoreHandlers.GameConsumeVit, PlayerData.Instance.gameConsumeVit);
        Play.Do("click VitalityButton");
        Assert.Equal("100", Play.Text("vitalityPanel/needCoins"));

        // The first buy costs 100 gold (1000 to 900) and brings vitality to 150; the price shown
        // for the next buy rises to 200.
        Play.Do("click vitalityPanel/BuyButton");
        Play.Until(() => PlayerData.Instance.vitality == 150);
        Assert.Equal("900", Play.Text("uiPlayerInfo/goldText"));
        Assert.Equal("200", Play.Text("vitalityPanel/needCoins"));

        Play.Do("click vitalityTextBtn");
        // The ad adds 5 points (150 to 155), after which its remaining time shows and its button
        // is disabled.
        Play.Until(() => PlayerData.Instance.vitality == 155);
        Assert.Equal("155", Play.Text("uiPlayerInfo/allVitality"));
        Assert.True(Play.Shown("vitalityPanel/remAdTime"));
        Assert.False(Commands.Find<UIGetVitality>("vitalityPanel").vitalityTextBtn.enabled);

        // Too little gold for the next buy.
        Role.Info.props[(int)PropKey.Gold] = 0;
        // Gold is zeroed in both the server record and the client's PlayerData, so neither side
        // holds enough for the 200-gold buy.
        PlayerData.Instance.gold = 0;
        Play.Do("click vitalityPanel/BuyButton");
        Assert.Equal(EldaTec.Localization.Get("IDS_MESSAGE_SC_NOT_ENOUGH"), Message());

        // Below the maximum a point comes back every recovery time.
        PlayerData.Instance.vitality = 10;
        PlayerData.Instance.vitRemainTime = 2;
        // 3.5 s of engine time passes the 2 s left, so exactly one VitalityRecoveryPoint is
        // expected on top of 10.
        EngineHost.Run(3.5f);
        Assert.Equal(10 + StandIn.StoreHandlers.VitalityRecoveryPoint, PlayerData.Instance.vitality);
    }

    [Fact]
    public void LobbyGoldAdPaysThenCoolsDown()
    {
        NewGuestInLobby();
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_CLAIM_GOLD"), Play.Text("UITitle(Clone)/adText"));
        Play.Do("click btnGetGold");
        Play.Until(() => Play.Shown("GetGold(Clone)"));
        Assert.Equal("X" + ServerManager.s_videoADTitleE, Play.Text("GetGold(Clone)/goldLabel"));
        // The ad reward s_videoADTitleE is added to the 1000 starting gold on the server;
        // afterwards the label counts down in mm:ss starting at 04 or 05 minutes, and the button
        // is disabled.
        Assert.Equal(1000 + ServerManager.s_videoADTitleE, Role.Info.props[(int)PropKey.Gold]);
        Assert.Matches("^0[45]:[0-5][0-9]$", Play.Text("UITitle(Clone)/adText"));
        Assert.False(Commands.Find<UITitle>("UITitle(Clone)").btnGetGold.enabled);

        // The cooldown is kept across a new start.
        Play.Start(keepPrefs: true);
        Play.Until(() => Play.Scene == "Title");
        Assert.NotEqual(EldaTec.Localization.Get("IDS_DES_CLAIM_GOLD"), Play.Text("UITitle(Clone)/adText"));
    }

    [Fact]
    public void RankTasksAndPanelsOpen()
    {
        NewGuestInLobby();
        Play.Do("click RankButton");
        Assert.True(Play.Shown("UIRank(Clone)"));
        Play.Do("click TaskButton");
        Assert.Equal("1000", Play.Text("UITask(Clone)/goldNumber"));
        Assert.Equal("50", Play.Text("UITask(Clone)/masonryNumber"));
        Play.Do("click BagButton");
        Play.Do("click EmailButton");
        Play.Do("click SevenSignButton");
        // All three panels are opened before any is checked, so each must stay shown while the
        // next ones open.
        Assert.True(Play.Shown("UIBag(Clone)"));
        Assert.True(Play.Shown("UIEmail(Clone)"));
        Assert.True(Play.Shown("UIActivitySevenSigin(Clone)"));
    }

    [Fact]
    public void BoxesListOpenAndShowTheirTip()
    {
        NewGuestInLobby();
        Play.Do("click StoreButton");
        Play.Do("click BoxToggle");
        UIBox page = Commands.Find<UIBox>("uiBox");
        // The box rows fill in only after some frames, so the test waits until all three exist.
        Play.Until(() => page.itemList.Count == 3);
        Assert.True(page.itemList[0].btnFree.gameObject.activeSelf);
        Assert.Equal("500", page.itemList[1].costText.text);
        Assert.Equal("2000", page.itemList[2].costText.text);

        // The free box gives its pieces, shown in the award panel, and counts down again.
        Click(page.itemList[0].btnFree);
        Play.Until(() => Play.Shown("UIAward(Clone)"));
        Assert.Equal("X2", Play.Text("UIAward(Clone)/grid/itemPrefab(Clone)/num"));
        Assert.Equal(2, PlayerData.Instance.itemDict["piece_normal_man"].itemCount);
        Play.Until(() => page.itemList[0].timeText.text.StartsWith("03:59:"));
        Assert.False(page.itemList[0].btnFree.gameObject.activeSelf);
        Play.Do("click UIAward(Clone)/CloseButton");

        // A bought box costs its gold; the gold one is too dear for what is left.
        Click(page.itemList[1].btnBuy);
        Play.Until(() => Play.Shown("UIAward(Clone)"));
        Assert.Equal("X5", Play.Text("UIAward(Clone)/grid/itemPrefab(Clone)/num"));
        Assert.Equal("500", Play.Text("uiPlayerInfo/goldText"));
        Assert.Equal(5, Role.FindItem("piece_normal_woman").itemCount);
        Play.Do("click UIAward(Clone)/CloseButton");
        Click(page.itemList[2].btnBuy);
        Play.Until(() => Message() == EldaTec.Localization.Get("IDS_DES_NO_MONEY"));
        Assert.Equal(500, Role.Info.props[(int)PropKey.Gold]);

        // Holding a box shows its tip until let go.
        page.itemList[2].touchEvent.OnPointerDown(null);
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_BOX_HELP_3"), Play.Text("TouchItemTips"));
        page.itemList[2].touchEvent.OnPointerUp(null);
        Assert.False(Play.Shown("TouchItemTips"));
    }

    [Fact]
    public void LivenessChestsShowTheirRewards()
    {
        NewGuestInLobby();
        Play.Do("click TaskButton");
        // The four chests are different types, held as pointer-down handlers and cast to the
        // pointer-up interface to release them.
        var chests = new UnityEngine.EventSystems.IPointerDownHandler[]
        {
            Commands.Find<ActiveBox>("activeBox1"), Commands.Find<Active2Box>("activeBox2"),
            Commands.Find<Active3Box>("activeBox3"), Commands.Find<Active4Box>("activeBox4"),
        };
        // liveness.json: gold first, then the other award.
        string[] gold = { "200", "400", "600", "1000" };
        string[] other = { "1", "2", "3", "5" };
        for (int i = 0; i < 4; i++)
        {
            // Each chest's description is named after its index, so i = 1 checks
            // activeBox2/award2Des; award3Text holds the gold amount and award1Text the other one.
            string des = "activeBox" + (i + 1) + "/award" + (i + 1) + "Des";
            Assert.False(Play.Shown(des));
            chests[i].OnPointerDown(null);
            Assert.True(Play.Shown(des));
            Assert.Equal(gold[i], Play.Text(des + "/award3Text"));
            Assert.Equal(other[i], Play.Text(des + "/award1Text"));
            ((UnityEngine.EventSystems.IPointerUpHandler)chests[i]).OnPointerUp(null);
            Assert.False(Play.Shown(des));
        }
    }

    [Fact]
    public void RankBoardsWithAwardsAndRedDot()
    {
        NewGuestInLobby();
        Play.Do("click RankButton");
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_RANK_NO_NUMBER"), Play.Text("UIRank(Clone)/board1/PlayerRankText"));
        Assert.Equal("0", Play.Text("UIRank(Clone)/board4/PlayerAwardText"));
        Assert.False(Play.Shown("UITitle(Clone)/redRank"));

        // A won match on the server: first on every board, an award waits (rank.json row 1).
        Role.Battles.Add(new StandIn.StoreHandlers.Battle { Time = DateTime.Now, Rank = 1, Kills = 3 });
        Play.Start(keepPrefs: true);
        Play.Until(() => Play.Scene == "Title");
        Play.Until(() => Play.Shown("UITitle(Clone)/redRank"));
        Play.Do("click RankButton");
        // The award expected on each board, in board order, while the rank on every board is 1.
        string[] awards = { "60", "60", "300", "300" };
        for (int i = 0; i < 4; i++)
        {
            string board = "UIRank(Clone)/board" + (i + 1);
            Assert.Equal("1", Play.Text(board + "/PlayerRankText"));
            Assert.Equal(awards[i], Play.Text(board + "/PlayerAwardText"));
            Assert.True(Play.Shown(board + "/redDot"));
        }
        Assert.True(Play.Shown("UIRank(Clone)/rankAwardButton/redDot"));
    }
}
