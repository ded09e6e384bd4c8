/*
 * Drives one player's controller-navigated menu. Start reads that player's bindings from
 * PlayerPrefs, and Update polls them each frame. A stick push moves a highlight through buttons
 * via Browse and Highlight, the confirm button calls Press on the highlighted MenuButton, and the
 * back button swaps currentMenu out for previousMenu. Flags turn a menu into a special one: on
 * those, an L+R chord quits or wipes saved progress, or confirm reloads the main menu for
 * controller setup. In this class only Highlight assigns buttonId, where -1 means nothing is
 * highlighted yet.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Menu : MonoBehaviour {	
	/// <summary>
	/// Prefix of every PlayerPrefs key read in Start, e.g. playerId 1 reads "1ControllerId" and
	/// "1A".
	/// </summary>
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
	/// <summary>
	/// Stays -1 until the first Highlight; Update presses nothing while it is negative.
	/// </summary>
	public int buttonId = -1;
	public GameObject[] buttons;
	public Text[] buttonTexts;
	public GameObject scenes;
	public GameObject mask;
	public GameObject camScenes;
	private bool browsing;
	private bool browsingDirection;
	/// <summary>
	/// Countdown to the next browse step while the stick is held, repeating every browsingTimerMax
	/// (0.25 s).
	/// </summary>
	private float browsingTimer = 0.25F;
	private float browsingTimerMax = 0.25F;
	private bool done;
	private float axisX;
	private float axisY;
	/// <summary>
	/// When false, Browse stops at the first and last buttons instead of jumping to the other end.
	/// </summary>
	public bool wrap;
	/// <summary>
	/// The back button activates every previousMenu object and deactivates every currentMenu
	/// object.
	/// </summary>
	public GameObject[] previousMenu;
	public GameObject[] currentMenu;
	
	public bool quitMenu;
	public bool resetControllersMenu;
	public bool resetAllMenu;
	public bool demoMenu;
	
	public GameObject resetAudio;
	
	public AudioSource aud;
	public AudioClip audioBrowse;
	public AudioClip audioBack;
	
	/// <summary>
	/// The preview mask and camera are toggled only on menus that have a scenes object.
	/// </summary>
	void OnEnable(){
		if(scenes!=null){
			mask.SetActive(true);
			camScenes.SetActive(true);
		}
	}
	
	void OnDisable(){
		if(scenes!=null){
			camScenes.SetActive(false);
			if(mask!=null)mask.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		// Bindings prefix the controller index to the stored name, so controllerId 2 and stored
		// "Button3" give "2Button3"; with no keys saved this yields "0Button0".
		controllerId = PlayerPrefs.GetInt(""+playerId+"ControllerId");
		buttonStart = controllerId+PlayerPrefs.GetString(""+playerId+"Start","Button0");
		buttonA = controllerId+PlayerPrefs.GetString(""+playerId+"A","Button0");
		buttonB = controllerId+PlayerPrefs.GetString(""+playerId+"B","Button0");
		buttonX = controllerId+PlayerPrefs.GetString(""+playerId+"X","Button0");
		buttonY = controllerId+PlayerPrefs.GetString(""+playerId+"Y","Button0");
		buttonL = controllerId+PlayerPrefs.GetString(""+playerId+"L","Button0");
		buttonR = controllerId+PlayerPrefs.GetString(""+playerId+"R","Button0");
		stickX = controllerId+PlayerPrefs.GetString(""+playerId+"StickX","StickX");
		stickY = controllerId+PlayerPrefs.GetString(""+playerId+"StickY","StickY");
		controllerType = PlayerPrefs.GetString(""+playerId+"Type","none");
	}
	
	// Update is called once per frame
	void Update () {
		// The chord fires once: one of L or R goes down this frame while the other is already
		// held, so holding both doesn't repeat.
		if((Input.GetButtonDown(buttonL)&&Input.GetButton(buttonR))||(Input.GetButton(buttonL)&&Input.GetButtonDown(buttonR))){
			if(quitMenu==true){
				Application.Quit();
			}
		}
		if((Input.GetButtonDown(buttonL)&&Input.GetButton(buttonR))||(Input.GetButton(buttonL)&&Input.GetButtonDown(buttonR))){
			if(resetAllMenu==true){
					ResetAll();
			}
		}
		// Confirm is B on most controller types but A for "xbox" and "playstation"; the back check
		// below uses the reverse mapping.
		if((Input.GetButtonDown(buttonB)&&controllerType!="xbox"&&controllerType!="playstation")||(Input.GetButtonDown(buttonA)&&(controllerType=="xbox"||controllerType=="playstation"))){
			if(resetControllersMenu==true){
				ResetControllers();
			}
			// Reset menus never press a MenuButton.
			if(buttonId>=0&&resetControllersMenu==false&&resetAllMenu==false){
				buttons[buttonId].GetComponent<MenuButton>().Press();
			}
		}
		if((Input.GetButtonDown(buttonA)&&controllerType!="xbox"&&controllerType!="playstation")||(Input.GetButtonDown(buttonB)&&(controllerType=="xbox"||controllerType=="playstation"))){
			// The back sound plays only when there is a menu to return to, but currentMenu is
			// hidden either way.
			if(previousMenu.Length>0){
				for(var i=0;i<previousMenu.Length;i++){
					previousMenu[i].SetActive(true);
				}
				aud.PlayOneShot(audioBack, 0.05F);
			}
			for(var i=0;i<currentMenu.Length;i++){
				currentMenu[i].SetActive(false);
			}
		}
		axisStickX = Input.GetAxis(stickX);
		axisStickY = Input.GetAxis(stickY);
		if(buttons.Length>0){
			// A Y value above 0.5 makes Browse step buttonId up, below -0.5 down; in the dead zone
			// the timer drops to 0 so the next push steps at once.
			if(axisStickY>0.5F){
				browsing = true;
				browsingDirection = true;
			} else if (axisStickY<-0.5F){
				browsing = true;
				browsingDirection = false;
			} else {
				browsing = false;
				browsingTimer = 0;
			}
			if(browsing==true){
				if(browsingTimer>0){
					browsingTimer -= Time.deltaTime;
				} else {
					browsingTimer = browsingTimerMax;
					Browse();
				}
			}
		}
	}
	
	/// <summary>
	/// Steps buttonId by one in browsingDirection; with nothing highlighted, up lands on the last
	/// button and down on the first. E.g. 4 buttons, buttonId 3, stepping up: wrap gives 0,
	/// otherwise nothing happens and no sound plays.
	/// </summary>
	public virtual void  Browse (){
		if (browsingDirection==true){
			if (buttonId<0){
				Highlight(buttons.Length-1);
			} else if (buttonId == buttons.Length-1){
				if(wrap==true){
					Highlight(0);
				}
			} else {
				Highlight(buttonId+1);
			}
		} else {
			if (buttonId<0){
				Highlight(0);
			} else if (buttonId == 0){
				if(wrap==true){
					Highlight(buttons.Length-1);
				}
			} else {
				Highlight(buttonId-1);
			}
		}
	}
	
	/// <summary>
	/// Dims the old button's text and sibling text to alpha 0.5 and raises next's to full, then
	/// stores next. next must index both buttons and buttonTexts, and each button needs a
	/// MenuButton.
	/// </summary>
	public virtual void  Highlight ( int next  ){
		if(buttonId>=0){
			float alpha= 0.5F;
			Color current = buttonTexts[buttonId].color;
			current.a = alpha ;
			buttonTexts[buttonId].color = current;
			if(buttons[buttonId].GetComponent<MenuButton>().sibling!=null){
				float alpha2= 0.5F;
				var m = buttons[buttonId].GetComponent<MenuButton>();
				var t = m.siblingText;
				var c = t.color;
				c.a = alpha2;
				t.color = c;
			}
		}
		int alpha3= 1;
		Color nextColor = buttonTexts[next].color;
		nextColor.a = alpha3 ;
		buttonTexts[next].color = nextColor;
		
		if(buttons[next].GetComponent<MenuButton>().sibling!=null){
			int alpha4= 1;
			var m = buttons[next].GetComponent<MenuButton>();
			var t = m.siblingText;
			var c = t.color;
			c.a = alpha4;
			t.color = c;
		}
		
		buttonId = next;
		// MenuScenes receives the button index, so preview order follows the buttons array.
		if(scenes!=null) scenes.GetComponent<MenuScenes>().ShowScene(buttonId);
		aud.PlayOneShot(audioBrowse, 0.1F);
	}
	
	public virtual void  ResetControllers (){
		// The reset sound is spawned with DontDestroyOnLoad so it outlives the MainMenu reload.
		Destroy(GameObject.Find("SetupComplete"));
		GameObject audio = Instantiate(resetAudio, Vector3.zero, Quaternion.identity);
		DontDestroyOnLoad(audio);
		SceneManager.LoadScene("MainMenu");
	}
	
	public virtual void  ResetAll (){
		// Listed skins drop to 0; in colours, stickers and each accessory slot only the first item
		// is left at 1.
		PlayerPrefs.SetInt("souls", 6);
		PlayerPrefs.SetInt("Skin11", 0);
		PlayerPrefs.SetInt("Skin12", 0);
		PlayerPrefs.SetInt("Skin13", 0);
		PlayerPrefs.SetInt("Skin14", 0);
		PlayerPrefs.SetInt("Skin15", 0);
		PlayerPrefs.SetInt("Skin16", 0);
		PlayerPrefs.SetInt("Skin21", 0);
		PlayerPrefs.SetInt("Skin22", 0);
		PlayerPrefs.SetInt("Skin23", 0);
		PlayerPrefs.SetInt("Skin24", 0);
		PlayerPrefs.SetInt("Skin25", 0);
		PlayerPrefs.SetInt("Skin26", 0);
		PlayerPrefs.SetInt("Skin31", 0);
		PlayerPrefs.SetInt("Skin32", 0);
		PlayerPrefs.SetInt("Skin33", 0);
		PlayerPrefs.SetInt("Skin34", 0);
		PlayerPrefs.SetInt("Skin35", 0);
		PlayerPrefs.SetInt("Skin36", 0);
		// Colors
		PlayerPrefs.SetInt("CarColor0", 1);
		PlayerPrefs.SetInt("CarColor1", 0);
		PlayerPrefs.SetInt("CarColor2", 0);
		PlayerPrefs.SetInt("CarColor3", 0);
		PlayerPrefs.SetInt("CarColor4", 0);
		PlayerPrefs.SetInt("CarColor5", 0);
		PlayerPrefs.SetInt("CarColor6", 0);
		PlayerPrefs.SetInt("CarColor7", 0);
		PlayerPrefs.SetInt("CarColor8", 0);
		// Stickers
		PlayerPrefs.SetInt("CarSticker0", 1);
		PlayerPrefs.SetInt("CarSticker1", 0);
		PlayerPrefs.SetInt("CarSticker2", 0);
		PlayerPrefs.SetInt("CarSticker3", 0);
		PlayerPrefs.SetInt("CarSticker4", 0);
		PlayerPrefs.SetInt("CarSticker5", 0);
		PlayerPrefs.SetInt("CarSticker6", 0);
		PlayerPrefs.SetInt("CarSticker7", 0);
		PlayerPrefs.SetInt("CarSticker8", 0);
		// Accessory Back
		PlayerPrefs.SetInt("CarAccessoryBack0", 1);
		PlayerPrefs.SetInt("CarAccessoryBack1", 0);
		PlayerPrefs.SetInt("CarAccessoryBack2", 0);
		// Accessory Middle
		PlayerPrefs.SetInt("CarAccessoryMiddle3", 1);
		PlayerPrefs.SetInt("CarAccessoryMiddle4", 0);
		PlayerPrefs.SetInt("CarAccessoryMiddle5", 0);
		// Accessory Front
		PlayerPrefs.SetInt("CarAccessoryFront6", 1);
		PlayerPrefs.SetInt("CarAccessoryFront7", 0);
		PlayerPrefs.SetInt("CarAccessoryFront8", 0);
		PlayerPrefs.SetInt("Skin1", 0);
		PlayerPrefs.SetInt("Skin2", 0);
		PlayerPrefs.SetInt("Skin3", 0);
		// Colors
		PlayerPrefs.SetInt("CarColor", 0);
		// Stickers
		PlayerPrefs.SetInt("CarSticker", 0);
		// Accessory Back
		PlayerPrefs.SetInt("CarAccessoryBack", 0);
		// Accessory Middle
		PlayerPrefs.SetInt("CarAccessoryMiddle", 3);
		// Accessory Front
		PlayerPrefs.SetInt("CarAccessoryFront", 6);
		// Current Track
		PlayerPrefs.SetInt("tracks", 0);
		// Track progress and the previous-track history are cleared, with the history slot set
		// back to 1.
		PlayerPrefs.SetInt("track", 0);
		PlayerPrefs.SetInt("previousTrackSlot", 1);
		PlayerPrefs.SetInt("previousTrack1", 0);
		PlayerPrefs.SetInt("previousTrack2", 0);
		PlayerPrefs.SetInt("previousTrack3", 0);
		
		// Any object named "Music" is destroyed before MainMenu reloads.
		if(GameObject.Find("Music")){
			Destroy(GameObject.Find("Music"));
		}
		
		GameObject audio = Instantiate(resetAudio, Vector3.zero, Quaternion.identity);
		DontDestroyOnLoad(audio);
		SceneManager.LoadScene("MainMenu");
	}
}
