using UnityEngine;
using UnityEngine.UI;
using EldaTec;

/// <summary>
/// Shows translated text on a UI Text from a key, and re-applies it each time the object is enabled
/// again.
/// </summary>
public class UGUILocalize : MonoBehaviour {
	/// <summary>
	/// Localization key.
	/// </summary>
	public string key;
	public string Addtext;
	public string value {
		get
		{
			Text textComponent = GetComponent<MaskableGraphic>() as Text;
			return textComponent != null ? textComponent.text : null;
		}
		set 
		{
			if (!string.IsNullOrEmpty(value))
			{
				Text textComponent = GetComponent<MaskableGraphic>() as Text;
				if ( textComponent != null)
				{
					textComponent.text = value;
				}
			}
		}
	}

	bool mStarted = false;
	/// <summary>
	/// Localize the widget on enable, but only if it has been started already.
	/// </summary>

	void OnEnable () 
	{
		// On the first enable Start has not run yet, so translating is left to Start. Later
		// re-enables refresh the text.
		if (mStarted) OnLocalize();
	}

	/// <summary>
	/// Localize the widget on start.
	/// </summary>

	void Start ()
	{
		mStarted = true;
		OnLocalize();
	}

	public void OnLocalize () 
	{
		// If no localization key has been specified, use the label's text as the key
		if (string.IsNullOrEmpty(key))
		{
			Text textComponent = GetComponent<Text>();
			if ( textComponent != null)
			{
				// With no key set, the label's current text becomes the key and is kept for every
				// later call.
				key = textComponent.text;
			}
		}

		if (!string.IsNullOrEmpty(key))
		{
			// Addtext is appended after translation, so it is never translated itself.
			value = Localization.Get(key)+Addtext;
		}
	}
}
