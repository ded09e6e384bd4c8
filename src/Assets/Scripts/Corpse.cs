/*
 * Flings a body's six parts (head, dress, both arms, both legs) away from an explosion point as
 * soon as the object starts, and lets a caller switch on one of seven sets of visuals for those
 * parts. Start reads each part's Transform and pushes the matching Rigidbody, so each
 * Transform/Rigidbody pair must refer to the same part. ActivateSkin and Start share no state.
 */
using UnityEngine;

[System.Serializable]
public class Corpse : MonoBehaviour
{
	public Transform explosionPoint;
	public Transform headTrans;
	public Transform dressTrans;
	public Transform armLTrans;
	public Transform armRTrans;
	public Transform legLTrans;
	public Transform legRTrans;
	public Rigidbody headRb;
	public Rigidbody dressRb;
	public Rigidbody armLRb;
	public Rigidbody armRRb;
	public Rigidbody legLRb;
	public Rigidbody legRRb;
	/// <summary>
	/// These are speeds in units per second, because every push below uses
	/// ForceMode.VelocityChange, which ignores mass: a light arm and a heavy dress get the same
	/// change in velocity.
	/// </summary>
	private int forceOutward=10;
	private int forceUpward=15;
	private int forceRandom=5;
	private int torqueRandom=10;
	/// <summary>
	/// There is one array per skin id from 0 to 6. ActivateSkin reads indices 0 to 5 of the chosen
	/// array, so each array needs at least six entries.
	/// </summary>
	public GameObject[] rends0;
	public GameObject[] rends1;
	public GameObject[] rends2;
	public GameObject[] rends3;
	public GameObject[] rends4;
	public GameObject[] rends5;
	public GameObject[] rends6;
	
	
	/// <summary>
	/// Turns on the six objects of the skin chosen by skinId; ids outside 0 to 6 change nothing. It
	/// only activates and never hides, so calling it with two different ids leaves both sets
	/// visible.
	/// </summary>
	public void ActivateSkin (int skinId)
	{
		if (skinId==0) {
			rends0 [0].SetActive (true);
			rends0 [1].SetActive (true);
			rends0 [2].SetActive (true);
			rends0 [3].SetActive (true);
			rends0 [4].SetActive (true);
			rends0 [5].SetActive (true);
		} else if (skinId==1) {
			rends1 [0].SetActive (true);
			rends1 [1].SetActive (true);
			rends1 [2].SetActive (true);
			rends1 [3].SetActive (true);
			rends1 [4].SetActive (true);
			rends1 [5].SetActive (true);
		} else if (skinId==2) {
			rends2 [0].SetActive (true);
			rends2 [1].SetActive (true);
			rends2 [2].SetActive (true);
			rends2 [3].SetActive (true);
			rends2 [4].SetActive (true);
			rends2 [5].SetActive (true);
		} else if (skinId==3) {
			rends3 [0].SetActive (true);
			rends3 [1].SetActive (true);
			rends3 [2].SetActive (true);
			rends3 [3].SetActive (true);
			rends3 [4].SetActive (true);
			rends3 [5].SetActive (true);
		} else if (skinId == 4) {
			rends4 [0].SetActive (true);
			rends4 [1].SetActive (true);
			rends4 [2].SetActive (true);
			rends4 [3].SetActive (true);
			rends4 [4].SetActive (true);
			rends4 [5].SetActive (true);
		} else if (skinId == 5) {
			rends5 [0].SetActive (true);
			rends5 [1].SetActive (true);
			rends5 [2].SetActive (true);
			rends5 [3].SetActive (true);
			rends5 [4].SetActive (true);
			rends5 [5].SetActive (true);
		} else if (skinId == 6) {
			rends6 [0].SetActive (true);
			rends6 [1].SetActive (true);
			rends6 [2].SetActive (true);
			rends6 [3].SetActive (true);
			rends6 [4].SetActive (true);
			rends6 [5].SetActive (true);
		}
	}
	
	void Start ()
	{
		// The outward push is the raw offset from the explosion point times 10, not a normalised
		// direction. A part 0.5 units away gains 5 units/s, and one 2 units away gains 20.
		headRb.AddForce ((headTrans.position - explosionPoint.position) * forceOutward, ForceMode.VelocityChange);
		dressRb.AddForce ((dressTrans.position - explosionPoint.position) * forceOutward, ForceMode.VelocityChange);
		armLRb.AddForce ((armLTrans.position - explosionPoint.position) * forceOutward, ForceMode.VelocityChange);
		armRRb.AddForce ((armRTrans.position - explosionPoint.position) * forceOutward, ForceMode.VelocityChange);
		legLRb.AddForce ((legLTrans.position - explosionPoint.position) * forceOutward, ForceMode.VelocityChange);
		legRRb.AddForce ((legRTrans.position - explosionPoint.position) * forceOutward, ForceMode.VelocityChange);
		
		// Every part then gains the same 15 units/s upward. For example, a part at (1,0,0) with
		// the explosion at the origin reaches (10,15,0) before the random term is added.
		headRb.AddForce (Vector3.up * forceUpward, ForceMode.VelocityChange);
		dressRb.AddForce (Vector3.up * forceUpward, ForceMode.VelocityChange);
		armLRb.AddForce (Vector3.up * forceUpward, ForceMode.VelocityChange);
		armRRb.AddForce (Vector3.up * forceUpward, ForceMode.VelocityChange);
		legLRb.AddForce (Vector3.up * forceUpward, ForceMode.VelocityChange);
		legRRb.AddForce (Vector3.up * forceUpward, ForceMode.VelocityChange);
		
		// Random.onUnitSphere has length 1, so this adds 5 units/s in an arbitrary direction to
		// each part, and the parts don't move in lockstep.
		headRb.AddForce (Random.onUnitSphere * forceRandom, ForceMode.VelocityChange);
		dressRb.AddForce (Random.onUnitSphere * forceRandom, ForceMode.VelocityChange);
		armLRb.AddForce (Random.onUnitSphere * forceRandom, ForceMode.VelocityChange);
		armRRb.AddForce (Random.onUnitSphere * forceRandom, ForceMode.VelocityChange);
		legLRb.AddForce (Random.onUnitSphere * forceRandom, ForceMode.VelocityChange);
		legRRb.AddForce (Random.onUnitSphere * forceRandom, ForceMode.VelocityChange);
		
		// Adds a random spin of 10 radians per second about an arbitrary axis, limited by each
		// Rigidbody's maximum angular velocity.
		headRb.AddTorque (Random.onUnitSphere * torqueRandom, ForceMode.VelocityChange);
		dressRb.AddTorque (Random.onUnitSphere * torqueRandom, ForceMode.VelocityChange);
		armLRb.AddTorque (Random.onUnitSphere * torqueRandom, ForceMode.VelocityChange);
		armRRb.AddTorque (Random.onUnitSphere * torqueRandom, ForceMode.VelocityChange);
		legLRb.AddTorque (Random.onUnitSphere * torqueRandom, ForceMode.VelocityChange);
		legRRb.AddTorque (Random.onUnitSphere * torqueRandom, ForceMode.VelocityChange);
	}
}
