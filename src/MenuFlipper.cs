/*
 * One option row in a settings menu. Pushing the stick left or right steps textObject through a
 * fixed list of labels for the setting named by flipperType, and each step saves the matching
 * integer to PlayerPrefs. Start builds the input names and shows the saved value. Update reads
 * input only while the label is fully opaque. Browse moves one label and calls UpdateText, which
 * maps that label back to a number. The displayed string is the only record of the current choice,
 * so the labels in Start, Browse and UpdateText must match exactly.
 */
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.UI;

[System.Serializable]
public class MenuFlipper : MonoBehaviour
{
	public int playerId;
	private int controllerId;
	private float axisStickX;
	private float axisStickY;
	private string buttonStart;
	public string buttonA;
	private string buttonB;
	private string buttonX;
	private string buttonY;
	private string buttonL;
	private string buttonR;
	private string stickX;
	private string stickY;
	public string controllerType;
	private bool browsing;
	private bool browsingDirection;
	private float browsingTimer = 0.25f;
	private float browsingTimerMax = 0.25f;
	private bool done;
	private float axisX;
	private float axisY;
	public bool wrap;
	public Text textObject;
	/// <summary>
	/// Expected values are "controls", "glow" or "shadow". Any other value leaves the text
	/// unchanged and writes no preference.
	/// </summary>
	public string flipperType;
	public AudioSource aud;
	public AudioClip audioBrowse;
	
	public virtual void Start()
	{
		controllerId = PlayerPrefs.GetInt(string.Empty + playerId + "ControllerId", 0);
		buttonStart = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "Start", "Button0");
		buttonA = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "A", "Button0");
		buttonB = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "B", "Button0");
		buttonX = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "X", "Button0");
		buttonY = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "Y", "Button0");
		buttonL = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "L", "Button0");
		buttonR = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "R", "Button0");
		stickX = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "StickX", "StickX");
		stickY = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "StickY", "StickY");
		controllerType = PlayerPrefs.GetString(string.Empty + playerId + "Type", "none");
		// When no value is saved, "controls" shows "AT FIRST", and both "glow" and "shadow" show
		// "PRETTY". A saved value outside the listed range keeps whatever text the scene set.
		if(flipperType == "controls")
		{
			if(PlayerPrefs.GetInt("ControlPrompts", 0) == 0)
			{
				textObject.text = "AT FIRST";
			}
			if(PlayerPrefs.GetInt("ControlPrompts", 0) == 1)
			{
				textObject.text = "ALWAYS";
			}
			if(PlayerPrefs.GetInt("ControlPrompts", 0) == 2)
			{
				textObject.text = "NEVER";
			}
		}
		if(flipperType == "glow")
		{
			if(PlayerPrefs.GetInt("GlowQuality", 1) == 0)
			{
				textObject.text = "FAST";
			}
			if(PlayerPrefs.GetInt("GlowQuality", 1) == 1)
			{
				textObject.text = "PRETTY";
			}
		}
		if(flipperType == "shadow")
		{
			if(PlayerPrefs.GetInt("ShadowQuality", 2) == 0)
			{
				textObject.text = "FASTER";
			}
			if(PlayerPrefs.GetInt("ShadowQuality", 2) == 1)
			{
				textObject.text = "FAST";
			}
			if(PlayerPrefs.GetInt("ShadowQuality", 2) == 2)
			{
				textObject.text = "PRETTY";
			}
			if(PlayerPrefs.GetInt("ShadowQuality", 2) == 3)
			{
				textObject.text = "PRETTIER";
			}
		}
	}
	
	public virtual void Update()
	{
		// Input is read only while textObject is drawn at alpha exactly 1, so rows at lower alpha
		// ignore the stick. This class never changes that alpha itself.
		if(textObject.color.a == 1)
		{
			axisStickX = Input.GetAxis(stickX);
			axisStickY = Input.GetAxis(stickY);
			// Uses the same ±0.5 deadzone and hold-to-repeat timing as MenuCustomizeSkins.
			// Centring the stick zeroes the timer, and held input then steps every 0.25 s.
			if(axisStickX > 0.5f)
			{
				browsing = true;
				browsingDirection = true;
			}
			else if(axisStickX < - 0.5f)
			{
				browsing = true;
				browsingDirection = false;
			}
			else
			{
				browsing = false;
				browsingTimer = 0;
			}
			if(browsing == true)
			{
				if(browsingTimer > 0)
				{
					browsingTimer -= Time.deltaTime;
				}
				else
				{
					browsingTimer = browsingTimerMax;
					Browse();
				}
			}
		}
	}
	
	/// <summary>
	/// There is no wrapping. At the end of a list, such as "NEVER" pushed right, the text stays the
	/// same and no sound plays, though UpdateText still rewrites the same value. The else-if chains
	/// keep each call to a single step; separate ifs would carry "AT FIRST" straight on to "NEVER".
	/// </summary>
	public virtual void Browse()
	{
		if(browsingDirection == true)
		{
			if(flipperType == "controls")
			{
				if(textObject.text == "AT FIRST")
				{
					textObject.text = "ALWAYS";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
				else if(textObject.text == "ALWAYS")
				{
					textObject.text = "NEVER";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
			}
			if(flipperType == "glow")
			{
				if(textObject.text == "FAST")
				{
					textObject.text = "PRETTY";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
			}
			if(flipperType == "shadow")
			{
				if(textObject.text == "FASTER")
				{
					textObject.text = "FAST";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
				else if(textObject.text == "FAST")
				{
					textObject.text = "PRETTY";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
				else if(textObject.text == "PRETTY")
				{
					textObject.text = "PRETTIER";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
			}
		}
		else
		{
			if(flipperType == "controls")
			{
				if(textObject.text == "NEVER")
				{
					textObject.text = "ALWAYS";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
				else if(textObject.text == "ALWAYS")
				{
					textObject.text = "AT FIRST";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
			}
			if(flipperType == "glow")
			{
				if(textObject.text == "PRETTY")
				{
					textObject.text = "FAST";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
			}
			if(flipperType == "shadow")
			{
				if(textObject.text == "PRETTIER")
				{
					textObject.text = "PRETTY";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
				else if(textObject.text == "PRETTY")
				{
					textObject.text = "FAST";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
				else if(textObject.text == "FAST")
				{
					textObject.text = "FASTER";
					aud.PlayOneShot(audioBrowse, 0.1f);
				}
			}
		}
		UpdateText();
	}
	
	/// <summary>
	/// Maps the current label back to its integer. For example, "PRETTIER" stores ShadowQuality 3.
	/// </summary>
	public virtual void UpdateText()
	{
		if(flipperType == "controls")
		{
			if(textObject.text == "AT FIRST")
			{
				PlayerPrefs.SetInt("ControlPrompts", 0);
			}
			if(textObject.text == "ALWAYS")
			{
				PlayerPrefs.SetInt("ControlPrompts", 1);
			}
			if(textObject.text == "NEVER")
			{
				PlayerPrefs.SetInt("ControlPrompts", 2);
			}
		}
		if(flipperType == "glow")
		{
			if(textObject.text == "FAST")
			{
				PlayerPrefs.SetInt("GlowQuality", 0);
			}
			if(textObject.text == "PRETTY")
			{
				PlayerPrefs.SetInt("GlowQuality", 1);
			}
		}
		if(flipperType == "shadow")
		{
			if(textObject.text == "FASTER")
			{
				PlayerPrefs.SetInt("ShadowQuality", 0);
			}
			if(textObject.text == "FAST")
			{
				PlayerPrefs.SetInt("ShadowQuality", 1);
			}
			if(textObject.text == "PRETTY")
			{
				PlayerPrefs.SetInt("ShadowQuality", 2);
			}
			if(textObject.text == "PRETTIER")
			{
				PlayerPrefs.SetInt("ShadowQuality", 3);
			}
			// The stored shadow value is also used directly as the index for
			// QualitySettings.SetQualityLevel, with expensive changes applied. The glow and
			// control-prompt values are only stored by this class.
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("ShadowQuality", 2), true);
		}
	}
}
