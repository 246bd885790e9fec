/*
 * Plays the first in-map guide screen as a timed chain of coroutines. Every element starts hidden.
 * The left hand and dialog appear after 0.5 seconds and the right pair 2 seconds later. After 2
 * more seconds the continue text shows and UIGuideInMap.isCanNextStep is set, so
 * UIGuideInMap.OnClickStep ignores clicks until about 4.5 seconds after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIGuideInMapStep1 : MonoBehaviour
{
    public GameObject leftHand;
    public GameObject rightHand;
    public GameObject leftDialog;
    public GameObject rightDialog;

    public Text continueText;

    // Use this for initialization
    void Start()
    {
        leftHand.SetActive(false);
        rightHand.SetActive(false);

        leftDialog.SetActive(false);
        rightDialog.SetActive(false);

        continueText.gameObject.SetActive(false);

        StartCoroutine(DoLeftLogic());
    }

    IEnumerator DoLeftLogic()
    {
        // 左手逻辑
        yield return new WaitForSeconds(0.5f);
        leftHand.SetActive(true);
        leftDialog.SetActive(true);
        // Each coroutine starts the next one only after its own wait, so the delays add up.
        StartCoroutine(DoRightLogic());
    }

    IEnumerator DoRightLogic()
    {
        // 右手逻辑
        yield return new WaitForSeconds(2f);
        rightHand.SetActive(true);
        rightDialog.SetActive(true);

        StartCoroutine(ShowContinueText());
    }

    IEnumerator ShowContinueText()
    {
        yield return new WaitForSeconds(2f);
        continueText.gameObject.SetActive(true);
        Singleton<UIGuideInMap>.Instance.isCanNextStep = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
