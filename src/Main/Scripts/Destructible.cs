using System;

[Serializable]
public class Destructible : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform trans;
	public UnityEngine.GameObject destroyPrefab;
	public UnityEngine.AudioClip audioDestroy1;
	public UnityEngine.AudioClip audioDestroy2;
	public UnityEngine.AudioClip audioDestroy3;
	public UnityEngine.AudioClip audioDestroy;
	private UnityEngine.AudioSource aud;
	public int audioDistance = (int)100;
	public float volumeMax = (float)0.1;
	private UnityEngine.GameObject manager;
	private UnityEngine.Transform player1Trans;
	private UnityEngine.Transform player2Trans;
	private UnityEngine.Transform player3Trans;
	private float player1Distance = (float)1000;
	private float player2Distance = (float)1000;
	private float player3Distance = (float)1000;
	private float nearestPlayerDistance = (float)1000;
	private float vol;
	public virtual void Start()
	{
		manager = UnityEngine.GameObject.Find((System.String)"Canvas");
		this.player1Trans = ((UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)manager.GetComponent((System.String)"Manager"), (System.String)"player1Trans"));
		this.player2Trans = ((UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)manager.GetComponent((System.String)"Manager"), (System.String)"player2Trans"));
		this.player3Trans = ((UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)manager.GetComponent((System.String)"Manager"), (System.String)"player3Trans"));
		aud = UnityEngine.GameObject.Find((System.String)"AudioManager").GetComponent<UnityEngine.AudioSource>();
		if (audioDestroy1 != null)
		{
			int pick = UnityEngine.Random.Range((int)1, (int)4);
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
			UnityEngine.GameObject debris = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(destroyPrefab, (UnityEngine.Vector3)trans.position, (UnityEngine.Quaternion)trans.rotation);
			debris.transform.parent = trans.parent;
		}
		DestroyAudio();
		UnityEngine.Object.Destroy((UnityEngine.Object)this.gameObject);
	}
	public virtual void DestroyAudio()
	{
		player1Distance = UnityEngine.Vector3.Distance((UnityEngine.Vector3)player1Trans.position, (UnityEngine.Vector3)trans.position);
		player2Distance = UnityEngine.Vector3.Distance((UnityEngine.Vector3)player2Trans.position, (UnityEngine.Vector3)trans.position);
		player3Distance = UnityEngine.Vector3.Distance((UnityEngine.Vector3)player3Trans.position, (UnityEngine.Vector3)trans.position);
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
		if (nearestPlayerDistance < (float)audioDistance)
		{
			vol = volumeMax * (((float)audioDistance - nearestPlayerDistance) / (float)audioDistance);
		}
		else
		{
			vol = (float)0;
		}
		if (vol > (float)0)
		{
			aud.PlayOneShot(audioDestroy, vol);
		}
	}
	public virtual void Main()
	{
	}
}
