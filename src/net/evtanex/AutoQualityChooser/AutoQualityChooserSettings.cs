/*
 * Serializable tuning values; ParticleAmountIncreaser reads minAcceptableFramerate as its
 * framerate threshold.
 */
using System;

namespace net.evtanex.AutoQualityChooser
{
	[Serializable]
	public class AutoQualityChooserSettings
	{
		public bool disableAfterManualQualityChange = true;
		public int timeBeforeQualityDowngrade = 5;
		public float minAcceptableFramerate = 20;
		public bool forceBestQualityOnStart = true;
	}
}
