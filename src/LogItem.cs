/*
 * Shows one log entry in NGUI labels, either field by field from a LogData or as a single line of
 * text.
 */
using UnityEngine;

public class LogItem : MonoBehaviour
{
    public UILabel atkName;
    public UILabel htiName;
    public UILabel prvHp;
    public UILabel curHp;
    public UILabel skillName;
    public UILabel timeLabel;
    public UILabel logLabel;

    public void InitLogItem(LogData data)
    {
        timeLabel.text = data.time;
        atkName.text = data.atkName;
        htiName.text = data.hitName;
        prvHp.text = data.prvHp.ToString() ;
        curHp.text = data.curHp.ToString();
        // The skill name is wrapped in parentheses, so "Fireball" becomes "(Fireball)".
        skillName.text = "(" + data.skillName + ")";
    }
    /// <summary>
    /// Sets only logLabel; the per-field labels keep whatever they already held.
    /// </summary>
    public void InitLogItem(string info)
    {
        logLabel.text = info;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
