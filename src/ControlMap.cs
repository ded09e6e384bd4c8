/*
 * Drives one player's slot on a controller setup screen: it waits for a controller to join, lets
 * that controller move a highlight through four controller types, then stores the chosen button
 * and axis names in PlayerPrefs under keys prefixed with the player number. Update first polls up
 * to 16 joysticks for a join chord and calls Join. After that it turns vertical axis input into
 * timed Browse steps and calls SetControls when the confirm button is pressed on the highlighted
 * entry. SetControls sets done, which stops that polling, and activates the next slot or, for
 * player 3, starts the fade back to the main screen. Fields that Update and Browse share carry
 * state from one frame to the next.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class ControlMap : MonoBehaviour
{
	/// <summary>
	/// Used as the numeric prefix of every PlayerPrefs key written in SetControls, and to pick
	/// which slot or fade comes next (1, 2 or 3).
	/// </summary>
	public int playerId;
	/// <summary>
	/// Zero means no controller has joined this slot yet; Join sets it to the joystick number 1 to
	/// 16, which then prefixes every input name read in Update.
	/// </summary>
	public int controllerId;
	/// <summary>
	/// Needs at least nine entries, because SetControls writes indexes 0 to 8 (Start, A, B, X, Y,
	/// L, R, StickX, StickY in that order).
	/// </summary>
	public string[] controls;
	public GameObject playerModel;
	public GameObject controlMap1;
	public GameObject controlMap2;
	public GameObject controlMap3;
	public GameObject textJoin;
	public Text textJoinText;
	public GameObject controllers;
	/// <summary>
	/// Four entries, matched by index with texts: 0 playstation, 1 xbox, 2 switchpro, 3 joycon, as
	/// SetControls shows. The active one marks the current choice.
	/// </summary>
	public GameObject[] highlights;
	public Text[] texts;
	/// <summary>
	/// True while a vertical axis is held past the threshold; Update recomputes it every frame.
	/// </summary>
	private bool browsing;
	/// <summary>
	/// True moves the highlight toward index 0 and false toward index 3; a negative axis sets true.
	/// </summary>
	private bool browsingDirection;
	/// <summary>
	/// Seconds left before the next Browse step while a direction is held.
	/// </summary>
	private float browsingTimer;
	private float browsingTimerMax;
	/// <summary>
	/// Allows Browse to jump between index 0 and index 3 at the ends of the list. Without it the
	/// highlight stops at the ends.
	/// </summary>
	private bool wrap;
	/// <summary>
	/// Set once by SetControls; from then on Update only runs the fade branch.
	/// </summary>
	private bool done;
	private float axisStickY;
	private float axisPovY;
	private float axisSwitchY;
	public GameObject main;
	public GameObject canvasMain;
	public GameObject camMain;
	public GameObject controlMap;
	public GameObject canvasControlMap;
	/// <summary>
	/// Set only for player 3 in SetControls; it makes Update raise the fade overlay's alpha until
	/// it is opaque.
	/// </summary>
	private bool fading;
	private float fadeSpeed;
	public Image fade;
	public AudioSource aud;
	public AudioClip audioBrowse;
	public AudioClip audioJoin;
	public AudioClip audioSelect;
	/// <summary>
	/// Compared against "pc" and "mac" to choose button names; any other value disables joining,
	/// selection and mapping.
	/// </summary>
	public string operatingSystem;

	/// <summary>
	/// The 0.25 second repeat interval paces held browsing. A fadeSpeed of 1.0 alpha per second
	/// makes the fade take about one second.
	/// </summary>
	public ControlMap()
	{
		this.browsingTimer = 0.25f;
		this.browsingTimerMax = 0.25f;
		this.fadeSpeed = 1.0f;
	}

	public virtual void Start()
	{
		this.textJoin.SetActive(true);
	}

	/// <summary>
	/// Polling runs in the order join, then browse, then confirm. Each stage only matters once the
	/// one before it has taken effect.
	/// </summary>
	public virtual void Update()
	{
		if (!this.done)
		{
			// An unjoined slot only listens for the join chord on every joystick number.
			if (this.controllerId == 0)
			{
				if (this.operatingSystem == "pc")
				{
					// Every joystick number is tested each frame. If several hold the chord
					// together, only the first Join call succeeds, because Join then sees a
					// nonzero controllerId. For example, pads 3 and 7 pressing together gives this
					// slot controller 3.
					if (Input.GetButton("1Button4") && Input.GetButton("1Button5"))
					{
						this.Join(1);
					}

					if (Input.GetButton("2Button4") && Input.GetButton("2Button5"))
					{
						this.Join(2);
					}

					if (Input.GetButton("3Button4") && Input.GetButton("3Button5"))
					{
						this.Join(3);
					}

					if (Input.GetButton("4Button4") && Input.GetButton("4Button5"))
					{
						this.Join(4);
					}

					if (Input.GetButton("5Button4") && Input.GetButton("5Button5"))
					{
						this.Join(5);
					}

					if (Input.GetButton("6Button4") && Input.GetButton("6Button5"))
					{
						this.Join(6);
					}

					if (Input.GetButton("7Button4") && Input.GetButton("7Button5"))
					{
						this.Join(7);
					}

					if (Input.GetButton("8Button4") && Input.GetButton("8Button5"))
					{
						this.Join(8);
					}

					if (Input.GetButton("9Button4") && Input.GetButton("9Button5"))
					{
						this.Join(9);
					}

					if (Input.GetButton("10Button4") && Input.GetButton("10Button5"))
					{
						this.Join(10);
					}

					if (Input.GetButton("11Button4") && Input.GetButton("11Button5"))
					{
						this.Join(11);
					}

					if (Input.GetButton("12Button4") && Input.GetButton("12Button5"))
					{
						this.Join(12);
					}

					if (Input.GetButton("13Button4") && Input.GetButton("13Button5"))
					{
						this.Join(13);
					}

					if (Input.GetButton("14Button4") && Input.GetButton("14Button5"))
					{
						this.Join(14);
					}

					if (Input.GetButton("15Button4") && Input.GetButton("15Button5"))
					{
						this.Join(15);
					}

					if (Input.GetButton("16Button4") && Input.GetButton("16Button5"))
					{
						this.Join(16);
					}
				}

				if (this.operatingSystem == "mac")
				{
					// On mac either pair joins: buttons 4 and 5, or buttons 7 and 9.
					if ((Input.GetButton("1Button4") && Input.GetButton("1Button5")) || (Input.GetButton("1Button7") && Input.GetButton("1Button9")))
					{
						this.Join(1);
					}

					if ((Input.GetButton("2Button4") && Input.GetButton("2Button5")) || (Input.GetButton("2Button7") && Input.GetButton("2Button9")))
					{
						this.Join(2);
					}

					if ((Input.GetButton("3Button4") && Input.GetButton("3Button5")) || (Input.GetButton("3Button7") && Input.GetButton("3Button9")))
					{
						this.Join(3);
					}

					if ((Input.GetButton("4Button4") && Input.GetButton("4Button5")) || (Input.GetButton("4Button7") && Input.GetButton("4Button9")))
					{
						this.Join(4);
					}

					if ((Input.GetButton("5Button4") && Input.GetButton("5Button5")) || (Input.GetButton("5Button7") && Input.GetButton("5Button9")))
					{
						this.Join(5);
					}

					if ((Input.GetButton("6Button4") && Input.GetButton("6Button5")) || (Input.GetButton("6Button7") && Input.GetButton("6Button9")))
					{
						this.Join(6);
					}

					if ((Input.GetButton("7Button4") && Input.GetButton("7Button5")) || (Input.GetButton("7Button7") && Input.GetButton("7Button9")))
					{
						this.Join(7);
					}

					if ((Input.GetButton("8Button4") && Input.GetButton("8Button5")) || (Input.GetButton("8Button7") && Input.GetButton("8Button9")))
					{
						this.Join(8);
					}

					if ((Input.GetButton("9Button4") && Input.GetButton("9Button5")) || (Input.GetButton("9Button7") && Input.GetButton("9Button9")))
					{
						this.Join(9);
					}

					if ((Input.GetButton("10Button4") && Input.GetButton("10Button5")) || (Input.GetButton("10Button7") && Input.GetButton("10Button9")))
					{
						this.Join(10);
					}

					if ((Input.GetButton("11Button4") && Input.GetButton("11Button5")) || (Input.GetButton("11Button7") && Input.GetButton("11Button9")))
					{
						this.Join(11);
					}

					if ((Input.GetButton("12Button4") && Input.GetButton("12Button5")) || (Input.GetButton("12Button7") && Input.GetButton("12Button9")))
					{
						this.Join(12);
					}

					if ((Input.GetButton("13Button4") && Input.GetButton("13Button5")) || (Input.GetButton("13Button7") && Input.GetButton("13Button9")))
					{
						this.Join(13);
					}

					if ((Input.GetButton("14Button4") && Input.GetButton("14Button5")) || (Input.GetButton("14Button7") && Input.GetButton("14Button9")))
					{
						this.Join(14);
					}

					if ((Input.GetButton("15Button4") && Input.GetButton("15Button5")) || (Input.GetButton("15Button7") && Input.GetButton("15Button9")))
					{
						this.Join(15);
					}

					if ((Input.GetButton("16Button4") && Input.GetButton("16Button5")) || (Input.GetButton("16Button7") && Input.GetButton("16Button9")))
					{
						this.Join(16);
					}
				}
			}
			else
			{
				// The axis name is the controller number followed by the axis, so controller 3
				// reads "3StickY", "3PovY" and "3SwitchY". All three are read so that a stick, a
				// d-pad or the switch mapping can each browse.
				this.axisStickY = Input.GetAxis(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "StickY"));
				this.axisPovY = Input.GetAxis(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "PovY"));
				this.axisSwitchY = Input.GetAxis(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "SwitchY"));
				// Any axis past 0.5 in either direction counts. A positive value selects the false
				// direction, so a stick reading of 0.8 moves the highlight from index 0 to 1.
				if (this.axisStickY > 0.5f || this.axisPovY > 0.5f || this.axisSwitchY > 0.5f)
				{
					this.browsing = true;
					this.browsingDirection = false;
				}
				else if (this.axisStickY < -0.5f || this.axisPovY < -0.5f || this.axisSwitchY < -0.5f)
				{
					this.browsing = true;
					this.browsingDirection = true;
				}
				else
				{
					// Resetting the timer to zero makes the next tilt after letting go step at
					// once instead of waiting out a leftover delay.
					this.browsing = false;
					this.browsingTimer = 0;
				}

				if (this.browsing == true)
				{
					// While held, the first step fires when the timer reaches zero. Later steps
					// come every 0.25 seconds: the timer is refilled to browsingTimerMax and
					// counted down by frame time.
					if (this.browsingTimer > 0)
					{
						this.browsingTimer = this.browsingTimer - Time.deltaTime;
					}
					else
					{
						this.browsingTimer = this.browsingTimerMax;
						this.Browse();
					}
				}

				if (this.operatingSystem == "pc")
				{
					// Confirming needs a fresh press (GetButtonDown) of the button checked for the
					// highlighted entry. On pc that is Button1 for playstation and joycon, Button0
					// for xbox and Button2 for switchpro. The else-if chain lets at most one type
					// be chosen per frame.
					if (this.highlights[0].activeSelf == true && Input.GetButtonDown(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "Button1")))
					{
						this.SetControls("playstation");
					}
					else if (this.highlights[1].activeSelf == true && Input.GetButtonDown(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "Button0")))
					{
						this.SetControls("xbox");
					}
					else if (this.highlights[2].activeSelf == true && Input.GetButtonDown(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "Button2")))
					{
						this.SetControls("switchpro");
					}
					else if (this.highlights[3].activeSelf == true && Input.GetButtonDown(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "Button1")))
					{
						this.SetControls("joycon");
					}
				}

				if (this.operatingSystem == "mac")
				{
					// On mac the same Button1 confirms every entry.
					if (this.highlights[0].activeSelf == true && Input.GetButtonDown(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "Button1")))
					{
						this.SetControls("playstation");
					}
					else if (this.highlights[1].activeSelf == true && Input.GetButtonDown(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "Button1")))
					{
						this.SetControls("xbox");
					}
					else if (this.highlights[2].activeSelf == true && Input.GetButtonDown(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "Button1")))
					{
						this.SetControls("switchpro");
					}
					else if (this.highlights[3].activeSelf == true && Input.GetButtonDown(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.controllerId), "Button1")))
					{
						this.SetControls("joycon");
					}
				}
			}
		}
		else if (this.fading == true)
		{
			// Alpha grows by fadeSpeed times frame time. At 60 frames per second that is about
			// 0.0167 per frame, so it passes 1.0 after roughly 60 frames.
			if (this.fade.color.a < 1.0f)
			{
				var newColor = this.fade.color;
				newColor.a = this.fade.color.a + this.fadeSpeed * Time.deltaTime;
				this.fade.color = newColor;
			}
			else
			{
				// Clearing fading first means the object swap below runs only once. The main
				// screen objects are switched on and both control map objects switched off.
				this.fading = false;
				this.canvasMain.SetActive(true);
				this.main.SetActive(true);
				this.camMain.SetActive(true);
				this.controlMap.SetActive(false);
				this.canvasControlMap.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Called from Update with a joystick number 1 to 16.
	/// </summary>
	public virtual void Join(int controller)
	{
		// The joystick is refused if any of the three slots already holds it, read late-bound
		// through each slot's ControlMap component. It is also refused if this slot already has a
		// controller, so one pad cannot join twice and a slot keeps its first pad.
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.controlMap1.GetComponent("ControlMap"), "controllerId"), controller) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.controlMap2.GetComponent("ControlMap"), "controllerId"), controller) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.controlMap3.GetComponent("ControlMap"), "controllerId"), controller) && this.controllerId == 0)
		{
			this.controllerId = controller;
			// Clearing the prompt, hiding the model and showing the controller list switches the
			// slot from waiting to choosing.
			this.textJoinText.text = string.Empty;
			this.playerModel.SetActive(false);
			this.controllers.SetActive(true);
			this.aud.PlayOneShot(this.audioJoin, 0.1f);
		}
	}

	/// <summary>
	/// Moves the highlight one step, fired from Update at most once per repeat interval. The
	/// else-if chains mean only one move happens per call.
	/// </summary>
	public virtual void Browse()
	{
		// True walks downward: 3 to 2, 2 to 1, 1 to 0. From 0 it goes to 3 only when wrap is set;
		// otherwise the call does nothing.
		if (this.browsingDirection == true)
		{
			if (this.highlights[0].activeSelf == true && this.wrap == true)
			{
				this.highlights[0].SetActive(false);
				this.highlights[3].SetActive(true);
				// The entry left behind is dimmed to half alpha and the new one set fully opaque,
				// keeping each label's colour channels.
				var dimmedColor = this.texts[0].color;
				dimmedColor.a = 0.5f;
				this.texts[0].color = dimmedColor;
				var litColor = this.texts[3].color;
				litColor.a = 1;
				this.texts[3].color = litColor;
				this.aud.PlayOneShot(this.audioBrowse, 0.1f);
			}
			else if (this.highlights[1].activeSelf == true)
			{
				this.highlights[1].SetActive(false);
				this.highlights[0].SetActive(true);
				var dimmedColor = this.texts[1].color;
				dimmedColor.a = 0.5f;
				this.texts[1].color = dimmedColor;
				var litColor = this.texts[0].color;
				litColor.a = 1;
				this.texts[0].color = litColor;
				this.aud.PlayOneShot(this.audioBrowse, 0.1f);
			}
			else if (this.highlights[2].activeSelf == true)
			{
				this.highlights[2].SetActive(false);
				this.highlights[1].SetActive(true);
				var dimmedColor = this.texts[2].color;
				dimmedColor.a = 0.5f;
				this.texts[2].color = dimmedColor;
				var litColor = this.texts[1].color;
				litColor.a = 1;
				this.texts[1].color = litColor;
				this.aud.PlayOneShot(this.audioBrowse, 0.1f);
			}
			else if (this.highlights[3].activeSelf == true)
			{
				this.highlights[3].SetActive(false);
				this.highlights[2].SetActive(true);
				var dimmedColor = this.texts[3].color;
				dimmedColor.a = 0.5f;
				this.texts[3].color = dimmedColor;
				var litColor = this.texts[2].color;
				litColor.a = 1;
				this.texts[2].color = litColor;
				this.aud.PlayOneShot(this.audioBrowse, 0.1f);
			}
		}
		else if (this.highlights[0].activeSelf == true)
		{
			// False walks upward: 0 to 1, 1 to 2, 2 to 3. From 3 it goes back to 0 only when wrap
			// is set.
			this.highlights[0].SetActive(false);
			this.highlights[1].SetActive(true);
			var dimmedColor = this.texts[0].color;
			dimmedColor.a = 0.5f;
			this.texts[0].color = dimmedColor;
			var litColor = this.texts[1].color;
			litColor.a = 1;
			this.texts[1].color = litColor;
			this.aud.PlayOneShot(this.audioBrowse, 0.1f);
		}
		else if (this.highlights[1].activeSelf == true)
		{
			this.highlights[1].SetActive(false);
			this.highlights[2].SetActive(true);
			var dimmedColor = this.texts[1].color;
			dimmedColor.a = 0.5f;
			this.texts[1].color = dimmedColor;
			var litColor = this.texts[2].color;
			litColor.a = 1;
			this.texts[2].color = litColor;
			this.aud.PlayOneShot(this.audioBrowse, 0.1f);
		}
		else if (this.highlights[2].activeSelf == true)
		{
			this.highlights[2].SetActive(false);
			this.highlights[3].SetActive(true);
			var dimmedColor = this.texts[2].color;
			dimmedColor.a = 0.5f;
			this.texts[2].color = dimmedColor;
			var litColor = this.texts[3].color;
			litColor.a = 1;
			this.texts[3].color = litColor;
			this.aud.PlayOneShot(this.audioBrowse, 0.1f);
		}
		else if (this.highlights[3].activeSelf == true && this.wrap == true)
		{
			this.highlights[3].SetActive(false);
			this.highlights[0].SetActive(true);
			var dimmedColor = this.texts[3].color;
			dimmedColor.a = 0.5f;
			this.texts[3].color = dimmedColor;
			var litColor = this.texts[0].color;
			litColor.a = 1;
			this.texts[0].color = litColor;
			this.aud.PlayOneShot(this.audioBrowse, 0.1f);
		}
	}

	/// <summary>
	/// Overwrites one slot of controls. The index must lie inside the array, and nothing is written
	/// to PlayerPrefs here.
	/// </summary>
	public virtual void SetControl(int controlId, string inputId)
	{
		this.controls[controlId] = inputId;
	}

	/// <summary>
	/// Finishes this slot: it maps the chosen type to input names, saves them, and hands off to the
	/// next slot or the fade.
	/// </summary>
	public virtual void SetControls(string type)
	{
		// Setting done first stops Update from polling join, browse or confirm on later frames.
		this.done = true;
		// Saves the joystick number under a key such as "2ControllerId" for player 2.
		PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "ControllerId"), this.controllerId);
		// Each type fills all nine entries with names that are later combined with the controller
		// number, and turns its label green. An unrecognised type leaves controls as it was, but
		// the values are still saved below.
		if (this.operatingSystem == "pc")
		{
			if (type == "playstation")
			{
				this.controls[0] = "Button9";
				this.controls[1] = "Button1";
				this.controls[2] = "Button2";
				this.controls[3] = "Button0";
				this.controls[4] = "Button3";
				this.controls[5] = "Button4";
				this.controls[6] = "Button5";
				this.controls[7] = "StickX";
				this.controls[8] = "StickY";
				this.texts[0].color = Color.green;
			}
			else if (type == "xbox")
			{
				this.controls[0] = "Button7";
				this.controls[1] = "Button0";
				this.controls[2] = "Button1";
				this.controls[3] = "Button2";
				this.controls[4] = "Button3";
				this.controls[5] = "Button4";
				this.controls[6] = "Button5";
				this.controls[7] = "StickX";
				this.controls[8] = "StickY";
				this.texts[1].color = Color.green;
			}
			else if (type == "switchpro")
			{
				this.controls[0] = "Button9";
				this.controls[1] = "Button1";
				this.controls[2] = "Button2";
				this.controls[3] = "Button0";
				this.controls[4] = "Button3";
				this.controls[5] = "Button4";
				this.controls[6] = "Button5";
				this.controls[7] = "StickX";
				this.controls[8] = "StickY";
				this.texts[2].color = Color.green;
			}
			else if (type == "joycon")
			{
				this.controls[0] = "Button9";
				this.controls[1] = "Button0";
				this.controls[2] = "Button1";
				this.controls[3] = "Button2";
				this.controls[4] = "Button3";
				this.controls[5] = "Button4";
				this.controls[6] = "Button5";
				// The joycon mapping on pc moves with the PovX and PovY axes instead of the stick
				// axes.
				this.controls[7] = "PovX";
				this.controls[8] = "PovY";
				this.texts[3].color = Color.green;
			}
		}

		if (this.operatingSystem == "mac")
		{
			if (type == "playstation")
			{
				this.controls[0] = "Button9";
				this.controls[1] = "Button1";
				this.controls[2] = "Button2";
				this.controls[3] = "Button0";
				this.controls[4] = "Button3";
				this.controls[5] = "Button4";
				this.controls[6] = "Button5";
				this.controls[7] = "StickX";
				this.controls[8] = "StickY";
				this.texts[0].color = Color.green;
			}
			else if (type == "xbox")
			{
				// On mac the xbox mapping uses different button numbers, such as Button12 for
				// Start.
				this.controls[0] = "Button12";
				this.controls[1] = "Button1";
				this.controls[2] = "Button2";
				this.controls[3] = "Button4";
				this.controls[4] = "Button5";
				this.controls[5] = "Button7";
				this.controls[6] = "Button9";
				this.controls[7] = "StickX";
				this.controls[8] = "StickY";
				this.texts[1].color = Color.green;
			}
			else if (type == "switchpro")
			{
				this.controls[0] = "Button9";
				this.controls[1] = "Button0";
				this.controls[2] = "Button1";
				this.controls[3] = "Button2";
				this.controls[4] = "Button3";
				this.controls[5] = "Button4";
				this.controls[6] = "Button5";
				// On mac, switchpro and joycon move with the SwitchX and SwitchY axes.
				this.controls[7] = "SwitchX";
				this.controls[8] = "SwitchY";
				this.texts[2].color = Color.green;
			}
			else if (type == "joycon")
			{
				this.controls[0] = "Button9";
				this.controls[1] = "Button0";
				this.controls[2] = "Button1";
				this.controls[3] = "Button2";
				this.controls[4] = "Button3";
				this.controls[5] = "Button4";
				this.controls[6] = "Button5";
				this.controls[7] = "SwitchX";
				this.controls[8] = "SwitchY";
				this.texts[3].color = Color.green;
			}
		}

		// Keys combine the player number with a role, so player 1 gets "1Start", "1A" through
		// "1R", "1StickX", "1StickY" and "1Type"; the type string itself is stored last.
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "Start"), this.controls[0]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "A"), this.controls[1]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "B"), this.controls[2]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "X"), this.controls[3]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "Y"), this.controls[4]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "L"), this.controls[5]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "R"), this.controls[6]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "StickX"), this.controls[7]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "StickY"), this.controls[8]);
		PlayerPrefs.SetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.playerId), "Type"), type);
		// Slots finish in order: player 1 activates the second slot and player 2 the third. Player
		// 3 starts the fade, which Update carries on because done is now true.
		if (this.playerId == 1)
		{
			this.controlMap2.SetActive(true);
		}
		else if (this.playerId == 2)
		{
			this.controlMap3.SetActive(true);
		}
		else if (this.playerId == 3)
		{
			this.fading = true;
		}

		this.aud.PlayOneShot(this.audioSelect, 0.1f);
		// The join prompt text is reused to show that the slot is finished.
		this.textJoinText.text = "READY!";
	}
}
