// Stand-in of the Auto Quality Chooser asset's AutoQualityChooser: holds the settings that
// other code reads; the quality is not changed.
using net.evtanex.Singleton;

namespace net.evtanex.AutoQualityChooser
{
	public class AutoQualityChooser : SingletonBase
	{
		public AutoQualityChooserSettings settings = new AutoQualityChooserSettings();

		public override void Elect()
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
