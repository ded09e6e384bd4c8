/*
 * Shows per-player on-screen control prompts, each an icon and usually a label, and fades each one
 * in or out every frame. Start reads saved preferences once: the display style, the player's
 * controller number and button names, and the controller type. The controller type picks the icon
 * sprites, and for two types it first redirects several prompt fields to alternate widgets through
 * SwapAB. Update then moves each prompt's alpha toward 0 or 1 using two flags per action: a
 * confirm flag, meaning the action has been used, and a show flag. HideAll, UnhideAll and
 * MaybeUnhideAll switch the two container objects on and off, and MaybeUnhideAll leaves them off
 * under the "always off" style.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ControlPrompts : MonoBehaviour
{
	public int playerId;

	/// <summary>
	/// Confirm flags mark an action as already performed, and under the "temporary" style a
	/// confirmed prompt fades out. Nothing in this class sets any of them back to false.
	/// </summary>
	private bool confirmMove;
	public bool confirmAim;
	public bool confirmAimBazooka;
	public bool confirmShoot;
	public bool confirmEnterCar;
	public bool confirmExitCar;
	private bool confirmDriveForward;
	private bool confirmDriveReverse;
	private bool confirmShareHealth;
	private bool confirmDepositSouls;

	/// <summary>
	/// Show flags decide whether a prompt should be visible at all. A false flag fades the prompt
	/// out whatever the style.
	/// </summary>
	private bool showMove = true;
	public bool showAim = true;
	public bool showAimBazooka;
	public bool showShoot;
	public bool showSwitchWeapon = true;
	public bool showEnterCar;
	public bool showExitCar;
	public bool showDriveForward;
	public bool showDriveReverse;
	private bool showShareHealth;
	private bool showDepositSouls;

	public Image imageMove;
	public Image imageAim;
	public Image imageAimBazooka;
	public Image imageShoot;
	/// <summary>
	/// The Alt images and texts are second widgets for the same actions. SwapAB copies these
	/// references into the primary fields, after which Start and Update drive the Alt widgets
	/// instead.
	/// </summary>
	public Image imageShootAlt;
	public Image imageSwitchWeapon;
	public Image imageEnterCar;
	public Image imageEnterCarAlt;
	public Image imageExitCar;
	public Image imageExitCarAlt;
	public Image imageDriveForward;
	public Image imageDriveReverse;
	public Image imageShareHealth;
	public Image imageShareHealthAlt;
	public Image imageDepositSouls;
	public Image imageDepositSoulsAlt;

	public Text textMove;
	public Text textAim;
	public Text textAimBazooka;
	public Text textShoot;
	public Text textShootAlt;
	public Text textEnterCar;
	public Text textEnterCarAlt;
	public Text textExitCar;
	public Text textExitCarAlt;
	public Text textDriveForward;
	public Text textDriveReverse;
	public Text textShareHealth;
	public Text textShareHealthAlt;
	public Text textDepositSouls;
	public Text textDepositSoulsAlt;

	public GameObject objectPrompts;
	public GameObject objectSwitchWeapon;

	/// <summary>
	/// Every entry is deactivated in Start when the saved style is "always off", so every entry
	/// must be assigned.
	/// </summary>
	public GameObject[] promptObjects;

	/// <summary>
	/// The move prompt is confirmed only once this drops below 0. driveAmount plays the same role
	/// for both drive prompts.
	/// </summary>
	private float moveAmount = 1;
	public float driveAmount = 1;
	/// <summary>
	/// Alpha changes by fadeSpeed * Time.deltaTime each frame, so a full fade from 1 to 0 takes
	/// about 0.2 s. At 60 fps that is a step of about 0.083, or around 12 frames.
	/// </summary>
	private int fadeSpeed = 5;

	/// <summary>
	/// Start fills these with the controller number followed by the saved button name. For example,
	/// controller 1 with a saved "Button2" gives "1Button2".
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

	public string controllerType;

	public Sprite spriteDpad;
	public Sprite spriteArrowUp;
	public Sprite spriteArrowDown;
	public Sprite spriteArrowLeft;
	public Sprite spriteArrowRight;
	public Sprite spriteA;
	public Sprite spriteB;
	public Sprite spriteX;
	public Sprite spriteY;
	public Sprite spriteO;
	public Sprite spriteSquare;
	public Sprite spriteTriangle;

	/// <summary>
	/// Start sets this from PlayerPrefs to "temporary", "always on" or "always off". Update and
	/// MaybeUnhideAll compare against these exact strings.
	/// </summary>
	private string style = string.Empty;
	/// <summary>
	/// Only the "switchpro" controller type reads this: a value of "mac" switches the move and
	/// bazooka-aim icons to the d-pad sprite.
	/// </summary>
	public string operatingSystem;

	// This function serves to swap the A and B buttons on the controller if needed
	public virtual void SwapAB()
	{
		imageShoot = imageShootAlt;
		imageEnterCar = imageEnterCarAlt;
		imageExitCar = imageExitCarAlt;
		imageShareHealth = imageShareHealthAlt;
		imageDepositSouls = imageDepositSoulsAlt;

		textShoot = textShootAlt;
		textEnterCar = textEnterCarAlt;
		textExitCar = textExitCarAlt;
		textShareHealth = textShareHealthAlt;
		textDepositSouls = textDepositSoulsAlt;
	}

	/// <summary>
	/// Every saved value is keyed by playerId, so playerId must be set before Start runs. The
	/// sprite lines need the referenced Images to be assigned for the matching controller type.
	/// </summary>
	public virtual void Start()
	{
		// The same key is read three times. With no saved value it defaults to 0, the "temporary"
		// style. Any value outside 0 to 2 matches none of the branches and leaves style unchanged.
		if (PlayerPrefs.GetInt("ControlPrompts", 0) == 0) style = "temporary";
		if (PlayerPrefs.GetInt("ControlPrompts", 0) == 1) style = "always on";
		if (PlayerPrefs.GetInt("ControlPrompts", 0) == 2) {
			style = "always off";
			// This disables the individual prompt objects, which are separate from objectPrompts
			// and objectSwitchWeapon handled by HideAll and UnhideAll.
			int i = 0;
			while(i < promptObjects.Length)
			{
				promptObjects[i].SetActive(false);
				i++;
			}
		}

		// playerId is concatenated into every key, so player 2 reads "2ControllerId", "2A",
		// "2StickX" and so on. Missing keys fall back to controller 0 and "Button0", so each
		// button then becomes "0Button0".
		int controllerId = PlayerPrefs.GetInt(string.Empty + playerId + "ControllerId", 0);
		buttonStart = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "Start", "Button0");
		buttonA = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "A", "Button0");
		buttonB = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "B", "Button0");
		buttonX = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "X", "Button0");
		buttonY = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "Y", "Button0");
		buttonL = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "L", "Button0");
		buttonR = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "R", "Button0");
		stickX = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "StickX", "StickX");
		stickY = controllerId + PlayerPrefs.GetString(string.Empty + playerId + "StickY", "StickY");

		// Any value other than the four types checked below, including the default "none", matches
		// no branch and keeps the sprites already set on the Images.
		controllerType = PlayerPrefs.GetString(string.Empty + playerId + "Type", "none");

		if (controllerType == "playstation")
		{
			// SwapAB must run before the sprite lines so the icons land on the Alt images that
			// Update will then fade.
			SwapAB();
			imageAim.sprite = spriteTriangle;
			imageShoot.sprite = spriteX;
			imageSwitchWeapon.sprite = spriteSquare;
			imageEnterCar.sprite = spriteX;
			imageExitCar.sprite = spriteO;
			imageShareHealth.sprite = spriteX;
			imageDepositSouls.sprite = spriteX;
		}
		else if (controllerType == "xbox")
		{
			SwapAB();
			imageAim.sprite = spriteY;
			imageShoot.sprite = spriteA;
			imageSwitchWeapon.sprite = spriteX;
			imageEnterCar.sprite = spriteA;
			imageExitCar.sprite = spriteB;
			imageShareHealth.sprite = spriteA;
			imageDepositSouls.sprite = spriteA;
		}
		else if (controllerType == "switchpro")
		{
			// The switchpro and joycon branches do not call SwapAB, so their sprites go onto the
			// primary widgets.
			imageAim.sprite = spriteX;
			imageShoot.sprite = spriteA;
			imageSwitchWeapon.sprite = spriteY;
			imageEnterCar.sprite = spriteA;
			imageExitCar.sprite = spriteB;
			imageShareHealth.sprite = spriteA;
			imageDepositSouls.sprite = spriteA;

			if (operatingSystem == "mac") {
				imageMove.sprite = spriteDpad;
				imageAimBazooka.sprite = spriteDpad;
			}
		}
		else if (controllerType == "joycon")
		{
			// Joycon uses the directional arrow sprites for the face-button actions.
			imageAim.sprite = spriteArrowUp;
			imageShoot.sprite = spriteArrowRight;
			imageSwitchWeapon.sprite = spriteArrowLeft;
			imageEnterCar.sprite = spriteArrowRight;
			imageExitCar.sprite = spriteArrowDown;
			imageShareHealth.sprite = spriteArrowRight;
			imageDepositSouls.sprite = spriteArrowRight;
		}
	}

	//HIDE THE WHOLE THING
	public virtual void HideAll()
	{
		// Only the two containers are deactivated. The Images and Texts keep their alpha values,
		// so prompts reappear at whatever alpha they last had.
		objectPrompts.SetActive(false);
		objectSwitchWeapon.SetActive(false);
	}

	//UNHIDE THE PROMPTS
	public virtual void UnhideAll()
	{
		objectPrompts.SetActive(true);
		objectSwitchWeapon.SetActive(true);
	}

	//UNHIDE THE PROMPTS
	public virtual void MaybeUnhideAll()
	{
		// Both "temporary" and "always on" unhide here, as does a style left unchanged by an
		// unrecognized saved value.
		if(style != "always off") UnhideAll();
	}

	public virtual void Update()
	{
		//CONFIRM WHICH ACTIONS HAVE BEEN USED
		if (confirmMove == false && moveAmount < 0)
			confirmMove = true;
		//FADE OUT OR IN
		if (confirmMove == true && style == "temporary" || !showMove)
		{
			// Alpha is stepped only while the image is still above 0 (or below 1 in the fade-in
			// branch), so the prompt stops changing once it passes the bound. The text alpha takes
			// the same steps but is never checked itself.
			if (imageMove.color.a > 0)
			{
				imageMove.color = new Color(imageMove.color.r, imageMove.color.g, imageMove.color.b, imageMove.color.a - fadeSpeed * Time.deltaTime);
				textMove.color = new Color(textMove.color.r, textMove.color.g, textMove.color.b, textMove.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showMove == true)
		{
			if (imageMove.color.a < 1)
			{
				imageMove.color = new Color(imageMove.color.r, imageMove.color.g, imageMove.color.b, imageMove.color.a + fadeSpeed * Time.deltaTime);
				textMove.color = new Color(textMove.color.r, textMove.color.g, textMove.color.b, textMove.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		//Drive things
		if (confirmDriveForward == false && driveAmount < 0)
		{
			confirmDriveForward=true;
			confirmDriveReverse = true;
		}

		// Same pattern as the move prompt. The aim, bazooka-aim, shoot, enter-car and exit-car
		// confirm flags are public and never set in this class, so only outside code can confirm
		// them.
		if (confirmAim == true && style == "temporary" || !showAim)
		{
			if (imageAim.color.a > 0)
			{
				imageAim.color = new Color(imageAim.color.r, imageAim.color.g, imageAim.color.b, imageAim.color.a - fadeSpeed * Time.deltaTime);
				textAim.color = new Color(textAim.color.r, textAim.color.g, textAim.color.b, textAim.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showAim == true)
		{
			if (imageAim.color.a < 1)
			{
				imageAim.color = new Color(imageAim.color.r, imageAim.color.g, imageAim.color.b, imageAim.color.a + fadeSpeed * Time.deltaTime);
				textAim.color = new Color(textAim.color.r, textAim.color.g, textAim.color.b, textAim.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		if (confirmAimBazooka == true && style == "temporary" || !showAimBazooka)
		{
			if (imageAimBazooka.color.a > 0)
			{
				imageAimBazooka.color = new Color(imageAimBazooka.color.r, imageAimBazooka.color.g, imageAimBazooka.color.b, imageAimBazooka.color.a - fadeSpeed * Time.deltaTime);
				textAimBazooka.color = new Color(textAimBazooka.color.r, textAimBazooka.color.g, textAimBazooka.color.b, textAimBazooka.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showAimBazooka == true)
		{
			if (imageAimBazooka.color.a < 1)
			{
				imageAimBazooka.color = new Color(imageAimBazooka.color.r, imageAimBazooka.color.g, imageAimBazooka.color.b, imageAimBazooka.color.a + fadeSpeed * Time.deltaTime);
				textAimBazooka.color = new Color(textAimBazooka.color.r, textAimBazooka.color.g, textAimBazooka.color.b, textAimBazooka.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		if (confirmShoot == true && style == "temporary" || !showShoot)
		{
			if (imageShoot.color.a > 0)
			{
				imageShoot.color = new Color(imageShoot.color.r, imageShoot.color.g, imageShoot.color.b, imageShoot.color.a - fadeSpeed * Time.deltaTime);
				textShoot.color = new Color(textShoot.color.r, textShoot.color.g, textShoot.color.b, textShoot.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showShoot == true)
		{
			if (imageShoot.color.a < 1)
			{
				imageShoot.color = new Color(imageShoot.color.r, imageShoot.color.g, imageShoot.color.b, imageShoot.color.a + fadeSpeed * Time.deltaTime);
				textShoot.color = new Color(textShoot.color.r, textShoot.color.g, textShoot.color.b, textShoot.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		// The switch-weapon prompt has no confirm flag and no text. Only showSwitchWeapon decides,
		// so the prompt never fades just because the action was used.
		if (!showSwitchWeapon)
		{
			if (imageSwitchWeapon.color.a > 0)
			{
				imageSwitchWeapon.color = new Color(imageSwitchWeapon.color.r, imageSwitchWeapon.color.g, imageSwitchWeapon.color.b, imageSwitchWeapon.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showSwitchWeapon == true)
		{
			if (imageSwitchWeapon.color.a < 1)
			{
				imageSwitchWeapon.color = new Color(imageSwitchWeapon.color.r, imageSwitchWeapon.color.g, imageSwitchWeapon.color.b, imageSwitchWeapon.color.a + fadeSpeed * Time.deltaTime);
			}
		}


		if (confirmEnterCar == true && style == "temporary" || !showEnterCar)
		{
			if (imageEnterCar.color.a > 0)
			{
				imageEnterCar.color = new Color(imageEnterCar.color.r, imageEnterCar.color.g, imageEnterCar.color.b, imageEnterCar.color.a - fadeSpeed * Time.deltaTime);
				textEnterCar.color = new Color(textEnterCar.color.r, textEnterCar.color.g, textEnterCar.color.b, textEnterCar.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showEnterCar == true)
		{
			if (imageEnterCar.color.a < 1)
			{
				imageEnterCar.color = new Color(imageEnterCar.color.r, imageEnterCar.color.g, imageEnterCar.color.b, imageEnterCar.color.a + fadeSpeed * Time.deltaTime);
				textEnterCar.color = new Color(textEnterCar.color.r, textEnterCar.color.g, textEnterCar.color.b, textEnterCar.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		if (confirmExitCar == true && style == "temporary" || !showExitCar)
		{
			if (imageExitCar.color.a > 0)
			{
				imageExitCar.color = new Color(imageExitCar.color.r, imageExitCar.color.g, imageExitCar.color.b, imageExitCar.color.a - fadeSpeed * Time.deltaTime);
				textExitCar.color = new Color(textExitCar.color.r, textExitCar.color.g, textExitCar.color.b, textExitCar.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showExitCar == true)
		{
			if (imageExitCar.color.a < 1)
			{
				imageExitCar.color = new Color(imageExitCar.color.r, imageExitCar.color.g, imageExitCar.color.b, imageExitCar.color.a + fadeSpeed * Time.deltaTime);
				textExitCar.color = new Color(textExitCar.color.r, textExitCar.color.g, textExitCar.color.b, textExitCar.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		// Both drive prompts can only be confirmed through driveAmount, as set above.
		if (confirmDriveForward == true && style == "temporary" || !showDriveForward)
		{
			if (imageDriveForward.color.a > 0)
			{
				imageDriveForward.color = new Color(imageDriveForward.color.r, imageDriveForward.color.g, imageDriveForward.color.b, imageDriveForward.color.a - fadeSpeed * Time.deltaTime);
				textDriveForward.color = new Color(textDriveForward.color.r, textDriveForward.color.g, textDriveForward.color.b, textDriveForward.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showDriveForward == true)
		{
			if (imageDriveForward.color.a < 1)
			{
				imageDriveForward.color = new Color(imageDriveForward.color.r, imageDriveForward.color.g, imageDriveForward.color.b, imageDriveForward.color.a + fadeSpeed * Time.deltaTime);
				textDriveForward.color = new Color(textDriveForward.color.r, textDriveForward.color.g, textDriveForward.color.b, textDriveForward.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		if (confirmDriveReverse == true && style == "temporary" || !showDriveReverse)
		{
			if (imageDriveReverse.color.a > 0)
			{
				imageDriveReverse.color = new Color(imageDriveReverse.color.r, imageDriveReverse.color.g, imageDriveReverse.color.b, imageDriveReverse.color.a - fadeSpeed * Time.deltaTime);
				textDriveReverse.color = new Color(textDriveReverse.color.r, textDriveReverse.color.g, textDriveReverse.color.b, textDriveReverse.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showDriveReverse == true)
		{
			if (imageDriveReverse.color.a < 1)
			{
				imageDriveReverse.color = new Color(imageDriveReverse.color.r, imageDriveReverse.color.g, imageDriveReverse.color.b, imageDriveReverse.color.a + fadeSpeed * Time.deltaTime);
				textDriveReverse.color = new Color(textDriveReverse.color.r, textDriveReverse.color.g, textDriveReverse.color.b, textDriveReverse.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		// The share-health and deposit-souls confirm and show flags are private, so only this
		// class's own code affects them. Everything else follows the same fade rule as the other
		// prompts.
		if (confirmShareHealth == true && style == "temporary" || !showShareHealth)
		{
			if (imageShareHealth.color.a > 0)
			{
				imageShareHealth.color = new Color(imageShareHealth.color.r, imageShareHealth.color.g, imageShareHealth.color.b, imageShareHealth.color.a - fadeSpeed * Time.deltaTime);
				textShareHealth.color = new Color(textShareHealth.color.r, textShareHealth.color.g, textShareHealth.color.b, textShareHealth.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showShareHealth == true)
		{
			if (imageShareHealth.color.a < 1)
			{
				imageShareHealth.color = new Color(imageShareHealth.color.r, imageShareHealth.color.g, imageShareHealth.color.b, imageShareHealth.color.a + fadeSpeed * Time.deltaTime);
				textShareHealth.color = new Color(textShareHealth.color.r, textShareHealth.color.g, textShareHealth.color.b, textShareHealth.color.a + fadeSpeed * Time.deltaTime);
			}
		}

		if (confirmDepositSouls == true && style == "temporary" || !showDepositSouls)
		{
			if (imageDepositSouls.color.a > 0)
			{
				imageDepositSouls.color = new Color(imageDepositSouls.color.r, imageDepositSouls.color.g, imageDepositSouls.color.b, imageDepositSouls.color.a - fadeSpeed * Time.deltaTime);
				textDepositSouls.color = new Color(textDepositSouls.color.r, textDepositSouls.color.g, textDepositSouls.color.b, textDepositSouls.color.a - fadeSpeed * Time.deltaTime);
			}
		}
		else if (showDepositSouls == true)
		{
			if (imageDepositSouls.color.a < 1)
			{
				imageDepositSouls.color = new Color(imageDepositSouls.color.r, imageDepositSouls.color.g, imageDepositSouls.color.b, imageDepositSouls.color.a + fadeSpeed * Time.deltaTime);
				textDepositSouls.color = new Color(textDepositSouls.color.r, textDepositSouls.color.g, textDepositSouls.color.b, textDepositSouls.color.a + fadeSpeed * Time.deltaTime);
			}
		}
	}
}
