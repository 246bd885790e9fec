/*
 * Represents an item lying on the map for the local player. InitCellData stores the item, sets the
 * ground effect and spawns a pooled model. Entering the trigger starts a timed open for die boxes
 * and airdrops, or offers the weapon for pickup. Leaving cancels the open or clears the weapon
 * replace icons. When an open completes, OpenBoxCallback plays the box animation and then asks the
 * master client to open it, or opens the airdrop.
 */
using UnityEngine;
using System.Collections;

public class MapCell : MonoBehaviour
{
    public int id;
    public ItemData itemData;
    public int num;
    public string subItemJson;
    public GameObject effect;
    public GameObject childItem;

    void Start()
    {
    }

    /// <summary>
    /// Casts a ray from this object along -target.forward onto the plane through target facing
    /// target.forward. On a hit it looks at that point, which means along -target.forward;
    /// otherwise it looks at the target.
    /// </summary>
    void Rot(Transform target)
    {
        var plane = new Plane(target.forward, target.position);
        var hitdist = 0.0f;
        Vector3 pos = target.position;
        if (plane.Raycast(new Ray(this.transform.position, -target.forward), out hitdist))
        {
            pos = this.transform.position + -target.forward * hitdist;
        }
        this.transform.LookAt(pos, Vector3.up);
    }

    public void InitCellData(ItemData _itemData, int _id, int _num, string _itemJson = null)
    {
        this.itemData = _itemData;
        this.id = _id;
        this.num = _num;
        this.subItemJson = _itemJson;

        // Airdrops skip both effect and model. Die boxes hide the effect, and every other item
        // shows it; both get a pooled model child.
        if (itemData.id != "airdrop")
        {
            if (itemData.id == "die_box")
            {
                if (effect.activeSelf)
                {
                    effect.SetActive(false);
                }
            }
            else
            {
                if (!effect.activeSelf)
                {
                    effect.SetActive(true);
                }
            }
            childItem = ObjectPool.GetGameObject(itemData.modelItem, this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        PlayerActor localPlayerActor = other.gameObject.GetComponent<PlayerActor>();
        if (localPlayerActor != null && GameMain.Instance.localPlayerActor == localPlayerActor)
        {
            if (itemData.id == "die_box" || itemData.id == "airdrop")
            {

                // No open starts while IsSupplying is true. Airdrops use their own configured open
                // time instead of open_box_time.
                if (GameMain.Instance.IsSupplying())
                    return;
                float time = (float)DataManager.Instance.CurGlobalConfig.getConfig("open_box_time");
                if (itemData.id == "airdrop")
                {
                    time = (float)DataManager.Instance.CurGlobalConfig.getConfig("open_airdrop_time");
                }
                GameMain.Instance.ShowLoadBoxInfo(itemData.id, time, OpenBoxCallback);
            }
            else
            {
                if (PlayerData.Instance.isGuiding && Singleton<UIGuideInMap>.Instance != null)
                {
                    AnalyticsWrapper.Instance.LogEvent("guideItemPos", false, false);
                    Singleton<UIGuideInMap>.Instance.guideStep2.ShowSkillInfo();
                }
                GameMain.Instance.SetWeaponIcon(this);
            }
        }
    }

    public void Dispose()
    {
        Destroy(gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        PlayerActor localPlayerActor = other.gameObject.GetComponent<PlayerActor>();
        if (localPlayerActor != null && GameMain.Instance.localPlayerActor == localPlayerActor)
        {
            if (itemData.id == "die_box" || itemData.id == "airdrop")
            {
                GameMain.Instance.InterruptionLoadBox();
            }
            else
            {
                // itemData.pos is a comma-separated list of slot indices, e.g. "0,2" gives [0,2].
                // Each index maps through weaponIconStateDict to a button name whose replace icon
                // is turned off. A non-numeric entry makes int.Parse throw.
                int[] pos = System.Array.ConvertAll<string, int>(itemData.pos.Split(','), delegate (string s) { return int.Parse(s); });
                foreach (int index in pos)
                {
                    string _uiName = GameMain.Instance.localPlayerActor.roleData.weaponIconStateDict[index];
                    if (GameMain.Instance.localPlayerActor.roleData.uiButtonDict.ContainsKey(_uiName))
                    {
                        GameMain.Instance.localPlayerActor.roleData.uiButtonDict[_uiName].SetReplaceIcon(false);
                    }
                }
            }
        }
    }

    void OpenBoxCallback()
    {
        if (itemData.id == "die_box")
        {
            // The model must be a child named Die_box(Clone) with idle and open children; if
            // either is missing, nothing happens.
            if (transform.Find("Die_box(Clone)/Die_Box_idle") != null && transform.Find("Die_box(Clone)/Die_Box_open") != null)
            {
                StartCoroutine(ShowOpenBoxAnim(transform.Find("Die_box(Clone)/Die_Box_idle").gameObject, transform.Find("Die_box(Clone)/Die_Box_open").gameObject));
            }
        }
        else if (itemData.id == "airdrop")
        {
            AirDrop airDrop = transform.GetComponent<AirDrop>();
            // Uses the drop id from the AirDrop component on this object, plus this cell's id.
            GameMain.Instance.OpenAirDrop(airDrop.airdropID, id);
        }
    }

    IEnumerator ShowOpenBoxAnim(GameObject idel, GameObject open)
    {
        // The idle model is swapped for the open one after 0.2 s. After another 0.3 s the master
        // client gets the open request with position and JSON, 0.5 s in all.
        yield return new WaitForSeconds(0.2f);
        idel.SetActive(false);
        open.SetActive(true);
        StartCoroutine(HideOpenBoxAnim());
    }

    IEnumerator HideOpenBoxAnim()
    {
        yield return new WaitForSeconds(0.3f);
        GameMain.Instance.OpenBoxMasterClient(id, transform.position, this.subItemJson);
    }
}
