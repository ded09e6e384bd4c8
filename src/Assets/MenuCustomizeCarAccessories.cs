/*
 * Runs one page of a car customization menu in which a controller browses nine accessory slots,
 * unlocks them by spending souls and equips them, with all of that state kept in PlayerPrefs.
 * Start builds the player's input names, and OnEnable puts the cursor back on the saved equipped
 * slot and switches the side panels. Update turns stick motion into Browse calls and the confirm
 * button into unlock or equip writes. Browse and every confirm end in UpdateInfo, which first
 * recomputes the slot group through UpdatePosition, then redraws the grid, labels and preview car,
 * and last calls UpdateStats to light the stat bars from the preview car's active objects. R and L
 * hand control to the next or previous menu object by enabling it and disabling this one.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

/// <summary>
/// Slots use one global index from 0 to 8, split into three groups of three, so selects and checks
/// need an entry for every index the cursor can reach, and locks need nine entries as well, though
/// those may be null.
/// </summary>
[Serializable]
public class MenuCustomizeCarAccessories : MonoBehaviour
{
    /// <summary>
    /// Prefix of every input-mapping key read in Start; with 1 the keys are "1ControllerId", "1A",
    /// "1StickX" and so on.
    /// </summary>
    public int playerId;

    public string title;

    /// <summary>
    /// Middle part of the PlayerPrefs keys: "Car" + customizeType + position holds the equipped
    /// global slot index for that position, and "Car" + customizeType + position + index holds 1
    /// once that slot is unlocked and 0, or nothing, while it is locked.
    /// </summary>
    public string customizeType;

    /// <summary>
    /// Highest index Browse moves to; with the default 8 the cursor covers slots 0 to 8, so costs
    /// and selects must hold index selectMax.
    /// </summary>
    public int selectMax;

    /// <summary>
    /// Back, Middle or Front, derived from selected by UpdatePosition; it picks which saved keys
    /// the purchase and preview code use.
    /// </summary>
    private string customizePosition;

    /// <summary>
    /// Saved controller number, put in front of every button and axis name, so controllerId 2 with
    /// the mapping "Button0" gives the input name "2Button0".
    /// </summary>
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

    /// <summary>
    /// True while the stick is pushed past the 0.5 dead zone; browsingDirection then says right
    /// (true, next slot) or left (false, previous slot).
    /// </summary>
    private bool browsing;

    private bool browsingDirection;

    /// <summary>
    /// Countdown to the next repeated Browse while the stick is held; Update sets it to 0 on
    /// release, so the next push moves at once and then repeats every browsingTimerMax seconds.
    /// </summary>
    private float browsingTimer;

    private float browsingTimerMax;

    private bool done;

    private float axisX;

    private float axisY;

    /// <summary>
    /// Global slot index under the cursor, kept between 0 and selectMax by Browse; its group of
    /// three decides customizePosition.
    /// </summary>
    private int selected;

    public Text titleText;

    public Text nameText;

    public Text descriptionText;

    /// <summary>
    /// Soul price per global slot index, always read as costs[selected].
    /// </summary>
    public int[] costs;

    /// <summary>
    /// Cursor highlight per slot; UpdateInfo turns all nine off and then turns on only
    /// selects[selected].
    /// </summary>
    public GameObject[] selects;

    /// <summary>
    /// Equipped marker per slot; UpdateInfo lights the one saved for each of the three positions.
    /// </summary>
    public GameObject[] checks;

    /// <summary>
    /// Lock icon per slot, shown while that slot's unlock key reads 0; null entries are skipped.
    /// </summary>
    public GameObject[] locks;

    public GameObject carLock;

    /// <summary>
    /// Preview car whose CarFake component is set through late-bound property writes and method
    /// calls in UpdateInfo and read back in UpdateStats.
    /// </summary>
    public GameObject carObject;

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

    /// <summary>
    /// Sibling menus switched to by the L and R buttons in Update; this object is disabled right
    /// after the other one is enabled.
    /// </summary>
    public GameObject previousMenu;

    public GameObject nextMenu;

    public string[] names;

    public string[] descriptions;

    public AudioSource aud;

    public AudioClip audioBrowse;

    public AudioClip audioFlip;

    public AudioClip audioEquip;

    public AudioClip audioUnlock;

    public AudioClip audioInvalid;

    /// <summary>
    /// Second and third bar of each stat, turned on or off by UpdateStats.
    /// </summary>
    public GameObject barSpeed2;

    public GameObject barSpeed3;

    public GameObject barAcceleration2;

    public GameObject barAcceleration3;

    public GameObject barSteering2;

    public GameObject barSteering3;

    public GameObject barEnergy2;

    public GameObject barEnergy3;

    /// <summary>
    /// Defaults for the fields; serialized inspector values for the public fields replace these
    /// after construction.
    /// </summary>
    public MenuCustomizeCarAccessories()
    {
        playerId = 1;
        selectMax = 8;
        customizePosition = string.Empty;
        browsingDirection = true;
        browsingTimer = 0.25f;
        browsingTimerMax = 0.25f;
    }

    /// <summary>
    /// Builds the input names from the player's saved mapping. Each key is playerId plus a suffix,
    /// and the stored name gets controllerId in front of it: with playerId 1, controllerId 0 and no
    /// saved "1B", buttonB becomes "0Button0". Buttons default to "Button0" and sticks to "StickX"
    /// and "StickY". controllerType defaults to "none", which makes Update use the B button to
    /// confirm. OnEnable runs before Start the first time the object is enabled, but it needs none
    /// of these names.
    /// </summary>
    public virtual void Start()
    {
        controllerId = PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, playerId), "ControllerId"), 0);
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

    /// <summary>
    /// Runs on every activation, including a switch from a sibling menu. The cursor goes back to
    /// the saved equipped Back slot; because that key defaults to 0, the Middle and Front fallbacks
    /// are taken only when the saved Back value is negative, and selected falls to 0 only when all
    /// three are negative.
    /// </summary>
    public virtual void OnEnable()
    {
        // This call still sees the previous selected; UpdateInfo below works out the position
        // again for the restored index.
        UpdatePosition();
        statsBox.SetActive(true);
        if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Back"), 0) > -1)
            selected = PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Back"), 0);
        else if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Middle"), 0) > -1)
            selected = PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Middle"), 3);
        else if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Front"), 0) > -1)
            selected = PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Front"), 6);
        else
            selected = 0;
        // Hides the colour and sticker panels and shows the accessory and description panels.
        bgShadow.SetActive(false);
        colorBox.SetActive(false);
        stickerBox.SetActive(false);
        accessoryBox.SetActive(true);
        descriptionBox.SetActive(true);
        UpdateInfo();
    }

    public virtual void Update()
    {
        axisStickX = Input.GetAxis(stickX);
        axisStickY = Input.GetAxis(stickY);
        // Pushing right past 0.5 browses forward and left past -0.5 browses backward; inside the
        // dead zone browsing stops and the timer goes to zero, so a fresh push moves at once.
        if (!(axisStickX <= 0.5f))
        {
            browsing = true;
            browsingDirection = true;
        }
        else if (!(axisStickX >= -0.5f))
        {
            browsing = true;
            browsingDirection = false;
        }
        else
        {
            browsing = false;
            browsingTimer = 0;
        }
        // While the stick is held, Browse fires when the timer has run out and the timer starts
        // again at browsingTimerMax; at 0.25 a held stick steps about four slots per second.
        if (browsing == true)
        {
            if (!(browsingTimer <= 0))
                browsingTimer -= Time.deltaTime;
            else
            {
                browsingTimer = browsingTimerMax;
                Browse();
            }
        }
        // R wins over L when both go down in the same frame; the sibling menu is enabled before
        // this one is disabled.
        if (Input.GetButtonDown(buttonR))
        {
            nextMenu.SetActive(true);
            gameObject.SetActive(false);
            aud.PlayOneShot(audioFlip, 0.1f);
        }
        else if (Input.GetButtonDown(buttonL))
        {
            previousMenu.SetActive(true);
            gameObject.SetActive(false);
            aud.PlayOneShot(audioFlip, 0.1f);
        }
        // Confirm is B for controller types other than xbox and playstation, and A for those two.
        if ((Input.GetButtonDown(buttonB) && !(controllerType == "xbox") && !(controllerType == "playstation")) || (Input.GetButtonDown(buttonA) && (controllerType == "xbox" || controllerType == "playstation")))
        {
            // Locked slot: it is bought only if the souls balance, which defaults to 6 when
            // nothing is saved, covers the cost. With 6 souls and a cost of 4, the unlock flag
            // becomes 1, the slot is equipped for its position and 2 souls remain; with a cost of
            // 7 only the invalid sound plays.
            if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), selected), 0) == 0)
            {
                if (PlayerPrefs.GetInt("souls", 6) >= costs[selected])
                {
                    PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), selected), 1);
                    PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), selected);
                    PlayerPrefs.SetInt("souls", PlayerPrefs.GetInt("souls", 6) - costs[selected]);
                    aud.PlayOneShot(audioUnlock, 0.1f);
                }
                else
                    aud.PlayOneShot(audioInvalid, 0.1f);
            }
            else if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), selected), 0) == 1 && PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), 0) != selected)
            {
                // Unlocked slot that is not equipped: equipping costs nothing and only rewrites
                // the saved index for the position. Confirming on the slot that is already
                // equipped writes nothing.
                PlayerPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), selected);
                aud.PlayOneShot(audioEquip, 0.1f);
            }
            // The redraw runs in every confirm case, including a failed purchase.
            UpdateInfo();
        }
    }

    /// <summary>
    /// Moves the cursor one slot and keeps it between 0 and selectMax; the browse sound plays only
    /// when the index really changes, but the display is redrawn either way.
    /// </summary>
    public virtual void Browse()
    {
        if (browsingDirection == true)
        {
            if (selected < selectMax)
            {
                selected++;
                aud.PlayOneShot(audioBrowse, 0.1f);
            }
        }
        else if (!browsingDirection && selected > 0)
        {
            selected--;
            aud.PlayOneShot(audioBrowse, 0.1f);
        }
        UpdateInfo();
    }

    /// <summary>
    /// Redraws everything from PlayerPrefs and selected. The order matters: UpdatePosition must run
    /// first so customizePosition matches selected, and UpdateStats must run last because it reads
    /// the preview car's objects that the UpdateSticker and UpdateAccessory calls have just set.
    /// </summary>
    public virtual void UpdateInfo()
    {
        UpdatePosition();
        // The three loops cover the fixed groups 0-2, 3-5 and 6-8, and each reads unlock keys
        // under its own position name, so slot 4 reads "Car" + customizeType + "Middle4". The
        // loops also clear every cursor and check marker before the current ones are set.
        for (int i = 0; i < 3; i++)
        {
            if (locks[i] != null)
                locks[i].SetActive(PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Back"), i), 0) == 0);
            selects[i].SetActive(false);
            checks[i].SetActive(false);
        }
        for (int i = 3; i < 6; i++)
        {
            if (locks[i] != null)
                locks[i].SetActive(PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Middle"), i), 0) == 0);
            selects[i].SetActive(false);
            checks[i].SetActive(false);
        }
        for (int i = 6; i < 9; i++)
        {
            if (locks[i] != null)
                locks[i].SetActive(PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Front"), i), 0) == 0);
            selects[i].SetActive(false);
            checks[i].SetActive(false);
        }
        // Saved equipped values are global slot numbers, so each one indexes checks directly; a
        // missing key reads 0 and marks slot 0.
        selects[selected].SetActive(true);
        if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Back"), 0) > -1)
            checks[PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Back"), 0)].SetActive(true);
        if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Middle"), 0) > -1)
            checks[PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Middle"), 0)].SetActive(true);
        if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Front"), 0) > -1)
            checks[PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), "Front"), 0)].SetActive(true);
        titleText.text = title;
        // The singular label is used only for exactly one soul, so 0 reads "0 SOULS".
        if (PlayerPrefs.GetInt("souls", 6) == 1)
            soulsText.text = "1 SOUL";
        else
            soulsText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, PlayerPrefs.GetInt("souls", 6)), " SOULS");
        // Skin and sticker come from their own saved keys, apart from the accessory keys.
        RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "skin", PlayerPrefs.GetInt("CarColor", 0));
        RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "sticker", PlayerPrefs.GetInt("CarSticker", 0));
        // The position being browsed previews the cursor slot, while the other two show the values
        // saved under the fixed CarAccessoryBack, CarAccessoryMiddle and CarAccessoryFront keys.
        // If customizePosition matches none of the three names, no accessory is set.
        if (customizePosition == "Back")
        {
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryBack", selected);
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryMiddle", PlayerPrefs.GetInt("CarAccessoryMiddle", 0));
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryFront", PlayerPrefs.GetInt("CarAccessoryFront", 0));
        }
        else if (customizePosition == "Middle")
        {
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryBack", PlayerPrefs.GetInt("CarAccessoryBack", 0));
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryMiddle", selected);
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryFront", PlayerPrefs.GetInt("CarAccessoryFront", 0));
        }
        else if (customizePosition == "Front")
        {
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryBack", PlayerPrefs.GetInt("CarAccessoryBack", 0));
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryMiddle", PlayerPrefs.GetInt("CarAccessoryMiddle", 0));
            RuntimeServices.SetProperty(carObject.GetComponent("CarFake"), "accessoryFront", selected);
        }
        // Late-bound calls on CarFake apply the values just set; UpdateStats relies on them having
        // run.
        UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateSkin", new object[] { }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateSticker", new object[] { }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(carObject.GetComponent("CarFake"), "UpdateAccessory", new object[] { }, typeof(MonoBehaviour));
        // Name and description text are cleared on every redraw; the branches below only change
        // their alpha.
        nameText.text = string.Empty;
        descriptionText.text = string.Empty;
        // There are three display states, matching the confirm logic in Update: locked, unlocked
        // but not equipped, and equipped. Labels that are enabled use alpha 1 with a highlight of
        // 0.5; disabled ones use 0.5 with a highlight of 0.25.
        if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), selected), string.Empty), 0) == 0)
        {
            // Singular wording is used only when the cost is 1.
            if (costs[selected] == 1)
                costText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("cost: ", costs[selected]), " soul");
            else
                costText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("cost: ", costs[selected]), " souls");
            Color equipTextColor = equipText.color;
            equipTextColor.a = 0.5f;
            equipText.color = equipTextColor;
            Color equipHighlightColor = equipHighlight.color;
            equipHighlightColor.a = 0.25f;
            equipHighlight.color = equipHighlightColor;
            controlEquip.SetActive(false);
            // Unlock is offered only when the slot is affordable, using the same 6-soul default as
            // Update; a red cost shows a shortfall.
            if (PlayerPrefs.GetInt("souls", 6) >= costs[selected])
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
            carLock.SetActive(true);
        }
        else if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), selected), string.Empty), 0) == 1 && PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), 0) != selected)
        {
            // Equip is the available action here, and the cost is hidden because nothing is spent.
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
            carLock.SetActive(false);
        }
        else if (PlayerPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Car", customizeType), customizePosition), 0) == selected)
        {
            // Neither action is available; the green label and checkEquip mark the current choice.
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
            carLock.SetActive(false);
        }
        // The stats follow the preview, so browsing onto a slot that is not equipped shows the
        // bars it would give.
        UpdateStats();
    }

    /// <summary>
    /// Maps the global index to its group of three: 0-2 gives Back, 3-5 gives Middle and 6-8 gives
    /// Front, so 7 gives Front. Any other value leaves customizePosition unchanged.
    /// </summary>
    public virtual void UpdatePosition()
    {
        if (selected == 0 || selected == 1 || selected == 2)
        {
            customizePosition = "Back";
        }
        else if (selected == 3 || selected == 4 || selected == 5)
        {
            customizePosition = "Middle";
        }
        else if (selected == 6 || selected == 7 || selected == 8)
        {
            customizePosition = "Front";
        }
    }

    /// <summary>
    /// Sets two extra bars per stat from what the preview car has active. Each stat pairs two
    /// sticker indices with one accessory index: speed uses stickers 1 or 2 with accessory 1,
    /// acceleration uses 3 or 4 with 2, steering uses 5 or 6 with 7, and energy uses 7 or 8 with 8.
    /// A matching sticker together with the accessory shows both bars, either one alone shows only
    /// the second bar, and neither hides both.
    /// </summary>
    public virtual void UpdateStats()
    {
        // For example, sticker 2 active with accessory 1 inactive fails this test but passes the
        // next one, so barSpeed2 shows and barSpeed3 hides.
        if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 1 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 2 }), "activeSelf"), true))
            && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "accessories", new object[] { 1 }), "activeSelf"), true))
        {
            barSpeed2.SetActive(true);
            barSpeed3.SetActive(true);
        }
        else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 1 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 2 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "accessories", new object[] { 1 }), "activeSelf"), true))
        {
            barSpeed2.SetActive(true);
            barSpeed3.SetActive(false);
        }
        else
        {
            barSpeed2.SetActive(false);
            barSpeed3.SetActive(false);
        }
        // Acceleration uses the same two-level test with stickers 3 and 4 and accessory 2.
        if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 3 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 4 }), "activeSelf"), true))
            && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "accessories", new object[] { 2 }), "activeSelf"), true))
        {
            barAcceleration2.SetActive(true);
            barAcceleration3.SetActive(true);
        }
        else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 3 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 4 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "accessories", new object[] { 2 }), "activeSelf"), true))
        {
            barAcceleration2.SetActive(true);
            barAcceleration3.SetActive(false);
        }
        else
        {
            barAcceleration2.SetActive(false);
            barAcceleration3.SetActive(false);
        }
        // Steering pairs stickers 5 and 6 with accessory 7, which is a Front slot rather than one
        // next to its stickers.
        if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 5 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 6 }), "activeSelf"), true))
            && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "accessories", new object[] { 7 }), "activeSelf"), true))
        {
            barSteering2.SetActive(true);
            barSteering3.SetActive(true);
        }
        else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 5 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 6 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "accessories", new object[] { 7 }), "activeSelf"), true))
        {
            barSteering2.SetActive(true);
            barSteering3.SetActive(false);
        }
        else
        {
            barSteering2.SetActive(false);
            barSteering3.SetActive(false);
        }
        // The highest index read is 8, so the stickers and accessories arrays on CarFake must each
        // hold at least nine elements for these lookups.
        if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 7 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 8 }), "activeSelf"), true))
            && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "accessories", new object[] { 8 }), "activeSelf"), true))
        {
            barEnergy2.SetActive(true);
            barEnergy3.SetActive(true);
        }
        else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 7 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "stickers", new object[] { 8 }), "activeSelf"), true)
            || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(carObject.GetComponent("CarFake"), "accessories", new object[] { 8 }), "activeSelf"), true))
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
}
