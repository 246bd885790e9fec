/*
 * Shows the player's gold, diamonds and vitality and keeps them current through PlayerData's
 * refresh callback while enabled. The two buttons open the market on the diamond or gold tab.
 */
using UnityEngine;
using UnityEngine.UI;
using EldaTec.UIFrame;

public class UIPlayerInfo : MonoBehaviour
{
    [SerializeField]
    public Text allVitality;
    [SerializeField]
    public Text goldText;
    [SerializeField]
    public Text diamondsText;
    [SerializeField]
    public Button diamondsBtn;
    [SerializeField]
    public Button goldBtn;

    private void Start()
    {
        diamondsBtn.gameObject.SetActive(true);
        goldBtn.gameObject.SetActive(true);
    }

    public void OnEnable()
    {
        // Subscribe, then refresh at once, so values that changed while disabled show immediately.
        PlayerData.Instance.OnRefreshPlayerPropCallback += OnRefreshPlayerProp;
        OnRefreshPlayerProp();
    }

    

    public void OnDisable()
    {
        // Pairs with OnEnable, so each enable adds one handler and a disabled panel gets no
        // updates.
        PlayerData.Instance.OnRefreshPlayerPropCallback -= OnRefreshPlayerProp;
    }

    public void OnRefreshPlayerProp()
    {
        goldText.text = PlayerData.Instance.gold.ToString();
        diamondsText.text = PlayerData.Instance.diamonds.ToString();
        allVitality.text = PlayerData.Instance.vitality.ToString();
    }

    void Update ()
    {
		
	}

    public void ShopDiamondOnClick() {
         // Both shop buttons open the same market prefab; only the MarketType differs.
         UIManagerN.Instance.OpenUI("Prefabs/UI/Market/UIMarket", MarketType.Diamond, true);
    }

    public void ShopGoldOnClick()
    {
        UIManagerN.Instance.OpenUI("Prefabs/UI/Market/UIMarket", MarketType.Gold, true);
    }
}
