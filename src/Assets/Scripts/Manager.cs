/*
 * Runs the shared session state for three local players: carried souls, deposit feedback, death
 * with paid resurrection, pausing and the return to the main menu. Start reads each player's
 * button names and controller type from PlayerPrefs, and Update polls those buttons every frame
 * while driving fades, timers and looping sound volumes. GetSoul, DepositSouls and Death are entry
 * points for other components. Death sets a per-player dead flag that Update turns into an overlay
 * sequence and a hold-to-revive ring, which calls Resurrect when full. When all three dead flags
 * are set, Update fades out and loads the MainMenu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Every per-player setting is kept as three parallel fields numbered 1 to 3, and each method
/// branches on a player id of 1, 2 or 3 to pick the matching set.
/// </summary>
[System.Serializable]
public class Manager : MonoBehaviour 
{
	// Pausing
	public bool pause;
	/// <summary>
	/// Records which player paused; in Update only that player's Start button unpauses and only
	/// that player's shoulder chord quits to the menu.
	/// </summary>
	public bool pause1;
	public bool pause2;
	public bool pause3;
	/// <summary>
	/// Set once all three players are dead; from then on Update ignores pause and unpause input.
	/// </summary>
	bool gameOver;
	
	public GameObject pauseDisplay;
	public GameObject pauseText1Original;
	public GameObject pauseText2Original;
	public GameObject pauseText3Original;
	public GameObject gameOverText1Original;
	public GameObject gameOverText2Original;
	public GameObject gameOverText3Original;
	public GameObject pauseText1;
	public GameObject pauseText2;
	public GameObject pauseText3;
	public GameObject gameOverText1;
	public GameObject gameOverText2;
	public GameObject gameOverText3;
	public GameObject gameOverCost1;
	public GameObject gameOverCost2;
	public GameObject gameOverCost3;
	public GameObject gameOverIcon1;
	public GameObject gameOverIcon2;
	public GameObject gameOverIcon3;
	public GameObject musicDisplay;

	// General
	public GameObject player1;
	public GameObject player2;
	public GameObject player3;
	public Transform player1Trans;
	public Transform player2Trans;
	public Transform player3Trans;
	int player1Controller;
	int player2Controller;
	int player3Controller;

	bool dead1;
	bool dead2;
	bool dead3;
	/// <summary>
	/// Seconds a dead player waits before their overlay starts fading in; Resurrect puts the value
	/// back to 1.
	/// </summary>
	float deathDelay1 = 1.0f;
	float deathDelay2 = 1.0f;
	float deathDelay3 = 1.0f;
	/// <summary>
	/// Seconds after all three deaths before the full-screen overlay fades, and seconds after it is
	/// opaque before the menu loads.
	/// </summary>
	float deathDelay0 = 2.0f;
	float deathDelayFinal = 1.0f;
	public Image deathOverlay0;
	public Image deathOverlay1;
	public Image deathOverlay2;
	public Image deathOverlay3;
	public GameObject deathOverlay1bObj;
	public GameObject deathOverlay2bObj;
	public GameObject deathOverlay3bObj;
	public Image deathOverlay1b;
	public Image deathOverlay2b;
	public Image deathOverlay3b;
	public Text deathText1;
	public Text deathText2;
	public Text deathText3;
	public Text deathCost1;
	public Text deathCost2;
	public Text deathCost3;
	public Image deathIcon1;
	public Image deathIcon2;
	public Image deathIcon3;
	public Image ring1;
	public Image ring2;
	public Image ring3;
	/// <summary>
	/// Ring fill added per second while the revive button is held, so 1 means about one second of
	/// holding.
	/// </summary>
	int ringSpeed = 1;
	/// <summary>
	/// Souls needed for the next revive of each player; Resurrect doubles it after each use.
	/// </summary>
	int resurrectCost1 = 1;
	int resurrectCost2 = 1;
	int resurrectCost3 = 1;
	/// <summary>
	/// Alpha change per second used by the overlay and soul meter fades; 1 takes about one second
	/// from 0 to 1.
	/// </summary>
	int fadeSpeed = 1;

	/// <summary>
	/// Souls carried by the whole team; resurrections spend from it and DepositSouls empties it
	/// into the saved total.
	/// </summary>
	public int souls;
	public Text soulsText;
	bool player1Depositing;
	bool player2Depositing;
	bool player3Depositing;
	/// <summary>
	/// Seconds each soul meter stays at full alpha after fading in, reloaded from depositDelay.
	/// </summary>
	float depositDelayTimer;
	float depositDelayTimer2;
	float depositDelayTimer3;
	float depositDelay = 2.5f;
	public Image soulsBar1;
	public Text soulsText1;
	public Image soulsBar2;
	public Text soulsText2;
	public Image soulsBar3;
	public Text soulsText3;
	
	public GameObject worldGenerator;
	GameObject playerDirectory;

	public AudioMixer mixer;
	public AudioSource audioFootsteps;

	// Buttons
	string button1Start;
	string button2Start;
	string button3Start;
	string button1L;
	string button1R;
	string button2L;
	string button2R;
	string button3L;
	string button3R;
	string button1A;
	string button2A;
	string button3A;

	string controllerType1;
	string controllerType2;
	string controllerType3;
	public Sprite imageA;
	public Sprite imageX;

	// Snacks
	public bool dropSnacks1;
	public bool dropSnacks2;
	public bool dropSnacks3;

	// Sounds
	AudioSource aud;
	public AudioClip audioDeposit;
	public AudioSource audioDeathTimer;
	public AudioSource audioDamage;
	public AudioSource audioEyeAttack;
	public AudioSource audioRayGun;
	/// <summary>
	/// Countdown that keeps the ray gun sound audible; ResetRayGunAudio refills it and Update mutes
	/// the source when it runs out.
	/// </summary>
	float rayGunAudioTimer = 0.1f;
	float rayGunAudioTimerMax = 0.1f;

	// Misc
	int rando1;
	int rando2;
	
	// Instructions
	public GameObject instructions;



	/// <summary>
	/// Runs as a coroutine. Each button name is the player's saved controller id followed by the
	/// saved binding, so with nothing saved button1Start becomes "0Button0", and with id 2 and
	/// "1Start" set to "Button7" it becomes "2Button7". These strings go straight to
	/// Input.GetButton and Input.GetButtonDown in Update.
	/// </summary>
	public IEnumerator Start ()
	{
		button1Start = "" 				+ PlayerPrefs.GetInt("1ControllerId", 0) + PlayerPrefs.GetString("1Start", "Button0") + "";
		button2Start = "" 				+ PlayerPrefs.GetInt("2ControllerId", 0) + PlayerPrefs.GetString("2Start", "Button0") + "";
		button3Start = "" 				+ PlayerPrefs.GetInt("3ControllerId", 0) + PlayerPrefs.GetString("3Start", "Button0") + "";
		button1L = "" 					+ PlayerPrefs.GetInt("1ControllerId", 0) + PlayerPrefs.GetString("1L", "Button0") + "";
		button1R = "" 					+ PlayerPrefs.GetInt("1ControllerId", 0) + PlayerPrefs.GetString("1R", "Button0") + "";
		button2L = "" 					+ PlayerPrefs.GetInt("2ControllerId", 0) + PlayerPrefs.GetString("2L", "Button0") + "";
		button2R = "" 					+ PlayerPrefs.GetInt("2ControllerId", 0) + PlayerPrefs.GetString("2R", "Button0") + "";
		button3L = "" 					+ PlayerPrefs.GetInt("3ControllerId", 0) + PlayerPrefs.GetString("3L", "Button0") + "";
		button3R = "" 					+ PlayerPrefs.GetInt("3ControllerId", 0) + PlayerPrefs.GetString("3R", "Button0") + "";
		
		controllerType1 					= PlayerPrefs.GetString("1Type", "none");
		controllerType2 					= PlayerPrefs.GetString("2Type", "none");
		controllerType3 					= PlayerPrefs.GetString("3Type", "none");
		
		// Picks the revive prompt sprite per controller type; any type other than xbox, switchpro
		// and playstation keeps whatever sprite the icon already has.
		if (controllerType1 == "xbox" || controllerType1 == "switchpro")
			deathIcon1.sprite 				= imageA;
		else if (controllerType1 == "playstation")
			deathIcon1.sprite 				= imageX;
		if (controllerType2 == "xbox" || controllerType2 == "switchpro")
			deathIcon2.sprite 				= imageA;
		else if (controllerType2 == "playstation")
			deathIcon2.sprite 				= imageX;
		if (controllerType3 == "xbox" || controllerType3 == "switchpro")
			deathIcon3.sprite 				= imageA;
		else if (controllerType3 == "playstation")
			deathIcon3.sprite 				= imageX;
		
		// The revive button uses the saved "B" binding for every type except xbox and playstation,
		// so switchpro and none use it, and the saved "A" binding for those two.
		if (controllerType1 != "xbox" && controllerType1 != "playstation")
			button1A 				= "" 				+ PlayerPrefs.GetInt("1ControllerId", 0) + PlayerPrefs.GetString("1B", "Button0") + "";
		else
			button1A				= "" 				+ PlayerPrefs.GetInt("1ControllerId", 0) + PlayerPrefs.GetString("1A", "Button0") + "";
		
		if (controllerType2 != "xbox" && controllerType2 != "playstation")
			button2A 				= "" 				+ PlayerPrefs.GetInt("2ControllerId", 0) + PlayerPrefs.GetString("2B", "Button0") + "";
		else
			button2A				= "" 				+ PlayerPrefs.GetInt("2ControllerId", 0) + PlayerPrefs.GetString("2A", "Button0") + "";
		
		if (controllerType3 != "xbox" && controllerType3 != "playstation")
			button3A 				= "" 				+ PlayerPrefs.GetInt("3ControllerId", 0) + PlayerPrefs.GetString("3B", "Button0") + "";
		else
			button3A				= "" 				+ PlayerPrefs.GetInt("3ControllerId", 0) + PlayerPrefs.GetString("3A", "Button0") + "";


		// Removes an object named Audio2 if the loaded scene contains one.
		if (GameObject.Find("Audio2"))
			Destroy(GameObject.Find("Audio2"));

		// Waits a fraction of one frame's duration before calling the MusicManager and finding
		// AudioManager; aud is assigned only after this wait, and DepositSouls plays its sound
		// through aud.
		yield return new WaitForSeconds(0.1f * Time.deltaTime);
		GetComponent<MusicManager>().Lowpass(false);
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Adds one soul to the shared count and rewrites the label, singular only when the count is
	/// exactly 1.
	/// </summary>
	public virtual void GetSoul()
	{
		souls++;
		if (souls == 1)
			soulsText.text = "1 SOUL COLLECTED";
		else
			soulsText.text = "" + souls + " SOULS COLLECTED";
	}
	
	/// <summary>
	/// Expects the depositing player's id, 1 to 3. Setting that player's depositing flag starts
	/// their meter fade-in in Update, and the carried souls are moved into the saved total before
	/// the count is cleared.
	/// </summary>
	public virtual void DepositSouls(int playerId)
	{
		if (playerId == 1)
		{
			// The wording depends on the count before it is reset below.
			if (souls == 1)
				soulsText1.text = "SOUL DEPOSITED";
			else
				soulsText1.text = "SOULS DEPOSITED";
			player1Depositing = true;
		}
		else if (playerId == 2)
		{
			if (souls == 1)
				soulsText2.text = "SOUL DEPOSITED";
			else
				soulsText2.text = "SOULS DEPOSITED";
			player2Depositing = true;
		}
		else if (playerId == 3)
		{
			if (souls == 1)
				soulsText3.text = "SOUL DEPOSITED";
			else
				soulsText3.text = "SOULS DEPOSITED";
			player3Depositing = true;
		}
		
		// The saved total defaults to 6 when nothing is stored and is capped at 999: a saved 995
		// plus 10 carried gives 1005, so 999 is stored.
		if (PlayerPrefs.GetInt("souls", 6) + souls >= 999)
			PlayerPrefs.SetInt("souls", 999);
		else
			PlayerPrefs.SetInt("souls", PlayerPrefs.GetInt("souls", 6) + souls);
		
		souls = 0;
		soulsText.text = "0 SOULS COLLECTED";
		aud.PlayOneShot(audioDeposit, 0.2f);
	}
	
	/// <summary>
	/// Marks the given player dead, shows their overlay and calls FriendDie on each other player's
	/// PlayerHealth. An id outside 1 to 3 marks nobody dead but still calls FriendDie on all three.
	/// Update then runs the timed overlay and revive prompt for each dead flag.
	/// </summary>
	public virtual void Death(int playerId)
	{
		if (playerId == 1)
		{
			deathOverlay1.gameObject.SetActive(true);
			dead1 = true;
		}
		else
			player1.GetComponent<PlayerHealth>().FriendDie();
		if (playerId == 2)
		{
			deathOverlay2.gameObject.SetActive(true);
			dead2 = true;
		}
		else
			player2.GetComponent<PlayerHealth>().FriendDie();
		if (playerId == 3)
		{
			deathOverlay3.gameObject.SetActive(true);
			dead3 = true;
		}
		else
			player3.GetComponent<PlayerHealth>().FriendDie();
	}
	
	/// <summary>
	/// Keeps the looping ray gun sound at 0.15 for 0.1 s after the last call; Update counts the
	/// timer down and mutes the source at zero, so calls on every frame keep it playing.
	/// </summary>
	public virtual void ResetRayGunAudio()
	{
		rayGunAudioTimer = rayGunAudioTimerMax;
		audioRayGun.volume = 0.15f;
	}

	/// <summary>
	/// Runs every frame in this order: ray gun, damage and eye sounds; the three soul meters; the
	/// three death sequences; the all-dead game over; pause input; the quit chord; the low-health
	/// sound. The damage sound plays when any player is active with its damage1 object active,
	/// since &amp;&amp; binds before ||. In the pause chain only one branch fires per frame: any
	/// player's Start pauses when not paused, not game over and instructions are hidden, and
	/// afterwards only the pausing player's Start unpauses.
	/// </summary>
	public virtual void Update ()
	{
		// Rayguns
		if (rayGunAudioTimer > 0)
			rayGunAudioTimer -= Time.deltaTime;
		else
			audioRayGun.volume = 0;
		
		// Damage
		if (player1.activeSelf == true && player1.GetComponent<PlayerHealth>().damage1.activeSelf == true || player2.activeSelf == true && player2.GetComponent<PlayerHealth>().damage1.activeSelf == true
		    || player3.activeSelf == true && player3.GetComponent<PlayerHealth>().damage1.activeSelf == true)
			audioDamage.volume = 0.05f;
		else
			audioDamage.volume = 0;
		
		
		
		// Soul Meter
		if (player1Depositing == true)
		{
			// Each meter is a three-stage cycle: while depositing, bar and label alpha rise by
			// fadeSpeed per second; on reaching 1 the flag clears and 2.5 s of hold begins; after
			// the hold the alpha falls back toward 0. A new deposit during the hold or fade-out
			// restarts the rise from the current alpha.
			if (soulsBar1.color.a < 1)
			{
				Color barColor = soulsBar1.color;
				barColor.a = soulsBar1.color.a + fadeSpeed * Time.deltaTime;
				soulsBar1.color = barColor;
				Color textColor = soulsText1.color;
				textColor.a = soulsText1.color.a + fadeSpeed * Time.deltaTime;
				soulsText1.color = textColor;
			}
			else
			{
				depositDelayTimer = depositDelay;
				player1Depositing = false;
			}
		}
		else if (depositDelayTimer > 0)
			depositDelayTimer -= Time.deltaTime;
		else
		{
			if (soulsBar1.color.a > 0)
			{
				Color barColor = soulsBar1.color;
				barColor.a = soulsBar1.color.a - fadeSpeed * Time.deltaTime;
				soulsBar1.color = barColor;
				Color textColor = soulsText1.color;
				textColor.a = soulsText1.color.a - fadeSpeed * Time.deltaTime;
				soulsText1.color = textColor;
			}
		}
		if (player2Depositing == true)
		{
			if (soulsBar2.color.a < 1)
			{
				Color barColor = soulsBar2.color;
				barColor.a = soulsBar2.color.a + fadeSpeed * Time.deltaTime;
				soulsBar2.color = barColor;
				Color textColor = soulsText2.color;
				textColor.a = soulsText2.color.a + fadeSpeed * Time.deltaTime;
				soulsText2.color = textColor;
			}
			else
			{
				depositDelayTimer2 = depositDelay;
				player2Depositing = false;
			}
		}
		else if (depositDelayTimer2 > 0)
			depositDelayTimer2 -= Time.deltaTime;
		else
		{
			// Player 2's meter fades out at half the rate, about 2 s from full alpha, while its
			// fade-in uses the full rate.
			if (soulsBar2.color.a > 0)
			{
				Color barColor = soulsBar2.color;
				barColor.a = soulsBar2.color.a - fadeSpeed * 0.5f * Time.deltaTime;
				soulsBar2.color = barColor;
				Color textColor = soulsText2.color;
				textColor.a = soulsText2.color.a - fadeSpeed * 0.5f * Time.deltaTime;
				soulsText2.color = textColor;
			}
		}
		if (player3Depositing == true)
		{
			// Player 3's meter uses the half rate both ways, so fading in and fading out each take
			// about 2 s.
			if (soulsBar3.color.a < 1)
			{
				Color barColor = soulsBar3.color;
				barColor.a = soulsBar3.color.a + fadeSpeed * 0.5f * Time.deltaTime;
				soulsBar3.color = barColor;
				Color textColor = soulsText3.color;
				textColor.a = soulsText3.color.a + fadeSpeed * 0.5f * Time.deltaTime;
				soulsText3.color = textColor;
			}
			else
			{
				depositDelayTimer3 = depositDelay;
				player3Depositing = false;
			}
		}
		else if (depositDelayTimer3 > 0)
			depositDelayTimer3 -= Time.deltaTime;
		else
		{
			if (soulsBar3.color.a > 0)
			{
				Color barColor = soulsBar3.color;
				barColor.a = soulsBar3.color.a - fadeSpeed * 0.5f * Time.deltaTime;
				soulsBar3.color = barColor;
				Color textColor = soulsText3.color;
				textColor.a = soulsText3.color.a - fadeSpeed * 0.5f * Time.deltaTime;
				soulsText3.color = textColor;
			}
		}
		
		// Death for player 1
		if (dead1 == true)
		{
			// Prompts are hidden on every frame while dead. The sequence waits deathDelay1 (1 s),
			// fades the overlay in at fadeSpeed per second, and only once it is opaque moves on to
			// the revive prompt.
			player1.GetComponent<ControlPrompts>().HideAll();
			if (deathDelay1 > 0)
				deathDelay1 -= Time.deltaTime;
			else if (deathOverlay1.color.a < 1)
			{
				Color overlayColor = deathOverlay1.color;
				overlayColor.a = deathOverlay1.color.a + fadeSpeed * Time.deltaTime;
				deathOverlay1.color = overlayColor;
			}
			else
			{
				// The second overlay is switched on and faded down to alpha 0; Resurrect sets its
				// alpha back to 1 so the next death fades it again.
				deathOverlay1bObj.SetActive(true);
				if (deathOverlay1b.color.a > 0)
				{
					Color overlayBColor = deathOverlay1b.color;
					overlayBColor.a = deathOverlay1b.color.a - fadeSpeed * Time.deltaTime;
					deathOverlay1b.color = overlayBColor;
				}
				// The body is held at a height of 10000 on every frame, keeping its x and z;
				// Resurrect later overwrites the whole position.
				Vector3 hiddenPosition = player1Trans.position;
				hiddenPosition.y = 10000;
				player1Trans.position = hiddenPosition;
				
				// With both other players dead no revive prompt is updated; the all-dead block
				// below takes over that case.
				if (dead2 && dead3)
				{}
				else if (souls >= resurrectCost1)
				{
					deathText1.color = Color.white;
					deathCost1.color = Color.white;
					deathIcon1.color = Color.white;
					// Holding the revive button fills the ring at ringSpeed per second, about 1 s
					// from empty, and Resurrect runs on the first frame the ring is already full;
					// releasing drains it at twice that rate.
					if (Input.GetButton(button1A))
					{
						if (ring1.fillAmount < 1)
							ring1.fillAmount = ring1.fillAmount + ringSpeed * Time.deltaTime;
						else
							Resurrect(1);
					}
					else if (ring1.fillAmount > 0)
						ring1.fillAmount = ring1.fillAmount - ringSpeed * 2 * Time.deltaTime;
				}
				else
				{
					// Not enough souls: label and icon drop to half alpha, the cost turns opaque
					// red, and any partial ring drains.
					deathText1.color = Color.white;
					deathCost1.color = Color.red;
					deathIcon1.color = Color.white;
					Color textColor = deathText1.color;
					textColor.a = 0.5f;
					deathText1.color = textColor;
					Color costColor = deathCost1.color;
					costColor.a = 1;
					deathCost1.color = costColor;
					Color iconColor = deathIcon1.color;
					iconColor.a = 0.5f;
					deathIcon1.color = iconColor;
					if (ring1.fillAmount > 0)
						ring1.fillAmount = ring1.fillAmount - ringSpeed * 2 * Time.deltaTime;
				}
			}
		}
		else
		{
			// While alive the prompt stays invisible and any leftover ring fill drains at twice
			// ringSpeed.
			Color textColor = deathText1.color;
			textColor.a = 0;
			deathText1.color = textColor;
			Color costColor = deathCost1.color;
			costColor.a = 0;
			deathCost1.color = costColor;
			Color iconColor = deathIcon1.color;
			iconColor.a = 0;
			deathIcon1.color = iconColor;
			if (ring1.fillAmount > 0)
				ring1.fillAmount = ring1.fillAmount - ringSpeed * 2 * Time.deltaTime;
		}
		
		
		
		// Death for player 2
		if (dead2 == true)
		{
			// Same sequence as player 1, using deathDelay2, ring2, button2A and resurrectCost2;
			// the prompt is skipped when players 1 and 3 are both dead.
			player2.GetComponent<ControlPrompts>().HideAll();
			if (deathDelay2 > 0)
				deathDelay2 -= Time.deltaTime;
			else if (deathOverlay2.color.a < 1)
			{
				Color overlayColor = deathOverlay2.color;
				overlayColor.a = deathOverlay2.color.a + fadeSpeed * Time.deltaTime;
				deathOverlay2.color = overlayColor;
			}
			else
			{
				deathOverlay2bObj.SetActive(true);
				if (deathOverlay2b.color.a > 0)
				{
					Color overlayBColor = deathOverlay2b.color;
					overlayBColor.a = deathOverlay2b.color.a - fadeSpeed * Time.deltaTime;
					deathOverlay2b.color = overlayBColor;
				}
				Vector3 hiddenPosition = player2Trans.position;
				hiddenPosition.y = 10000;
				player2Trans.position = hiddenPosition;
				
				if (dead1 && dead3)
				{}
				else if (souls >= resurrectCost2)
				{
					deathText2.color = Color.white;
					deathCost2.color = Color.white;
					deathIcon2.color = Color.white;
					if (Input.GetButton(button2A))
					{
						if (ring2.fillAmount < 1)
							ring2.fillAmount = ring2.fillAmount + ringSpeed * Time.deltaTime;
						else
							Resurrect(2);
					}
					else if (ring2.fillAmount > 0)
						ring2.fillAmount = ring2.fillAmount - ringSpeed * 2 * Time.deltaTime;
				}
				else
				{
					deathText2.color = Color.white;
					deathCost2.color = Color.red;
					deathIcon2.color = Color.white;
					Color textColor = deathText2.color;
					textColor.a = 0.5f;
					deathText2.color = textColor;
					Color costColor = deathCost2.color;
					costColor.a = 1;
					deathCost2.color = costColor;
					Color iconColor = deathIcon2.color;
					iconColor.a = 0.5f;
					deathIcon2.color = iconColor;
					if (ring2.fillAmount > 0)
						ring2.fillAmount = ring2.fillAmount - ringSpeed * 2 * Time.deltaTime;
				}
			}
		}
		else
		{
			Color textColor = deathText2.color;
			textColor.a = 0;
			deathText2.color = textColor;
			Color costColor = deathCost2.color;
			costColor.a = 0;
			deathCost2.color = costColor;
			Color iconColor = deathIcon2.color;
			iconColor.a = 0;
			deathIcon2.color = iconColor;
			if (ring2.fillAmount > 0)
				ring2.fillAmount = ring2.fillAmount - ringSpeed * 2 * Time.deltaTime;
		}
		
		
		
		// Death for player 3
		if (dead3 == true)
		{
			// Same sequence as player 1, using deathDelay3, ring3, button3A and resurrectCost3;
			// the prompt is skipped when players 1 and 2 are both dead.
			player3.GetComponent<ControlPrompts>().HideAll();
			if (deathDelay3 > 0)
				deathDelay3 -= Time.deltaTime;
			else if (deathOverlay3.color.a < 1)
			{
				Color overlayColor = deathOverlay3.color;
				overlayColor.a = deathOverlay3.color.a + fadeSpeed * Time.deltaTime;
				deathOverlay3.color = overlayColor;
			}
			else
			{
				deathOverlay3bObj.SetActive(true);
				if (deathOverlay3b.color.a > 0)
				{
					Color overlayBColor = deathOverlay3b.color;
					overlayBColor.a = deathOverlay3b.color.a - fadeSpeed * Time.deltaTime;
					deathOverlay3b.color = overlayBColor;
				}
				Vector3 hiddenPosition = player3Trans.position;
				hiddenPosition.y = 10000;
				player3Trans.position = hiddenPosition;
				
				if (dead1 && dead2)
				{}
				else if (souls >= resurrectCost3)
				{
					deathText3.color = Color.white;
					deathCost3.color = Color.white;
					deathIcon3.color = Color.white;
					if (Input.GetButton(button3A))
					{
						if (ring3.fillAmount < 1)
							ring3.fillAmount = ring3.fillAmount + ringSpeed * Time.deltaTime;
						else
							Resurrect(3);
					}
					else if (ring3.fillAmount > 0)
						ring3.fillAmount = ring3.fillAmount - ringSpeed * 2 * Time.deltaTime;
				}
				else
				{
					deathText3.color = Color.white;
					deathCost3.color = Color.red;
					deathIcon3.color = Color.white;
					Color textColor = deathText3.color;
					textColor.a = 0.5f;
					deathText3.color = textColor;
					Color costColor = deathCost3.color;
					costColor.a = 1;
					deathCost3.color = costColor;
					Color iconColor = deathIcon3.color;
					iconColor.a = 0.5f;
					deathIcon3.color = iconColor;
					if (ring3.fillAmount > 0)
						ring3.fillAmount = ring3.fillAmount - ringSpeed * 2 * Time.deltaTime;
				}
			}
		}
		else
		{
			Color textColor = deathText3.color;
			textColor.a = 0;
			deathText3.color = textColor;
			Color costColor = deathCost3.color;
			costColor.a = 0;
			deathCost3.color = costColor;
			Color iconColor = deathIcon3.color;
			iconColor.a = 0;
			deathIcon3.color = iconColor;
			if (ring3.fillAmount > 0)
				ring3.fillAmount = ring3.fillAmount - ringSpeed * 2 * Time.deltaTime;
		}
		
		
		
		
		// Death for everyone
		if (dead1 == true && dead2 == true && dead3 == true)
		{
			// Once set, gameOver blocks both pausing and unpausing below for the rest of the
			// scene.
			gameOver = true;
			
			// Waits deathDelay0 (2 s), fades the full-screen overlay in, about 1 s from alpha 0,
			// waits deathDelayFinal (1 s), then loads MainMenu, about 4 s in total at fadeSpeed 1.
			if (deathDelay0 > 0)
				deathDelay0 -= Time.deltaTime;
			else if (deathOverlay0.color.a < 1)
			{
				Color overlayColor = deathOverlay0.color;
				overlayColor.a = deathOverlay0.color.a + fadeSpeed * Time.deltaTime;
				deathOverlay0.color = overlayColor;
			}
			else
			{
				if (deathDelayFinal > 0)
					deathDelayFinal -= Time.deltaTime;
				else
				{
					GetComponent<MusicManager>().Lowpass(true);
					SceneManager.LoadScene("MainMenu");
				}
			}
		}
		
		// Pausing and UnPausing
		if (Input.GetButtonDown(button1Start) && !gameOver && pause == false && !instructions.activeSelf)
			Pause(1);
		else if (Input.GetButtonDown(button2Start) && !gameOver && pause == false && !instructions.activeSelf)
			Pause(2);
		else if (Input.GetButtonDown(button3Start) && !gameOver && pause == false && !instructions.activeSelf)
			Pause(3);
		else if (Input.GetButtonDown(button1Start) && !gameOver && pause1 == true)
			Unpause();
		else if (Input.GetButtonDown(button2Start) && !gameOver && pause2 == true)
			Unpause();
		else if (Input.GetButtonDown(button3Start) && !gameOver && pause3 == true)
			Unpause();
		
		// Main Menu
		if (Input.GetButtonDown(button1L) && Input.GetButton(button1R) || Input.GetButton(button1L) && Input.GetButtonDown(button1R))
			if (pause1 == true)
			{
				// The chord counts when one shoulder button goes down this frame while the other
				// is held, and only for the player who paused. The mixer volume is restored from
				// VolumeSfx first because Pause set it to -80.
				mixer.SetFloat("Volume", PlayerPrefs.GetInt("VolumeSfx", 0));
				SceneManager.LoadScene("MainMenu");
			}
		if (Input.GetButtonDown(button2L) && Input.GetButton(button2R) || Input.GetButton(button2L) && Input.GetButtonDown(button2R))
			if (pause2 == true)
			{
				mixer.SetFloat("Volume", PlayerPrefs.GetInt("VolumeSfx", 0));
				SceneManager.LoadScene("MainMenu");
			}
		if (Input.GetButtonDown(button3L) && Input.GetButton(button3R) || Input.GetButton(button3L) && Input.GetButtonDown(button3R))
			if (pause3 == true)
			{
				mixer.SetFloat("Volume", PlayerPrefs.GetInt("VolumeSfx", 0));
				SceneManager.LoadScene("MainMenu");
			}
		
		// Audio
		if (player1.GetComponent<PlayerHealth>().attackedByEye == true || player2.GetComponent<PlayerHealth>().attackedByEye == true  || player3.GetComponent<PlayerHealth>().attackedByEye == true)
			audioEyeAttack.volume = 0.05f;
		else
			audioEyeAttack.volume = 0;
		
		
		// The warning sound plays at 0.5 while any living player's health is above 0 and below 50;
		// the checks stop at the first match.
		if (player1.GetComponent<PlayerHealth>().health > 0 && player1.GetComponent<PlayerHealth>().health < 50 && player1.GetComponent<PlayerHealth>().dead == false)
			audioDeathTimer.volume = 0.5f;
		else if (player2.GetComponent<PlayerHealth>().health > 0 && player2.GetComponent<PlayerHealth>().health < 50 && player2.GetComponent<PlayerHealth>().dead == false)
			audioDeathTimer.volume = 0.5f;
		else if (player3.GetComponent<PlayerHealth>().health > 0 && player3.GetComponent<PlayerHealth>().health < 50 && player3.GetComponent<PlayerHealth>().dead == false)
			audioDeathTimer.volume = 0.5f;
		else
			audioDeathTimer.volume = 0;
	}

	/// <summary>
	/// Sets timeScale to 0, so deltaTime-based timers and fades in Update stop advancing while
	/// input polling continues. It records which player paused, hides the revive prompt objects and
	/// every player's control prompts, drops the mixer's Volume parameter to -80, turns on the
	/// music low-pass and hides the music display.
	/// </summary>
	public virtual void Pause(int playerId)
	{
		pause = true;
		Time.timeScale = 0;
		gameOverText1.SetActive(false);
		gameOverCost1.SetActive(false);
		gameOverIcon1.SetActive(false);
		gameOverText2.SetActive(false);
		gameOverCost2.SetActive(false);
		gameOverIcon2.SetActive(false);
		gameOverText3.SetActive(false);
		gameOverCost3.SetActive(false);
		gameOverIcon3.SetActive(false);
		if (playerId == 1)
		{
			pause1 = true;
			pauseText1.SetActive(true);
		}
		if (playerId == 2)
		{
			pause2 = true;
			pauseText2.SetActive(true);
		}
		if (playerId == 3)
		{
			pause3 = true;
			pauseText3.SetActive(true);
		}
		
		player1.GetComponent<ControlPrompts>().HideAll();
		player2.GetComponent<ControlPrompts>().HideAll();
		player3.GetComponent<ControlPrompts>().HideAll();
		
		pauseDisplay.SetActive(true);
		mixer.SetFloat("Volume", -80);
		GetComponent<MusicManager>().Lowpass(true);
		musicDisplay.SetActive(false);
	}
	
	/// <summary>
	/// Reverses Pause for whichever player paused: clears all three pause flags, restores timeScale
	/// 1 and reshows the revive prompt objects. It unhides control prompts only for living players,
	/// so the dead stay hidden, and restores the saved VolumeSfx level.
	/// </summary>
	public virtual void Unpause()
	{
		pause = false;
		Time.timeScale = 1;
		pause1 = false;
		pause2 = false;
		pause3 = false;
		pauseDisplay.SetActive(false);
		pauseText1.SetActive(false);
		pauseText2.SetActive(false);
		pauseText3.SetActive(false);
		gameOverText1.SetActive(true);
		gameOverText2.SetActive(true);
		gameOverText3.SetActive(true);
		gameOverCost1.SetActive(true);
		gameOverCost2.SetActive(true);
		gameOverCost3.SetActive(true);
		gameOverIcon1.SetActive(true);
		gameOverIcon2.SetActive(true);
		gameOverIcon3.SetActive(true);
		if (dead1 == false)
			player1.GetComponent<ControlPrompts>().UnhideAll();
		if (dead2 == false)
			player2.GetComponent<ControlPrompts>().UnhideAll();
		if (dead3 == false)
			player3.GetComponent<ControlPrompts>().UnhideAll();
		
		mixer.SetFloat("Volume", PlayerPrefs.GetInt("VolumeSfx", 0));
		GetComponent<MusicManager>().Lowpass(false);
		musicDisplay.SetActive(true);
	}
	
	/// <summary>
	/// Revives one player beside a living teammate. Random.Range(0, 2) returns 0 or 1 and 0 becomes
	/// -1, giving ±1 on x and z. The player's prompt, ring and overlays are reset for the next
	/// death, PlayerHealth is told through Res and FriendRes, and the cost is paid from souls and
	/// then doubled: 1, 2, 4, 8 for that player.
	/// </summary>
	public virtual void Resurrect(int resurrectId)
	{
		rando1 = Random.Range(0, 2);
		rando2 = Random.Range(0, 2);
		if (rando1 == 0)
			rando1 = -1;
		if (rando2 == 0)
			rando2 = -1;
		if (resurrectId == 1)
		{
			dead1 = false;
			// Update calls Resurrect(1) only when players 2 and 3 are not both dead, so a dead
			// player 3 means player 2 is alive here. With both alive, player 2 at x = 5 and player
			// 3 at x = 3 puts player 1 at player 2; equal x picks player 3.
			if (dead3 == true)
				player1Trans.position = player2Trans.position;
			else if (dead2 == true)
				player1Trans.position = player3Trans.position;
			else if (player2Trans.position.x > player3Trans.position.x)
				player1Trans.position = player2Trans.position;
			else
				player1Trans.position = player3Trans.position;
			player1Trans.position = player1Trans.position + new Vector3(rando1, 0, rando2);
			ring1.fillAmount = 0;
			deathText1.color = Color.white;
			deathCost1.color = Color.white;
			deathIcon1.color = Color.white;
			Color textColor = deathText1.color;
			textColor.a = 0;
			deathText1.color = textColor;
			Color costColor = deathCost1.color;
			costColor.a = 0;
			deathCost1.color = costColor;
			Color iconColor = deathIcon1.color;
			iconColor.a = 0;
			deathIcon1.color = iconColor;
			// Alpha 1 on the second overlay, alpha 0 on the first and deathDelay1 = 1 return
			// Update's death sequence to its starting values.
			Color overlayBColor = deathOverlay1b.color;
			overlayBColor.a = 1;
			deathOverlay1b.color = overlayBColor;
			deathOverlay1bObj.SetActive(false);
			Color overlayColor = deathOverlay1.color;
			overlayColor.a = 0;
			deathOverlay1.color = overlayColor;
			deathOverlay1.gameObject.SetActive(false);
			deathDelay1 = 1;
			player1.GetComponent<ControlPrompts>().MaybeUnhideAll();
			player1.SetActive(true);
			player1.GetComponent<PlayerHealth>().Res();
			player2.GetComponent<PlayerHealth>().FriendRes();
			player3.GetComponent<PlayerHealth>().FriendRes();
			// Update calls this only when souls >= resurrectCost1, so on that path the count stays
			// at or above 0; the label then shows the doubled price of the next revive.
			souls -= resurrectCost1;
			resurrectCost1 *= 2;
			deathCost1.text = "(-" + resurrectCost1 + " SOULS)";
		}
		if (resurrectId == 2)
		{
			dead2 = false;
			// Player 2 spawns at the only living teammate, or with both alive at player 1 when its
			// x is greater and otherwise at player 3.
			if (dead3 == true)
				player2Trans.position = player1Trans.position;
			else if (dead1 == true)
				player2Trans.position = player3Trans.position;
			else if (player1Trans.position.x > player3Trans.position.x)
				player2Trans.position = player1Trans.position;
			else
				player2Trans.position = player3Trans.position;
			player2Trans.position = player2Trans.position + new Vector3(rando1, 0, rando2);
			ring2.fillAmount = 0;
			deathText2.color = Color.white;
			deathCost2.color = Color.white;
			deathIcon2.color = Color.white;
			Color textColor = deathText2.color;
			textColor.a = 0;
			deathText2.color = textColor;
			Color costColor = deathCost2.color;
			costColor.a = 0;
			deathCost2.color = costColor;
			Color iconColor = deathIcon2.color;
			iconColor.a = 0;
			deathIcon2.color = iconColor;
			Color overlayBColor = deathOverlay2b.color;
			overlayBColor.a = 1;
			deathOverlay2b.color = overlayBColor;
			deathOverlay2bObj.SetActive(false);
			Color overlayColor = deathOverlay2.color;
			overlayColor.a = 0;
			deathOverlay2.color = overlayColor;
			deathOverlay2.gameObject.SetActive(false);
			deathDelay2 = 1;
			player2.GetComponent<ControlPrompts>().MaybeUnhideAll();
			player2.SetActive(true);
			player2.GetComponent<PlayerHealth>().Res();
			player1.GetComponent<PlayerHealth>().FriendRes();
			player3.GetComponent<PlayerHealth>().FriendRes();
			souls -= resurrectCost2;
			resurrectCost2 *= 2;
			deathCost2.text = "(-" + resurrectCost2 + " SOULS)";
		}
		if (resurrectId == 3)
		{
			dead3 = false;
			// Player 3 spawns at the only living teammate, or with both alive at player 1 when its
			// x is greater and otherwise at player 2.
			if (dead2 == true)
				player3Trans.position = player1Trans.position;
			else if (dead1 == true)
				player3Trans.position = player2Trans.position;
			else if (player1Trans.position.x > player2Trans.position.x)
				player3Trans.position = player1Trans.position;
			else
				player3Trans.position = player2Trans.position;
			player3Trans.position = player3Trans.position + new Vector3(rando1, 0, rando2);
			ring3.fillAmount = 0;
			deathText3.color = Color.white;
			deathCost3.color = Color.white;
			deathIcon3.color = Color.white;
			Color textColor = deathText3.color;
			textColor.a = 0;
			deathText3.color = textColor;
			Color costColor = deathCost3.color;
			costColor.a = 0;
			deathCost3.color = costColor;
			Color iconColor = deathIcon3.color;
			iconColor.a = 0;
			deathIcon3.color = iconColor;
			Color overlayBColor = deathOverlay3b.color;
			overlayBColor.a = 1;
			deathOverlay3b.color = overlayBColor;
			deathOverlay3bObj.SetActive(false);
			Color overlayColor = deathOverlay3.color;
			overlayColor.a = 0;
			deathOverlay3.color = overlayColor;
			deathOverlay3.gameObject.SetActive(false);
			deathDelay3 = 1;
			player3.GetComponent<ControlPrompts>().MaybeUnhideAll();
			player3.SetActive(true);
			player3.GetComponent<PlayerHealth>().Res();
			player1.GetComponent<PlayerHealth>().FriendRes();
			player2.GetComponent<PlayerHealth>().FriendRes();
			souls -= resurrectCost3;
			resurrectCost3 *= 2;
			deathCost3.text = "(-" + resurrectCost3 + " SOULS)";
		}
		
		// Refreshes the shared label after the cost is spent, using the same singular rule as
		// GetSoul.
		if (souls == 1)
			soulsText.text = "1 SOUL COLLECTED";
		else
			soulsText.text = "" + souls + " SOULS COLLECTED";
	}
}
