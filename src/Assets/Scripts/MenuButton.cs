/*
 * Runs when Menu calls Press on the highlighted button: it hides and shows the listed objects, may
 * spawn a start sound that survives scene loads, and may load a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MenuButton : MonoBehaviour {	
	public GameObject[] deactivateObjects;
	public GameObject[] activateObjects;
	public string nextScene;
	public GameObject sibling;
	public Text siblingText;
	
	public GameObject gameStartAudio;
	
	public AudioSource aud;
	public AudioClip audioSelect;
	
	/// <summary>
	/// Deactivation runs first, so an object in both lists ends up active; an empty nextScene skips
	/// loading.
	/// </summary>
	public virtual void  Press (){
		if(deactivateObjects.Length>0){
			for(var i=0;i<deactivateObjects.Length;i++){
				deactivateObjects[i].SetActive(false);
			}
		}
		if(activateObjects.Length>0){
			for(var i=0;i<activateObjects.Length;i++){
				activateObjects[i].SetActive(true);
			}
		}
		if(gameStartAudio!=null){
			GameObject audio = Instantiate(gameStartAudio, Vector3.zero, Quaternion.identity);
			DontDestroyOnLoad(audio);
		}
		if(nextScene!=""){
			SceneManager.LoadScene(nextScene);
		}
		aud.PlayOneShot(audioSelect, 0.1F);
	}
}
