using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EldaTec;
using ProtoCode;
using UnityEngine;
using Xunit;

// The chat and friends jobs, from the Player's commands, with a second player on its own link.
public class ChatTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new ChatTests for every test, so each test gets its own server and a fresh
    /// Bob.
    /// </summary>
    SecondPlayer bob;

    public ChatTests()
    {
        Play.StartServer();
        bob = new SecondPlayer("Bob");
    }

    public void Dispose()
    {
        // FriendsListShowsOnlineThenLastSeen has already disposed Bob once, so in that test
        // SecondPlayer.Dispose is reached twice.
        bob.Dispose();
        Play.End();
    }

    static string[] Lines()
    {
        return UnityEngine.Object.FindObjectsOfType<ChatOtherItem>().Select(i => i.msgText.text).ToArray();
    }

    static int Me
    {
        get { return PlayerData.Instance.role_mine.roleID; }
    }

    // Bob asks Ann to be friends; the server makes the friendship at once.
    void BobAddsMe()
    {
        bob.Send(ProtocolCommand.protobuf_AddFriend, new C2SAddFriend { id = Me, str = "hi" });
        // This waits for an AddFriend reply count of exactly one. A second call in the same test
        // could return before its own reply arrives, because the count is already one.
        Play.Until(() => bob.Received<S2CQueryFriendLists>(ProtocolCommand.protobuf_AddFriend).Count == 1);
    }

    [Fact]
    public void WorldChatRefusesEmptyWaitsBetweenLinesAndShowsThem()
    {
        Play.NewGuest("Ann");
        Play.Do("click chatPanel");
        Play.Do("click sendBtn");
        Assert.Equal(Localization.Get("IDS_DES_CHAT_EMPTY"), Play.Text("prompt/Image/Text"));

        bob.Chat(E_CHAT_CHANNEL.World, "hello from Bob");
        Play.Until(() => Lines().Contains("【Bob】: hello from Bob"));
        Play.Do("type worldPanel/input hi Bob");
        Play.Do("click sendBtn");
        Play.Until(() => Lines().Contains("【Ann】: hi Bob"));
        Assert.Equal("【Ann】: hi Bob", Play.Text("chatPanel/chatText"));
        Play.Until(() => bob.Received<S2CChat>(ProtocolCommand.protobuf_Chat).Any(c => c.str == "hi Bob" && c.data.name == "Ann"));

        Play.Do("type worldPanel/input again");
        Play.Do("click sendBtn");
        // The wait text holds a {0} for the seconds left. Regex.Escape turns it into \{0}, and
        // that is swapped for \d+. For a text such as 'wait {0}s' the pattern becomes wait\ \d+s,
        // which matches 'wait 3s'.
        string wait = Regex.Escape(Localization.Get("IDS_DES_CHAT_AWAIT")).Replace("\\{0}", "\\d+");
        Assert.Matches("^" + wait + "$", Play.Text("prompt/Image/Text"));
        // Half a second later only Bob's line and Ann's first line exist, so the refused second
        // line was dropped, not queued.
        EngineHost.Run(0.5f);
        Assert.Equal(2, Lines().Length);
    }

    [Fact]
    public void TranslateReplacesTheLine()
    {
        Play.NewGuest("Ann");
        Play.Do("click chatPanel");
        bob.Chat(E_CHAT_CHANNEL.World, "hello");
        Play.Until(() => Lines().Length == 1);
        Play.Do("click TranslateButton");
        // Translating rewrites the same item in place, prefixed by the language code from
        // Utils.GetSystemLangugeBaidu in square brackets.
        Assert.Equal("[" + Utils.GetSystemLangugeBaidu() + "] 【Bob】: hello", Lines()[0]);
    }

    [Fact]
    public void AddingAFriendFromAChatHead()
    {
        Play.NewGuest("Ann");
        Play.Do("click chatPanel");
        bob.Chat(E_CHAT_CHANNEL.World, "hello");
        Play.Until(() => Lines().Length == 1);
        Play.Do("click HeadButton");
        Assert.True(Play.Shown("tipPanel/addFriendBtn"));
        Play.Do("click addFriendBtn");
        Play.Until(() => Play.Text("prompt/Image/Text") == Localization.Get("IDS_DES_CHAT_SUCCEED"));
        Assert.Contains(bob.Role.roleID, Play.Server.State.FindRole(Me).Friends);
        Assert.Contains(Me, Play.Server.State.FindRole(bob.Role.roleID).Friends);
    }

    [Fact]
    public void FriendsListShowsOnlineThenLastSeen()
    {
        Play.NewGuest("Ann");
        BobAddsMe();
        Play.Do("click chatPanel");
        Play.Do("click FriendButton");
        Play.Until(() => Play.Text("itemPrefab(Clone)/nameText") == "Bob");
        Assert.Equal("<color=#f37017>" + Localization.Get("IDS_DES_CHAT_ON") + "</color>", Play.Text("itemPrefab(Clone)/startGametTime"));
        GameFriendsItem row = Commands.Find<GameFriendsItem>("itemPrefab(Clone)");
        var items = Singleton<DataManager>.Instance.itemDataList;
        Assert.Equal(Path.GetFileName(items.GetData(bob.Role.headIcon).icon), row.headIcon.sprite.name);
        Assert.Equal(Path.GetFileName(items.GetData(bob.Role.headFrame).icon), row.headFrame.sprite.name);

        // When Bob leaves, the server records a LastSeen. WorldButton then FriendButton makes the
        // client ask for the list again. It then shows the last-seen text formatted with 0, since
        // Bob has only just left.
        bob.Dispose();
        Play.Until(() => Play.Server.State.FindRole(bob.Role.roleID).LastSeen != 0);
        Play.Do("click WorldButton");
        Play.Do("click FriendButton");
        Play.Until(() => Play.Text("itemPrefab(Clone)/startGametTime") == string.Format(Localization.Get("IDS_DES_CHAT_ON_TIME"), 0));
    }

    [Fact]
    public void DeletingAFriendAsksThenRemoves()
    {
        Play.NewGuest("Ann");
        BobAddsMe();
        Play.Do("click chatPanel");
        Play.Do("click FriendButton");
        Play.Until(() => Play.Text("itemPrefab(Clone)/nameText") == "Bob");
        Play.Do("click DeleteButton");
        Assert.Equal("Bob", Play.Text("TipPanel(Clone)/contentText"));
        Play.Do("click CancelButton");
        Assert.Contains(bob.Role.roleID, Play.Server.State.FindRole(Me).Friends);

        Play.Do("click DeleteButton");
        Play.Do("click ConfirmButton");
        Play.Until(() => !Play.Server.State.FindRole(Me).Friends.Any());
        Play.Until(() => UnityEngine.Object.FindObjectsOfType<GameFriendsItem>().Length == 0);
        Assert.Empty(Play.Server.State.FindRole(bob.Role.roleID).Friends);
        Assert.False(PlayerData.Instance.FriendDataDic.ContainsKey(bob.Role.roleID));
    }

    [Fact]
    public void PrivateLinesAreKeptPerFriend()
    {
        Play.NewGuest("Ann");
        BobAddsMe();
        Play.Do("click chatPanel");
        bob.Chat(E_CHAT_CHANNEL.Private, "psst", Me);
        Play.Until(() => PlayerData.Instance.FriendChatDic.ContainsKey(bob.Role.roleID));
        // A private line is stored under both Bob's and Ann's own role ids, and it never reaches
        // the world list or the shown world lines.
        Assert.Equal("psst", PlayerData.Instance.FriendChatDic[bob.Role.roleID].Single().str);
        Assert.Equal("psst", PlayerData.Instance.FriendChatDic[Me].Single().str);
        Assert.Empty(PlayerData.Instance.WorldChatList);
        Assert.Empty(Lines());
    }
}
