/*
 * Spins blades at a fixed 120 degrees per second from a random start angle, with no speed-up,
 * destruction or sound.
 */
using UnityEngine;

[System.Serializable]
public class WindmillFake : MonoBehaviour{
	public Transform blades;
	private int bladeSpeed = 120;
	public virtual void Start(){
		blades.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
	}
	public virtual void Update(){
		blades.Rotate(0, 0, bladeSpeed * Time.deltaTime, Space.Self);
	}
	public virtual void Main(){
	}
}
