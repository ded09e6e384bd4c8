/*
 * Runs one enemy's AI every frame. It senses three players by sight (within range, inside a
 * field-of-view cone, and a raycast whose first hit is the player) and by hearing (within range
 * and an unblocked raycast), picks or drops a target, steers the NavMeshAgent, bobs and turns the
 * rendered body, and switches attacks on and off. Start must run before Update, because it caches
 * the players and audio source from the scene and chooses the starting destination. Other objects
 * use Target, Alert and DieDelay to pass in a target or to start a death. DieDelay sets a flag,
 * Update counts down, and Die then spawns effects and drops and destroys the object.
 */
using System;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Enemy : MonoBehaviour
{
	public Transform trans;
	public Rigidbody rb;
	public Transform rendTrans;
	public UnityEngine.AI.NavMeshAgent nav;
	public Transform spawnPoint;
	/// <summary>
	/// The spawn point flattened to the enemy's current height, recomputed each Update, so idle
	/// facing and spawnDistance ignore any vertical offset.
	/// </summary>
	Vector3 spawnPosition;
	public float spawnDistance;
	Vector3 lowerPosition;
	public Transform viewPoint;
	/// <summary>
	/// The agent's own acceleration, captured in Start and restored whenever the target is farther
	/// than stopDistance; decel replaces it when the target is close.
	/// </summary>
	float accel;
	public float decel = 100.0f;
	public bool hover;
	/// <summary>
	/// True while the body is rising; it flips when the body reaches initialHeight plus or minus
	/// hoverAmount.
	/// </summary>
	bool hoverDirection;
	float hoverAmount = 0.05f;
	float hoverSpeed = 0.2f;
	float initialHeight;
	GameObject manager;
	GameObject player1;
	GameObject player2;
	GameObject player3;
	Transform player1Trans;
	Transform player2Trans;
	Transform player3Trans;
	/// <summary>
	/// These start at 1000, which is not below fxDistance (1000) or audioDistance (250), so a Die
	/// before the first Update spawns no effects and plays no sound.
	/// </summary>
	float player1Distance = 1000.0f;
	float player2Distance = 1000.0f;
	float player3Distance = 1000.0f;
	float player1Angle = 1000.0f;
	float player2Angle = 1000.0f;
	float player3Angle = 1000.0f;
	Transform nearestPlayer;
	float nearestPlayerDistance = 1000.0f;
	public GameObject target;
	public Transform targetTrans;
	/// <summary>
	/// This only updates while a target is set and active. With no target it stays at 1000, above
	/// the 250 threshold in Update, so an enemy that has a car heads for its seat.
	/// </summary>
	public float targetDistance = 1000.0f;
	Vector3 targetPosition;
	Vector3 targetHorizontalPosition;
	public bool seeTarget;
	bool hearTarget;
	Quaternion lookTarget;
	public bool targetOverride;
	public Transform targetCar;
	bool targetInCar;
	public float seePlayerDistance = 250.0f;
	public float seeOtherDistance = 50.0f;
	public float hearPlayerDistance = 25.0f;
	public float hearCarDistance = 500.0f;
	public float hearWeaponDistance = 1000.0f;
	public float fov = 22.5f;
	bool seePlayer1;
	bool seePlayer2;
	bool seePlayer3;
	RaycastHit hitSee1;
	RaycastHit hitSee2;
	RaycastHit hitSee3; 
	public LayerMask maskSee;
	bool hearPlayer1;
	bool hearPlayer2;
	bool hearPlayer3; 
	RaycastHit hitHear1;
	RaycastHit hitHear2;
	RaycastHit hitHear3; 
	public LayerMask maskHear;
	public GameObject listenTrigger;
	public bool idle = true;
	bool gazing;
	public bool attacking;
	bool noLookingAllowed;
	public float moveForce = 100.0f;
	public float turnSpeed = 10.0f;
	public float attackDistance = 50.0f;
	float attackAudibleDistance = 100.0f;
	RaycastHit hitAttack;
	public LayerMask maskAttack;
	public bool strafeAroundTarget;
	float stopDistance = 25.0f;
	/// <summary>
	/// Once the target is lost, targetLostTimer runs down first. After that, lookAroundTimer picks
	/// a new heading every 1.5 s while ignoreTimer counts 5 s before the enemy gives up. That is
	/// 6.5 s in all unless the target is sensed again.
	/// </summary>
	float targetLostTimer = 1.5f;
	float targetLostTimerMax = 1.5f;
	float lookAroundTimer = 1.5f;
	float lookAroundTimerMax = 1.5f;
	float ignoreTimer = 5.0f;
	float ignoreTimerMax = 5.0f;
	float dyingTimer = 0.25f;
	public GameObject deathFx;
	public GameObject deathExplosion;
	public GameObject deathSnack1;
	public GameObject deathSnack2;
	public GameObject deathSnack3;
	bool dying;
	public AudioClip audioExplode1;
	public AudioClip audioExplode2;
	public AudioClip audioExplode3;
	AudioClip audioExplode;
	public AudioClip audioDie1;
	public AudioClip audioDie2;
	public AudioClip audioDie3;
	AudioClip audioDie;
	public GameObject weaponAlertTrigger;
	bool dropSnacks1;
	bool dropSnacks2;
	bool dropSnacks3;
	AudioSource aud;
	int audioDistance = 250;
	int fxDistance = 1000;
	public GameObject[] sibling;
	public GameObject car;
	public Transform seatTrans;
	Vector3 seatPosition;
	bool goingToCar;
	public bool inCar;
	public GameObject itemDrop;
	/// <summary>
	/// The first 5 s delay before the listen trigger starts its on/off cycle in Update.
	/// </summary>
	float listenTimer = 5.0f;
	
	public virtual void Start()
	{
		// Scene objects are found by name, so "Canvas" (holding Manager) and "AudioManager" must
		// exist when Start runs.
		manager = GameObject.Find("Canvas");
		player1 = manager.GetComponent<Manager>().player1;
		player2 = manager.GetComponent<Manager>().player2;
		player3 = manager.GetComponent<Manager>().player3;
		player1Trans = manager.GetComponent<Manager>().player1Trans;
		player2Trans = manager.GetComponent<Manager>().player2Trans;
		player3Trans = manager.GetComponent<Manager>().player3Trans;
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
		accel = nav.acceleration;
		stopDistance = nav.stoppingDistance;
		// With integer arguments Random.Range excludes the maximum, so rando is 1, 2 or 3, and
		// each clip is equally likely.
		int rando = UnityEngine.Random.Range(1, 4);
		if(rando == 1) audioExplode = audioExplode1;
		else if(rando == 2) audioExplode = audioExplode2;
		else if(rando == 3) audioExplode = audioExplode3;
		rando = UnityEngine.Random.Range(1, 4);
		if(rando == 1) audioDie = audioDie1;
		else if(rando == 2) audioDie = audioDie2;
		else if(rando == 3) audioDie = audioDie3;
		// The hover in Update bobs the body around this local height.
		initialHeight = rendTrans.localPosition.y;
		lookTarget = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
		// Reparenting keeps the spawn point at its world position but ties it to the enemy's
		// parent, so it no longer follows the enemy's own transform if it was a child of it.
		spawnPoint.parent = null;
		spawnPoint.parent = trans.parent;
		// With no preset destination the spawn point becomes the destination, so a fresh enemy
		// walks back to it.
		if(targetTrans == null) targetTrans = spawnPoint;
		// Only EnemyEye enemies copy the snack flags; every other enemy keeps them false, so its
		// Die drops no snacks.
		if(this.GetComponent("EnemyEye")){
			dropSnacks1 = manager.GetComponent<Manager>().dropSnacks1;
			dropSnacks2 = manager.GetComponent<Manager>().dropSnacks2;
			dropSnacks3 = manager.GetComponent<Manager>().dropSnacks3;
		}
	}
	
	public virtual void Update()
	{
		// The distance is measured at the enemy's own height, so only horizontal offset counts; a
		// spawn point 3 units above and 4 to the side gives 4.
		if(spawnPoint != null){
			spawnPosition = new Vector3(spawnPoint.position.x, trans.position.y, spawnPoint.position.z);
			spawnDistance = Vector3.Distance(new Vector3(spawnPoint.position.x, trans.position.y, spawnPoint.position.z), trans.position);
		}
		if(targetTrans != null) targetPosition = targetTrans.position;
		if(car != null) seatPosition = seatTrans.position;
		// Beyond 250 units, an enemy with a car paths to the seat with stopping distance 0 so it
		// reaches the seat exactly. Otherwise it paths to the target, and the sensing block below
		// restores the stopping distance.
		if(nav.enabled == true){
			if(targetDistance > 250 && car != null){
				goingToCar = true;
				nav.SetDestination(seatPosition);
				nav.stoppingDistance = 0;
			}else{
				goingToCar = false;
				nav.SetDestination(targetPosition);
			}
			// The agent brakes with decel only when a real target is within stopDistance.
			if(target != null && targetDistance <= stopDistance) nav.acceleration = decel;
			else nav.acceleration = accel;
		}
		// The body moves at hoverSpeed per second between the two bounds; with 0.05 and 0.2, one
		// full sweep of 0.1 takes 0.5 s.
		if(hover == true){
			if(hoverDirection == true){
				if(rendTrans.localPosition.y < initialHeight + hoverAmount){
					rendTrans.localPosition = new Vector3(rendTrans.localPosition.x, rendTrans.localPosition.y + hoverSpeed * Time.deltaTime, rendTrans.localPosition.z);
				}else{
					hoverDirection = false;
				}
			}else{
				if(rendTrans.localPosition.y > initialHeight - hoverAmount){
					rendTrans.localPosition = new Vector3(rendTrans.localPosition.x, rendTrans.localPosition.y - hoverSpeed * Time.deltaTime, rendTrans.localPosition.z);
				}else{
					hoverDirection = true;
				}
			}
		}
		if(dying == true){
			if(dyingTimer > 0) dyingTimer -= Time.deltaTime;
			else Die();
		}
		// In a car, the seat, root and body all take the car's rotation. While idle, the body
		// faces the spawn point until within 0.1, then takes one random heading. gazing stops a
		// new heading being rolled each frame until Target clears it. Idle turning runs at a tenth
		// of the combat rate.
		if(inCar == true){
			seatTrans.rotation = car.transform.rotation;
			trans.rotation = seatTrans.rotation;
			rendTrans.rotation = trans.rotation;
		}else if(idle == true){
			if(spawnDistance > 0.1f){
				lookTarget = Quaternion.LookRotation(spawnPosition - trans.position);
			}else if(!gazing){
				gazing = true;
				lookTarget = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
			}
			if(!noLookingAllowed) rendTrans.rotation = Quaternion.Slerp(rendTrans.rotation, lookTarget, turnSpeed * 0.1f * Time.deltaTime); 
		}else if(target != null){
			// The look direction is kept level by using the body's own height, and it is frozen
			// while the target is inactive.
			if(target.activeSelf == true){
				lookTarget = Quaternion.LookRotation(new Vector3(targetPosition.x, rendTrans.position.y,targetPosition.z) - rendTrans.position);
			}
			if(!noLookingAllowed) rendTrans.rotation = Quaternion.Slerp(rendTrans.rotation, lookTarget, turnSpeed * Time.deltaTime); 
		}
		// The angle is taken from the body's forward axis, so with fov 22.5 the visible cone is 45
		// degrees wide. Distance is measured from the root, but the rays start at viewPoint.
		Vector3 player1Position = player1Trans.position;
		Vector3 player2Position = player2Trans.position;
		Vector3 player3Position = player3Trans.position;
		player1Distance = Vector3.Distance(player1Position, trans.position);
		player2Distance = Vector3.Distance(player2Position, trans.position);
		player3Distance = Vector3.Distance(player3Position, trans.position);
		player1Angle = Vector3.Angle(rendTrans.forward, player1Position - viewPoint.position);
		player2Angle = Vector3.Angle(rendTrans.forward, player2Position - viewPoint.position);
		player3Angle = Vector3.Angle(rendTrans.forward, player3Position - viewPoint.position);
		if(player1.activeSelf == true && player1Distance <= seePlayerDistance && player1Angle <= fov && Physics.Raycast(viewPoint.position, player1Position - viewPoint.position, out hitSee1, seePlayerDistance, (int)maskSee) && hitSee1.transform == player1Trans) seePlayer1 = true;
		else seePlayer1 = false;
		if(player2.activeSelf == true && player2Distance <= seePlayerDistance && player2Angle <= fov && Physics.Raycast(viewPoint.position, player2Position - viewPoint.position, out hitSee2, seePlayerDistance, (int)maskSee) && hitSee2.transform == player2Trans) seePlayer2 = true;
		else seePlayer2 = false;
		if(player3.activeSelf == true && player3Distance <= seePlayerDistance && player3Angle <= fov && Physics.Raycast(viewPoint.position, player3Position - viewPoint.position, out hitSee3, seePlayerDistance, (int)maskSee) && hitSee3.transform == player3Trans) seePlayer3 = true;
		else seePlayer3 = false;
		// Hearing skips the angle test and uses the shorter hearPlayerDistance with its own mask,
		// so a player up to 25 units away is heard from behind unless something on maskHear is in
		// the way.
		if(player1.activeSelf == true && player1Distance <= hearPlayerDistance && Physics.Raycast(viewPoint.position, player1Position - viewPoint.position, out hitHear1, hearPlayerDistance, (int)maskHear) && hitHear1.transform == player1Trans) hearPlayer1 = true;
		else hearPlayer1 = false;
		if(player2.activeSelf == true && player2Distance <= hearPlayerDistance && Physics.Raycast(viewPoint.position, player2Position - viewPoint.position, out hitHear2, hearPlayerDistance, (int)maskHear) && hitHear2.transform == player2Trans) hearPlayer2 = true;
		else hearPlayer2 = false;
		if(player3.activeSelf == true && player3Distance <= hearPlayerDistance && Physics.Raycast(viewPoint.position, player3Position - viewPoint.position, out hitHear3, hearPlayerDistance, (int)maskHear) && hitHear3.transform == player3Trans) hearPlayer3 = true;
		else hearPlayer3 = false;
		// A player target copies that player's flags. Any other target, such as an alert point
		// passed to Alert, counts as both seen and heard within seeOtherDistance by plain
		// distance, with no raycast. Player targets must carry a PlayerCar component.
		if(target != null && target.activeSelf == true){
			if(target == player1){
				targetDistance = player1Distance;
				if(seePlayer1 == true) seeTarget = true;
				else seeTarget = false;
				if(hearPlayer1 == true) hearTarget = true;
				else hearTarget = false;
			}else if(target == player2){
				targetDistance = player2Distance;
				if(seePlayer2 == true) seeTarget = true;
				else seeTarget = false;
				if(hearPlayer2 == true) hearTarget = true;
				else hearTarget = false;
			}else if(target == player3){
				targetDistance = player3Distance;
				if(seePlayer3 == true) seeTarget = true;
				else seeTarget = false;
				if(hearPlayer3 == true) hearTarget = true;
				else hearTarget = false;
			}else{
				targetDistance = Vector3.Distance(targetPosition, trans.position);
				if(targetDistance <= seeOtherDistance){
					seeTarget = true;
					hearTarget = true;
				}else{
					seeTarget = false;
					hearTarget = false;
				}
			}
			if(target == player1 || target == player2 || target == player3){
				if(target.GetComponent<PlayerCar>().inCar == true) targetInCar = true;
				else targetInCar = false;
			}else targetInCar = false;
		}
		// Seeing the target resets the give-up countdown. Within attackDistance, an attack starts
		// when a forward ray hits something with PlayerHealth; an EnemyCrab attacks without the
		// ray.
		if(seeTarget == true){
			ignoreTimer = ignoreTimerMax;
			if(!goingToCar) if(nav.enabled == true) nav.stoppingDistance = stopDistance;
			if(targetDistance <= attackDistance){
			if( (Physics.Raycast(viewPoint.position, viewPoint.forward, out hitAttack, attackDistance, (int)maskAttack) && hitAttack.transform.gameObject.GetComponent("PlayerHealth") ) || this.GetComponent("EnemyCrab") ){
					if(!attacking) Attack(true);
				}else if(attacking == true) Attack(false);
			}
		}else{
			// An unseen target makes an EnemyEye close in fully (stopping distance 0) unless the
			// target is in a car.
			if(!goingToCar) if(nav.enabled == true){
					if(this.GetComponent("EnemyEye") && !targetInCar) nav.stoppingDistance = 0;
					else nav.stoppingDistance = stopDistance;
				}
			// Hearing alone keeps the enemy interested but stops any attack.
			if(hearTarget == true){
				ignoreTimer = ignoreTimerMax;
				if(attacking == true) Attack(false);
			}
		}
		// && binds tighter than ||, so this runs when the target is neither seen nor heard, or is
		// missing or inactive. Players are retaken first by sight, then by hearing, in player
		// order. Otherwise timers run out and the enemy returns to its spawn point as idle; for
		// example, give-up comes 1.5 + 5 = 6.5 s after loss.
		if(!seeTarget && !hearTarget || (target == null || targetTrans == null || !target.activeSelf)){
			seeTarget = false;
			hearTarget = false;
			if(attacking == true) Attack(false);
			if(seePlayer1 == true) Target(player1);
			else if(seePlayer2 == true) Target(player2);
			else if(seePlayer3 == true) Target(player3);
			else if(hearPlayer1 == true) Target(player1);
			else if(hearPlayer2 == true) Target(player2);
			else if(hearPlayer3 == true) Target(player3);
			else if(!idle){
				if(targetLostTimer > 0) targetLostTimer -= Time.deltaTime;
				else{
					if(lookAroundTimer > 0) lookAroundTimer -= Time.deltaTime;
					else{
						lookAroundTimer = lookAroundTimerMax;
						lookTarget = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
					}
					if(ignoreTimer > 0) ignoreTimer -= Time.deltaTime;
					else{
						target = null;
						targetTrans = spawnPoint;
						idle = true;
						targetPosition = new Vector3(spawnPoint.position.x, trans.position.y, spawnPoint.position.z);
						ResetTimers();
					}
				}
			}
		}
		// With a target, or with every player beyond 2000, the trigger is off. Otherwise, once
		// listenTimer first runs out, it is on for 0.1 s and then off for 2.9 s, a 3 s cycle.
		if(target != null || (player1Distance > 2000 && player2Distance > 2000 && player3Distance > 2000)) listenTrigger.GetComponent<ListenTrigger>().enabled = false;
		else if(listenTimer > 0) listenTimer -= Time.deltaTime;
		else if(listenTrigger.GetComponent<ListenTrigger>().enabled == true){
			listenTimer = 2.9f;
			listenTrigger.GetComponent<ListenTrigger>().enabled = false;
		}else{
			listenTimer = 0.1f;
			listenTrigger.GetComponent<ListenTrigger>().enabled = true;
		}
	}
	
	/// <summary>
	/// This enemy's target is set before its siblings are told, so a sibling whose list includes
	/// this enemy finds a non-null target and does not call back, which ends the recursion. A
	/// non-empty sibling array is read at indexes 0 to 4, so each of those must hold an Enemy.
	/// </summary>
	public virtual void Target(GameObject newTarget)
	{
		target = newTarget;
		targetTrans = newTarget.transform;
		idle = false;
		gazing = false;
		ResetTimers();
		if(sibling.Length > 0){
			if(sibling[0].GetComponent<Enemy>().target == null) sibling[0].GetComponent<Enemy>().Target(newTarget);
			if(sibling[1].GetComponent<Enemy>().target == null) sibling[1].GetComponent<Enemy>().Target(newTarget);
			if(sibling[2].GetComponent<Enemy>().target == null) sibling[2].GetComponent<Enemy>().Target(newTarget);
			if(sibling[3].GetComponent<Enemy>().target == null) sibling[3].GetComponent<Enemy>().Target(newTarget);
			if(sibling[4].GetComponent<Enemy>().target == null) sibling[4].GetComponent<Enemy>().Target(newTarget);
		}
	}
	
	/// <summary>
	/// A new or renewed target gets the full 1.5 s lost delay and 5 s give-up time.
	/// </summary>
	public virtual void ResetTimers()
	{
		targetLostTimer = targetLostTimerMax;
		lookAroundTimer = lookAroundTimerMax;
		ignoreTimer = ignoreTimerMax;
	}
	
	/// <summary>
	/// The flag is mirrored onto the first behaviour found, in the order EnemyEye, EnemySlime,
	/// EnemyCrab. Starting is refused while in a car, but stopping always applies. A crab's
	/// attackTimer restarts at attackTimerMax when it stops.
	/// </summary>
	public virtual void Attack(bool attack)
	{
		if(attack == true && !inCar){
			attacking = true;
			if(this.GetComponent("EnemyEye")) this.GetComponent<EnemyEye>().attacking = true;
			else if(this.GetComponent("EnemySlime")) this.GetComponent<EnemySlime>().attacking = true;
			else if(this.GetComponent("EnemyCrab")) this.GetComponent<EnemyCrab>().attacking = true;
		}
		if(!attack){
			attacking = false;
			if(this.GetComponent("EnemyEye")) this.GetComponent<EnemyEye>().attacking = false;
			else if(this.GetComponent("EnemySlime")) this.GetComponent<EnemySlime>().attacking = false;
			else if(this.GetComponent("EnemyCrab")){
				this.GetComponent<EnemyCrab>().attackTimer = this.GetComponent<EnemyCrab>().attackTimerMax;
				this.GetComponent<EnemyCrab>().attacking = false;
			}
		}
	}
	
	/// <summary>
	/// Update counts dyingTimer (0.25 s) down after this and then calls Die, so death follows a
	/// quarter second later.
	/// </summary>
	public virtual void DieDelay()
	{
		dying = true;
	}
	
	/// <summary>
	/// Effects and drops appear only if some player is within 1000. Each snack is dropped on its
	/// own 50% roll (Range(0, 2) gives 0 or 1) at ground height y = 0. The item drop is placed 4
	/// units lower and takes its ammo from EnemyCyborgAnimation. Sound needs a player within 250.
	/// Destruction always happens.
	/// </summary>
	public virtual void Die()
	{
		if(player1Distance < fxDistance || player2Distance < fxDistance || player3Distance < fxDistance){
			if(deathExplosion != null) Instantiate(deathExplosion, trans.position, trans.rotation);
			GameObject snack;
			if(dropSnacks1 == true && UnityEngine.Random.Range(0, 2) == 0){
				snack = Instantiate(deathSnack1, new Vector3(trans.position.x, 0, trans.position.z), trans.rotation) as GameObject;
				snack.GetComponent<Item>().StartCoroutine(snack.GetComponent<Item>().BumpDelay());
			}
			GameObject snack2;
			if(dropSnacks2 == true && UnityEngine.Random.Range(0, 2) == 0){
				snack2 = Instantiate(deathSnack2, new Vector3(trans.position.x, 0, trans.position.z), trans.rotation) as GameObject;
				snack2.GetComponent<Item>().StartCoroutine(snack2.GetComponent<Item>().BumpDelay());
			}
			GameObject snack3;
			if(dropSnacks3 == true && UnityEngine.Random.Range(0, 2) == 0){
				snack3 = Instantiate(deathSnack3, new Vector3(trans.position.x, 0, trans.position.z), trans.rotation) as GameObject;
				snack3.GetComponent<Item>().StartCoroutine(snack3.GetComponent<Item>().BumpDelay());
			}
			if(weaponAlertTrigger != null) Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
			if(deathFx != null) Instantiate(deathFx, trans.position, trans.rotation);
			GameObject newItemDrop;
			if(itemDrop != null){
				newItemDrop = (GameObject) Instantiate(itemDrop, trans.position + new Vector3(0, -4, 0), trans.rotation);
				newItemDrop.GetComponent<Item>().ammo = (int)this.GetComponent<EnemyCyborgAnimation>().ammoRayGun;
			}
		}
		if(player1Distance < audioDistance || player2Distance < audioDistance || player3Distance < audioDistance){
			aud.PlayOneShot(audioExplode, 0.05f);
			aud.PlayOneShot(audioDie, 0.2f);
		}
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// This uses the same lost-target test as Update, so an alert only redirects an enemy that is
	/// not already sensing a live target. Through Target it also reaches idle siblings.
	/// </summary>
	public virtual void Alert(GameObject alertPoint)
	{
		if(!seeTarget && !hearTarget || (target == null || !target.activeSelf)) Target(alertPoint);
	}
	
	/// <summary>
	/// While strafing a seen target inside the stopping distance, the enemy is pushed toward its
	/// body's left each physics step as an acceleration, so it circles rather than standing still.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if(!idle && target != null && seeTarget == true && nav.enabled == true && strafeAroundTarget == true && targetDistance <= nav.stoppingDistance) rb.AddForce(-rendTrans.right * moveForce, ForceMode.Acceleration);
	}
	
	
}
