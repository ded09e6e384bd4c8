/*
 * A floating mine that bobs around height 4 and explodes once. A collision explodes it at once and
 * calls Die on a PlayerHealth it hits, while ExplodeDelay starts a 0.25 s countdown in Update.
 * Explode spawns effects only near one of the three player transforms taken from the Manager on
 * Canvas, then destroys the mine.
 */
using UnityEngine;
using UnityScript.Lang;

[System.SerializableAttribute()]
public class Mine : MonoBehaviour
{
	public Transform trans;
	public GameObject explosion;
	private bool exploded;
	private bool hoverDirection;
	private float hoverAmount = 0.05f;
	private float hoverSpeed = 0.2f;
	private Transform player1Trans;
	private Transform player2Trans;
	private Transform player3Trans;
	private bool dying;
	private float dyingTimer = 0.25f;
	public GameObject weaponAlertTrigger;
	private int audioDistance = 250;
	private int fxDistance = 1000;
	private AudioSource aud;
	public AudioClip audioExplode;
	public Transform umbrella;
	public virtual void Start()
	{
		Vector3 position = trans.position;
		position.y = Random.Range(4 - hoverAmount, 4 + hoverAmount);
		trans.position = position;
aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
player1Trans = (Transform)UnityRuntimeServices.GetProperty(GameObject.Find("Canvas").GetComponent("Manager"), "player1Trans");
player2Trans = (Transform)UnityRuntimeServices.GetProperty(GameObject.Find("Canvas").GetComponent("Manager"), "player2Trans");
player3Trans = (Transform)UnityRuntimeServices.GetProperty(GameObject.Find("Canvas").GetComponent("Manager"), "player3Trans");
// Moving umbrella to the mine's parent takes it out of the mine's hierarchy, so destroying the
// mine does not take it along.
umbrella.parent = null;
umbrella.parent = trans.parent;
trans.rotation = Random.rotation;
	}
	public virtual void Update()
	{
		if (dying == true)
		{
			if (dyingTimer > 0)
			{
				dyingTimer -= Time.deltaTime;
			}
			else
			{
				Explode();
			}
		}
		// Height moves at 0.2 units per second between 3.95 and 4.05, so each leg takes about 0.5
		// s; the early returns come after the countdown, so they never skip it.
		if (hoverDirection == true)
		{
			if (trans.position.y < 4 + hoverAmount)
			{
				Vector3 position = trans.position;
				position.y = trans.position.y + hoverSpeed * Time.deltaTime;
				trans.position = position;
				return;
			}
			else
			{
				hoverDirection = false;
				return;
			}
		}
		if (trans.position.y > 4 - hoverAmount)
		{
			Vector3 position = trans.position;
			position.y = trans.position.y - hoverSpeed * Time.deltaTime;
			trans.position = position;
			return;
		}
		else
		{
			hoverDirection = true;
			return;
		}
	}
	public virtual void OnCollisionEnter(Collision other)
	{
		Explode();
		// Destroy in Explode takes effect at the end of the frame, so this check still runs on the
		// hit object.
		if (other.transform.gameObject.GetComponent("PlayerHealth"))
		{
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("PlayerHealth"), "Die", new object[0], typeof(MonoBehaviour));
		}
	}
	public virtual void ExplodeDelay()
	{
		dying = true;
	}
	public virtual void Explode()
	{
		// The exploded flag turns a second call, such as a collision during the countdown, into a
		// no-op.
		if (!exploded)
		{
			exploded = true;
			// The visual effect reaches 1000 units, but sound and the alert trigger reach only
			// 250, so a player 500 units away sees the explosion but hears nothing.
			if (Vector3.Distance(player1Trans.position, trans.position) < fxDistance || Vector3.Distance(player2Trans.position, trans.position) < fxDistance || Vector3.Distance(player3Trans.position, trans.position) < fxDistance)
			{
				Instantiate(explosion, trans.position, trans.rotation);
			}
			if (Vector3.Distance(player1Trans.position, trans.position) < audioDistance || Vector3.Distance(player2Trans.position, trans.position) < audioDistance || Vector3.Distance(player3Trans.position, trans.position) < audioDistance)
			{
				aud.PlayOneShot(audioExplode, 0.1f);
				Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
			}
			Destroy(gameObject);
		}
	}
}
