/*
 * Lets a player character pick a nearby car, get into one of its four seats, switch seats, drive
 * from the first seat and get out again. CarTrigger and RegisterCar choose a car and cache the
 * doors, seat points, exit points and rigidbody from its Car component. Update picks the seat to
 * offer from door distance and facing angle, then moves the player toward a seat or exit point
 * while the entering, switching or exiting flags are set. FixedUpdate turns held drive buttons
 * into force and torque on the car. ButtonBDown and ButtonADown are the input entry points that
 * set those flags, and a Car passenger slot is claimed or cleared on every seat change, so a seat
 * is offered only while its slot is null.
 */
using UnityEngine;
[System.Serializable]
public class PlayerCar : MonoBehaviour
{
	public Transform trans;
	public Rigidbody rb;
	public Collider coll;
	public GameObject legs;
	/// <summary>
	/// Set in Start to the capsule height minus 5. CheckExit raises the start of its sphere casts
	/// by this amount and lengthens them by it too; a height of 6 gives 1, so the cast starts 1
	/// unit above the exit point and travels 5.
	/// </summary>
	private float extraHeight;
	private int limbSpeed = 5;
	public Transform jointArmL;
	public Transform jointArmR;
	public Transform refArmL0;
	public Transform refArmR0;
	public Transform refArmDriveL;
	public Transform refArmDriveR;
	/// <summary>
	/// entering, exiting and switching mark a move that Update is still animating. inCar stays true
	/// from EnterCar until ExitCar. seated is true only while the player is locked to seatPoint.
	/// </summary>
	public bool entering;
	public bool exiting;
	public bool inCar;
	public bool seated;
	public bool switching;
	/// <summary>
	/// driverSeat is true only while seated at seatPoint1; Sit sets it and StartExitingCar clears
	/// it. FixedUpdate reads it to decide whether drive input applies. drivingFast flips when the
	/// car's speed crosses 5.
	/// </summary>
	public bool driverSeat;
	public bool steering;
	public bool cameraLockedToCar;
	public bool driving;
	public bool drivingFast;
	public GameObject car;
	private Transform carTrans;
	private Rigidbody carRb;
	public Collider carColl;
	/// <summary>
	/// A door counts as in reach under enterDistance units. enterAngle is the facing limit, in
	/// degrees, for a door to be preferred over its partner. enterSpeed is the MoveTowards speed in
	/// units per second, and half of it is the turn rate used while steering.
	/// </summary>
	private float enterDistance = 5.0f;
	private float enterAngle = 30.0f;
	private float enterSpeed = 25.0f;
	private Transform exitPoint;
	private Transform exitPoint1;
	private Transform exitPoint2;
	private Transform exitPoint3;
	private Transform exitPoint4;
	private float exit1Angle;
	private float exit2Angle;
	private float exit3Angle;
	private float exit4Angle;
	/// <summary>
	/// While seated, B leaves the car only if the current seat's exit point lies within this many
	/// degrees of the player's forward; otherwise B tries a seat switch.
	/// </summary>
	private float exitAngle = 30.0f;
	/// <summary>
	/// Starts far above the 0.1 arrival threshold, so an exit can't count as finished before the
	/// distance is first measured.
	/// </summary>
	private float exitPointDistance = 1000.0f;
	private RaycastHit hitExit1;
	private RaycastHit hitExit2;
	private RaycastHit hitExit3;
	private RaycastHit hitExit4;
	public LayerMask exitMask;
	/// <summary>
	/// Holds the result of the last CheckExit. Update also forces it false once the car reaches
	/// speed 5.
	/// </summary>
	public bool exitable = true;
	private Transform door1;
	private Transform door2;
	private Transform door3;
	private Transform door4;
	/// <summary>
	/// Starting values lie far beyond enterDistance, so no seat is offered until Update measures
	/// the doors.
	/// </summary>
	private float door1Distance = 1000.0f;
	private float door2Distance = 1000.0f;
	private float door3Distance = 1000.0f;
	private float door4Distance = 1000.0f;
	private float door1Angle;
	private float door2Angle;
	private float door3Angle;
	private float door4Angle;
	/// <summary>
	/// The current seat. Sit and steering write its rotation, and while seated the player copies
	/// its pose every frame, so its rotation holds the player's facing.
	/// </summary>
	public Transform seatPoint;
	public Transform seatPoint1;
	public Transform seatPoint2;
	public Transform seatPoint3;
	public Transform seatPoint4;
	private float seat1Angle;
	private float seat2Angle;
	private float seat3Angle;
	private float seat4Angle;
	private float switchAngle = 30.0f;
	/// <summary>
	/// Starts far above the arrival thresholds used while entering or switching.
	/// </summary>
	private float seatDistance = 1000.0f;
	/// <summary>
	/// Chosen each frame in Update while outside the car. A null value hides the enter prompt and
	/// makes ButtonBDown do nothing. EnterCar copies it into seatPoint.
	/// </summary>
	private Transform targetSeat;
	private Transform steeringWheel;
	/// <summary>
	/// Updated only while seated in the driver seat. ButtonBDown starts steering only when it is
	/// under 30 degrees.
	/// </summary>
	private float steeringWheelAngle;
	public AudioSource aud;
	public AudioClip audioCarDoor;
	public AudioClip audioCarSwitch;
	public AudioClip audioCarStart;
	public AudioClip audioHonk;
	public void Start()
	{
		// The cast throws InvalidCastException if coll is not a CapsuleCollider.
		this.extraHeight = ((CapsuleCollider)this.coll).height - 5;
		// A car assigned in the Inspector is registered at startup, without waiting for
		// CarTrigger.
		if ((this.car != null))
		{
			this.RegisterCar();
		}
	}
	/// <summary>
	/// Takes newCar if none is held. Otherwise it switches only when newCar lies at a smaller angle
	/// from the player's forward than the current car: a current car at 40 degrees and a new one at
	/// 25 degrees gives a switch.
	/// </summary>
	public void CarTrigger(GameObject newCar)
	{
		if ((this.car == null))
		{
			this.car = newCar;
			this.RegisterCar();
		}
		else if ((Vector3.Angle(this.trans.forward, (newCar.transform.position - this.trans.position)) < Vector3.Angle(this.trans.forward, (this.carTrans.position - this.trans.position))))
		{
			this.car = newCar;
			this.RegisterCar();
		}
	}
	/// <summary>
	/// Caches references from the car's Car component. It must run whenever car changes, because
	/// Update, CheckExit and the exit code read these cached fields rather than the car.
	/// </summary>
	public void RegisterCar()
	{
		if ((this.car != null))
		{
			this.carTrans = this.car.GetComponent<Car>().trans;
			this.carRb = this.car.GetComponent<Car>().rb;
			this.carColl = this.car.GetComponent<Car>().coll;
			this.door1 = this.car.GetComponent<Car>().door1;
			this.door2 = this.car.GetComponent<Car>().door2;
			this.door3 = this.car.GetComponent<Car>().door3;
			this.door4 = this.car.GetComponent<Car>().door4;
			this.seatPoint1 = this.car.GetComponent<Car>().seatPoint1;
			this.seatPoint2 = this.car.GetComponent<Car>().seatPoint2;
			this.seatPoint3 = this.car.GetComponent<Car>().seatPoint3;
			this.seatPoint4 = this.car.GetComponent<Car>().seatPoint4;
			this.exitPoint1 = this.car.GetComponent<Car>().exitPoint1;
			this.exitPoint2 = this.car.GetComponent<Car>().exitPoint2;
			this.exitPoint3 = this.car.GetComponent<Car>().exitPoint3;
			this.exitPoint4 = this.car.GetComponent<Car>().exitPoint4;
			this.steeringWheel = this.car.GetComponent<Car>().steeringWheelPoint;
		}
	}
	public void Update()
	{
		if ((this.car != null))
		{
			// These angles are read only by the seat choice below.
			this.door1Angle = Vector3.Angle(this.trans.forward, (this.door1.position - this.trans.position));
			this.door2Angle = Vector3.Angle(this.trans.forward, (this.door2.position - this.trans.position));
			this.door3Angle = Vector3.Angle(this.trans.forward, (this.door3.position - this.trans.position));
			this.door4Angle = Vector3.Angle(this.trans.forward, (this.door4.position - this.trans.position));
		}
		if (!this.inCar)
		{
			if ((this.car != null))
			{
				this.door1Distance = Vector3.Distance(this.trans.position, this.door1.position);
				this.door2Distance = Vector3.Distance(this.trans.position, this.door2.position);
				this.door3Distance = Vector3.Distance(this.trans.position, this.door3.position);
				this.door4Distance = Vector3.Distance(this.trans.position, this.door4.position);
				// Doors 1 and 3 are tried before doors 2 and 4. In each pair the first test needs
				// the door within reach, under enterAngle and at least as centred as its partner.
				// Next, either door merely in reach will do, and occupied seats are always
				// skipped. Example: door1 at 3 units and 50 degrees, door3 at 4 units and 20
				// degrees; door1 fails the angle test, and door3 passes because 20 < 30 and 20 <
				// 50, so seatPoint3 is targeted although door1 is nearer.
				if (((this.door1Distance < this.enterDistance) && (this.door1Angle < this.enterAngle) && (this.door1Angle <= this.door3Angle) && (this.car.GetComponent<Car>().passenger1 == null)))
				{
					this.targetSeat = this.seatPoint1;
				}
				else
				{
					if (((this.door3Distance < this.enterDistance) && (this.door3Angle < this.enterAngle) && (this.door3Angle < this.door1Angle) && (this.car.GetComponent<Car>().passenger3 == null)))
					{
						this.targetSeat = this.seatPoint3;
					}
					else
					{
						if (((this.door1Distance < this.enterDistance) && (this.car.GetComponent<Car>().passenger1 == null)))
						{
							this.targetSeat = this.seatPoint1;
						}
						else
						{
							if (((this.door3Distance < this.enterDistance) && (this.car.GetComponent<Car>().passenger3 == null)))
							{
								this.targetSeat = this.seatPoint3;
							}
							else
							{
								// Doors 2 and 4 are reached only when neither door 1 nor door 3 is
								// usable, even if door 2 is nearer and faced directly.
								if (((this.door2Distance < this.enterDistance) && (this.door2Angle < this.enterAngle) && (this.door2Angle <= this.door4Angle) && (this.car.GetComponent<Car>().passenger2 == null)))
								{
									this.targetSeat = this.seatPoint2;
								}
								else
								{
									if (((this.door4Distance < this.enterDistance) && (this.door4Angle < this.enterAngle) && (this.door4Angle < this.door2Angle) && (this.car.GetComponent<Car>().passenger4 == null)))
									{
										this.targetSeat = this.seatPoint4;
									}
									else
									{
										if (((this.door2Distance < this.enterDistance) && (this.car.GetComponent<Car>().passenger2 == null)))
										{
											this.targetSeat = this.seatPoint2;
										}
										else
										{
											if (((this.door4Distance < this.enterDistance) && (this.car.GetComponent<Car>().passenger4 == null)))
											{
												this.targetSeat = this.seatPoint4;
											}
											else
											{
												// No free seat in reach, so nothing is offered.
												this.targetSeat = null;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// ButtonBDown itself doesn't check aiming or healing; only the prompt depends on them.
			if (((this.targetSeat != null) && (this.GetComponent<PlayerWeapons>().aimingWeapon == false) && (this.GetComponent<PlayerHealing>().healable == false)))
			{
				this.GetComponent<ControlPrompts>().showEnterCar = true;
			}
			else
			{
				this.GetComponent<ControlPrompts>().showEnterCar = false;
			}
		}
		else
		{
			this.GetComponent<ControlPrompts>().confirmEnterCar = true;
			this.GetComponent<ControlPrompts>().showEnterCar = false;
			// Both directions use the same threshold of 5, so each crossing toggles the state
			// once. Example: at speed 6 drivingFast turns on and exitable turns off. When the
			// speed later drops to 4, CheckExit recomputes exitable and the weapon lockout is
			// lifted.
			if ((this.drivingFast == true))
			{
				if ((this.carRb.velocity.magnitude < 5))
				{
					this.GetComponent<ControlPrompts>().showAim = true;
					this.drivingFast = false;
					this.CheckExit();
					this.GetComponent<PlayerWeapons>().WeaponLockout(false);
				}
			}
			else
			{
				if ((this.carRb.velocity.magnitude >= 5))
				{
					this.GetComponent<ControlPrompts>().showAim = false;
					this.drivingFast = true;
					this.exitable = false;
				}
			}
			if (!this.seated)
			{
				// During a switch, seatPoint is already the new seat, so this is the distance
				// still to cover.
				this.seatDistance = Vector3.Distance(this.trans.position, this.seatPoint.position);
				if ((this.exitPoint != null))
				{
					this.exitPointDistance = Vector3.Distance(this.trans.position, this.exitPoint.position);
				}
				if (this.entering == true)
				{
					// The legs are hidden within 0.875 units of the seat and shown again beyond it
					// on the way out.
					if ((this.seatDistance < 0.875f))
					{
						this.legs.SetActive(false);
					}
					// The move continues only while more than 0.1 units remain and the car is
					// slower than 5. If the car speeds up, the player is seated where they are. At
					// enterSpeed 25 and 0.02 s per frame, each step covers 0.5 units. After Sit,
					// the seated branch snaps the player onto seatPoint.
					if (!((this.seatDistance <= 0.1f)) && (this.carRb.velocity.magnitude < 5))
					{
						this.trans.position = Vector3.MoveTowards(this.trans.position, this.seatPoint.position, (this.enterSpeed * Time.deltaTime));
					}
					else
					{
						this.entering = false;
						this.Sit();
						// Once kinematic and parented, the player rides along with the car's
						// motion instead of being simulated. EnterCar already turned off
						// collisions with the car.
						this.rb.isKinematic = true;
						this.trans.parent = this.carTrans;
					}
				}
				else
				{
					if (this.switching == true)
					{
						if (!((this.seatDistance <= 0.1f)) && (this.carRb.velocity.magnitude < 5))
						{
							this.trans.position = Vector3.MoveTowards(this.trans.position, this.seatPoint.position, (this.enterSpeed * Time.deltaTime));
						}
						else
						{
							// No reparenting is needed here, because the player is already a child
							// of the car.
							this.switching = false;
							this.Sit();
						}
					}
					else
					{
						if (this.exiting == true)
						{
							if ((this.seatDistance > 0.875f))
							{
								this.legs.SetActive(true);
							}
							// If the car reaches speed 5 mid-exit, ExitCar runs at once and places
							// the player on the exit point.
							if (!((this.exitPointDistance <= 0.1f)) && (this.carRb.velocity.magnitude < 5))
							{
								this.trans.position = Vector3.MoveTowards(this.trans.position, this.exitPoint.position, (this.enterSpeed * Time.deltaTime));
							}
							else
							{
								this.ExitCar();
							}
						}
					}
				}
			}
			else
			{
				// Changing facing while seated works by rotating seatPoint, as Sit and steering
				// do.
				this.trans.position = this.seatPoint.position;
				this.trans.rotation = this.seatPoint.rotation;
				if ((this.exitable == true && this.GetComponent<PlayerWeapons>().aiming == false))
				{
					this.GetComponent<ControlPrompts>().showExitCar = true;
				}
				else
				{
					this.GetComponent<ControlPrompts>().showExitCar = false;
				}
				if (this.driverSeat == true)
				{
					this.steeringWheelAngle = Vector3.Angle(this.trans.forward, (this.steeringWheel.position - this.trans.position));
					if (this.steering == true)
					{
						// Turns seatPoint toward the car's forward at 12.5 radians per second
						// (enterSpeed times 0.5). The player copies that rotation, so they come to
						// face along the car.
						this.seatPoint.rotation = Quaternion.LookRotation(Vector3.RotateTowards(this.trans.forward, this.carTrans.forward, ((this.enterSpeed * 0.5f) * Time.deltaTime), 0));
						if (((this.cameraLockedToCar) && (this.steeringWheelAngle == 0)))
						{
							this.LockCameraToCar();
						}
					}
				}
				// These angles are refreshed only while not steering. ButtonBDown reads them for
				// exits and seat switches, and it doesn't reach those paths while steering.
				if (!this.steering)
				{
					this.seat1Angle = Vector3.Angle(this.trans.forward, (this.seatPoint1.position - this.trans.position));
					this.seat2Angle = Vector3.Angle(this.trans.forward, (this.seatPoint2.position - this.trans.position));
					this.seat3Angle = Vector3.Angle(this.trans.forward, (this.seatPoint3.position - this.trans.position));
					this.seat4Angle = Vector3.Angle(this.trans.forward, (this.seatPoint4.position - this.trans.position));
					this.exit1Angle = Vector3.Angle(this.trans.forward, (this.exitPoint1.position - this.trans.position));
					this.exit2Angle = Vector3.Angle(this.trans.forward, (this.exitPoint2.position - this.trans.position));
					this.exit3Angle = Vector3.Angle(this.trans.forward, (this.exitPoint3.position - this.trans.position));
					this.exit4Angle = Vector3.Angle(this.trans.forward, (this.exitPoint4.position - this.trans.position));
				}
			}
		}
	}
	public void FixedUpdate()
	{
		if ((this.driverSeat == true))
		{
			// Both buttons held acts as a brake. While steering, it requests an acceleration
			// opposite the velocity, scaled by 250 × deltaTime: a velocity of 10 at a 0.02 s step
			// gives −50. It also turns steering on.
			if (((this.GetComponent<PlayerMove>().buttonRDown == true) && (this.GetComponent<PlayerMove>().buttonLDown == true)))
			{
				if ((this.steering == true))
				{
					if ((!((this.carRb.velocity.magnitude <= 0))))
					{
						this.carRb.AddForce((((-this.carRb.velocity * 250) * Time.deltaTime)), ForceMode.Acceleration);
					}
				}
				this.Steer(true);
				this.driving = true;
				this.car.GetComponent<Car>().beingDriven = true;
			}
			else
			{
				if ((this.GetComponent<PlayerMove>().buttonRDown == true))
				{
					// Forward drive pushes along the car's forward by driveForce × deltaTime.
					// Time.timeScale must be above 0 for stick turning, so pausing blocks turn
					// input.
					this.carRb.AddForce((((this.car.GetComponent<Car>().trans.forward * this.car.GetComponent<Car>().driveForce) * Time.deltaTime)), ForceMode.Acceleration);
					if ((this.steering == true))
					{
						if (((this.GetComponent<PlayerMove>().axisStickX > 0.5f) && (!((Time.timeScale <= 0)))))
						{
							this.carRb.AddTorque((((Vector3.up * this.car.GetComponent<Car>().driveTorque) * Time.deltaTime)), ForceMode.Acceleration);
						}
						else
						{
							if (((this.GetComponent<PlayerMove>().axisStickX < -0.5f) && (!((Time.timeScale <= 0)))))
							{
								this.carRb.AddTorque((((-Vector3.up * this.car.GetComponent<Car>().driveTorque) * Time.deltaTime)), ForceMode.Acceleration);
							}
						}
					}
					// driveAmount counts down by the time either drive button is held.
					this.GetComponent<ControlPrompts>().driveAmount -= Time.deltaTime;
					this.car.GetComponent<Car>().drivingForward = true;
					this.Steer(true);
					this.driving = true;
					this.car.GetComponent<Car>().beingDriven = true;
					this.car.GetComponent<Car>().direction = true;
				}
				else
				{
					if ((this.GetComponent<PlayerMove>().buttonLDown == true))
					{
						// In reverse the torque signs are swapped relative to forward for the same
						// stick direction.
						this.carRb.AddForce((((this.car.GetComponent<Car>().trans.forward * -this.car.GetComponent<Car>().driveForce) * Time.deltaTime)), ForceMode.Acceleration);
						if ((this.steering == true))
						{
							if (((this.GetComponent<PlayerMove>().axisStickX > 0.5f) && (!((Time.timeScale <= 0)))))
							{
								this.carRb.AddTorque((((-Vector3.up * this.car.GetComponent<Car>().driveTorque) * Time.deltaTime)), ForceMode.Acceleration);
							}
							else
							{
								if (((this.GetComponent<PlayerMove>().axisStickX < -0.5f) && (!((Time.timeScale <= 0)))))
								{
									this.carRb.AddTorque((((Vector3.up * this.car.GetComponent<Car>().driveTorque) * Time.deltaTime)), ForceMode.Acceleration);
								}
							}
						}
						this.GetComponent<ControlPrompts>().driveAmount -= Time.deltaTime;
						this.car.GetComponent<Car>().drivingForward = false;
						this.Steer(true);
						this.driving = true;
						this.car.GetComponent<Car>().beingDriven = true;
						this.car.GetComponent<Car>().direction = false;
					}
					else
					{
						// With neither button held the car stops being driven, but steering stays
						// on.
						this.driving = false;
						this.car.GetComponent<Car>().drivingForward = false;
						this.car.GetComponent<Car>().beingDriven = false;
					}
				}
			}
			// Passes the stick to the car as −1, 0 or 1, with a dead zone of ±0.5, whatever the
			// drive direction.
			if ((this.steering == true))
			{
				if (((this.GetComponent<PlayerMove>().axisStickX > 0.5f) && (!((Time.timeScale <= 0)))))
				{
					this.car.GetComponent<Car>().steeringDirection = 1;
				}
				else
				{
					if (((this.GetComponent<PlayerMove>().axisStickX < -0.5f) && (!((Time.timeScale <= 0)))))
					{
						this.car.GetComponent<Car>().steeringDirection = -1;
					}
					else
					{
						this.car.GetComponent<Car>().steeringDirection = 0;
					}
				}
			}
		}
	}
	/// <summary>
	/// Needs a non-null targetSeat, which ButtonBDown checks. It claims the Car slot matching the
	/// seat and runs CheckExit so exitable is ready. Collisions between player and car are ignored
	/// so the move to the seat isn't blocked; ExitCar restores them.
	/// </summary>
	public void EnterCar()
	{
		this.inCar = true;
		this.carRb = this.car.GetComponent<Car>().rb;
		this.entering = true;
		this.seatPoint = this.targetSeat;
		if ((this.seatPoint == this.seatPoint1))
		{
			this.car.GetComponent<Car>().passenger1 = this.gameObject;
		}
		else
		{
			if ((this.seatPoint == this.seatPoint2))
			{
				this.car.GetComponent<Car>().passenger2 = this.gameObject;
			}
			else
			{
				if ((this.seatPoint == this.seatPoint3))
				{
					this.car.GetComponent<Car>().passenger3 = this.gameObject;
				}
				else
				{
					if ((this.seatPoint == this.seatPoint4))
					{
						this.car.GetComponent<Car>().passenger4 = this.gameObject;
					}
				}
			}
		}
		this.CheckExit();
		this.GetComponent<PlayerAnimation>().walking = false;
		Physics.IgnoreCollision(this.coll, this.carColl, true);
		this.aud.PlayOneShot(this.audioCarDoor, 0.4f);
	}
	/// <summary>
	/// Only seatPoint1 makes the player the driver and shows the drive prompts. The last line
	/// stores the player's current rotation in the car's seat transform, so the seated branch of
	/// Update keeps the player's facing rather than snapping to the seat's own rotation.
	/// </summary>
	public void Sit()
	{
		this.legs.SetActive(false);
		this.seated = true;
		this.entering = false;
		this.switching = false;
		if ((this.seatPoint == this.seatPoint1))
		{
			this.GetComponent<ControlPrompts>().showDriveForward = true;
			this.GetComponent<ControlPrompts>().showDriveReverse = true;
			this.driverSeat = true;
		}
		else
		{
			this.GetComponent<ControlPrompts>().showDriveForward = false;
			this.GetComponent<ControlPrompts>().showDriveReverse = false;
			this.driverSeat = false;
		}
		this.seatPoint.rotation = this.trans.rotation;
	}
	/// <summary>
	/// Clears the old slot before claiming the next one, so the player holds one slot at a time.
	/// Setting seated to false makes Update move the player to the new seatPoint, and Sit
	/// recomputes driverSeat on arrival.
	/// </summary>
	public void StartSwitchingSeat(Transform next)
	{
		this.switching = true;
		this.seated = false;
		if ((this.seatPoint == this.seatPoint1))
		{
			this.car.GetComponent<Car>().passenger1 = null;
		}
		else
		{
			if ((this.seatPoint == this.seatPoint2))
			{
				this.car.GetComponent<Car>().passenger2 = null;
			}
			else
			{
				if ((this.seatPoint == this.seatPoint3))
				{
					this.car.GetComponent<Car>().passenger3 = null;
				}
				else
				{
					if ((this.seatPoint == this.seatPoint4))
					{
						this.car.GetComponent<Car>().passenger4 = null;
					}
				}
			}
		}
		this.seatPoint = next;
		if ((this.seatPoint == this.seatPoint1))
		{
			this.car.GetComponent<Car>().passenger1 = this.gameObject;
		}
		else
		{
			if ((this.seatPoint == this.seatPoint2))
			{
				this.car.GetComponent<Car>().passenger2 = this.gameObject;
			}
			else
			{
				if ((this.seatPoint == this.seatPoint3))
				{
					this.car.GetComponent<Car>().passenger3 = this.gameObject;
				}
				else
				{
					if ((this.seatPoint == this.seatPoint4))
					{
						this.car.GetComponent<Car>().passenger4 = this.gameObject;
					}
				}
			}
		}
		this.CheckExit();
		this.aud.PlayOneShot(this.audioCarSwitch, 0.2f);
	}
	/// <summary>
	/// Steer(true) runs on each physics step while a drive button is held. The start sound and
	/// beingSteered change only on the first call, and the weapon lockout is applied on every call.
	/// Steer(false) also hands the camera back to the player's transform.
	/// </summary>
	public void Steer(bool steer)
	{
		if ((steer == true))
		{
			if ((!(this.steering)))
			{
				this.steering = true;
				this.car.GetComponent<Car>().beingSteered = true;
				this.aud.PlayOneShot(this.audioCarStart, 0.4f);
			}
			this.GetComponent<PlayerWeapons>().WeaponLockout(true);
		}
		else
		{
			this.steering = false;
			this.car.GetComponent<Car>().beingSteered = false;
			this.GetComponent<PlayerWeapons>().WeaponLockout(false);
			if ((this.GetComponent<PlayerMove>().camTrans.parent != this.trans))
			{
				this.GetComponent<PlayerMove>().camTrans.parent = this.trans;
			}
		}
	}
	/// <summary>
	/// Lines the player up with the car and parents the camera to the car, so the camera turns with
	/// it. Steer(false) undoes the camera parenting.
	/// </summary>
	public void LockCameraToCar()
	{
		this.cameraLockedToCar = true;
		this.trans.rotation = this.carTrans.rotation;
		if ((this.GetComponent<PlayerMove>().camTrans.parent != this.carTrans))
		{
			this.GetComponent<PlayerMove>().camTrans.parent = this.carTrans;
		}
	}
	/// <summary>
	/// Casts a radius-1 sphere downward from above the current seat's exit point, over 4 +
	/// extraHeight units. Any hit on exitMask blocks the exit. With extraHeight 1, the sphere's
	/// centre goes from 1 above the exit point to 4 below it. If seatPoint matches none of the four
	/// seats, exitable is left unchanged.
	/// </summary>
	public void CheckExit()
	{
		if ((this.seatPoint == this.seatPoint1))
		{
			if (Physics.SphereCast((this.exitPoint1.position + new Vector3(0, this.extraHeight, 0)), 1.0f, (-Vector3.up), out this.hitExit1, (4 + this.extraHeight), this.exitMask))
			{
				this.exitable = false;
			}
			else
			{
				this.exitable = true;
			}
		}
		else
		{
			if ((this.seatPoint == this.seatPoint2))
			{
				if (Physics.SphereCast((this.exitPoint2.position + new Vector3(0, this.extraHeight, 0)), 1.0f, (-Vector3.up), out this.hitExit2, (4 + this.extraHeight), this.exitMask))
				{
					this.exitable = false;
				}
				else
				{
					this.exitable = true;
				}
			}
			else
			{
				if ((this.seatPoint == this.seatPoint3))
				{
					if (Physics.SphereCast((this.exitPoint3.position + new Vector3(0, this.extraHeight, 0)), 1.0f, (-Vector3.up), out this.hitExit3, (4 + this.extraHeight), this.exitMask))
					{
						this.exitable = false;
					}
					else
					{
						this.exitable = true;
					}
				}
				else
				{
					if ((this.seatPoint == this.seatPoint4))
					{
						if (Physics.SphereCast((this.exitPoint4.position + new Vector3(0, this.extraHeight, 0)), 1.0f, (-Vector3.up), out this.hitExit4, (4 + this.extraHeight), this.exitMask))
						{
							this.exitable = false;
						}
						else
						{
							this.exitable = true;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Clears the seat's slot and picks the exit point that belongs to the seat. Clearing
	/// driverSeat stops FixedUpdate from applying input. Both callers reach this only when not
	/// steering.
	/// </summary>
	public void StartExitingCar()
	{
		this.exiting = true;
		this.seated = false;
		this.driverSeat = false;
		if ((this.seatPoint == this.seatPoint1))
		{
			this.car.GetComponent<Car>().passenger1 = null;
			this.exitPoint = this.exitPoint1;
		}
		else
		{
			if ((this.seatPoint == this.seatPoint2))
			{
				this.car.GetComponent<Car>().passenger2 = null;
				this.exitPoint = this.exitPoint2;
			}
			else
			{
				if ((this.seatPoint == this.seatPoint3))
				{
					this.car.GetComponent<Car>().passenger3 = null;
					this.exitPoint = this.exitPoint3;
				}
				else
				{
					if ((this.seatPoint == this.seatPoint4))
					{
						this.car.GetComponent<Car>().passenger4 = null;
						this.exitPoint = this.exitPoint4;
					}
				}
			}
		}
		this.aud.PlayOneShot(this.audioCarDoor, 0.4f);
	}
	/// <summary>
	/// Reverses EnterCar: physics back on, unparented, placed on the exit point, collisions with
	/// the car restored. car and carRb stay cached, so the player can get back in.
	/// </summary>
	public void ExitCar()
	{
		this.GetComponent<ControlPrompts>().confirmExitCar = true;
		this.GetComponent<ControlPrompts>().showExitCar = false;
		this.GetComponent<ControlPrompts>().showDriveForward = false;
		this.GetComponent<ControlPrompts>().showDriveReverse = false;
		this.inCar = false;
		this.exiting = false;
		this.rb.isKinematic = false;
		this.trans.parent = null;
		this.trans.position = this.exitPoint.position;
		Physics.IgnoreCollision(this.coll, this.carColl, false);
		this.legs.SetActive(true);
	}
	/// <summary>
	/// While steering, A stops steering only when both drive buttons or neither are held, so it
	/// can't cut out while driving in one direction.
	/// </summary>
	public void ButtonADown()
	{
		if ((this.steering == true))
		{
			if (((((this.GetComponent<PlayerMove>().buttonLDown == false) && (this.GetComponent<PlayerMove>().buttonRDown == false))) || (((this.GetComponent<PlayerMove>().buttonLDown == true) && (this.GetComponent<PlayerMove>().buttonRDown == true)))))
			{
				this.Steer(false);
			}
		}
		else
		{
			if ((this.seated == true))
			{
				// This path can start an exit between speeds 5 and 50. Update then finishes it at
				// once, because the car is moving at 5 or more, and places the player on the exit
				// point. The four seat branches below do the same thing.
				if ((!((this.carRb.velocity.magnitude >= 50))))
				{
					if ((this.seatPoint == this.seatPoint1))
					{
						this.CheckExit();
						if ((this.exitable == true))
						{
							this.StartExitingCar();
						}
					}
					else
					{
						if ((this.seatPoint == this.seatPoint2))
						{
							this.CheckExit();
							if ((this.exitable == true))
							{
								this.StartExitingCar();
							}
						}
						else
						{
							if ((this.seatPoint == this.seatPoint3))
							{
								this.CheckExit();
								if ((this.exitable == true))
								{
									this.StartExitingCar();
								}
							}
							else
							{
								if ((this.seatPoint == this.seatPoint4))
								{
									this.CheckExit();
									if ((this.exitable == true))
									{
										this.StartExitingCar();
									}
								}
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Outside the car it enters when a car rigidbody is cached, the car is slower than 50 and a
	/// seat is targeted. Inside, a seated driver within 30 degrees of the wheel starts steering.
	/// Otherwise, facing the seat's exit point leaves the car, and anything else tries a seat
	/// switch.
	/// </summary>
	public void ButtonBDown()
	{
		if ((!(this.inCar)))
		{
			if ((this.carRb != null) && (!((this.carRb.velocity.magnitude >= 50))))
			{
				if ((this.targetSeat != null))
				{
					this.EnterCar();
				}
			}
		}
		else
		{
			if (this.seated == true && this.driverSeat == true && !this.steering && this.steeringWheelAngle < 30 && this.GetComponent<PlayerWeapons>().aimingWeapon == false)
			{
				this.Steer(true);
			}
			else
			{
				if ((this.seated == true && !this.steering && this.GetComponent<PlayerWeapons>().aimingWeapon == false))
				{
					if ((!(this.carRb.velocity.magnitude >= 50)))
					{
						// If the exit isn't faced, the player switches to the first free seat
						// within switchAngle, with the order fixed per seat: from 1 try 2, 3, 4;
						// from 2 try 1, 4, 3; from 3 try 4, 1, 2; from 4 try 3, 2, 1. Example: in
						// seat 2 with exit2Angle 45 and a free seat 1 at 20 degrees, the player
						// moves to seat 1.
						if ((this.seatPoint == this.seatPoint1))
						{
							if ((this.exit1Angle < this.exitAngle))
							{
								this.CheckExit();
								if ((this.exitable == true))
								{
									this.StartExitingCar();
								}
							}
							else
							{
								if ((!(this.seat2Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger2 == null))
								{
									this.StartSwitchingSeat(this.seatPoint2);
								}
								else
								{
									if ((!(this.seat3Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger3 == null))
									{
										this.StartSwitchingSeat(this.seatPoint3);
									}
									else
									{
										if ((!(this.seat4Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger4 == null))
										{
											this.StartSwitchingSeat(this.seatPoint4);
										}
									}
								}
							}
						}
						else
						{
							if ((this.seatPoint == this.seatPoint2))
							{
								if ((this.exit2Angle < this.exitAngle))
								{
									this.CheckExit();
									if ((this.exitable == true))
									{
										this.StartExitingCar();
									}
								}
								else
								{
									if ((!(this.seat1Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger1 == null))
									{
										this.StartSwitchingSeat(this.seatPoint1);
									}
									else
									{
										if ((!(this.seat4Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger4 == null))
										{
											this.StartSwitchingSeat(this.seatPoint4);
										}
										else
										{
											if ((!(this.seat3Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger3 == null))
											{
												this.StartSwitchingSeat(this.seatPoint3);
											}
										}
									}
								}
							}
							else
							{
								if ((this.seatPoint == this.seatPoint3))
								{
									if ((this.exit3Angle < this.exitAngle))
									{
										this.CheckExit();
										if ((this.exitable == true))
										{
											this.StartExitingCar();
										}
									}
									else
									{
										if ((!(this.seat4Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger4 == null))
										{
											this.StartSwitchingSeat(this.seatPoint4);
										}
										else
										{
											if ((!(this.seat1Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger1 == null))
											{
												this.StartSwitchingSeat(this.seatPoint1);
											}
											else
											{
												if ((!(this.seat2Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger2 == null))
												{
													this.StartSwitchingSeat(this.seatPoint2);
												}
											}
										}
									}
								}
								else
								{
									if ((this.seatPoint == this.seatPoint4))
									{
										if ((this.exit4Angle < this.exitAngle))
										{
											this.CheckExit();
											if ((this.exitable == true))
											{
												this.StartExitingCar();
											}
										}
										else
										{
											if ((!(this.seat3Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger3 == null))
											{
												this.StartSwitchingSeat(this.seatPoint3);
											}
											else
											{
												if ((!(this.seat2Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger2 == null))
												{
													this.StartSwitchingSeat(this.seatPoint2);
												}
												else
												{
													if ((!(this.seat1Angle >= this.switchAngle) && this.car.GetComponent<Car>().passenger1 == null))
													{
														this.StartSwitchingSeat(this.seatPoint1);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
