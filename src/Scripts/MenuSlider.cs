/*
 * Turns a horizontal stick into a 0–100 percent value kept as a mixer level. Start loads the input
 * mapping and the saved level, and Update repeats Browse while the stick is held. Each Browse
 * steps the value by one and calls UpdateText, which shows the value and writes it to PlayerPrefs
 * and the mixers.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;
using UnityEngine.Audio;

[System.SerializableAttribute()]
public class MenuSlider : MonoBehaviour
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
	private float browsingTimer = 0.125f;
	private float browsingTimerMax = 0.125f;
	private bool done;
	private float axisX;
	private float axisY;
	public bool wrap;
	public int sliderValue = 100;
	public Text valueText;
	public bool volumeSfx;
	public bool volumeMusic;
	public AudioMixer mixer1;
	public AudioMixer mixer2;
	public virtual void Start()
	{
		controllerId = PlayerPrefs.GetInt(string.Empty + playerId + "ControllerId", 0);
		buttonStart = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "Start", "Button0"));
		buttonA = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "A", "Button0"));
		buttonB = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "B", "Button0"));
		buttonX = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "X", "Button0"));
		buttonY = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "Y", "Button0"));
		buttonL = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "L", "Button0"));
		buttonR = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "R", "Button0"));
		stickX = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "StickX", "StickX"));
		stickY = (controllerId + PlayerPrefs.GetString(string.Empty + playerId + "StickY", "StickY"));
		controllerType = PlayerPrefs.GetString(string.Empty + playerId + "Type", "none");
		if (volumeSfx == true)
		{
			// Saved levels from -80 to 0 map to 0–100 by level * 1.25 + 100: a saved -40 gives 50,
			// and an unset key gives 100. If both flags are set, the music level is loaded last.
			sliderValue = (int)(PlayerPrefs.GetInt("VolumeSfx", 0) * 1.25f + 100);
		}
		if (volumeMusic == true)
		{
			sliderValue = (int)(PlayerPrefs.GetInt("VolumeMusic", 0) * 1.25f + 100);
		}
		UpdateText();
	}
	public virtual void Update()
	{
		// Input is read only while valueText has alpha exactly 1, the value MenuOptions.Highlight
		// gives the selected entry's text.
		if (valueText.color.a == 1)
		{
			axisStickX = Input.GetAxis(stickX);
			axisStickY = Input.GetAxis(stickY);
			if (axisStickX > 0.5f)
			{
				browsing = true;
				browsingDirection = true;
			}
			else if (axisStickX < -0.5f)
			{
				browsing = true;
				browsingDirection = false;
			}
			else
			{
				browsing = false;
				// The dead zone clears the timer so a new push acts at once. A held stick steps
				// every 0.125 s, so going from 0 to 100 takes about 12.5 s.
				browsingTimer = 0;
			}
			if (browsing == true)
			{
				if (browsingTimer > 0)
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
	public virtual void Browse()
	{
		// Steps are clamped to 0–100; at a limit UpdateText still runs and rewrites the same
		// value.
		if (browsingDirection == true)
		{
			if (sliderValue < 100)
			{
				sliderValue++;
			}
		}
		else if (sliderValue > 0)
		{
			sliderValue--;
		}
		UpdateText();
	}
	public virtual void UpdateText()
	{
		valueText.text = string.Empty + sliderValue + "%";
		if (volumeSfx == true)
		{
			// This inverts the load mapping: 50 gives -80 + 40 = -40, 0 gives -80 and 100 gives 0,
			// and the cast truncates toward zero.
			PlayerPrefs.SetInt("VolumeSfx", (int)(-80 + sliderValue / 1.25f));
			mixer1.SetFloat("Volume", PlayerPrefs.GetInt("VolumeSfx", 0));
		}
		if (volumeMusic == true)
		{
			PlayerPrefs.SetInt("VolumeMusic", (int)(-80 + sliderValue / 1.25f));
			// Music sets both mixers, so with both flags set mixer1 ends at the music level.
			mixer1.SetFloat("Volume", PlayerPrefs.GetInt("VolumeMusic", 0));
			mixer2.SetFloat("Volume", PlayerPrefs.GetInt("VolumeMusic", 0));
		}
	}
}
