/*
 * Reads one player's controller bindings from PlayerPrefs, then each frame turns presses into
 * calls on sibling components looked up by name (PlayerCar, PlayerWeapons, PlayerHealing,
 * PlayerHealth, ControlPrompts) and on the Manager and CarManager objects. Update polls the
 * buttons and keeps the held flags current. It also turns the body or car seat with the stick,
 * pitches head, shoulders and camera while the bazooka is aimed, and faces a healing target.
 * FixedUpdate reads those flags and the stick to push the rigidbody, and LateUpdate strips any
 * pitch or roll afterwards. The other components are reached late-bound through RuntimeServices,
 * so a misspelled member name fails only at run time.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerMove : MonoBehaviour {
	/// <summary>
	/// Forms the prefix of every PlayerPrefs key read in Start and of the CarManager property names
	/// set in Update; for example, 2 gives keys like "2A" and the property "player2Driving".
	/// </summary>
	public int playerId;
	public int controllerId;
	public Transform trans;
	public Rigidbody rb;
	public Collider coll;
	public Transform head;
	public Transform shoulders;
	public Transform camTrans;
	public GameObject player1;
	public GameObject player2;
	public GameObject player3;
	public GameObject manager;
	public GameObject carManager;
	private bool walking;
	public bool walkingForward;
	/// <summary>
	/// Applied with ForceMode.Acceleration, so mass is ignored. With a 0.02 s physics step, 25000 ×
	/// 0.02 gives an acceleration of 500, which adds 10 units/s of velocity per step.
	/// </summary>
	private int moveForce = 25000;
	public float turnSpeed = 100f;
	public int turnSpeedDefault = 100;
	public int turnSpeedBazooka = 25;
	/// <summary>
	/// Current bazooka pitch in degrees, held near bazookaAngleMin..bazookaAngleMax by Update. Head
	/// and shoulders follow it, and the camera takes its negative.
	/// </summary>
	public float bazookaAngle;
	private float bazookaAngleMax = 37.5f;
	private float bazookaAngleMin = -37.5f;
	/// <summary>
	/// Held flags are set by the matching Button…Down method on press and cleared by the matching
	/// Button…Up method once Update sees the physical button released. FixedUpdate reads the L and
	/// R flags for strafing.
	/// </summary>
	public bool buttonADown;
	public bool buttonBDown;
	public bool buttonXDown;
	public bool buttonYDown;
	public bool buttonLDown;
	public bool buttonRDown;
	public float axisStickX;
	public float axisStickY;
	private float xMultiplier;
	private float yMultiplier;
	/// <summary>
	/// Stick values at or below this magnitude are ignored for turning and bazooka pitch. Walking
	/// in FixedUpdate uses a wider 0.5 threshold instead.
	/// </summary>
	private float axisDeadZone = 0.25f;
	/// <summary>
	/// Full Input Manager names built in Start, passed directly to Input.GetButtonDown,
	/// Input.GetButton and Input.GetAxis; they stay null until Start has run.
	/// </summary>
	public string buttonStart;
	public string buttonA;
	public string buttonB;
	public string buttonX;
	public string buttonY;
	public string buttonL;
	public string buttonR;
	public string stickX;
	public string stickY;
	/// <summary>
	/// Compared against "xbox" and "playstation" in Update to swap the roles of the A and B
	/// bindings. Any other value, including the default "none", keeps them as stored.
	/// </summary>
	public string controllerType;
	public AudioSource aud;
	public AudioClip audioShootEmpty;
	public virtual void Start ()
	{
		// The controller id is prepended to each stored binding below. For example, controller 1
		// with a stored "Button3" yields the input name "1Button3"; with no saved key the id is 0.
		controllerId = PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "ControllerId"), 0);
		// Every button binding falls back to "Button0" when no key is saved, and both stick axes
		// fall back to "StickX" and "StickY" with the id prepended.
		buttonStart = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "Start"), "Button0"));
		buttonA = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "A"), "Button0"));
		buttonB = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "B"), "Button0"));
		buttonX = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "X"), "Button0"));
		buttonY = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "Y"), "Button0"));
		buttonL = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "L"), "Button0"));
		buttonR = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "R"), "Button0"));
		stickX = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "StickX"), "StickX"));
		stickY = RuntimeServices.op_Addition(controllerId, PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "StickY"), "StickY"));
		controllerType = PlayerPrefs.GetString(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "Type"), "none");
	}

	public virtual void Update ()
	{
		// Presses are ignored while Time.timeScale is zero or below. For xbox and playstation
		// types, the physical A binding triggers ButtonBDown and the B binding triggers
		// ButtonADown.
		if (Input.GetButtonDown(buttonA) && !(Time.timeScale <= 0))
		{
			if (controllerType == "xbox" || controllerType == "playstation")
			{
				ButtonBDown();
			}
			else
			{
				ButtonADown();
			}
		}
		if (Input.GetButtonDown(buttonB) && !(Time.timeScale <= 0))
		{
			if (controllerType == "xbox" || controllerType == "playstation")
			{
				ButtonADown();
			}
			else
			{
				ButtonBDown();
			}
		}
		if (Input.GetButtonDown(buttonX) && !(Time.timeScale <= 0))
		{
			ButtonXDown();
		}
		if (Input.GetButtonDown(buttonY) && !(Time.timeScale <= 0))
		{
			ButtonYDown();
		}
		if (Input.GetButtonDown(buttonL) && !(Time.timeScale <= 0))
		{
			ButtonLDown();
		}
		if (Input.GetButtonDown(buttonR) && !(Time.timeScale <= 0))
		{
			ButtonRDown();
		}
		// Release checks mirror the swap above: for xbox or playstation, buttonADown was set by
		// the B binding, so it clears when that physical button is no longer held. Releases are
		// handled even while paused, so a flag cannot stay set across a pause.
		if (buttonADown == true)
		{
			if (controllerType == "xbox" || controllerType == "playstation")
			{
				if (!Input.GetButton(buttonB))
				{
					ButtonAUp();
				}
			}
			else if (!Input.GetButton(buttonA))
			{
				ButtonAUp();
			}
		}
		if (buttonBDown == true)
		{
			if (controllerType == "xbox" || controllerType == "playstation")
			{
				if (!Input.GetButton(buttonA))
				{
					ButtonBUp();
				}
			}
			else if (!Input.GetButton(buttonB))
			{
				ButtonBUp();
			}
		}
		if (buttonXDown == true && !Input.GetButton(buttonX))
		{
			ButtonXUp();
		}
		if (buttonYDown == true && !Input.GetButton(buttonY))
		{
			ButtonYUp();
		}
		if (buttonLDown == true && !Input.GetButton(buttonL))
		{
			ButtonLUp();
		}
		if (buttonRDown == true && !Input.GetButton(buttonR))
		{
			ButtonRUp();
		}
		axisStickX = Input.GetAxis(stickX);
		axisStickY = Input.GetAxis(stickY);
		// Response curve |v|·(0.2 + 0.8|v|): full deflection gives 1.0, while half gives 0.5 × 0.6
		// = 0.3, so small movements turn slowly.
		xMultiplier = Mathf.Abs(Mathf.Abs(axisStickX) * (0.2f + Mathf.Abs(axisStickX) * 0.8f));
		yMultiplier = Mathf.Abs(Mathf.Abs(axisStickY) * (0.2f + Mathf.Abs(axisStickY) * 0.8f));
		// Copies PlayerCar's driving and drivingFast values into CarManager every frame, under
		// per-player property names such as player1Driving and player1DrivingFast.
		RuntimeServices.SetProperty(carManager.GetComponent("CarManager"), RuntimeServices.op_Addition(RuntimeServices.op_Addition("player", playerId), "Driving"), UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "driving"));
		RuntimeServices.SetProperty(carManager.GetComponent("CarManager"), RuntimeServices.op_Addition(RuntimeServices.op_Addition("player", playerId), "DrivingFast"), UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "drivingFast"));
		// On foot and not healing, the stick turns the whole body. Seated in a car and not
		// steering, it turns PlayerCar's seat point instead. The rate is turnSpeed degrees per
		// second times the curve, e.g. 100 × 0.3 = 30°/s at half stick.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "inCar"), false) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "healing"), false))
		{
			if (!(axisStickX <= axisDeadZone) && !(Time.timeScale <= 0))
			{
				trans.Rotate(Vector3.up * turnSpeed * xMultiplier * Time.deltaTime);
			}
			else if (!(axisStickX >= -axisDeadZone) && !(Time.timeScale <= 0))
			{
				trans.Rotate(-Vector3.up * turnSpeed * xMultiplier * Time.deltaTime);
			}
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "inCar"), true) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "seated"), true) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "steering"), false))
		{
			if (!(axisStickX <= axisDeadZone) && !(Time.timeScale <= 0))
			{
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "seatPoint"), "Rotate", new object[1]{Vector3.up * turnSpeed * xMultiplier * Time.deltaTime}, typeof(MonoBehaviour));
			}
			else if (!(axisStickX >= -axisDeadZone) && !(Time.timeScale <= 0))
			{
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "seatPoint"), "Rotate", new object[1]{-Vector3.up * turnSpeed * xMultiplier * Time.deltaTime}, typeof(MonoBehaviour));
			}
		}
		// Bazooka pitch is adjusted on foot, or when seated but not steering. Positive stick Y
		// lowers bazookaAngle and negative raises it, at half turnSpeed. The camera turns opposite
		// to head and shoulders.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "inCar"), false) || (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "seated"), true) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "steering"), false)))
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "aimingBazooka"), true))
			{
				if (!(axisStickY <= axisDeadZone) && !(Time.timeScale <= 0))
				{
					// The limit is checked before the step is applied, so the angle can overshoot
					// by one frame's step. The next frame then snaps the angle and all three local
					// rotations exactly to the limit.
					if (!(bazookaAngle <= bazookaAngleMin))
					{
						bazookaAngle -= turnSpeed * 0.5f * yMultiplier * Time.deltaTime;
						head.Rotate(-Vector3.right * turnSpeed * 0.5f * yMultiplier * Time.deltaTime);
						shoulders.Rotate(-Vector3.right * turnSpeed * 0.5f * yMultiplier * Time.deltaTime);
						camTrans.Rotate(Vector3.right * turnSpeed * 0.5f * yMultiplier * Time.deltaTime);
					}
					else
					{
						bazookaAngle = bazookaAngleMin;
						head.localRotation = Quaternion.Euler(new Vector3(bazookaAngleMin, 0, 0));
						shoulders.localRotation = Quaternion.Euler(new Vector3(bazookaAngleMin, 0, 0));
						camTrans.localRotation = Quaternion.Euler(new Vector3(-bazookaAngleMin, 0, 0));
					}
				}
				else if (!(axisStickY >= -axisDeadZone) && !(Time.timeScale <= 0))
				{
					if (!(bazookaAngle >= bazookaAngleMax))
					{
						bazookaAngle += turnSpeed * 0.5f * yMultiplier * Time.deltaTime;
						head.Rotate(Vector3.right * turnSpeed * 0.5f * yMultiplier * Time.deltaTime);
						shoulders.Rotate(Vector3.right * turnSpeed * 0.5f * yMultiplier * Time.deltaTime);
						camTrans.Rotate(-Vector3.right * turnSpeed * 0.5f * yMultiplier * Time.deltaTime);
					}
					else
					{
						bazookaAngle = bazookaAngleMax;
						head.localRotation = Quaternion.Euler(new Vector3(bazookaAngleMax, 0, 0));
						shoulders.localRotation = Quaternion.Euler(new Vector3(bazookaAngleMax, 0, 0));
						camTrans.localRotation = Quaternion.Euler(new Vector3(-bazookaAngleMax, 0, 0));
					}
				}
			}
		}
		// While healing, the body turns toward the target's position at enterSpeed × 0.5 radians
		// per second. LateUpdate then removes any tilt this rotation introduces.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "healing"), true))
		{
			trans.rotation = Quaternion.LookRotation(Vector3.RotateTowards(trans.forward, (Vector3)RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "targetTrans"), "position"), trans.position), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "enterSpeed"), 0.5f), Time.deltaTime)), 0));
		}
	}

	public virtual void FixedUpdate ()
	{
		// Movement priority for each physics step is right strafe (R held), then left strafe (L
		// held), then stick forward, then stick back; only the first matching case applies. All of
		// them need the player on foot, not healing, and time running, and every other path clears
		// walkingForward.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerCar"), "inCar"), false) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "healing"), false))
		{
			if (buttonRDown == true && !(Time.timeScale <= 0))
			{
				rb.AddForce(trans.right * moveForce * Time.deltaTime, ForceMode.Acceleration);
				walkingForward = false;
			}
			else if (buttonLDown == true && !(Time.timeScale <= 0))
			{
				rb.AddForce(-trans.right * moveForce * Time.deltaTime, ForceMode.Acceleration);
				walkingForward = false;
			}
			else if (!(axisStickY >= -0.5f) && !(Time.timeScale <= 0) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "aimingBazooka"), false))
			{
				// Forward is stick Y below -0.5 and is blocked while the bazooka is aimed.
				// walkingForward becomes true only once the body is actually moving. Each moving
				// step counts ControlPrompts.moveAmount down by the step time.
				rb.AddForce(trans.forward * moveForce * Time.deltaTime, ForceMode.Acceleration);
				if (!(rb.velocity.magnitude <= 0))
				{
					walkingForward = true;
					RuntimeServices.SetProperty(GetComponent("ControlPrompts"), "moveAmount", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(GetComponent("ControlPrompts"), "moveAmount"), Time.deltaTime));
				}
				else
				{
					walkingForward = false;
				}
			}
			else if (!(axisStickY <= 0.5f) && !(Time.timeScale <= 0) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "aimingBazooka"), false))
			{
				rb.AddForce(-trans.forward * moveForce * Time.deltaTime, ForceMode.Acceleration);
				if (!(rb.velocity.magnitude <= 0))
				{
					RuntimeServices.SetProperty(GetComponent("ControlPrompts"), "moveAmount", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(GetComponent("ControlPrompts"), "moveAmount"), Time.deltaTime));
				}
				walkingForward = false;
			}
			else
			{
				walkingForward = false;
			}
		}
		else
		{
			walkingForward = false;
		}
		// While healing, the player is pushed forward until within PlayerHealing.kissDistance of
		// the target, and Update supplies the facing. This runs even when the walking branch above
		// is skipped.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "healing"), true) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Vector3.Distance(trans.position, (Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "targetTrans"), "position")), UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "kissDistance"))))
		{
			rb.AddForce(trans.forward * moveForce * Time.deltaTime, ForceMode.Acceleration);
		}
	}

	public virtual void LateUpdate ()
	{
		// Keeps only the local yaw after physics and other rotations, so collisions or the healing
		// turn cannot tip or pitch the body.
		trans.localEulerAngles = new Vector3(0, trans.localEulerAngles.y, 0);
	}

	public virtual void ButtonADown ()
	{
		buttonADown = true;
		// While a weapon is aimed, this press cancels aiming; otherwise it is handed to PlayerCar.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "aiming"), true))
		{
			UnityRuntimeServices.Invoke(GetComponent("PlayerWeapons"), "Aim", new object[1]{false}, typeof(MonoBehaviour));
		}
		else
		{
			UnityRuntimeServices.Invoke(GetComponent("PlayerCar"), "ButtonADown", new object[0]{  }, typeof(MonoBehaviour));
		}
	}

	public virtual void ButtonBDown ()
	{
		// The flag is set before the healing early return, so the release is still tracked while
		// healing.
		buttonBDown = true;
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "healing"), true))
		{
			return ;
		}
		// Priority is depositing souls with the Manager, then (unless healable) firing while a
		// weapon is aimed, and finally handing the press to PlayerCar. The player id tells Manager
		// whose souls to deposit.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealth"), "canDepositSouls"), true))
		{
			UnityRuntimeServices.Invoke(manager.GetComponent("Manager"), "DepositSouls", new object[1]{playerId}, typeof(MonoBehaviour));
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "healable"), true))
		{
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "aimingWeapon"), true))
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "selectedWeapon"), "gun"))
			{
				// Shoots only with ammo above zero. An empty gun or bazooka plays the empty click
				// at volume 0.1, while an empty bomb makes no sound.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "ammoGun"), 0)))
				{
					UnityRuntimeServices.Invoke(GetComponent("PlayerWeapons"), "Shoot", new object[0]{  }, typeof(MonoBehaviour));
				}
				else
				{
					aud.PlayOneShot(audioShootEmpty, 0.1f);
				}
			}
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "selectedWeapon"), "bomb"))
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "ammoBomb"), 0)))
				{
					UnityRuntimeServices.Invoke(GetComponent("PlayerWeapons"), "Shoot", new object[0]{  }, typeof(MonoBehaviour));
				}
			}
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "selectedWeapon"), "bazooka"))
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "ammoBazooka"), 0)))
				{
					UnityRuntimeServices.Invoke(GetComponent("PlayerWeapons"), "Shoot", new object[0]{  }, typeof(MonoBehaviour));
				}
				else
				{
					aud.PlayOneShot(audioShootEmpty, 0.1f);
				}
			}
		}
		else
		{
			UnityRuntimeServices.Invoke(GetComponent("PlayerCar"), "ButtonBDown", new object[0]{  }, typeof(MonoBehaviour));
		}
	}

	public virtual void ButtonXDown ()
	{
		buttonXDown = true;
		// Switches weapon on every press, with no check for healing, driving or pause state beyond
		// Update's timeScale gate.
		UnityRuntimeServices.Invoke(GetComponent("PlayerWeapons"), "SwitchWeapon", new object[0]{  }, typeof(MonoBehaviour));
	}

	public virtual void ButtonYDown ()
	{
		buttonYDown = true;
		// Toggles aiming on and off, except while healing, when the press only sets the flag.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerHealing"), "healing"), false))
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerWeapons"), "aiming"), false))
			{
				UnityRuntimeServices.Invoke(GetComponent("PlayerWeapons"), "Aim", new object[1]{true}, typeof(MonoBehaviour));
			}
			else
			{
				UnityRuntimeServices.Invoke(GetComponent("PlayerWeapons"), "Aim", new object[1]{false}, typeof(MonoBehaviour));
			}
		}
	}

	public virtual void ButtonLDown ()
	{
		// L and R only record the held state. FixedUpdate turns the held flags into sideways force
		// each physics step.
		buttonLDown = true;
	}

	public virtual void ButtonRDown ()
	{
		buttonRDown = true;
	}

	public virtual void ButtonAUp ()
	{
		buttonADown = false;
	}

	public virtual void ButtonBUp ()
	{
		buttonBDown = false;
	}

	public virtual void ButtonXUp ()
	{
		buttonXDown = false;
	}

	public virtual void ButtonYUp ()
	{
		buttonYDown = false;
	}

	public virtual void ButtonLUp ()
	{
		buttonLDown = false;
	}

	public virtual void ButtonRUp ()
	{
		buttonRDown = false;
	}

	public virtual void OnCollisionEnter ( Collision other )
	{
		// Touching any object with a Mushroom component makes it explode, whatever state the
		// player is in.
		if (other.transform.gameObject.GetComponent("Mushroom") != null)
		{
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Mushroom"), "Explode", new object[0]{  }, typeof(MonoBehaviour));
		}
	}
}
