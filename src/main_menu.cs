/*
 * Sets up the main menu. On the first load it shows the control map and marks a persistent object;
 * on later loads it goes straight to the main menu. It also shows one of three player models at
 * random, quits on Escape, and can keep the outfit previews facing the same way as their parent.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenu : MonoBehaviour
{
	public GameObject setup;
	
	public GameObject canvasMain;
	
	public GameObject main;
	
	public GameObject camMain;
	
	public GameObject canvasControlMap;
	
	public GameObject controlMap;
	
	public bool outfitsFaceForward;
	
	public Transform[] outfitsTrans;
	
	public Transform outfitsParent;
	
	public GameObject[] playerModels;
	
	public AudioSource aud;
	
	public AudioClip audioSelect;
	
	public virtual void Start()
	{
		// Time.timeScale persists across scene loads, so it is reset here to run the menu at
		// normal speed.
		Time.timeScale = 1;
		if (GameObject.Find("SetupComplete"))
		{
			canvasMain.SetActive(true);
			main.SetActive(true);
			camMain.SetActive(true);
		}
		else
		{
			canvasControlMap.SetActive(true);
			controlMap.SetActive(true);
			// The setup object is kept alive across scene loads and renamed, so the Find above
			// succeeds on every later visit to this scene.
			DontDestroyOnLoad(setup);
			setup.transform.name = "SetupComplete";
			aud.PlayOneShot(audioSelect, 0.05f);
		}
		// Integer Range excludes 3, giving 0, 1 or 2, one for each model.
		int randPlayer = UnityEngine.Random.Range(0, 3);
		switch (randPlayer)
		{
		default:
		{
			playerModels[0].SetActive(true);
			break;
		}
		case 0:
		{
			playerModels[0].SetActive(true);
			break;
		}
		case 1:
		{
			playerModels[1].SetActive(true);
			break;
		}
		case 2:
		{
			playerModels[2].SetActive(true);
			break;
		}
		}
	}
	
	public virtual void Update()
	{
		if (Input.GetKeyDown("escape"))
		{
			Application.Quit();
		}
		if (outfitsFaceForward == true)
		{
			// outfitsTrans must hold at least 21 entries; each one gets the parent's world
			// rotation every frame.
			outfitsTrans[0].rotation = outfitsParent.rotation;
			outfitsTrans[1].rotation = outfitsParent.rotation;
			outfitsTrans[2].rotation = outfitsParent.rotation;
			outfitsTrans[3].rotation = outfitsParent.rotation;
			outfitsTrans[4].rotation = outfitsParent.rotation;
			outfitsTrans[5].rotation = outfitsParent.rotation;
			outfitsTrans[6].rotation = outfitsParent.rotation;
			outfitsTrans[7].rotation = outfitsParent.rotation;
			outfitsTrans[8].rotation = outfitsParent.rotation;
			outfitsTrans[9].rotation = outfitsParent.rotation;
			outfitsTrans[10].rotation = outfitsParent.rotation;
			outfitsTrans[11].rotation = outfitsParent.rotation;
			outfitsTrans[12].rotation = outfitsParent.rotation;
			outfitsTrans[13].rotation = outfitsParent.rotation;
			outfitsTrans[14].rotation = outfitsParent.rotation;
			outfitsTrans[15].rotation = outfitsParent.rotation;
			outfitsTrans[16].rotation = outfitsParent.rotation;
			outfitsTrans[17].rotation = outfitsParent.rotation;
			outfitsTrans[18].rotation = outfitsParent.rotation;
			outfitsTrans[19].rotation = outfitsParent.rotation;
			outfitsTrans[20].rotation = outfitsParent.rotation;
		}
	}
	
	public virtual void Main()
	{
	}
}
