/*
 * Lets an enemy use a car: it picks a car, chooses a free seat from how near and how far ahead
 * each door is, slides the body into the seat, moves up to the driver seat, drives toward its
 * target and climbs out at an exit point. Per-seat occupancy, fuel and driving flags live on the
 * car's "Car" component, and target data on the enemy's "Enemy" component, both read and written
 * through late-bound property lookups by name. RegisterCar has to fill the cached door, seat and
 * exit transforms before Update reads them. The enter, switch and exit steps are spread over
 * frames by the entering, switching, exiting and seated flags: EnterCar or StartSwitchingSeat,
 * then movement in Update, then Sit; or StartExitingCar, then movement, then ExitCar.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class EnemyCyborgCar : MonoBehaviour
{
	public Transform trans;
	public Rigidbody rb;
	public Collider coll;
	public UnityEngine.AI.NavMeshAgent nav;
	public GameObject legs;
	private float extraHeight;
	/// <summary>
	/// Used as the maxRadiansDelta of Vector3.RotateTowards for the arm joints, so the arms turn at
	/// up to 5 radians per second.
	/// </summary>
	private int limbSpeed = 5;
	public Transform jointArmL;
	public Transform jointArmR;
	public Transform refArmL0;
	public Transform refArmR0;
	public Transform refArmDriveL;
	public Transform refArmDriveR;
	/// <summary>
	/// While inCar is true but seated is false, exactly one of entering, switching or exiting tells
	/// Update where to move the body. Once seated, the body is pinned to seatPoint every frame.
	/// </summary>
	private bool entering;
	private bool exiting;
	public bool inCar;
	private bool seated;
	private bool switching;
	/// <summary>
	/// True only after Sit has run with seatPoint1 as the seat, so seat 1 is treated as the driver
	/// seat. StartExitingCar clears it.
	/// </summary>
	private bool driverSeat;
	private bool steering;
	private bool cameraLockedToCar;
	private bool driving;
	private bool drivingFast;
	public GameObject car;
	private Transform carTrans;
	private Rigidbody carRb;
	private Collider carColl;
	/// <summary>
	/// A door counts as a way in only when it is closer than this many units.
	/// </summary>
	private float enterDistance = 5;
	/// <summary>
	/// A door within this many degrees of the enemy's forward direction is preferred over a door
	/// that is merely close.
	/// </summary>
	private float enterAngle = 30;
	/// <summary>
	/// Units per second for the MoveTowards moves into, between and out of seats. Half of it is
	/// also used as radians per second when the seat turns to face along the car.
	/// </summary>
	private float enterSpeed = 25;
	public Transform exitPoint;
	private Transform exitPoint1;
	private Transform exitPoint2;
	private Transform exitPoint3;
	private Transform exitPoint4;
	private float exit1Angle;
	private float exit2Angle;
	private float exit3Angle;
	private float exit4Angle;
	private float exitAngle = 30;
	public float exitPointDistance = 1000;
	private RaycastHit hitExit1;
	private RaycastHit hitExit2;
	private RaycastHit hitExit3;
	private RaycastHit hitExit4;
	public LayerMask exitMask;
	/// <summary>
	/// Set by CheckExit's sphere cast and cleared whenever the car speeds up to 5 or more. Update
	/// only calls StartExitingCar while this is true.
	/// </summary>
	private bool exitable = true;
	private Transform door1;
	private Transform door2;
	private Transform door3;
	private Transform door4;
	/// <summary>
	/// The starting value of 1000 keeps any door from passing the enterDistance test until Update
	/// measures the real distances.
	/// </summary>
	private float door1Distance = 1000;
	private float door2Distance = 1000;
	private float door3Distance = 1000;
	private float door4Distance = 1000;
	private float door1Angle;
	private float door2Angle;
	private float door3Angle;
	private float door4Angle;
	private Transform seatPoint;
	private Transform seatPoint1;
	private Transform seatPoint2;
	private Transform seatPoint3;
	private Transform seatPoint4;
	private float seat1Angle;
	private float seat2Angle;
	private float seat3Angle;
	private float seat4Angle;
	private float switchAngle = 30;
	private float seatDistance = 1000;
	/// <summary>
	/// The seat chosen each frame while outside the car, or null when no door qualifies. EnterCar
	/// copies it into seatPoint.
	/// </summary>
	private Transform targetSeat;
	private Transform assignedSeat;
	private Transform steeringWheel;
	private float steeringWheelAngle;
	/// <summary>
	/// Random.Range with int arguments excludes the maximum, so this is 0 or 1. It fixes which way
	/// this enemy's car yaws when turning toward the target.
	/// </summary>
	private int donutDirection;
	
	public virtual void Start()
	{
		// The height is read by name at runtime because the Collider base type has no height
		// property. The result minus 5 is unboxed as a float.
		extraHeight = RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(coll, "height"), 5));
		if (car != null)
		{
			RegisterCar();
		}
		donutDirection = UnityEngine.Random.Range(0, 2);
	}
	
	/// <summary>
	/// The first car reported is taken. After that, a new car replaces the current one only if it
	/// lies at a strictly smaller angle from the enemy's forward direction. For example, with the
	/// current car at 40° and the new one at 20°, the enemy switches; at equal angles it keeps the
	/// current car.
	/// </summary>
	public virtual void CarTrigger(GameObject newCar)
	{
		if (car == null)
		{
			car = newCar;
			RegisterCar();
		}
		else
		{
			if (!(Vector3.Angle(trans.forward, (newCar.transform.position - trans.position)) >= Vector3.Angle(trans.forward, (carTrans.position - trans.position))))
			{
				car = newCar;
				RegisterCar();
			}
		}
	}
	
	/// <summary>
	/// Caches the car's transforms, rigidbody, collider, doors, seats, exit points and steering
	/// wheel point from its Car component, then tells the Enemy component which car it has. Update
	/// dereferences these fields as soon as car is non-null.
	/// </summary>
	public virtual void RegisterCar()
	{
		carTrans = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "trans")));
		carRb = ((Rigidbody)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "rb")));
		carColl = ((Collider)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "coll")));
		door1 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "door1")));
		door2 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "door2")));
		door3 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "door3")));
		door4 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "door4")));
		seatPoint1 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "seatPoint1")));
		seatPoint2 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "seatPoint2")));
		seatPoint3 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "seatPoint3")));
		seatPoint4 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "seatPoint4")));
		exitPoint1 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "exitPoint1")));
		exitPoint2 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "exitPoint2")));
		exitPoint3 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "exitPoint3")));
		exitPoint4 = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "exitPoint4")));
		steeringWheel = ((Transform)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "steeringWheelPoint")));
		RuntimeServices.SetProperty(GetComponent("Enemy"), "car", car);
	}
	
	public virtual void Update()
	{
		// The seat and exit decisions below run only while the enemy is in the car, is not already
		// leaving and has a target.
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), null) && exiting != true && inCar == true)
		{
			// Below 5 units per second the car is slow enough for passengers to change seats or
			// get out.
			if (!(carRb.velocity.magnitude >= 5))
			{
				// This branch runs when the driver seat is empty and either the target is more
				// than 125 units away or the target's PlayerCar reports inCar, so the chase has to
				// go on by car.
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger1"), null) && (Vector3.Distance(((Vector3)(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), "transform"), "position"))), trans.position) > 125 || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), "GetComponent", new object[]{"PlayerCar"}, typeof(MonoBehaviour)), "inCar"), true)))
				{
					// Passenger1 is claimed before the move starts, so other enemies see the
					// driver seat as taken in the same frame. The order is: the seat-2 occupant
					// first, then the seat-3 occupant if seat 2 is empty, then the last branch
					// whenever seat 3 is empty.
					if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger2"), gameObject))
					{
						RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger1", gameObject);
						StartSwitchingSeat(seatPoint1);
					}
					else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger2"), null) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger3"), gameObject))
					{
						RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger1", gameObject);
						StartSwitchingSeat(seatPoint1);
					}
					else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger3"), null))
					{
						RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger1", gameObject);
						StartSwitchingSeat(seatPoint1);
					}
				}
				else
				{
					// With no fuel, a slow car is abandoned, but only if the exit for the current
					// seat is clear.
					if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "fuel"), 0))
					{
						if (exitable) StartExitingCar();
					}
					else
					{
						// Otherwise the enemy gets out when the target has a PlayerCar, is on foot
						// and is closer than 125 units, so the chase goes on on foot.
						if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), "GetComponent", new object[]{"PlayerCar"}, typeof(MonoBehaviour))) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), "GetComponent", new object[]{"PlayerCar"}, typeof(MonoBehaviour)), "inCar"), false) && RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetDistance"), 125)))
						{
							if (exitable) StartExitingCar();
						}
					}
				}
			}
			else
			{
				// At 5 or more, only the driver acts: it brakes when fuel is out or when the
				// target is close and on foot.
				if (driverSeat == true)
				{
					if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "fuel"), 0))
					{
						if (!(carRb.velocity.magnitude <= 0))
						{
							// Pushes against the velocity with an acceleration of velocity × 250 ×
							// deltaTime. For example, with deltaTime 0.02 and a speed of 10, that
							// is 50 units/s² backwards.
							carRb.AddForce((-carRb.velocity * ((200 + 50) * UnityEngine.Time.deltaTime)), UnityEngine.ForceMode.Acceleration);
						}
					}
					else
					{
						if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), "GetComponent", new object[]{"PlayerCar"}, typeof(MonoBehaviour))) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), "GetComponent", new object[]{"PlayerCar"}, typeof(MonoBehaviour)), "inCar"), false) && RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetDistance"), 125)))
						{
							if (!(carRb.velocity.magnitude <= 0))
							{
								carRb.AddForce((-carRb.velocity * ((200 + 50) * UnityEngine.Time.deltaTime)), UnityEngine.ForceMode.Acceleration);
							}
						}
					}
				}
			}
		}
		// Door angles are refreshed whenever a car is registered, whether the enemy is inside it
		// or not.
		if (car != null)
		{
			door1Angle = Vector3.Angle(trans.forward, (door1.position - trans.position));
			door2Angle = Vector3.Angle(trans.forward, (door2.position - trans.position));
			door3Angle = Vector3.Angle(trans.forward, (door3.position - trans.position));
			door4Angle = Vector3.Angle(trans.forward, (door4.position - trans.position));
		}
		if (inCar == false)
		{
			if (car != null)
			{
				door1Distance = Vector3.Distance(trans.position, door1.position);
				door2Distance = Vector3.Distance(trans.position, door2.position);
				door3Distance = Vector3.Distance(trans.position, door3.position);
				door4Distance = Vector3.Distance(trans.position, door4.position);
				// Seat order: a front door (1 or 3) that is near, within enterAngle and at the
				// smaller angle, with ties going to door 1. Next, any near door 1, then any near
				// door 3. Then the same three tests for doors 2 and 4. Each door also needs its
				// seat to be empty. For example, door1 at 4 units and 40° and door3 at 3 units and
				// 20° gives seatPoint3, because door1 fails the 30° test.
				if (door1Distance < enterDistance && door1Angle < enterAngle && door1Angle <= door3Angle && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger1"), null))
				{
					targetSeat = seatPoint1;
				}
				else
				{
					if (door3Distance < enterDistance && door3Angle < enterAngle && door3Angle < door1Angle && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger3"), null))
					{
						targetSeat = seatPoint3;
					}
					else
					{
						if (door1Distance < enterDistance && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger1"), null))
						{
							targetSeat = seatPoint1;
						}
						else
						{
							if (door3Distance < enterDistance && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger3"), null))
							{
								targetSeat = seatPoint3;
							}
							else
							{
								if (door2Distance < enterDistance && door2Angle < enterAngle && door2Angle <= door4Angle && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger2"), null))
								{
									targetSeat = seatPoint2;
								}
								else
								{
									if (door4Distance < enterDistance && door4Angle < enterAngle && door4Angle < door2Angle && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger4"), null))
									{
										targetSeat = seatPoint4;
									}
									else
									{
										if (door2Distance < enterDistance && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger2"), null))
										{
											targetSeat = seatPoint2;
										}
										else
										{
											if (door4Distance < enterDistance && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "passenger4"), null))
											{
												targetSeat = seatPoint4;
											}
											else
											{
												targetSeat = null;
											}
										}
									}
								}
							}
						}
					}
				}
				// The Enemy component walks the body toward seatTrans. Boarding starts only when
				// that seat equals the one chosen here and the Enemy is flagged as going to the
				// car.
				if (RuntimeServices.EqualityOperator(targetSeat, UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "seatTrans")) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "goingToCar"), true))
				{
					EnterCar();
				}
			}
		}
		else
		{
			// Watches for the speed crossing 5. Slowing down rechecks whether the exit is clear;
			// speeding up blocks exiting until the next check.
			if (drivingFast == true)
			{
				if (!(carRb.velocity.magnitude >= 5))
				{
					drivingFast = false;
					CheckExit();
				}
			}
			else
			{
				if (carRb.velocity.magnitude >= 5)
				{
					drivingFast = true;
					exitable = false;
				}
			}
			if (!seated)
			{
				// While the enemy is not seated, distances are measured to the seat being entered
				// or switched to, and to the chosen exit point.
				seatDistance = Vector3.Distance(trans.position, seatPoint.position);
				if (exitPoint != null)
				{
					exitPointDistance = Vector3.Distance(trans.position, exitPoint.position);
				}
				if (entering == true)
				{
					// The legs are hidden once the body is within 0.875 units of the seat.
					if (!(seatDistance >= 0.875f))
					{
						legs.SetActive(false);
					}
					// Movement stops within 0.1 units of the seat, or at once if the car reaches
					// 5. Either way Sit runs, and the seated branch then snaps the body onto the
					// seat on the next frame.
					if (!(seatDistance <= 0.1f) && !(carRb.velocity.magnitude >= 5))
					{
						trans.position = Vector3.MoveTowards(trans.position, seatPoint.position, enterSpeed * UnityEngine.Time.deltaTime);
					}
					else
					{
						entering = false;
						Sit();
						// The rigidbody is made kinematic and the body is parented to the car, so
						// it rides along with the car.
						rb.isKinematic = true;
						trans.parent = carTrans;
					}
				}
				else
				{
					if (switching == true)
					{
						if (!(seatDistance <= 0.1f) && !(carRb.velocity.magnitude >= 5))
						{
							trans.position = Vector3.MoveTowards(trans.position, seatPoint.position, enterSpeed * UnityEngine.Time.deltaTime);
						}
						else
						{
							switching = false;
							Sit();
						}
					}
					else
					{
						if (exiting == true)
						{
							// The legs reappear once the body is more than 0.875 units from the
							// seat.
							if (!(seatDistance <= 0.875f))
							{
								legs.SetActive(true);
							}
							// ExitCar runs within 0.1 units of the exit point, or early if the car
							// speeds up to 5, and it teleports the body the rest of the way.
							if (!(exitPointDistance <= 0.1f) && !(carRb.velocity.magnitude >= 5))
							{
								trans.position = Vector3.MoveTowards(trans.position, exitPoint.position, enterSpeed * UnityEngine.Time.deltaTime);
							}
							else
							{
								ExitCar();
							}
						}
					}
				}
			}
			else
			{
				// While seated, the body copies the seat's pose every frame. So turning seatPoint,
				// as the steering code does, is how the body gets turned.
				trans.position = seatPoint.position;
				trans.rotation = seatPoint.rotation;
				if (driverSeat == true)
				{
					steeringWheelAngle = Vector3.Angle(trans.forward, (steeringWheel.position - trans.position));
					if (steering == true)
					{
						// The seat turns toward the car's forward direction at 12.5 radians per
						// second (half of enterSpeed), and the arms turn toward their driving
						// reference poses.
						seatPoint.rotation = Quaternion.LookRotation(Vector3.RotateTowards(trans.forward, carTrans.forward, enterSpeed * 0.5f * UnityEngine.Time.deltaTime, 0f));
						jointArmL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmL.forward, refArmDriveL.forward, limbSpeed * UnityEngine.Time.deltaTime, 0f));
						jointArmR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmR.forward, refArmDriveR.forward, limbSpeed * UnityEngine.Time.deltaTime, 0f));
					}
				}
				if (!steering)
				{
					// When not steering, the arms ease back to their rest reference poses.
					jointArmL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmL.forward, refArmL0.forward, limbSpeed * UnityEngine.Time.deltaTime, 0f));
					jointArmR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmR.forward, refArmR0.forward, limbSpeed * UnityEngine.Time.deltaTime, 0f));
					seat1Angle = Vector3.Angle(trans.forward, (seatPoint1.position - trans.position));
					seat2Angle = Vector3.Angle(trans.forward, (seatPoint2.position - trans.position));
					seat3Angle = Vector3.Angle(trans.forward, (seatPoint3.position - trans.position));
					seat4Angle = Vector3.Angle(trans.forward, (seatPoint4.position - trans.position));
					exit1Angle = Vector3.Angle(trans.forward, (exitPoint1.position - trans.position));
					exit2Angle = Vector3.Angle(trans.forward, (exitPoint2.position - trans.position));
					exit3Angle = Vector3.Angle(trans.forward, (exitPoint3.position - trans.position));
					exit4Angle = Vector3.Angle(trans.forward, (exitPoint4.position - trans.position));
				}
			}
		}
	}
	
	/// <summary>
	/// Only the driver applies forces and sets the driving flags on the car.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (driverSeat == true)
		{
			if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), null))
			{
				// The && binds tighter than ||, so this reads as: fuel out, or the target is on
				// foot and within 125. In that case the car is only braked and no forward force is
				// added, although the steering and driving flags stay on.
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "fuel"), 0) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), "GetComponent", new object[]{"PlayerCar"}, typeof(MonoBehaviour)), "inCar"), false) && RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetDistance"), 125)))
				{
					if (steering == true)
					{
						if (!(carRb.velocity.magnitude <= 0))
						{
							carRb.AddForce((-carRb.velocity * ((200 + 50) * UnityEngine.Time.deltaTime)), UnityEngine.ForceMode.Acceleration);
						}
					}
					Steer(true);
					driving = true;
					RuntimeServices.SetProperty(car.GetComponent("Car"), "beingDriven", true);
				}
				else
				{
					if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), null))
					{
						// Forward push = car forward × driveForce × deltaTime, applied as an
						// acceleration. The multiplication is resolved at runtime because
						// driveForce is read by name.
						carRb.AddForce((Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "trans"), "forward"), UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "driveForce")), UnityEngine.Time.deltaTime), UnityEngine.ForceMode.Acceleration);
						if (steering == true)
						{
							// When the car's heading is more than 10° off the target position, a
							// yaw torque of driveTorque × deltaTime is added. Its sign comes from
							// donutDirection, not from which side the target is on.
							if (!(Vector3.Angle(carTrans.forward, ((Vector3)(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetPosition"), carTrans.position)))) <= 10))
							{
								if (donutDirection == 0)
								{
									carRb.AddTorque((Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Vector3.up, UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "driveTorque")), UnityEngine.Time.deltaTime), UnityEngine.ForceMode.Acceleration);
								}
								else
								{
									carRb.AddTorque((Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", -Vector3.up, UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "driveTorque")), UnityEngine.Time.deltaTime), UnityEngine.ForceMode.Acceleration);
								}
							}
						}
						// Tells the Car component that it is being driven forward.
						RuntimeServices.SetProperty(car.GetComponent("Car"), "drivingForward", true);
						Steer(true);
						driving = true;
						RuntimeServices.SetProperty(car.GetComponent("Car"), "beingDriven", true);
						RuntimeServices.SetProperty(car.GetComponent("Car"), "direction", true);
					}
					else
					{
						driving = false;
						RuntimeServices.SetProperty(car.GetComponent("Car"), "beingDriven", false);
					}
				}
			}
			else
			{
				// Without a target the driver stops flagging the car as driven.
				driving = false;
				RuntimeServices.SetProperty(car.GetComponent("Car"), "beingDriven", false);
			}
			if (steering == true && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), null))
			{
				// steeringDirection becomes 1 while the target is active and more than 5° off the
				// car's heading, and 0 otherwise. This threshold is tighter than the 10° used for
				// the torque.
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"), "activeSelf"), true) && steering == true && !(Vector3.Angle(carTrans.forward, ((Vector3)(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetPosition"), carTrans.position)))) <= 5))
				{
					RuntimeServices.SetProperty(car.GetComponent("Car"), "steeringDirection", 1);
				}
				else
				{
					RuntimeServices.SetProperty(car.GetComponent("Car"), "steeringDirection", 0);
				}
			}
		}
	}
	
	/// <summary>
	/// The nav agent is switched off first so it does not fight the manual moves to the seat. The
	/// passenger slot that matches targetSeat is claimed, the exit for it is checked, and
	/// collisions between the body and the car are ignored so it can pass into the car.
	/// </summary>
	public virtual void EnterCar()
	{
		nav.enabled = false;
		RuntimeServices.SetProperty(GetComponent("Enemy"), "targetOverride", false);
		inCar = true;
		RuntimeServices.SetProperty(GetComponent("Enemy"), "inCar", true);
		carRb = ((Rigidbody)(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "rb")));
		entering = true;
		seatPoint = targetSeat;
		if (seatPoint == seatPoint1)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger1", gameObject);
		}
		else if (seatPoint == seatPoint2)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger2", gameObject);
		}
		else if (seatPoint == seatPoint3)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger3", gameObject);
		}
		else if (seatPoint == seatPoint4)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger4", gameObject);
		}
		CheckExit();
		Physics.IgnoreCollision(coll, carColl, true);
	}
	
	/// <summary>
	/// Seat 1 makes this enemy the driver. The seat takes on the body's current rotation, so the
	/// pinning in Update keeps the facing the body already has instead of snapping it.
	/// </summary>
	public virtual void Sit()
	{
		seated = true;
		entering = false;
		switching = false;
		if (seatPoint == seatPoint1)
		{
			driverSeat = true;
		}
		else
		{
			driverSeat = false;
		}
		seatPoint.rotation = trans.rotation;
	}
	
	/// <summary>
	/// Frees the slot of seat 2, 3 or 4 before moving. The caller has to claim the new slot itself,
	/// as Update does with passenger1 before calling this.
	/// </summary>
	public virtual void StartSwitchingSeat(Transform next)
	{
		switching = true;
		seated = false;
		if (seatPoint == seatPoint2)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger2", null);
		}
		else if (seatPoint == seatPoint3)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger3", null);
		}
		else if (seatPoint == seatPoint4)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger4", null);
		}
		seatPoint = next;
		CheckExit();
	}
	
	/// <summary>
	/// Keeps the local steering flag and the car's beingSteered property the same.
	/// </summary>
	public virtual void Steer(bool steer)
	{
		if (steer == true)
		{
			steering = true;
			RuntimeServices.SetProperty(car.GetComponent("Car"), "beingSteered", true);
		}
		else
		{
			steering = false;
			RuntimeServices.SetProperty(car.GetComponent("Car"), "beingSteered", false);
		}
	}
	
	/// <summary>
	/// Casts a sphere of radius 1 up to 4 units straight down from the exit point of the current
	/// seat. Any hit on an exitMask layer marks the exit as blocked, and no hit marks it clear. If
	/// seatPoint matches none of the four seats, exitable is left as it was.
	/// </summary>
	public virtual void CheckExit()
	{
		if (seatPoint == seatPoint1)
		{
			if (Physics.SphereCast(exitPoint1.position, 1f, -Vector3.up, out hitExit1, 4f, exitMask))
			{
				exitable = false;
			}
			else
			{
				exitable = true;
			}
		}
		else
		{
			if (seatPoint == seatPoint2)
			{
				if (Physics.SphereCast(exitPoint2.position, 1f, -Vector3.up, out hitExit2, 4f, exitMask))
				{
					exitable = false;
				}
				else
				{
					exitable = true;
				}
			}
			else
			{
				if (seatPoint == seatPoint3)
				{
					if (Physics.SphereCast(exitPoint3.position, 1f, -Vector3.up, out hitExit3, 4f, exitMask))
					{
						exitable = false;
					}
					else
					{
						exitable = true;
					}
				}
				else
				{
					if (seatPoint == seatPoint4)
					{
						if (Physics.SphereCast(exitPoint4.position, 1f, -Vector3.up, out hitExit4, 4f, exitMask))
						{
							exitable = false;
						}
						else
						{
							exitable = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Frees the current seat's slot and picks the exit point that belongs to it. Leaving the
	/// driver seat also turns off the car's steering and driving flags. Update then moves the body
	/// to the exit point and calls ExitCar.
	/// </summary>
	public virtual void StartExitingCar()
	{
		exiting = true;
		seated = false;
		driverSeat = false;
		if (seatPoint == seatPoint1)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger1", null);
			exitPoint = exitPoint1;
			RuntimeServices.SetProperty(car.GetComponent("Car"), "beingSteered", false);
			steering = false;
			driving = false;
			RuntimeServices.SetProperty(car.GetComponent("Car"), "beingDriven", false);
		}
		else if (seatPoint == seatPoint2)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger2", null);
			exitPoint = exitPoint2;
		}
		else if (seatPoint == seatPoint3)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger3", null);
			exitPoint = exitPoint3;
		}
		else if (seatPoint == seatPoint4)
		{
			RuntimeServices.SetProperty(car.GetComponent("Car"), "passenger4", null);
			exitPoint = exitPoint4;
		}
	}
	
	/// <summary>
	/// Undoes EnterCar: the body is detached from the car, becomes a dynamic rigidbody again, is
	/// placed at the exit point, collides with the car again and gets its legs and nav agent back.
	/// The car stays registered, so the enemy can board it again.
	/// </summary>
	public virtual void ExitCar()
	{
		inCar = false;
		RuntimeServices.SetProperty(GetComponent("Enemy"), "inCar", false);
		exiting = false;
		rb.isKinematic = false;
		trans.parent = null;
		trans.position = exitPoint.position;
		Physics.IgnoreCollision(coll, carColl, false);
		legs.SetActive(true);
		nav.enabled = true;
	}
	
	public EnemyCyborgCar()
	{
	}
}
