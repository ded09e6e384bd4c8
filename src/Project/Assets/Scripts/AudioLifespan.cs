/*
 * Destroys its game object once the audio source stops playing.
 */
using UnityEngine;

[System.Serializable]
public class AudioLifespan : MonoBehaviour
{
	/// VARIABLE DECLARATION ///
	public AudioSource aud;
	
	public void Update (){
		if(!aud.isPlaying)	Destroy(gameObject);
	}
}
