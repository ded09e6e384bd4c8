/*
 * Lets one player browse a ring of outfits with the stick, turn a model so the chosen outfit faces
 * front, and spend "souls" to unlock or equip it. Start builds this player's input names from
 * saved mappings. OnEnable reloads the equipped outfit and resets the nearby panels. Update polls
 * input every frame, and both Browse and the confirm button end in UpdateInfo, which redraws the
 * labels, colours, prompts and lock icons from PlayerPrefs. The state shared through PlayerPrefs
 * is "Skin"+titlePlayerId for the equipped index, "Skin"+titlePlayerId+index for an unlocked flag,
 * and "souls" for the balance, which defaults to 6.
 */
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.UI;

[System.Serializable]
public class MenuCustomizeSkins : MonoBehaviour
{
	/// <summary>
	/// playerId picks which saved controller mapping Start reads. titlePlayerId picks the skin save
	/// keys and the header text.
	/// </summary>
	public int playerId = 1;
	public int titlePlayerId;
	private int controllerId;
	private float axisStickX;
	private float axisStickY;
	private string buttonStart;
	private string buttonA;
	private string buttonB;
	private string buttonX;
	private string buttonY;
	private string buttonL;
	private string buttonR;
	private string stickX;
	private string stickY;
	private string controllerType;
	private bool browsing;
	private bool browsingDirection;
	/// <summary>
	/// Counts down between repeated steps while the stick is held. Update sets it to 0 whenever the
	/// stick is centred, so a fresh push steps at once.
	/// </summary>
	private float browsingTimer = 0.25f;
	private float browsingTimerMax = 0.25f;
	private bool done;
	private float axisX;
	private float axisY;
	private int outfitSelected;
	public GameObject outfits;
	public Transform outfitsTrans;
	/// <summary>
	/// Indexed by outfitSelected, as are names, descriptions, costs and locks. Browse cycles
	/// through 0 to 6, so each array needs at least seven entries.
	/// </summary>
	public Vector3[] rotations;
	private float rotateSpeed = 5;
	public Text titleText;
	public Text nameText;
	public Text descriptionText;
	public string[] names;
	public string[] descriptions;
	public int[] costs;
	public GameObject[] locks;
	public Text costText;
	public Text equipText;
	public Image equipHighlight;
	public Text unlockText;
	public Image unlockHighlight;
	public GameObject controlEquip;
	public GameObject controlUnlock;
	public GameObject checkEquip;
	public Text soulsText;
	public GameObject bgShadow;
	public GameObject colorBox;
	public GameObject stickerBox;
	public GameObject accessoryBox;
	public GameObject descriptionBox;
	public GameObject statsBox;
	public GameObject previousMenu;
	public GameObject nextMenu;
	public AudioSource aud;
	public AudioClip audioBrowse;
	public AudioClip audioFlip;
	public AudioClip audioEquip;
	public AudioClip audioUnlock;
	public AudioClip audioInvalid;
	public GameObject shrineSensor;
	
	public virtual void Start()
	{
		// Each input name is controllerId written in front of the saved text. For example,
		// controllerId 2 and a saved "Button3" give "2Button3". The result must be an axis or
		// button that exists in the project's input settings, because Input.GetAxis and
		// Input.GetButtonDown look it up by that name.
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
		// Decides which button confirms in Update: A for "xbox" or "playstation", and B for any
		// other type, including the default "none".
		controllerType = PlayerPrefs.GetString(string.Empty + playerId + "Type", "none");
	}
	
	public virtual void OnEnable()
	{
		statsBox.SetActive(false);
		// OnEnable runs each time the page is shown. It restarts the selection on the equipped
		// outfit and snaps the model there instead of easing it.
		outfitSelected = PlayerPrefs.GetInt("Skin" + titlePlayerId + string.Empty, 0);
		outfitsTrans.localRotation = Quaternion.Euler(rotations[outfitSelected]);
		bgShadow.SetActive(true);
		colorBox.SetActive(false);
		stickerBox.SetActive(false);
		accessoryBox.SetActive(false);
		descriptionBox.SetActive(true);
		shrineSensor.SetActive(false);
		UpdateInfo();
	}
	
	public virtual void Update()
	{
		axisStickX = Input.GetAxis(stickX);
		axisStickY = Input.GetAxis(stickY);
		// There is a ±0.5 deadzone. browsingDirection true means stepping to the next outfit, and
		// false means the previous one.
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
			// Example: the stick is pushed right while the timer is 0, so Browse runs now and the
			// timer becomes 0.25. While the stick stays held, the timer drains by deltaTime, and
			// the next step comes about 0.25 s later.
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
		// The interpolation factor is rotateSpeed * deltaTime. At 60 fps that is about 0.083, so
		// each frame closes roughly 8% of the remaining angle toward the selected outfit's
		// rotation.
		outfitsTrans.localRotation = Quaternion.Slerp(outfitsTrans.localRotation, Quaternion.Euler(rotations[outfitSelected]), rotateSpeed * Time.deltaTime);
		// R wins over L in the same frame. Disabling this object does not stop the current call,
		// so the confirm check below still runs in this frame.
		if(Input.GetButtonDown(buttonR))
		{
			nextMenu.SetActive(true);
			gameObject.SetActive(false);
			aud.PlayOneShot(audioFlip, 0.1f);
		}
		else if(Input.GetButtonDown(buttonL))
		{
			previousMenu.SetActive(true);
			gameObject.SetActive(false);
			aud.PlayOneShot(audioFlip, 0.1f);
		}
		// One press either buys the selected outfit or equips it, depending on its unlocked flag.
		if((Input.GetButtonDown(buttonB) && controllerType != "xbox" && controllerType != "playstation") || (Input.GetButtonDown(buttonA) && (controllerType == "xbox" || controllerType == "playstation")))
		{
			if(PlayerPrefs.GetInt("Skin" + titlePlayerId + outfitSelected + string.Empty, 0) == 0)
			{
				// Example: with 6 souls and a cost of 4, the outfit is flagged 1, equipped at
				// once, and the balance drops to 2.
				if(PlayerPrefs.GetInt("souls", 6) >= costs[outfitSelected])
				{
					PlayerPrefs.SetInt("Skin" + titlePlayerId + outfitSelected + string.Empty, 1);
					PlayerPrefs.SetInt("Skin" + titlePlayerId + string.Empty, outfitSelected);
					PlayerPrefs.SetInt("souls", PlayerPrefs.GetInt("souls", 6) - costs[outfitSelected]);
					aud.PlayOneShot(audioUnlock, 0.1f);
				}
				else
				{
					aud.PlayOneShot(audioInvalid, 0.1f);
				}
			}
			else if(PlayerPrefs.GetInt("Skin" + titlePlayerId + outfitSelected + string.Empty, 0) == 1)
			{
				PlayerPrefs.SetInt("Skin" + titlePlayerId + string.Empty, outfitSelected);
				aud.PlayOneShot(audioEquip, 0.1f);
			}
			UpdateInfo();
		}
	}
	
	/// <summary>
	/// The wrap bounds 0 and 6 are fixed numbers and do not depend on names.Length. Going right
	/// from 6 gives 0, and going left from 0 gives 6.
	/// </summary>
	public virtual void Browse()
	{
		if(browsingDirection == true)
		{
			if(outfitSelected == 6)
			{
				outfitSelected = 0;
			}
			else
			{
				outfitSelected ++;
			}
		}
		else
		{
			if(outfitSelected == 0)
			{
				outfitSelected = 6;
			}
			else
			{
				outfitSelected --;
			}
		}
		aud.PlayOneShot(audioBrowse, 0.1f);
		UpdateInfo();
	}
	
	/// <summary>
	/// Chooses one of three display states: locked, unlocked but not equipped, or equipped. An
	/// action that is available is shown at text alpha 1 and highlight alpha 0.5, and one that is
	/// not is shown at 0.5 and 0.25.
	/// </summary>
	public virtual void UpdateInfo()
	{
		titleText.text = "PLAYER " + titlePlayerId + string.Empty;
		nameText.text = names[outfitSelected];
		descriptionText.text = descriptions[outfitSelected];
		// A balance of exactly 1 uses the singular form. Every other value, including 0, uses
		// "SOULS".
		if(PlayerPrefs.GetInt("souls", 6) == 1)
		{
			soulsText.text = "1 SOUL";
		}
		else
		{
			soulsText.text = string.Empty + PlayerPrefs.GetInt("souls", 6) + " SOULS";
		}
		if(PlayerPrefs.GetInt("Skin" + titlePlayerId + outfitSelected + string.Empty, 0) == 0)
		{
			if(costs[outfitSelected] == 1)
			{
				costText.text = "cost: " + costs[outfitSelected] + " soul";
			}
			else
			{
				costText.text = "cost: " + costs[outfitSelected] + " souls";
			}
			Color equipTextColor = equipText.color;
			equipTextColor.a = 0.5f;
			equipText.color = equipTextColor;
			Color equipHighlightColor = equipHighlight.color;
			equipHighlightColor.a = 0.25f;
			equipHighlight.color = equipHighlightColor;
			controlEquip.SetActive(false);
			// If the balance covers the cost, the unlock prompt is shown bright with a white cost.
			// Otherwise the cost turns red and the prompt is hidden.
			if(PlayerPrefs.GetInt("souls", 6) >= costs[outfitSelected])
			{
				costText.color = Color.white;
				Color unlockTextColor = unlockText.color;
				unlockTextColor.a = 1f;
				unlockText.color = unlockTextColor;
				Color unlockHighlightColor = unlockHighlight.color;
				unlockHighlightColor.a = 0.5f;
				unlockHighlight.color = unlockHighlightColor;
				controlUnlock.SetActive(true);
			}
			else
			{
				costText.color = Color.red;
				Color unlockTextColor = unlockText.color;
				unlockTextColor.a = 0.5f;
				unlockText.color = unlockTextColor;
				Color unlockHighlightColor = unlockHighlight.color;
				unlockHighlightColor.a = 0.25f;
				unlockHighlight.color = unlockHighlightColor;
				controlUnlock.SetActive(false);
			}
			Color nameTextColor = nameText.color;
			nameTextColor.a = 0.5f;
			nameText.color = nameTextColor;
			Color descriptionTextColor = descriptionText.color;
			descriptionTextColor.a = 0.5f;
			descriptionText.color = descriptionTextColor;
			checkEquip.SetActive(false);
		}
		else if(PlayerPrefs.GetInt("Skin" + titlePlayerId + outfitSelected + string.Empty, 0) == 1 && PlayerPrefs.GetInt("Skin" + titlePlayerId + string.Empty, 0) != outfitSelected)
		{
			costText.text = string.Empty;
			costText.color = Color.white;
			Color equipTextColor = equipText.color;
			equipTextColor.a = 1f;
			equipText.color = equipTextColor;
			Color equipHighlightColor = equipHighlight.color;
			equipHighlightColor.a = 0.5f;
			equipHighlight.color = equipHighlightColor;
			Color unlockTextColor = unlockText.color;
			unlockTextColor.a = 0.5f;
			unlockText.color = unlockTextColor;
			Color unlockHighlightColor = unlockHighlight.color;
			unlockHighlightColor.a = 0.25f;
			unlockHighlight.color = unlockHighlightColor;
			controlEquip.SetActive(true);
			controlUnlock.SetActive(false);
			Color nameTextColor = nameText.color;
			nameTextColor.a = 1f;
			nameText.color = nameTextColor;
			Color descriptionTextColor = descriptionText.color;
			descriptionTextColor.a = 1f;
			descriptionText.color = descriptionTextColor;
			checkEquip.SetActive(false);
		}
		else if(PlayerPrefs.GetInt("Skin" + titlePlayerId + string.Empty, 0) == outfitSelected)
		{
			costText.text = "(equipped)";
			costText.color = Color.green;
			Color equipTextColor = equipText.color;
			equipTextColor.a = 0.5f;
			equipText.color = equipTextColor;
			Color equipHighlightColor = equipHighlight.color;
			equipHighlightColor.a = 0.25f;
			equipHighlight.color = equipHighlightColor;
			Color unlockTextColor = unlockText.color;
			unlockTextColor.a = 0.5f;
			unlockText.color = unlockTextColor;
			Color unlockHighlightColor = unlockHighlight.color;
			unlockHighlightColor.a = 0.25f;
			unlockHighlight.color = unlockHighlightColor;
			controlEquip.SetActive(false);
			controlUnlock.SetActive(false);
			Color nameTextColor = nameText.color;
			nameTextColor.a = 1f;
			nameText.color = nameTextColor;
			Color descriptionTextColor = descriptionText.color;
			descriptionTextColor.a = 1f;
			descriptionText.color = descriptionTextColor;
			checkEquip.SetActive(true);
		}
		// Loops over names.Length, so locks needs at least as many entries. Each outfit's lock
		// icon shows while its unlocked flag is 0.
		for(int i = 0; i < names.Length; ++i)
		{
			if(PlayerPrefs.GetInt("Skin" + titlePlayerId + i + string.Empty, 0) == 0)
			{
				locks[i].SetActive(true);
			}
			else
			{
				locks[i].SetActive(false);
			}
		}
	}
}
