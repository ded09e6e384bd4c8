/// <summary>
/// Runs one page of a car customization menu for a single player, letting them browse numbered
/// items of one type, unlock them with souls or equip them, and storing everything in PlayerPrefs.
/// Start builds the player's input names once. OnEnable restores the saved choice and shows the
/// matching panels. Update reads the stick for repeated browsing, the shoulder buttons to switch
/// pages, and a confirm button to buy or equip. UpdateInfo redraws the lock, select and check
/// markers, the cost and button states, and the car preview, then calls UpdateStats, which sets the
/// stat bars from the parts shown on that preview.
/// </summary>
[System.Serializable]
public class MenuCustomizeCar : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Used as the prefix of every per-player PlayerPrefs key read in Start, so player 1 reads keys
	/// such as "1A" and "1StickX".
	/// </summary>
	public  int      playerId         = 1;
	public  string   title;
	/// <summary>
	/// Picks the PlayerPrefs keys this page uses: "Car" + customizeType holds the equipped index
	/// (-1 when nothing is equipped), and "Car" + customizeType + index holds 1 when that item is
	/// unlocked, 0 or missing when locked.
	/// </summary>
	public  string   customizeType;
	/// <summary>
	/// Highest index Browse can reach, inclusive, so costs, selects and checks need at least
	/// selectMax + 1 entries (9 with the default of 8).
	/// </summary>
	public  int      selectMax        = 8;
	private int      controllerId;
	private float    axisStickX;
	private float    axisStickY;
	private string   buttonStart;
	private string   buttonA;
	private string   buttonB;
	private string   buttonX;
	private string   buttonY;
	private string   buttonL;
	private string   buttonR;
	private string   stickX;
	private string   stickY;
	private string   controllerType;
	private bool     browsing;
	/// <summary>
	/// True steps right (index up), false steps left; set from the stick's sign in Update.
	/// </summary>
	private bool     browsingDirection =  true;
	/// <summary>
	/// Countdown until the next repeated step while the stick is held; 0 means the next frame steps
	/// at once.
	/// </summary>
	private float    browsingTimer     =  0.25f;
	private float    browsingTimerMax  =  0.25f;
	private bool     done;
	private float    axisX;
	private float    axisY;
	private int      selected;
	public  UnityEngine.UI.Text titleText;
	public  UnityEngine.UI.Text nameText;
	public  UnityEngine.UI.Text descriptionText;
	public  int[]    costs;
	public  UnityEngine.GameObject[] selects;
	public  UnityEngine.GameObject[] checks;
	public  UnityEngine.GameObject[] locks;
	public  UnityEngine.GameObject carLock;
	public  UnityEngine.GameObject carObject;
	public  UnityEngine.UI.Text costText;
	public  UnityEngine.UI.Text equipText;
	public  UnityEngine.UI.Image equipHighlight;
	public  UnityEngine.UI.Text unlockText;
	public  UnityEngine.UI.Image unlockHighlight;
	public  UnityEngine.GameObject controlEquip;
	public  UnityEngine.GameObject controlUnlock;
	public  UnityEngine.GameObject checkEquip;
	public  UnityEngine.UI.Text soulsText;
	public  UnityEngine.GameObject bgShadow;
	public  UnityEngine.GameObject colorBox;
	public  UnityEngine.GameObject stickerBox;
	public  UnityEngine.GameObject accessoryBox;
	public  UnityEngine.GameObject descriptionBox;
	public  UnityEngine.GameObject statsBox;
	public  UnityEngine.GameObject previousMenu;
	public  UnityEngine.GameObject nextMenu;
	public  string[] names;
	public  string[] descriptions;
	public  UnityEngine.AudioSource aud;
	public  UnityEngine.AudioClip audioBrowse;
	public  UnityEngine.AudioClip audioFlip;
	public  UnityEngine.AudioClip audioEquip;
	public  UnityEngine.AudioClip audioUnlock;
	public  UnityEngine.AudioClip audioInvalid;
	public  UnityEngine.GameObject barSpeed2;
	public  UnityEngine.GameObject barSpeed3;
	public  UnityEngine.GameObject barAcceleration2;
	public  UnityEngine.GameObject barAcceleration3;
	public  UnityEngine.GameObject barSteering2;
	public  UnityEngine.GameObject barSteering3;
	public  UnityEngine.GameObject barEnergy2;
	public  UnityEngine.GameObject barEnergy3;
	public virtual void Start()
	{
		// Input names are the controller id glued to the stored name, e.g. id 2 and a stored
		// "Button3" give "2Button3"; unset buttons fall back to "Button0".
		controllerId   =  UnityEngine.PlayerPrefs.GetInt(string.Empty + playerId + "ControllerId", 0);
		buttonStart    =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "Start", "Button0");
		buttonA        =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "A", "Button0");
		buttonB        =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "B", "Button0");
		buttonX        =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "X", "Button0");
		buttonY        =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "Y", "Button0");
		buttonL        =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "L", "Button0");
		buttonR        =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "R", "Button0");
		stickX         =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "StickX", "StickX");
		stickY         =  controllerId + UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "StickY", "StickY");
		// Checked in Update to choose which button confirms: A on "xbox" or "playstation", B on
		// any other type.
		controllerType =  UnityEngine.PlayerPrefs.GetString(string.Empty + playerId + "Type", "none");
	}

	public virtual void OnEnable()
	{
		UpdateInfo();
		statsBox.SetActive(true);
		// A stored -1 means nothing is equipped yet, so the cursor starts on item 0 rather than
		// using -1 as an index.
		if (UnityEngine.PlayerPrefs.GetInt("Car" + customizeType, 0) == -1)
		{
			selected = 0;
		}
		else
		{
			selected = UnityEngine.PlayerPrefs.GetInt("Car" + customizeType, 0);
		}
		bgShadow.SetActive(false);
		// Only "Color" and "Sticker" switch panels here; any other type leaves the panels as they
		// were.
		if (customizeType == "Color")
		{
			colorBox.SetActive(true);
			stickerBox.SetActive(false);
			accessoryBox.SetActive(false);
			descriptionBox.SetActive(true);
		}
		else if (customizeType == "Sticker")
		{
			colorBox.SetActive(false);
			stickerBox.SetActive(true);
			accessoryBox.SetActive(false);
			descriptionBox.SetActive(true);
		}
		// Called again here so the markers and preview use the selection just loaded.
		UpdateInfo();
	}

	public virtual void Update()
	{
		axisStickX  =  UnityEngine.Input.GetAxis(stickX);
		axisStickY  =  UnityEngine.Input.GetAxis(stickY);
		// The stick must pass half of its range either way to count as browsing; inside that dead
		// zone browsing stops and the timer is cleared.
		if (axisStickX > 0.5f)
		{
			browsing           =  true;
			browsingDirection  =  true;
		}
		else if (axisStickX < -0.5f)
		{
			browsing           =  true;
			browsingDirection  =  false;
		}
		else
		{
			browsing       =  false;
			browsingTimer  =  0;
		}
		if (browsing)
		{
			// Steps once as soon as the stick is pushed, then waits browsingTimerMax between
			// steps: held right for 0.6 s, the cursor moves at about 0, 0.25 and 0.5 s.
			if (browsingTimer <= 0)
			{
				browsingTimer = browsingTimerMax;
				Browse();
			}
			else
			{
				browsingTimer -= UnityEngine.Time.deltaTime;
			}
		}
		if (UnityEngine.Input.GetButtonDown(buttonR))
		{
			// Turning the next page on runs its OnEnable, which reloads its own selection; this
			// page's state stays in its fields until it is enabled again.
			nextMenu.SetActive(true);
			this.gameObject.SetActive(false);
			aud.PlayOneShot(audioFlip, 0.1f);
		}
		else if (UnityEngine.Input.GetButtonDown(buttonL))
		{
			previousMenu.SetActive(true);
			this.gameObject.SetActive(false);
			aud.PlayOneShot(audioFlip, 0.1f);
		}
		if ((UnityEngine.Input.GetButtonDown(buttonB) && controllerType != "xbox" && controllerType != "playstation") || (UnityEngine.Input.GetButtonDown(buttonA) && (controllerType == "xbox" || controllerType == "playstation")))
		{
			// A locked item is bought if the player has enough souls; an unlocked item is only
			// equipped; any other stored value does nothing beyond the redraw.
			if (UnityEngine.PlayerPrefs.GetInt("Car" + customizeType + selected, 0) == 0)
			{
				// Souls default to 6 when the key has never been written.
				if (UnityEngine.PlayerPrefs.GetInt("souls", 6) >= costs[selected])
				{
					// Buying unlocks, equips and pays together: with 6 souls and a cost of 4, the
					// item becomes 1, is equipped, and souls drop to 2.
					UnityEngine.PlayerPrefs.SetInt("Car" + customizeType + selected, 1);
					UnityEngine.PlayerPrefs.SetInt("Car" + customizeType, selected);
					UnityEngine.PlayerPrefs.SetInt("souls", UnityEngine.PlayerPrefs.GetInt("souls", 6) - costs[selected]);
					aud.PlayOneShot(audioUnlock, 0.1f);
				}
				else
				{
					aud.PlayOneShot(audioInvalid, 0.1f);
				}
			}
			else if (UnityEngine.PlayerPrefs.GetInt("Car" + customizeType + selected, 0) == 1)
			{
				UnityEngine.PlayerPrefs.SetInt("Car" + customizeType, selected);
				aud.PlayOneShot(audioEquip, 0.1f);
			}
			UpdateInfo();
		}
	}

	public virtual void Browse()
	{
		if (browsingDirection)
		{
			// Clamps rather than wraps: the index stays within 0..selectMax and no sound plays at
			// either end.
			if (selected < selectMax)
			{
				selected++;
				aud.PlayOneShot(audioBrowse, 0.1f);
			}
		}
		else if (selected > 0)
		{
			selected--;
			aud.PlayOneShot(audioBrowse, 0.1f);
		}
		UpdateInfo();
	}

	public virtual void UpdateInfo()
	{
		// Every item's select and check markers are cleared in this loop, so selects and checks
		// need at least locks.Length entries; a null locks entry just gets no lock icon.
		for (int i = 0; i < locks.Length; i++)
		{
			if (locks[i] != null)
			{
				if (UnityEngine.PlayerPrefs.GetInt("Car" + customizeType + i, 0) == 0)
				{
					locks[i].SetActive(true);
				}
				else
				{
					locks[i].SetActive(false);
				}
			}
			selects[i].SetActive(false);
			checks[i].SetActive(false);
		}
		selects[selected].SetActive(true);
		// The check marks the equipped item, which may differ from the selected one; skipped when
		// the stored value is -1.
		if (UnityEngine.PlayerPrefs.GetInt("Car" + customizeType, 0) > -1)
		{
			checks[UnityEngine.PlayerPrefs.GetInt("Car" + customizeType, 0)].SetActive(true);
		}
		titleText.text = title;
		// Chooses the singular label only for exactly one soul, e.g. 6 gives "6 SOULS".
		if (UnityEngine.PlayerPrefs.GetInt("souls", 6) == 1)
		{
			soulsText.text = "1 SOUL";
		}
		else
		{
			soulsText.text = string.Empty + UnityEngine.PlayerPrefs.GetInt("souls", 6) + " SOULS";
		}
		if (customizeType == "Color")
		{
			// The preview shows the selected color with the saved sticker and accessories;
			// properties on the "CarFake" component are set by name, then its update methods
			// redraw it.
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "skin", selected);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "sticker", UnityEngine.PlayerPrefs.GetInt("CarSticker", 0));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryBack", UnityEngine.PlayerPrefs.GetInt("CarAccessoryBack", 0));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryMiddle", UnityEngine.PlayerPrefs.GetInt("CarAccessoryMiddle", 0));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryFront", UnityEngine.PlayerPrefs.GetInt("CarAccessoryFront", 0));
			UnityScript.Lang.UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateSkin", new object[0], typeof(UnityEngine.MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateSticker", new object[0], typeof(UnityEngine.MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateAccessory", new object[0], typeof(UnityEngine.MonoBehaviour));
			nameText.text         =  "";
			descriptionText.text  =  "";
		}
		if (customizeType == "Sticker")
		{
			// The reverse of the color page: the saved color is kept and the selected sticker is
			// previewed.
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "skin", UnityEngine.PlayerPrefs.GetInt("CarColor", 0));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "sticker", selected);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryBack", UnityEngine.PlayerPrefs.GetInt("CarAccessoryBack", 0));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryMiddle", UnityEngine.PlayerPrefs.GetInt("CarAccessoryMiddle", 0));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryFront", UnityEngine.PlayerPrefs.GetInt("CarAccessoryFront", 0));
			UnityScript.Lang.UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateSkin", new object[0], typeof(UnityEngine.MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateSticker", new object[0], typeof(UnityEngine.MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateAccessory", new object[0], typeof(UnityEngine.MonoBehaviour));
			nameText.text         =  "";
			descriptionText.text  =  "";
		}
		// Three states drive the buttons: locked (show cost, only unlock may be active), unlocked
		// but not equipped (equip active), and equipped (both dimmed, green label).
		if (UnityEngine.PlayerPrefs.GetInt("Car" + customizeType + selected, 0) == 0)
		{
			if (costs[selected] == 1)
			{
				costText.text = "cost: " + costs[selected] + " soul";
			}
			else
			{
				costText.text = "cost: " + costs[selected] + " souls";
			}
			SetAlpha(equipText, 0.5f);
			SetAlpha(equipHighlight, 0.25f);
			controlEquip.SetActive(false);
			// Cost turns red and the unlock control hides when souls fall short, matching the
			// check Update makes before buying.
			if (UnityEngine.PlayerPrefs.GetInt("souls", 6) >= costs[selected])
			{
				costText.color        =  UnityEngine.Color.white;
				SetAlpha(unlockText, 1);
				SetAlpha(unlockHighlight, 0.5f);
				controlUnlock.SetActive(true);
			}
			else
			{
				costText.color        =  UnityEngine.Color.red;
				SetAlpha(unlockText, 0.5f);
				SetAlpha(unlockHighlight, 0.25f);
				controlUnlock.SetActive(false);
			}
			SetAlpha(nameText, 0.5f);
			SetAlpha(descriptionText, 0.5f);
			checkEquip.SetActive(false);
			carLock.SetActive(true);
		}
		else if (UnityEngine.PlayerPrefs.GetInt("Car" + customizeType + selected, 0) == 1 && UnityEngine.PlayerPrefs.GetInt("Car" + customizeType, 0) != selected)
		{
			costText.text        =  "";
			costText.color       =  UnityEngine.Color.white;
			SetAlpha(equipText, 1);
			SetAlpha(equipHighlight, 0.5f);
			SetAlpha(unlockText, 0.5f);
			SetAlpha(unlockHighlight, 0.25f);
			controlEquip.SetActive(true);
			controlUnlock.SetActive(false);
			SetAlpha(nameText, 1);
			SetAlpha(descriptionText, 1);
			checkEquip.SetActive(false);
			carLock.SetActive(false);
		}
		else if (UnityEngine.PlayerPrefs.GetInt("Car" + customizeType, 0) == selected)
		{
			costText.text      =  "(equipped)";
			costText.color     =  UnityEngine.Color.green;
			SetAlpha(equipText, 0.5f);
			SetAlpha(equipHighlight, 0.25f);
			SetAlpha(unlockText, 0.5f);
			SetAlpha(unlockHighlight, 0.25f);
			controlEquip.SetActive(false);
			controlUnlock.SetActive(false);
			SetAlpha(nameText, 1);
			SetAlpha(descriptionText, 1);
			checkEquip.SetActive(true);
			carLock.SetActive(false);
		}
		// Runs last so the stat bars read the preview parts just set above.
		UpdateStats();
	}

	/// <summary>
	/// Color is a struct, so it is copied, changed and assigned back; writing graphic.color.a
	/// directly would not compile.
	/// </summary>
	private void SetAlpha(UnityEngine.UI.Graphic graphic, float alpha)
	{
		UnityEngine.Color color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}

	/// <summary>
	/// Looks up the named list ("stickers" or "accessories") on the preview's "CarFake" component,
	/// takes the element at index, and returns true only when its activeSelf is true.
	/// </summary>
	private bool IsPartActive(string partList, int index)
	{
		return Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), partList, new object[]{index}), "activeSelf"), true);
	}

	public virtual void UpdateStats()
	{
		// Each stat gets one extra bar when either of its two stickers or its accessory is shown,
		// and two bars when a sticker and the accessory are both shown: sticker 1 plus accessory 1
		// lights both speed bars, sticker 2 alone lights only barSpeed2.
		if ((IsPartActive("stickers", 1) || IsPartActive("stickers", 2)) && IsPartActive("accessories", 1))
		{
			barSpeed2.SetActive(true);
			barSpeed3.SetActive(true);
		}
		else if (IsPartActive("stickers", 1) || IsPartActive("stickers", 2) || IsPartActive("accessories", 1))
		{
			barSpeed2.SetActive(true);
			barSpeed3.SetActive(false);
		}
		else
		{
			barSpeed2.SetActive(false);
			barSpeed3.SetActive(false);
		}
		if ((IsPartActive("stickers", 3) || IsPartActive("stickers", 4)) && IsPartActive("accessories", 2))
		{
			barAcceleration2.SetActive(true);
			barAcceleration3.SetActive(true);
		}
		else if (IsPartActive("stickers", 3) || IsPartActive("stickers", 4) || IsPartActive("accessories", 2))
		{
			barAcceleration2.SetActive(true);
			barAcceleration3.SetActive(false);
		}
		else
		{
			barAcceleration2.SetActive(false);
			barAcceleration3.SetActive(false);
		}
		// Steering uses stickers 5 and 6 with accessory 7.
		if ((IsPartActive("stickers", 5) || IsPartActive("stickers", 6)) && IsPartActive("accessories", 7))
		{
			barSteering2.SetActive(true);
			barSteering3.SetActive(true);
		}
		else if (IsPartActive("stickers", 5) || IsPartActive("stickers", 6) || IsPartActive("accessories", 7))
		{
			barSteering2.SetActive(true);
			barSteering3.SetActive(false);
		}
		else
		{
			barSteering2.SetActive(false);
			barSteering3.SetActive(false);
		}
		// Energy uses stickers 7 and 8 with accessory 8.
		if ((IsPartActive("stickers", 7) || IsPartActive("stickers", 8)) && IsPartActive("accessories", 8))
		{
			barEnergy2.SetActive(true);
			barEnergy3.SetActive(true);
		}
		else if (IsPartActive("stickers", 7) || IsPartActive("stickers", 8) || IsPartActive("accessories", 8))
		{
			barEnergy2.SetActive(true);
			barEnergy3.SetActive(false);
		}
		else
		{
			barEnergy2.SetActive(false);
			barEnergy3.SetActive(false);
		}
	}

	public virtual void Main()
	{
	}
}
