/*
 * Moves a small creature that wanders around a fixed origin point, flipping its six legs between
 * two poses as a walk cycle. Update picks a target heading and eases the visual transform toward
 * it. FixedUpdate pushes the rigidbody along that transform's forward, so turning the renderer
 * steers the bug.
 */
using System;

[Serializable]
public class Bug : UnityEngine.MonoBehaviour
{
	public UnityEngine.Rigidbody rb;

	public UnityEngine.Transform trans;

	public UnityEngine.Transform rendTrans;

	private float moveForce = 10f;

	private float turnSpeed = 1f;

	public UnityEngine.Transform originPoint;

	private UnityEngine.Quaternion lookRotation;

	private float turnTimer = 1f;

	private float turnTimerMax = 1f;

	public UnityEngine.Transform legL1;

	public UnityEngine.Transform legL2;

	public UnityEngine.Transform legL3;

	public UnityEngine.Transform legR1;

	public UnityEngine.Transform legR2;

	public UnityEngine.Transform legR3;

	private bool legDirection = true;

	private float legTimer = 0.125f;

	private float legTimerMax = 0.125f;

	private int rando;

	public virtual void Start()
	{
		// Reparenting the origin point to the bug's parent keeps its world position but stops it
		// from moving with the bug, so it stays a fixed anchor.
		originPoint.parent = null;
		originPoint.parent = trans.parent;
	}

	public virtual void Update()
	{
		// Every 0.125 seconds the legs swap to the other pose, trading left and right angles to
		// fake stepping.
		if (!(legTimer <= 0))
		{
			legTimer -= UnityEngine.Time.deltaTime;
		}
		else
		{
			legTimer = legTimerMax;
			if (legDirection == true)
			{
				legDirection = false;
				legL1.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, 135, 0));
				legL2.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, 75, 0));
				legL3.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, 75, 0));
				legR1.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, -105, 0));
				legR2.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, -105, 0));
				legR3.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, -45, 0));
			}
			else
			{
				legDirection = true;
				legL1.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, 105, 0));
				legL2.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, 105, 0));
				legL3.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, 45, 0));
				legR1.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, -135, 0));
				legR2.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, -75, 0));
				legR3.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90, -75, 0));
			}
		}
		// More than 100 units from the origin, the bug heads straight back. Within range, once a
		// second it has a one-in-two chance (Random.Range(0, 2) gives 0 or 1) of choosing a new
		// random heading.
		if (!(UnityEngine.Vector3.Distance(trans.position, originPoint.position) <= 100))
		{
			lookRotation = UnityEngine.Quaternion.LookRotation(originPoint.position - trans.position);
		}
		else
		{
			if (!(turnTimer <= 0))
			{
				turnTimer -= UnityEngine.Time.deltaTime;
			}
			else
			{
				turnTimer = turnTimerMax;
				rando = UnityEngine.Random.Range(0, 2);
				if (rando == 0)
				{
					lookRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, UnityEngine.Random.Range(0, 360), 0));
				}
			}
		}
		// Slerp by turnSpeed * deltaTime closes about that fraction of the remaining angle each
		// frame, so turns are gradual.
		rendTrans.rotation = UnityEngine.Quaternion.Slerp(rendTrans.rotation, lookRotation, turnSpeed * UnityEngine.Time.deltaTime);
	}

	public virtual void FixedUpdate()
	{
		rb.AddForce(rendTrans.forward * moveForce, UnityEngine.ForceMode.Acceleration);
	}
}
