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
		float _y;
		Vector3 position;
		_y = Random.Range(4 - hoverAmount, 4 + hoverAmount);
		position = trans.position;
		float y = (position.y = _y);
		Vector3 _position = (trans.position = position);
		float y2 = position.y;
aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
player1Trans = (Transform)(object)UnityRuntimeServices.GetProperty(GameObject.Find("Canvas").GetComponent("Manager"), "player1Trans");
player2Trans = (Transform)(object)UnityRuntimeServices.GetProperty(GameObject.Find("Canvas").GetComponent("Manager"), "player2Trans");
player3Trans = (Transform)(object)UnityRuntimeServices.GetProperty(GameObject.Find("Canvas").GetComponent("Manager"), "player3Trans");
umbrella.parent = null;
umbrella.parent = trans.parent;
trans.rotation = Random.rotation;
	}
	public virtual void Update()
	{
		bool flag = true;
		float _y;
		Vector3 position;
		float y;
		Vector3 position2;
		if (dying == flag)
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
		if (hoverDirection == flag)
		{
			if (trans.position.y < 4 + hoverAmount)
			{
				_y = trans.position.y + hoverSpeed * Time.deltaTime;
				position = trans.position;
				float y2 = (position.y = _y);
				Vector3 _position = (trans.position = position);
				float y3 = position.y;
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
			y = trans.position.y - hoverSpeed * Time.deltaTime;
			position2 = trans.position;
			float y4 = (position2.y = y);
			Vector3 _position2 = (trans.position = position2);
			float y5 = position2.y;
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
		if (!exploded)
		{
			exploded = true;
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
