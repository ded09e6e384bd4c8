/*
 * Removes an object, leaving optional debris and playing a sound scaled by the nearest player's
 * distance. Start fetches the three player transforms from the Manager on the Canvas object and
 * the AudioSource on AudioManager, and it may pick one of three clips at random. Explode spawns
 * debris, calls DestroyAudio and then destroys this GameObject, so Start must have run before
 * Explode.
 */
using System;

[Serializable]
public class Destructible : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform trans;
	public UnityEngine.GameObject destroyPrefab;
	public UnityEngine.AudioClip audioDestroy1;
	public UnityEngine.AudioClip audioDestroy2;
	public UnityEngine.AudioClip audioDestroy3;
	/// <summary>
	/// Can be set in the inspector. Start overwrites it only when audioDestroy1 is assigned.
	/// </summary>
	public UnityEngine.AudioClip audioDestroy;
	private UnityEngine.AudioSource aud;
	public int audioDistance = 100;
	public float volumeMax = 0.1f;
	private UnityEngine.GameObject manager;
	private UnityEngine.Transform player1Trans;
	private UnityEngine.Transform player2Trans;
	private UnityEngine.Transform player3Trans;
	private float player1Distance = 1000;
	private float player2Distance = 1000;
	private float player3Distance = 1000;
	private float nearestPlayerDistance = 1000;
	private float vol;
	public virtual void Start()
	{
		manager = UnityEngine.GameObject.Find("Canvas");
		this.player1Trans = (UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player1Trans");
		this.player2Trans = (UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player2Trans");
		this.player3Trans = (UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player3Trans");
		aud = UnityEngine.GameObject.Find("AudioManager").GetComponent<UnityEngine.AudioSource>();
		if (audioDestroy1 != null)
		{
			// Range(1, 4) with integers returns 1, 2 or 3, one for each clip.
			int pick = UnityEngine.Random.Range(1, 4);
			if (pick == 1)
			{
				audioDestroy = audioDestroy1;
			}
			else if (pick == 2)
			{
				audioDestroy = audioDestroy2;
			}
			else if (pick == 3)
			{
				audioDestroy = audioDestroy3;
			}
		}
	}
	public virtual void Explode()
	{
		if (destroyPrefab != null)
		{
			UnityEngine.GameObject debris = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(destroyPrefab, trans.position, trans.rotation);
			// The debris takes the same parent as trans, so it stays in the same part of the
			// hierarchy.
			debris.transform.parent = trans.parent;
		}
		// The sound is played before the destroy. The AudioSource belongs to the AudioManager
		// object, so removing this object does not stop it.
		DestroyAudio();
		UnityEngine.Object.Destroy(this.gameObject);
	}
	public virtual void DestroyAudio()
	{
		player1Distance = UnityEngine.Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = UnityEngine.Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = UnityEngine.Vector3.Distance(player3Trans.position, trans.position);
		// The three checks run in order. On a tie a later player overwrites an earlier one, but
		// with the same distance, so the result is always the minimum.
		if (!(player1Distance > player2Distance) && !(player1Distance > player3Distance))
		{
			nearestPlayerDistance = player1Distance;
		}
		if (!(player2Distance > player1Distance) && !(player2Distance > player3Distance))
		{
			nearestPlayerDistance = player2Distance;
		}
		if (!(player3Distance > player1Distance) && !(player3Distance > player2Distance))
		{
			nearestPlayerDistance = player3Distance;
		}
		// Volume fades linearly with distance. For example, with audioDistance 100, nearest 25 and
		// volumeMax 0.1, vol = 0.1 * 75 / 100 = 0.075.
		if (nearestPlayerDistance < audioDistance)
		{
			vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
		}
		else
		{
			vol = 0;
		}
		// At or beyond audioDistance vol is 0, so no sound is played.
		if (vol > 0)
		{
			aud.PlayOneShot(audioDestroy, vol);
		}
	}
	public virtual void Main()
	{
	}
}
