using UnityEngine;

//this script checks for healing conditions to be met

[System.Serializable]
public class HealingManager : MonoBehaviour
{
	//player objects
	public GameObject player1;
	public GameObject player2;
	public GameObject player3;
	//players' transforms
	public Transform player1Trans;
	public Transform player2Trans;
	public Transform player3Trans;
	
	//player can heal others within this range and angle
	private float healDistance;
	/// <summary>
	/// Vector3.Angle returns an unsigned angle in degrees, so each player must face the other
	/// within 60 degrees to either side, a 120 degree cone. healDistance is in world units, and
	/// both limits are inclusive.
	/// </summary>
	private int healAngle;
	//players can only heal when their healths differ by at least 12.5 health points out of the total of 100
	private float healDifference;
	//healing occurs at 20 health points per second
	private int healRate;	
		
	//initializes ints/floats
	public HealingManager()
	{
		// these fields are private and not serialized, so the inspector cannot override them; the
		// values set here are the ones used.
		healDistance = 6.0f;
		healAngle = 60;
		healDifference = 12.5f;
		healRate = 20;
	}	
	
	//distance between and angles of each player
	private float distance12;
	private float distance23;
	private float distance31;
	private float angle12;
	private float angle21;
	private float angle23;
	private float angle32;
	private float angle31;
	private float angle13;
	//players are in range of healing
	private bool range12;
	private bool range23;
	private bool range31;

	//both players are active and not (in)attacking
	private bool available12;
	private bool available23;
	private bool available31;
		
	//players' healths differ by at least a certain amount and neither is already healing
	private bool healable12;
	private bool healable23;
	private bool healable31;
	
	//each player is in a healable situation and is pressing the B button
	private bool ready1;
	private bool ready2;
	private bool ready3;

	//players are healing each other
	private bool healing12;
	private bool healing23;
	private bool healing31;
		
	/// <summary>
	/// each step reads flags set by the step before it in the same frame (Healability writes
	/// PlayerHealing.healable, which Readiness then reads). Reordering them would make a step act
	/// on last frame's values. Healing runs last, so a pair stopped this frame moves no health.
	/// </summary>
	public void Update ()
	{
		Ranges();
		Availability();
		Healability();
		Readiness();
		Starting();
		Stopping();
		
		if((healing12 == true) || (healing23 == true) || (healing31 == true))
		{
			Healing();
		}
	}
	
	//determines if the players are within healing range of each other
	public void Ranges()
	{
		//if both players are active...
		if((player1.activeSelf == true) && (player2.activeSelf == true))
		{
			//distance between the two
			distance12 = Vector3.Distance(player1Trans.position, player2Trans.position);
			//the angle of each player relative to the other
			angle12 = Vector3.Angle(player1Trans.forward, player2Trans.position - player1Trans.position);
			// each angle is measured from that player's own forward, so both players must face
			// each other; one facing away fails the pair.
			angle21 = Vector3.Angle(player2Trans.forward, player1Trans.position - player2Trans.position);
		}
		
		//if the two players are within healing range...
		if((player1.activeSelf == true) && (player2.activeSelf == true) && (distance12 <= healDistance) && (angle12 <= healAngle) && (angle21 <= healAngle))
		{
			// distances and angles are only recomputed while both players are active. When one is
			// inactive the old values stay, but this test checks activeSelf again, so they are
			// never used.
			range12 = true;
		}
		//else, they aren't
		else
		{
			range12 = false;
		}
		
		//if both players are active...
		if((player2.activeSelf == true) && (player3.activeSelf == true))
		{
			//distance between the two
			distance23 = Vector3.Distance(player2Trans.position, player3Trans.position);
			//the angle of each player relative to the other
			angle23 = Vector3.Angle(player2Trans.forward, player3Trans.position - player2Trans.position);
			angle32 = Vector3.Angle(player3Trans.forward, player2Trans.position - player3Trans.position);
		}
		
		//if the two players are within healing range...
		if((player2.activeSelf == true) && (player3.activeSelf == true) && (distance23 <= healDistance) && (angle23 <= healAngle) && (angle32 <= healAngle))
		{
			range23 = true;
		}
		//else, they aren't
		else
		{
			range23 = false;
		}
		
		//if both players are active...
		if((player3.activeSelf == true) && (player1.activeSelf == true))
		{
			//distance between the two
			distance31 = Vector3.Distance(player3Trans.position, player1Trans.position);
			//the angle of each player relative to the other
			angle31 = Vector3.Angle(player3Trans.forward, player1Trans.position - player3Trans.position);
			angle13 = Vector3.Angle(player1Trans.forward, player3Trans.position - player1Trans.position);
		}
		
		//if the two players are within healing range...
		if((player3.activeSelf == true) && (player1.activeSelf == true) && (distance31 <= healDistance) && (angle31 <= healAngle) && (angle13 <= healAngle))
		{
			range31 = true;
		}
		//else, they aren't
		else 
		{
			range31 = false;
		}
	}
			
	//determines if the players are not attacking or attacked
	public void Availability()
	{
		//if the two players are within healing range...
		if((range12 == true) &&
			(player1.GetComponent<PlayerCar>().inCar == false) && 
			(player1.GetComponent<PlayerWeapons>().aimingWeapon == false) && 
			(player1.GetComponent<PlayerHealth>().canDepositSouls == false) &&
			(player2.GetComponent<PlayerCar>().inCar == false) && 
			(player2.GetComponent<PlayerWeapons>().aimingWeapon == false) && 
			(player2.GetComponent<PlayerHealth>().canDepositSouls == false))
		{
			// range already requires both players to be active, so an inactive player is never
			// available. Any one of the three flags on either player blocks the pair.
			available12 = true;
		}
		//else, they can't
		else
		{
			available12 = false;
		}
		
		//if the two players are within healing range...
		if((range23 == true) &&
			(player2.GetComponent<PlayerCar>().inCar == false) && 
			(player2.GetComponent<PlayerWeapons>().aimingWeapon == false) && 
			(player2.GetComponent<PlayerHealth>().canDepositSouls == false) &&
			(player3.GetComponent<PlayerCar>().inCar == false) && 
			(player3.GetComponent<PlayerWeapons>().aimingWeapon == false) && 
			(player3.GetComponent<PlayerHealth>().canDepositSouls == false))
		{
			available23 = true;
		}
		//else, they can't
		else
		{
			available23 = false;
		}
				
		//if the two players are within healing range...
		if((range31 == true) &&
			(player3.GetComponent<PlayerCar>().inCar == false) && 
			(player3.GetComponent<PlayerWeapons>().aimingWeapon == false) && 
			(player3.GetComponent<PlayerHealth>().canDepositSouls == false) &&
			(player1.GetComponent<PlayerCar>().inCar == false) && 
			(player1.GetComponent<PlayerWeapons>().aimingWeapon == false) && 
			(player1.GetComponent<PlayerHealth>().canDepositSouls == false))
		{
			available31 = true;
		}
		//else, they can't
		else
		{
			available31 = false;
		}
	}
	
	//determines if the players' healths differ enough for healing
	public void Healability()
	{
		//get current health of both players is stored as variables
		float player1Health;
		float player2Health;
		float player3Health;
		player1Health = player1.GetComponent<PlayerHealth>().health;
		player2Health = player2.GetComponent<PlayerHealth>().health;
		player3Health = player3.GetComponent<PlayerHealth>().health;
		//the difference between the two healths should be at least this threshold (12.5 is 12.5 percent)...
		if((available12 == true) && 
			(player1.GetComponent<PlayerHealing>().healing == false) && 
			(player2.GetComponent<PlayerHealing>().healing == false) && 
			(Mathf.Abs(player1Health - player2Health) >= healDifference))
		{
			// requiring neither player to be healing makes healable12 drop to false as soon as the
			// pair starts. That is why Stopping tests available12 and not this flag. For example,
			// 60 and 47.5 differ by exactly 12.5 and qualify, while 60 and 48 do not.
			healable12 = true;
		}
		//else, they can't
		else
		{
			healable12 = false;
		}
		
		if((available23 == true) && 
			(player2.GetComponent<PlayerHealing>().healing == false) && 
			(player3.GetComponent<PlayerHealing>().healing == false) && 
			(Mathf.Abs(player2Health - player3Health) >= healDifference))
		{
			healable23 = true;
		}
		else
		{
			healable23 = false;
		}
		
		if((available31 == true) && 
			(player3.GetComponent<PlayerHealing>().healing == false) && 
			(player1.GetComponent<PlayerHealing>().healing == false) && 
			(Mathf.Abs(player3Health - player1Health) >= healDifference))
		{
			healable31 = true;
		}
		else
		{
			healable31 = false;
		}
		
		//each player needs to see that they can heal their nearby friends/enemies
		if((healable12 == true) || (healable31 == true))
		{
			// these per-player flags are what Readiness reads, so a player is healable if any pair
			// containing them is.
			player1.GetComponent<PlayerHealing>().healable = true;
		}
		else
		{
			player1.GetComponent<PlayerHealing>().healable = false;
		}
		if((healable12 == true) || (healable23 == true))
		{
			player2.GetComponent<PlayerHealing>().healable = true;
		}
		else
		{
			player2.GetComponent<PlayerHealing>().healable = false;
		}
		if((healable23 == true) || (healable31 == true))
		{
			player3.GetComponent<PlayerHealing>().healable = true;
		}
		else
		{
			player3.GetComponent<PlayerHealing>().healable = false;
		}
	}

	//determines if the players are pressing the B button to initiate a healing field
	public void Readiness()
	{
		//players are ready when in a healable situation and when pressing the B button
		if((player1.GetComponent<PlayerHealing>().healable == true) && 
			(player1.GetComponent<PlayerMove>().buttonBDown == true))
		{
			//stop weapons
			if(ready1 == false)
			{
				// the weapon lockout and prompt hiding run only on the frame ready turns true, not
				// on every frame B is held.
				ready1 = true;
				player1.GetComponent<PlayerHealing>().WeaponLockout();
				player1.GetComponent<PlayerHealing>().HideControlPrompts();
			}
		}
		else
		{
			// ready stays true while healing, even after B is released or healable has dropped (it
			// drops once healing starts). It is cleared only on a frame where healing is already
			// false.
			if((ready1 == true) && (player1.GetComponent<PlayerHealing>().healing == false))
			{
				ready1 = false;
				player1.GetComponent<PlayerHealing>().ReturnWeapons();
			}
		}
		
		if((player2.GetComponent<PlayerHealing>().healable == true) && 
			(player2.GetComponent<PlayerMove>().buttonBDown == true))
		{
			//stop weapons
			if(ready2 == false)
			{
				ready2 = true;
				player2.GetComponent<PlayerHealing>().WeaponLockout();
				player2.GetComponent<PlayerHealing>().HideControlPrompts();
			}
		}
		else
		{
			if((ready2 == true) && (player2.GetComponent<PlayerHealing>().healing == false))
			{
				ready2 = false;
				player2.GetComponent<PlayerHealing>().ReturnWeapons();
			}
		}
		
		if((player3.GetComponent<PlayerHealing>().healable == true) && 
			(player3.GetComponent<PlayerMove>().buttonBDown == true))
		{
			//stop weapons
			if(ready3 == false)
			{
				ready3 = true;
				player3.GetComponent<PlayerHealing>().WeaponLockout();
				player3.GetComponent<PlayerHealing>().HideControlPrompts();
			}
		}
		else
		{
			if((ready3 == true) && (player3.GetComponent<PlayerHealing>().healing == false))
			{
				ready3 = false;
				player3.GetComponent<PlayerHealing>().ReturnWeapons();
			}
		}
	}
	
	//determines that the player is actually healing
	public void Starting()
	{
		//if the players aren't already healing...
		if((healing12 == false) && (healable12 == true) && (ready1 == true) && (ready2 == true))
		{
			// pairs are tried in the order 12, 23, 31, and each later pair also needs the earlier
			// ones not to be healing. Healable already excludes anyone whose PlayerHealing.healing
			// is set, so a player is never started in two pairs at once here.
			healing12 = true;
			//player1 is healing player2, and vice versa
			player1.GetComponent<PlayerHealing>().targetTrans = player2Trans;
			// only the first player of the pair gets StartHealing; the partner just gets its
			// target and healing flag. StopHealing in Stopping goes to the same first player.
			player2.GetComponent<PlayerHealing>().targetTrans = player1Trans;
			//healing is true
			player1.GetComponent<PlayerHealing>().healing = true;
			player2.GetComponent<PlayerHealing>().healing = true;
			//start healing
			player1.GetComponent<PlayerHealing>().StartHealing();
		}
		
		//if the players aren't already healing...
		if((healing23 == false) && (healing12 == false) && (healable23 == true) && (ready2 == true) && (ready3 == true))
		{
			healing23 = true;
			//player2 is healing player3, and vice versa
			player2.GetComponent<PlayerHealing>().targetTrans = player3Trans;
			player3.GetComponent<PlayerHealing>().targetTrans = player2Trans;
			//healing is true
			player2.GetComponent<PlayerHealing>().healing = true;
			player3.GetComponent<PlayerHealing>().healing = true;
			//start healing
			player2.GetComponent<PlayerHealing>().StartHealing();
		}
		
		//if the players aren't already healing...
		if((healing31 == false) && (healing12 == false) && (healing23 == false) && (healable31 == true) && (ready3 == true) && (ready1 == true))
		{
			healing31 = true;
			//player3 is healing player1, and vice versa
			player3.GetComponent<PlayerHealing>().targetTrans = player1Trans;
			player1.GetComponent<PlayerHealing>().targetTrans = player3Trans;
			//healing is true
			player3.GetComponent<PlayerHealing>().healing = true;
			player1.GetComponent<PlayerHealing>().healing = true;
			//start healing
			player3.GetComponent<PlayerHealing>().StartHealing();
		}
	}
	
	//determines that the player has stopped healing
	public void Stopping()
	{
		//if the players are healing each other...
		if(healing12 == true)
		{
			//...until something stops them
			if((available12 == false) || //player can't be in an unavailable situation
				(player1.GetComponent<PlayerMove>().buttonBDown == false) || //should stop healing if no longer pressing
				(player2.GetComponent<PlayerMove>().buttonBDown == false) || 
				(Mathf.Abs(player1.GetComponent<PlayerHealth>().health - player2.GetComponent<PlayerHealth>().health) < 0.5f)) //if the healths are equal to each other
			{
				// the gap is checked against 0.5 rather than exact equality because health moves
				// in float steps of healRate * deltaTime on each side. At 60 fps the gap shrinks
				// by about 0.67 per frame (2 * 20 / 60), so exact equality is unlikely. Either
				// player releasing B also ends the pair.
				healing12 = false;
				player1.GetComponent<PlayerHealing>().healing = false;
				player2.GetComponent<PlayerHealing>().healing = false;
				player1.GetComponent<PlayerHealing>().StopHealing();
				// both players get their weapons back here, but ready stays true until Readiness
				// clears it on a later frame.
				player1.GetComponent<PlayerHealing>().ReturnWeapons();
				player2.GetComponent<PlayerHealing>().ReturnWeapons();
			}
		}
		
		//if the players are healing each other...
		if(healing23 == true)
		{
			//...until something stops them
			if((available23 == false) || //player can't be in an unavailable situation
				(player2.GetComponent<PlayerMove>().buttonBDown == false) || //should stop healing if no longer pressing
				(player3.GetComponent<PlayerMove>().buttonBDown == false) || 
				(Mathf.Abs(player2.GetComponent<PlayerHealth>().health - player3.GetComponent<PlayerHealth>().health) < 0.5f)) //if the healths are equal to each other
			{
				healing23 = false;
				player2.GetComponent<PlayerHealing>().healing = false;
				player3.GetComponent<PlayerHealing>().healing = false;
				player2.GetComponent<PlayerHealing>().StopHealing();
				player2.GetComponent<PlayerHealing>().ReturnWeapons();
				player3.GetComponent<PlayerHealing>().ReturnWeapons();
			}
		}
		
		//if the players are healing each other...
		if(healing31 == true)
		{
			//...until something stops them
			if((available31 == false) || //player can't be in an unavailable situation
				(player3.GetComponent<PlayerMove>().buttonBDown == false) || //should stop healing if no longer pressing
				(player1.GetComponent<PlayerMove>().buttonBDown == false) || 
				(Mathf.Abs(player3.GetComponent<PlayerHealth>().health - player1.GetComponent<PlayerHealth>().health) < 0.5f)) //if the healths are equal to each other
			{
				healing31 = false;
				player3.GetComponent<PlayerHealing>().healing = false;
				player1.GetComponent<PlayerHealing>().healing = false;
				player3.GetComponent<PlayerHealing>().StopHealing();
				player3.GetComponent<PlayerHealing>().ReturnWeapons();
				player1.GetComponent<PlayerHealing>().ReturnWeapons();
			}
		}
	}
			
	//"balances" the healths of the players
	public void Healing()
	{
		//if player1 and player2 are healing...
		if(healing12 == true)
		{
			//take from the higher health to give to the lower health
			if(player1.GetComponent<PlayerHealth>().health > player2.GetComponent<PlayerHealth>().health)
			{
				// the same amount leaves one player and enters the other, so their combined health
				// is unchanged. For example, a frame of 0.02 s moves 20 * 0.02 = 0.4 points each
				// way. A starting gap of 12.5 closes at 40 per second and falls under 0.5 in about
				// 0.3 s.
				player1.GetComponent<PlayerHealth>().health -= (healRate * Time.deltaTime);
				player2.GetComponent<PlayerHealth>().health += (healRate * Time.deltaTime);
			}
			else
			{
				// equal healths also land here, taking health from player2 and giving it to
				// player1.
				player2.GetComponent<PlayerHealth>().health -= (healRate * Time.deltaTime);
				player1.GetComponent<PlayerHealth>().health += (healRate * Time.deltaTime);
			}
		}
		
		//if player2 and player3 are healing...
		if(healing23 == true)
		{
			//take from the higher health to give to the lower health
			if(player2.GetComponent<PlayerHealth>().health > player3.GetComponent<PlayerHealth>().health)
			{
				player2.GetComponent<PlayerHealth>().health -= (healRate * Time.deltaTime);
				player3.GetComponent<PlayerHealth>().health += (healRate * Time.deltaTime);
			}
			else
			{
				player3.GetComponent<PlayerHealth>().health -= (healRate * Time.deltaTime);
				player2.GetComponent<PlayerHealth>().health += (healRate * Time.deltaTime);
			}
		}
		
		//if player3 and player1 are healing...
		if(healing31 == true)
		{
			//take from the higher health to give to the lower health
			if(player3.GetComponent<PlayerHealth>().health > player1.GetComponent<PlayerHealth>().health)
			{
				player3.GetComponent<PlayerHealth>().health -= (healRate * Time.deltaTime);
				player1.GetComponent<PlayerHealth>().health += (healRate * Time.deltaTime);
			}
			else
			{
				player1.GetComponent<PlayerHealth>().health -= (healRate * Time.deltaTime);
				player3.GetComponent<PlayerHealth>().health += (healRate * Time.deltaTime);
			}
		}
	}	
}
