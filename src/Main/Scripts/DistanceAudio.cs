/*
 * Sets an AudioSource's volume on every frame by distance to the nearest of three players. The
 * volume fades linearly from volumeMax at zero distance to silence at audioDistance. Start reads
 * the player transforms from the Manager on the Canvas object, and Update depends on them being
 * set.
 */
using System;

[Serializable]
public class DistanceAudio : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform trans;
	public UnityEngine.AudioSource aud;
	public int audioDistance = 100;
	public float volumeMax = 0.5f;
	private UnityEngine.GameObject manager;
	private UnityEngine.Transform player1Trans;
	private UnityEngine.Transform player2Trans;
	private UnityEngine.Transform player3Trans;
	private float player1Distance = 1000;
	private float player2Distance = 1000;
	private float player3Distance = 1000;
	private float nearestPlayerDistance = 1000;
	public virtual void Start()
	{
		manager = UnityEngine.GameObject.Find("Canvas");
		this.player1Trans = (UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player1Trans");
		this.player2Trans = (UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player2Trans");
		this.player3Trans = (UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player3Trans");
	}
	public virtual void Update()
	{
		player1Distance = UnityEngine.Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = UnityEngine.Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = UnityEngine.Vector3.Distance(player3Trans.position, trans.position);
		// The checks run in order. On a tie a later player overwrites an earlier one with an equal
		// distance, so nearestPlayerDistance ends as the minimum.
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
		// Example: audioDistance 100, nearest 40 and volumeMax 0.5 give 0.5 * 60 / 100 = 0.3. The
		// subtraction involves a float, so the division is not integer division.
		if (nearestPlayerDistance < audioDistance)
		{
			aud.volume = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
		}
		else
		{
			// At or beyond range the source is only muted. Its playback state is left unchanged.
			aud.volume = 0;
		}
	}
	public virtual void Main()
	{
	}
}
