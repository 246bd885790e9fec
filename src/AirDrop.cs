/*
 * Drops a crate straight down from its start point to the fixed height 15.8, keeping its x and z.
 * StartDrop sets the path and the configured speed. Update then moves the crate at constant speed
 * until it is within 0.05 of the end, hides the parachute and shows the landing effect.
 */
using UnityEngine;

public class AirDrop : MonoBehaviour
{
    bool _isDrop = false;
    float _startTime;
    float _journeyLength;
    Vector3 _startPos;
    Vector3 _endPos;
    int _speed;
    public int airdropID;

    public GameObject umbrella;//降落伞
    public GameObject effect;//落地特效贴画

    void Start()
    {

    }

    public void StartDrop(Vector3 pos, int id)
    {
        _startPos = pos;
        airdropID = id;
        transform.position = _startPos;
        _endPos = new Vector3(_startPos.x, 15.8f, _startPos.z);
        _journeyLength = Vector3.Distance(_startPos, _endPos);
        _startTime = Time.time;
        _speed = (int)DataManager.Instance.CurGlobalConfig.getConfig("airdrop_airplane_decline_speed");
        _isDrop = true;
    }

    void Update()
    {
        if (_isDrop)
        {
            // The fraction is distance covered over path length. For example, speed 5 on a 10-long
            // path gives 0.5 after 1 s. Lerp clamps past 1, so the crate rests on the end point.
            float distanceCovered = (Time.time - _startTime) * _speed;
            float fracJourney = distanceCovered / _journeyLength;
            transform.position = Vector3.Lerp(_startPos, _endPos, fracJourney);

            if (Vector3.Distance(transform.position, _endPos) <= 0.05f)
            {
                _isDrop = false;
                umbrella.gameObject.SetActive(false);
                effect.gameObject.SetActive(true);
            }
        }
    }
}
