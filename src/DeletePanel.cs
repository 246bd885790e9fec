/*
 * Confirmation panel for clearing the player's role. Confirming sends a clear request to the
 * server behind a loading message. The reply stops the loading message, deletes all PlayerPrefs
 * and exits the game, whatever bytes it carries. The reply handler is registered while the panel
 * is enabled and removed on disable.
 */
using UnityEngine;

public class DeletePanel : MonoBehaviour
{
	public GameObject AboutPanel;

	private void Start()
	{
	}

	private void OnEnable()
	{
		Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ClearRole, new Callback_NetMessage_Handle(this.CallBack_Protobuf_ClearRole));
	}

	private void OnDisable()
	{
		if (Singleton<MessageCenter>.Instance != null)
		{
			Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ClearRole, new Callback_NetMessage_Handle(this.CallBack_Protobuf_ClearRole));
		}
	}

	private void Update()
	{
	}

	public void CloseBtnClick()
	{
		base.gameObject.SetActive(false);
		this.AboutPanel.SetActive(true);
	}

	public void CancelBtnClick()
	{
		base.gameObject.SetActive(false);
	}

	public void ReStoreBtnClick()
	{
		Singleton<UIMessageBox>.Instance.ShowLoadingMessage();
		ProtoCode.C2SClearRole tMsg = new ProtoCode.C2SClearRole();
		SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_ClearRole, tMsg);
	}

	private void CallBack_Protobuf_ClearRole(byte[] _msgData)
	{
		Singleton<UIMessageBox>.Instance.StopLoadingMessage();
		PlayerPrefs.DeleteAll();
		Utils.ExitGame();
	}
}
