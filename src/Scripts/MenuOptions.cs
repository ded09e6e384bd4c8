/*
 * Drives a vertical menu from one player's controller. Start builds input names from stored
 * PlayerPrefs mappings, and Update reads the confirm and back buttons and the vertical stick.
 * Browse picks the next index, and Highlight moves full opacity onto that entry's text. buttonId
 * holds the selection and stays -1 until the first highlight. buttons and buttonTexts are read
 * with the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;
using UnityScript.Lang;

[System.SerializableAttribute()]
public class MenuOptions : MonoBehaviour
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
	public int buttonId = -1;
	public GameObject[] buttons;
	public Text[] buttonTexts;
	private bool browsing;
	private bool browsingDirection;
	private float browsingTimer = 0.25f;
	private float browsingTimerMax = 0.25f;
	private bool done;
	private float axisX;
	private float axisY;
	public bool wrap;
	public GameObject[] previousMenu;
	public GameObject[] currentMenu;
	public virtual void Start()
	{
		// Each input name is the controller id followed by the stored name; with id 1 and nothing
		// stored, buttonA becomes "1Button0".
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
	}
	public virtual void Update()
	{
		// && binds tighter than ||, so confirm is B on controllers other than xbox or playstation
		// and A on those two; the back test below swaps the two buttons.
		if (Input.GetButtonDown(buttonB) && controllerType != "xbox" && controllerType != "playstation" || Input.GetButtonDown(buttonA) && (controllerType == "xbox" || controllerType == "playstation"))
		{
			if (buttonId >= 0)
			{
				// Press is invoked by name on the MenuButton component of the highlighted entry;
				// with nothing highlighted the press is ignored.
				UnityRuntimeServices.Invoke(buttons[buttonId].GetComponent("MenuButton"), "Press", new object[0], typeof(MonoBehaviour));
			}
		}
		if (Input.GetButtonDown(buttonA) && controllerType != "xbox" && controllerType != "playstation" || Input.GetButtonDown(buttonB) && (controllerType == "xbox" || controllerType == "playstation"))
		{
			if (previousMenu.Length > 0)
			{
				for (int i = 0; i < previousMenu.Length; i++)
				{
					previousMenu[i].SetActive(true);
				}
			}
			// currentMenu is hidden even when previousMenu is empty.
			for (int j = 0; j < currentMenu.Length; j++)
			{
				currentMenu[j].SetActive(false);
			}
		}
		axisStickX = Input.GetAxis(stickX);
		axisStickY = Input.GetAxis(stickY);
		// This guard keeps Browse off an empty array, where Highlight(buttons.Length - 1) would
		// use index -1.
		if (buttons.Length > 0)
		{
			if (axisStickY > 0.5f)
			{
				browsing = true;
				browsingDirection = true;
			}
			else if (axisStickY < -0.5f)
			{
				browsing = true;
				browsingDirection = false;
			}
			else
			{
				// Zeroing the timer in the dead zone makes the next push act on its first frame; a
				// held stick then repeats a step about every browsingTimerMax (0.25 s).
				browsing = false;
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
		// Positive stick Y moves to the next higher index and starts at the last entry when
		// nothing is highlighted. At an end it stays put unless wrap is set: with three buttons at
		// index 2, going up gives 0 with wrap and stays at 2 without.
		if (browsingDirection == true)
		{
			if (buttonId < 0)
			{
				Highlight(buttons.Length - 1);
			}
			else if (buttonId == buttons.Length - 1)
			{
				if (wrap == true)
				{
					Highlight(0);
				}
			}
			else
			{
				Highlight(buttonId + 1);
			}
		}
		else if (buttonId < 0)
		{
			Highlight(0);
		}
		else if (buttonId == 0)
		{
			if (wrap == true)
			{
				Highlight(buttons.Length - 1);
			}
		}
		else
		{
			Highlight(buttonId - 1);
		}
	}
	public virtual void Highlight(int next)
	{
		// The entry being left is dimmed to alpha 0.5 before the new one is raised to 1, so if
		// next equals buttonId that text ends opaque.
		if (buttonId >= 0)
		{
			Color color = buttonTexts[buttonId].color;
			color.a = 0.5f;
			buttonTexts[buttonId].color = color;
		}
		Color nextColor = buttonTexts[next].color;
		nextColor.a = 1;
		buttonTexts[next].color = nextColor;
		buttonId = next;
	}
}
