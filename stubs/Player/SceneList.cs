// The host's scene list, as Unity's build settings hold it: for each scene that the game loads,
// the game classes that start in it (there are no scene files). Tests use the same list.
using UnityEngine;

public static class SceneList
{
    public const string First = "Splash";

    public static void Register()
    {
        EngineHost.GameAssembly = typeof(UISplash).Assembly;
        // The first scene also holds the managers that stay across scenes.
        EngineHost.Scenes["Splash"] = new[]
        {
            "UISplash",
            "DebugManager",
            "DebugManager AnalyticsWrapper",
            "DebugManager DataManager",
            "DebugManager GameLogicManager",
            "DebugManager MopubADManager",
            "DebugManager EldaTec.FpsCounter",
            "DebugManager/UIMessageBox UIMessageBox",
            "DebugManager/UIMessageBox.btnOk = DebugManager/UIMessageBox/promptWithOK/btnOk",
            "DebugManager/UIMessageBox.btnCancel = DebugManager/UIMessageBox/promptWithOK/btnCancel",
            "DebugManager/UIMessageBox/promptWithOK/btnOk -> ClickOK",
            "DebugManager/UIMessageBox/promptWithOK/btnCancel -> OnClickCancel",
            "!DebugManager/UIMessageBox/loading",
            "!DebugManager/UIMessageBox/prompt",
            "!DebugManager/UIMessageBox/promptWithOK",
            "!DebugManager/UIMessageBox/getGoldBGCanvas",
        };
        // The login scene: the welcome screen with its panels, as the scene file laid them out
        // (line forms: see EngineHost.Build).
        EngineHost.Scenes["PreBoot"] = new[]
        {
            "UIWelcome",
            "U8SDKCallback",
            "UIWelcome/uiLogin UILogin",
            "UIWelcome/uiRegisterAccount UIRegistAccount",
            "UIWelcome/UISelectRole UISelectRole",
            "UIWelcome/UINotice UINotice",
            "UIWelcome/gdprObj AgreePanel",
            "UIWelcome/UserAgreementPanel UserAgreementPanel",
            "UIWelcome/uiLogin.RegistPanel = UIWelcome/uiRegisterAccount",
            "UIWelcome/uiRegisterAccount.LoginPanel = UIWelcome/uiLogin",
            "UIWelcome/uiRegisterAccount.uiWelcome = UIWelcome",
            "UIWelcome/UISelectRole.welcome = UIWelcome",
            "UIWelcome/UINotice.welcome = UIWelcome",
            "UIWelcome/gdprObj.UserAPanel = UIWelcome/UserAgreementPanel",
            "UIWelcome/UserAgreementPanel.IsAgreePanel = UIWelcome/gdprObj",
            "UIWelcome/UserAgreementPanel.uiWelcome = UIWelcome",
            "!UIWelcome/gdprObj",
            "!UIWelcome/UserAgreementPanel",
            "!UIWelcome/UINotice/goolGe",
            "UIWelcome/FastLoginButton -> OnClickFastLogin",
            "UIWelcome/loginButton -> OnClickLoginButton",
            "UIWelcome/startButton -> OnClickStartButton",
            "UIWelcome/uiLogin/LoginButton -> OnClickLoginButton",
            "UIWelcome/uiLogin/RegistButton -> ToRegistPanel",
            "UIWelcome/uiLogin/CloseButton -> OnClosePanel",
            "UIWelcome/uiRegisterAccount/RegisterButton -> OnClickButtonRegister",
            "UIWelcome/uiRegisterAccount/CloseButton -> OnClickToCloseWindow",
            "UIWelcome/UISelectRole/RefreshButton -> RefreshNameOnClick",
            "UIWelcome/UISelectRole/PlayButton -> PlayOnClick",
            "UIWelcome/UINotice/CloseButton -> ClickCloseButton",
            "UIWelcome/UINotice/goolGe -> ClickGoolGeButton",
            "UIWelcome/gdprObj/ExitButton -> ExitBtnClick",
            "UIWelcome/gdprObj/AgreeButton -> AgreeBtnClick",
            "UIWelcome/UserAgreementPanel/ContinueButton -> ContinueBtnClick",
            "UIWelcome/UserAgreementPanel/CloseButton -> CloseBtnClick",
        };
        // The lobby: its panel manager with the top bar and the guide; the lobby screen opens from it.
        EngineHost.Scenes["Title"] = new[]
        {
            "UIManagerN EldaTec.UIFrame.UIManagerN",
            "UIManagerN/uiPlayerInfo UIPlayerInfo",
            "UIManagerN/guideManager GuideManager",
            "UIManagerN/uiPlayerInfo/goldBtn -> ShopGoldOnClick",
            "UIManagerN/uiPlayerInfo/diamondsBtn -> ShopDiamondOnClick",
        };
    }
}
