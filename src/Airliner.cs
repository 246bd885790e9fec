/*
 * Animates a plane icon across the minimap along an airdrop route. Awake hides both images.
 * StartAirLiner places the plane at the route start and the drop marker at the drop point, turns
 * the plane to its heading and starts the flight. Update advances the plane at the configured
 * speed until it is within 0.05 of the end, then hides it. The drop marker stays hidden until
 * ShowAirDropIcon is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Airliner : MonoBehaviour {

    public Image airplane;
    public Image airdropIcon;

    bool _isFlying = false;
    float _startTime;
    float _journeyLength;
    AirDropData _airDropData;
    int _speed;

    void Awake()
    {
        airdropIcon.gameObject.SetActive(false);
        airplane.gameObject.SetActive(false);
    }

    void Start ()
    {
	
	}

    public void StartAirLiner(AirDropData data)
    {
        _airDropData = data;
        airdropIcon.gameObject.SetActive(false);
        airplane.gameObject.SetActive(true);
        _startTime = Time.time;
        airplane.rectTransform.anchoredPosition3D = data.startFlyPos;
        airdropIcon.rectTransform.anchoredPosition3D = data.airdropPos;
        _journeyLength = Vector3.Distance(data.startFlyPos, data.endFlyPos);
        _speed = (int)DataManager.Instance.CurGlobalConfig.getConfig("airdrop_airplane_speed");

        // dir is end minus start. Vector3.Angle is unsigned (0 to 180) from +x, so the sign comes
        // from whether y decreases. For example, start (0,10) to end (10,0) gives 45, negated to
        // -45 for a clockwise tilt.
        Vector3 dir = -(data.startFlyPos - data.endFlyPos);
        float angle = Vector3.Angle(dir, Vector3.right);
        if (data.startFlyPos.y > data.endFlyPos.y)
        {
            angle = -angle;
        }
        airplane.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        _isFlying = true;
    }

    public void ShowAirDropIcon()
    {
        airdropIcon.gameObject.SetActive(true);
    }

    public void HideAirDropIcon()
    {
        airdropIcon.gameObject.SetActive(false);
    }

    void Update()
    {
        if (_isFlying)
        {
            float distanceCovered = (Time.time - _startTime) * _speed;
            float fracJourney = distanceCovered / _journeyLength;
            airplane.rectTransform.anchoredPosition3D = Vector3.Lerp(_airDropData.startFlyPos, _airDropData.endFlyPos, fracJourney);
            if (Vector3.Distance(airplane.rectTransform.anchoredPosition3D, _airDropData.endFlyPos) <= 0.05f)
            {
                _isFlying = false;
                airplane.gameObject.SetActive(false);
            }
        }
    }
}
