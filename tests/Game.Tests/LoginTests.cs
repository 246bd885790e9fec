/*
 * Drives the login scene through Play's text commands and checks what the UI, PlayerPrefs, the log
 * and Play.Server end up holding. Tests that change static ServerManager switches or the LC_ALL
 * locale put them back in a finally block. Those values live for the whole test process, so
 * leaving them set would change how every later test logs in. A saved guest login made with
 * Play.NewGuest is carried into a start only when keepPrefs: true is passed, which is how the
 * automatic-login cases are reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The login scene's jobs, from the Player's commands, against the stand-in server.
public class LoginTests : IDisposable
{
    /// <summary>
    /// xUnit builds one instance per test, so the server is started before every test and Play.End
    /// runs after it in Dispose.
    /// </summary>
    public LoginTests()
    {
        Play.StartServer();
    }

    public void Dispose()
    {
        Play.End();
    }

    [Fact]
    public void ForceUpdateBlocksWithTheUpdateLink()
    {
        // Set before ToLogin, since the update prompt is checked when the login screen is reached;
        // the finally resets it to 0 so later tests are not blocked.
        ServerManager.s_needForceUpdate = 1;
        try
        {
            // The text returned by Play.Log covers everything logged while the action runs,
            // including the OK click, and is what the final Contains searches.
            var log = Play.Log(() =>
            {
                Play.ToLogin();
                Assert.Equal(EldaTec.Localization.Get("IDS_DES_VERSION_UPDATE"), Play.Text("promptWithOK/Image/Text"));
                Assert.False(Play.Shown("FastLoginButton"));
                Play.Do("click btnOk");
            });
            // Passes only if clicking OK on the prompt opens exactly
            // ServerManager.s_forceUpdateUrl.
            Assert.Contains("OpenURL: " + ServerManager.s_forceUpdateUrl, log);
        }
        finally
        {
            ServerManager.s_needForceUpdate = 0;
        }
    }

    [Fact]
    public void NoticeShowsThenGoesOnToLogin()
    {
        // All three notice fields are set before ToLogin, but the finally resets only showNotice;
        // the title and content keep these values afterwards.
        ServerManager.showNotice = true;
        ServerManager.serverNoticeTitle = "Maintenance";
        ServerManager.serverNoticeContent = "Back at noon.";
        try
        {
            Play.ToLogin();
            Assert.Equal("Maintenance", Play.Text("UINotice/Title"));
            Assert.Equal("Back at noon.", Play.Text("UINotice/NoticeContent"));
            Play.Do("click UINotice/CloseButton");
            Assert.False(Play.Shown("UINotice"));
            // The fast login button is expected to show only once the notice is closed.
            Assert.True(Play.Shown("FastLoginButton"));
        }
        finally
        {
            ServerManager.showNotice = false;
        }
    }

    [Fact]
    public void AgreementInAGdprCountryStoresConsent()
    {
        // With a German locale in LC_ALL the consent panel gdprObj is expected on the login
        // screen; clearing the variable in finally restores the default locale for later tests.
        Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
        try
        {
            Play.ToLogin();
            Assert.True(Play.Shown("gdprObj"));
            Play.Do("click gdprObj/AgreeButton");
            Assert.True(Play.Shown("UserAgreementPanel"));
            Play.Do("click UserAgreementPanel/ContinueButton");
            // Read with a default of 0, so this fails both when the key was never written and when
            // a value other than 1 was stored.
            Assert.Equal(1, PlayerPrefs.GetInt("gdpr", 0));
            Assert.False(Play.Shown("UserAgreementPanel"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", null);
        }
    }

    [Fact]
    public void AgreeingWithASavedLoginLogsInOnceAfterTheNotice()
    {
        // NewGuest leaves a saved login, and keepPrefs: true carries it into the scene, so
        // finishing the agreement could start a login on its own.
        Play.NewGuest();
        Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
        ServerManager.showNotice = true;
        try
        {
            Play.ToLogin(keepPrefs: true);
            // Output is collected from here on, so only logins triggered by the clicks below are
            // counted.
            using (var output = new Play.Heard())
            {
                Play.Do("click gdprObj/AgreeButton");
                Play.Do("click UserAgreementPanel/ContinueButton");
                // The notice waits to be read: no login yet.
                Assert.True(Play.Shown("UINotice"));
                // htLogin is still null, so no login request has been built while the notice is
                // up.
                Assert.Null(PlayerData.Instance.htLogin);
                Play.Do("click UINotice/CloseButton");
                // Closing the notice lets the login go ahead; reaching Title with exactly one
                // protobuf_Login in the output shows it ran once, not once for the agreement and
                // again for the notice.
                Play.Until(() => Play.Scene == "Title");
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "protobuf_Login -> "));
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", null);
            ServerManager.showNotice = false;
        }
    }

    [Fact]
    public void DecliningTheAgreementQuits()
    {
        // A French locale also brings up the consent panel, here to test its exit button.
        Environment.SetEnvironmentVariable("LC_ALL", "fr_FR.UTF-8");
        try
        {
            var log = Play.Log(() =>
            {
                Play.ToLogin();
                Play.Do("click gdprObj/ExitButton");
            });
            // Exiting quits the application and leaves gdpr at its default of 0.
            Assert.Contains("Application.Quit", log);
            Assert.Equal(0, PlayerPrefs.GetInt("gdpr", 0));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", null);
        }
    }

    [Fact]
    public void GuestCreatesARoleAndEntersTheLobby()
    {
        Play.ToLogin();
        Play.Do("click FastLoginButton");
        // Fast login leads to role selection, where the name field is expected to come prefilled
        // with a nonempty name.
        Play.Until(() => Play.Shown("UISelectRole/PlayButton"));
        string first = Commands.Find<UnityEngine.UI.InputField>("playerName").text;
        Assert.False(string.IsNullOrEmpty(first));

        // A name with @ is refused: after half a second of engine time the scene is still PreBoot.
        Play.Do("type playerName bad@name");
        Play.Do("click PlayButton");
        EngineHost.Run(0.5f);
        Assert.Equal("PreBoot", Play.Scene);

        // Retyping a plain name on the same screen is enough; the role is created with it and the
        // lobby scene Title is reached.
        Play.Do("type playerName Rider");
        Play.Do("click PlayButton");
        Play.Until(() => Play.Scene == "Title");
        Assert.Equal("Rider", PlayerData.Instance.role_mine.nickName);
    }

    [Fact]
    public void ATakenNameShowsItsError()
    {
        // A guest role named Rider exists before the client reaches login, so creating Rider again
        // must get the repetition error and stay on PreBoot.
        Play.NewGuest("Rider");
        Play.ToLogin();
        Play.Do("click FastLoginButton");
        Play.Until(() => Play.Shown("UISelectRole/PlayButton"));
        Play.Do("type playerName Rider");
        Play.Do("click PlayButton");
        Play.Until(() => Play.Shown("prompt"));
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_NAME_REPETITION"), Play.Text("prompt/Image/Text"));
        Assert.Equal("PreBoot", Play.Scene);
    }

    [Fact]
    public void RegisterThenLogInWithTheAccount()
    {
        Play.ToLogin();
        Play.Do("click loginButton");
        Play.Do("click uiLogin/RegistButton");
        // Password and retype differ, so RegisterButton shows IDS_DES_PLEASE_PASS under the retype
        // field.
        Play.Do("type uiRegisterAccount/accountInput rider@example.com");
        Play.Do("type uiRegisterAccount/passwordInput secret1");
        Play.Do("type uiRegisterAccount/retypeInput secret2");
        Play.Do("click RegisterButton");
        Assert.Equal(EldaTec.Localization.Get("IDS_DES_PLEASE_PASS"), Play.Text("retypeError"));

        // Correcting only the retype field lets the second click through to role selection.
        Play.Do("type uiRegisterAccount/retypeInput secret1");
        Play.Do("click RegisterButton");
        Play.Until(() => Play.Shown("UISelectRole/PlayButton"));
        Play.Do("click PlayButton");
        Play.Until(() => Play.Scene == "Title");

        // The same account from a new install: bad input is refused, a wrong password shows the
        // server's error, the right one enters the lobby.
        Play.ToLogin();
        Play.Do("click loginButton");
        // An account text without the form of the registered address gets a nonempty accountError.
        Play.Do("type uiLogin/accountInput rider");
        Play.Do("click uiLogin/LoginButton");
        Assert.False(string.IsNullOrEmpty(Play.Text("uiLogin/accountError")));
        Play.Do("type uiLogin/accountInput rider@example.com");
        Play.Do("type uiLogin/passwordInput wrong12");
        Play.Do("click uiLogin/LoginButton");
        Play.Until(() => Play.Shown("promptWithOK"));
        // A wrong password brings server error 1002, mapped by Utils.GetErrorIDS to the prompt's
        // text; btnOk dismisses it before the retry.
        Assert.Equal(EldaTec.Localization.Get(Utils.GetErrorIDS(1002)), Play.Text("promptWithOK/Image/Text"));
        Play.Do("click btnOk");
        Play.Do("type uiLogin/passwordInput secret1");
        Play.Do("click uiLogin/LoginButton");
        Play.Until(() => Play.Scene == "Title");
    }

    [Fact]
    public void TheQQButtonSendsItsLoginAndShowsTheAnswer()
    {
        Play.Start();
        // The channel info lists three login methods and is set right after Start, before PreBoot
        // is reached, so that scene shows the QQLoginButton.
        U8SDKInterface.Instance.SetChannelInfo("{\"loginMethods\": [\"Fast\", \"QQ\", \"WeChat\"]}");
        Play.Until(() => Play.Scene == "PreBoot");
        Play.Do("click QQLoginButton");
        Play.Until(() => Play.Shown("promptWithOK"));
        // The request records loginMethod from the clicked button, and the server answers with
        // error 1001, shown in the OK prompt.
        Assert.Equal("QQ", PlayerData.Instance.htLogin["loginMethod"]);
        Assert.Equal(EldaTec.Localization.Get(Utils.GetErrorIDS(1001)), Play.Text("promptWithOK/Image/Text"));
    }

    [Fact]
    public void ASavedLoginLogsInWithoutAClick()
    {
        Play.NewGuest();
        // keepPrefs: true reuses the guest login saved by NewGuest, and the test passes only if
        // Title is reached with no command at all.
        Play.Start(keepPrefs: true);
        Play.Until(() => Play.Scene == "Title");
    }

    [Fact]
    public void OldGoldIsUploadedOnceForARoleWithoutGold()
    {
        Play.NewGuest();
        int roleId = PlayerData.Instance.role_mine.roleID;
        // Server gold is zeroed while 250 is left in the local gold pref, the case where the old
        // local gold is sent up.
        Play.Server.State.FindRole(roleId).Info.props[(int)EnumPlayerDataKey.EnumPlayerPropKey.Gold] = 0;
        PlayerPrefs.SetInt("gold", 250);
        Play.Start(keepPrefs: true);
        Play.Until(() => Play.Scene == "Title");
        // Server gold must become exactly 250, and the local key is deleted, so a later start has
        // nothing left to upload a second time.
        Play.Until(() => Play.Server.State.FindRole(roleId).Info.props[(int)EnumPlayerDataKey.EnumPlayerPropKey.Gold] == 250);
        Assert.False(PlayerPrefs.HasKey("gold"));
    }
}
