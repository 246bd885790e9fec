/*
 * Ramps particle emission up from zero by 10 per second while the framerate is at least 90% of the
 * quality chooser's minimum, holding the rate otherwise. For example, a minimum of 20 gives a
 * threshold of 18 fps.
 */
using UnityEngine;

public class ParticleAmountIncreaser : MonoBehaviour
{
    ParticleSystem particles;

    void Start ()
    {
        particles = GetComponent<ParticleSystem>();
        particles.emissionRate = 0;
    }
	
    // Update is called once per frame
    void Update()
    {
        var framerate = net.evtanex.Singleton.Singleton<net.evtanex.FPSCounter.FramerateCounter>.Instance.currentFrameRate;
        var minimumFramerate = net.evtanex.Singleton.Singleton<net.evtanex.AutoQualityChooser.AutoQualityChooser>.Instance.settings.minAcceptableFramerate;
		if (framerate >= minimumFramerate * 0.9)
		{
			particles.emissionRate += Time.deltaTime * 10;
		}
    }
}
