using System;

[Serializable]
public class DistanceAudio : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform trans;
	public UnityEngine.AudioSource aud;
	public int audioDistance = (int)100;
	public float volumeMax = (float)0.5;
	private UnityEngine.GameObject manager;
	private UnityEngine.Transform player1Trans;
	private UnityEngine.Transform player2Trans;
	private UnityEngine.Transform player3Trans;
	private float player1Distance = (float)1000;
	private float player2Distance = (float)1000;
	private float player3Distance = (float)1000;
	private float nearestPlayerDistance = (float)1000;
	public virtual void Start()
	{
		manager = UnityEngine.GameObject.Find((System.String)"Canvas");
		this.player1Trans = ((UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)manager.GetComponent((System.String)"Manager"), (System.String)"player1Trans"));
		this.player2Trans = ((UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)manager.GetComponent((System.String)"Manager"), (System.String)"player2Trans"));
		this.player3Trans = ((UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)manager.GetComponent((System.String)"Manager"), (System.String)"player3Trans"));
	}
	public virtual void Update()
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
			aud.volume = volumeMax * (((float)audioDistance - nearestPlayerDistance) / (float)audioDistance);
		}
		else
		{
			aud.volume = (float)0;
		}
	}
	public virtual void Main()
	{
	}
}
