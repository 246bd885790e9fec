/*
 * Four press-and-hold reward previews for liveness boxes: ActiveBox, Active2Box, Active3Box and
 * Active4Box read entries 0 to 3 of the liveness data list. Pressing fills two award slots and
 * shows the box's description object, and releasing hides it again. The classes differ only in
 * which entry they read and which description object they toggle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using EldaTec;

public class Active2Box : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject award2Des;
    public GameObject award1Button;
    public GameObject award2Button;
    public GameObject award3Button;

    public UnityEngine.UI.Image award1Image;
    public UnityEngine.UI.Image award2Image;
    public UnityEngine.UI.Image award3Image;

    public UnityEngine.UI.Text award1Text;
    public UnityEngine.UI.Text award2Text;
    public UnityEngine.UI.Text award3Text;

    public void OnPointerDown(PointerEventData eventData)
    {

        LivenessData _activeBoxInfoData = new LivenessData();
        // Reads the second liveness entry, so the list must hold at least two.
        _activeBoxInfoData = Singleton<DataManager>.Instance.livenessList.dataList[1];

        award1Image.overrideSprite = (Sprite)Resources.Load("UI/Task/youqitong" , typeof(Sprite));
        // awardList must hold at least two entries: index 1 fills the first slot with the
        // youqitong sprite and index 0 fills the third slot with the jin-bi sprite, while the
        // second slot is left as it is.
        award1Text.text = _activeBoxInfoData.awardList[1].amount.ToString();
        award3Image.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi" , typeof(Sprite));
        award3Text.text = _activeBoxInfoData.awardList[0].amount.ToString();
        // Shown only while the pointer stays down; OnPointerUp hides it.
        award2Des.SetActive(true);

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing the pointer after a press on this box hides the description.
        award2Des.SetActive(false);
    }
}

public class Active3Box : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject award3Des;
    public GameObject award1Button;
    public GameObject award2Button;
    public GameObject award3Button;

    public UnityEngine.UI.Image award1Image;
    public UnityEngine.UI.Image award2Image;
    public UnityEngine.UI.Image award3Image;

    public UnityEngine.UI.Text award1Text;
    public UnityEngine.UI.Text award2Text;
    public UnityEngine.UI.Text award3Text;

    public void OnPointerDown(PointerEventData eventData)
    {

        LivenessData _activeBoxInfoData = new LivenessData();
        // Third entry, index 2; the slots are filled the same way as in Active2Box.
        _activeBoxInfoData = Singleton<DataManager>.Instance.livenessList.dataList[2];

        // Sprite paths are fixed, so the slots show the same icons whatever item IDs the entry
        // holds.
        award1Image.overrideSprite = (Sprite)Resources.Load("UI/Task/youqitong" , typeof(Sprite));
        award1Text.text = _activeBoxInfoData.awardList[1].amount.ToString();
        award3Image.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi" , typeof(Sprite));
        award3Text.text = _activeBoxInfoData.awardList[0].amount.ToString();
        award3Des.SetActive(true);

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        award3Des.SetActive(false);
    }
}

public class Active4Box : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject award4Des;
    public GameObject award1Button;
    public GameObject award2Button;
    public GameObject award3Button;

    public UnityEngine.UI.Image award1Image;
    public UnityEngine.UI.Image award2Image;
    public UnityEngine.UI.Image award3Image;

    public UnityEngine.UI.Text award1Text;
    public UnityEngine.UI.Text award2Text;
    public UnityEngine.UI.Text award3Text;

    public void OnPointerDown(PointerEventData eventData)
    {

        LivenessData _activeBoxInfoData = new LivenessData();
        // Fourth entry, index 3; the liveness list must hold at least four entries.
        _activeBoxInfoData = Singleton<DataManager>.Instance.livenessList.dataList[3];

        award1Image.overrideSprite = (Sprite)Resources.Load("UI/Task/youqitong" , typeof(Sprite));
        award1Text.text = _activeBoxInfoData.awardList[1].amount.ToString();
        award3Image.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi" , typeof(Sprite));
        award3Text.text = _activeBoxInfoData.awardList[0].amount.ToString();
        award4Des.SetActive(true);

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        award4Des.SetActive(false);
    }
}

public class ActiveBox : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject award1Des;

    public UnityEngine.UI.Image award1Image;
    public UnityEngine.UI.Image award2Image;
    public UnityEngine.UI.Image award3Image;

    public UnityEngine.UI.Text award1Text;
    public UnityEngine.UI.Text award2Text;
    public UnityEngine.UI.Text award3Text;

    public void OnPointerDown(PointerEventData eventData)
    {

        LivenessData _activeBoxInfoData = new LivenessData();
        // First entry, index 0; unlike the other boxes, this one has no button fields.
        _activeBoxInfoData = Singleton<DataManager>.Instance.livenessList.dataList[0];
        award1Image.overrideSprite = (Sprite)Resources.Load("UI/Task/youqitong", typeof(Sprite));
        award1Text.text = _activeBoxInfoData.awardList[1].amount.ToString();
        award3Image.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi", typeof(Sprite));
        award3Text.text = _activeBoxInfoData.awardList[0].amount.ToString();
        // Same slot mapping as the other boxes: award 1 in the first slot and award 0 in the
        // third.
        award1Des.SetActive(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        award1Des.SetActive(false);
    }
}
