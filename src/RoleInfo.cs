/*
 * HP bar over a role: the fill is hp over the configured "hp" value, so 50 of 100 fills half.
 */
using UnityEngine;

public class RoleInfo : MonoBehaviour
{
	public UISprite hpSpr;

	public UILabel nameLabel;

	private void Start()
	{
	}

	public void RefeshHp(InJoy.RuntimeDataProtection.EncryptInt hp)
	{
		this.hpSpr.fillAmount = (float)((int)hp) / ((float)((int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("hp")) * 1f);
	}
}
