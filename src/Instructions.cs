/*
 * Runs the instructions screen. A start prompt pulses until player 1 presses confirm; that press
 * enables the manager, player, camera and car scripts, hides the instructions camera and canvas,
 * and plays a select sound. Start must run first to build the button names from player 1's saved
 * controller settings. The starting flag makes the hand-off happen only once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Instructions : MonoBehaviour {
	
	public GameObject canvasInstructions;
	public GameObject cameraInstructions;
	
	public GameObject manager;
	
	public GameObject player1;
	public GameObject player2;
	public GameObject player3;
	
	public Camera player1Cam;
	public Camera player2Cam;
	public Camera player3Cam;
	
	public GameObject car;
	
	private int fadeSpeed = 1;
	private bool textDirection = true;
	
	public Text textStart;
	public Image imageStart;
	
	private int controllerId;
	
	private string controllerType = string.Empty;
	private string buttonA;
	private string buttonB;
	
	public Sprite imageA;
	public Sprite imageX;
	
	public AudioSource aud;
	public AudioClip audioSelect;
	
	private bool starting;
	
	public void Start() {
		// Keys are "1" plus a suffix, such as "1ControllerId", and each button name gets the
		// controller id as a prefix, so with the defaults both buttonA and buttonB are "0Button0".
		controllerId = PlayerPrefs.GetInt(string.Empty + 1 + "ControllerId",0);
		buttonA = controllerId + PlayerPrefs.GetString(string.Empty + 1 + "A","Button0");
		buttonB = controllerId + PlayerPrefs.GetString(string.Empty + 1 + "B","Button0");
		controllerType = PlayerPrefs.GetString(string.Empty + 1 + "Type","none");
		
		// Any other controller type keeps the sprite assigned in the scene.
		if (controllerType == "xbox" || controllerType == "switchpro")
		imageStart.sprite = imageA;
		if (controllerType == "playstation")
		imageStart.sprite = imageX;
	}
	
	public void Update (){
		if (!starting)
		if ((Input.GetButtonDown(buttonB) && controllerType!="xbox" && controllerType!="playstation") || (Input.GetButtonDown(buttonA) && (controllerType=="xbox"||controllerType=="playstation"))){
			starting = true;
			
			// The alpha stays at zero because starting is already set, which stops the pulse below
			// on this same frame.
			Color startColor = textStart.color;
			startColor.a = 0;
			textStart.color = startColor;
			startColor = imageStart.color;
			startColor.a = 0;
			imageStart.color = startColor;
			
			manager.GetComponent<Manager>().enabled = true;
			manager.GetComponent<DayNight>().enabled = true;
			manager.GetComponent<MusicManager>().enabled = true;
			
			player1.GetComponent<PlayerMove>().enabled = true;
			player1.GetComponent<PlayerWeapons>().enabled = true;
			
			player2.GetComponent<PlayerMove>().enabled = true;
			player2.GetComponent<PlayerWeapons>().enabled = true;
			
			player3.GetComponent<PlayerMove>().enabled = true;
			player3.GetComponent<PlayerWeapons>().enabled = true;
			
			player1Cam.enabled = true;
			player2Cam.enabled = true;
			player3Cam.enabled = true;
			
			car.GetComponent<Car>().enabled = true;
			
			cameraInstructions.SetActive(false);
			canvasInstructions.SetActive(false);
			aud.PlayOneShot(audioSelect, 0.05f);
		}
		
		if(!starting)
		if (textDirection == true){
			if (textStart.color.a < 1){
				Color temp = textStart.color;
				temp.a = textStart.color.a + fadeSpeed * Time.deltaTime;
				textStart.color = temp;
				
				temp = imageStart.color;
				temp.a = imageStart.color.a + fadeSpeed * Time.deltaTime;
				imageStart.color = temp;
			}
			else{
				Color temp = textStart.color;
				temp.a = 1;
				textStart.color = temp;
				temp = imageStart.color;
				temp.a = 1;
				imageStart.color = temp;
				textDirection = false;
			}
		}
		else if (textDirection == false){
			if (textStart.color.a > 0){
				Color temp = textStart.color;
				temp.a = textStart.color.a - fadeSpeed * Time.deltaTime;
				textStart.color = temp;
				
				temp = imageStart.color;
				temp.a = imageStart.color.a - fadeSpeed * Time.deltaTime;
				imageStart.color = temp;
			}
			else{
				Color temp = textStart.color;
				temp.a = 0;
				textStart.color = temp;
				temp = imageStart.color;
				temp.a = 0;
				imageStart.color = temp;
				textDirection = true;
			}
		}
	}
}
