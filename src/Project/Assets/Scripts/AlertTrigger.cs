using UnityEngine;

[System.Serializable]
public class AlertTrigger : MonoBehaviour
{
	/// VARIABLE DECLARATION ///
	public Collider coll;
	
	/// <summary>
	/// The collider alerts for the first 1 s only. The object is destroyed about 10 s later,
	/// roughly 11 s in total.
	/// </summary>
	private float triggerLifespan = 1;
	private float lifespan = 10;
	
	public void OnTriggerEnter (Collider other) // ALERT ENEMIES WHEN PLAYER IS IN TRIGGER RANGE
	{
		// Enemies that also have EnemyCyborg are never alerted by this trigger.
		if(other.transform.gameObject.GetComponent("Enemy") && !other.transform.gameObject.GetComponent("EnemyCyborg"))
		{
			((Enemy)other.transform.gameObject.GetComponent("Enemy")).Alert(gameObject);
		}
	}
	
	public void Update (){
		if(triggerLifespan > 0)		triggerLifespan -= Time.deltaTime;
		else {
			// TURN COLLIDER OFF
			coll.enabled = false;
			
			// DESTROY AFTER LIFESPAN RUNS OUT
			if(lifespan > 0)	lifespan -= Time.deltaTime;
			else Destroy(gameObject);
		}
	}
}
