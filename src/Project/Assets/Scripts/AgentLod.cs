using UnityEngine;

[System.Serializable]
public class AgentLod : MonoBehaviour
{
	/// VARIABLE DECLARATION ///
	public Transform trans;
	public GameObject agentObject;
	public Transform agentTrans;
	
	// PLAYER INPUTS
	private Transform player1Trans;
	private Transform player2Trans;
	private Transform player3Trans;
	/// <summary>
	/// Start beyond activeRange. Update overwrites these on its first frame anyway.
	/// </summary>
	private float player1Distance = 2500;
	private float player2Distance = 2500;
	private float player3Distance = 2500;
	
	private bool agentActive = true;
	private int activeRange = 2250;
	
	// DAY NIGHT VARIABLES
	private string time = "day";
	/// <summary>
	/// Placeholder value. CopyGlow(true) overwrites it before the cycle below ever runs.
	/// </summary>
	private float timer = 1000;
	private float dayLength;
	private float nightLength;
	
	/// METHODS ///
	// INITILISATION
	public void Start (){
		// PLAYER INPUTS INITIALISATION
		player1Trans = ((Manager)GameObject.Find("Canvas").GetComponent("Manager")).player1Trans;
		player2Trans = ((Manager)GameObject.Find("Canvas").GetComponent("Manager")).player2Trans;
		player3Trans = ((Manager)GameObject.Find("Canvas").GetComponent("Manager")).player3Trans;
		
	}
	
	// MAIN
	public void Update (){
		/// CALCULATE DISTANCE IN RELATION TO EACH PLAYER
		player1Distance = Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = Vector3.Distance(player3Trans.position, trans.position);
		
		/// DETERMINE AGENT STATUS
		if(agentActive == true) // AGENT IS ACTIVE
		{
			// IF AGENT IS OUT OF RANGE OF ALL PLAYERS, ACTIVATE PUPPET MASTER
			if(player1Distance > activeRange && player2Distance > activeRange && player3Distance > activeRange)
			{
				// MAKE CAR CHILD OF PUPPET MASTER
				trans.parent = null;
				// Take the puppet master's parent before the puppet master becomes our child.
				// Reversing these steps would ask for a child/parent loop, because this object
				// starts as the puppet master's child.
				trans.parent = agentTrans.parent;
				// MAKE PUPPET MASTER CHILD OF CAR
				agentTrans.parent = trans;
				
				// CHECK FOR GLOW SCRIPT AND COPY VALUES IF PRESENT
				if(agentObject.GetComponent("Glow"))	CopyGlow(true);
				
				// PUT WORM IN LAND STATE IF IT HAS A FALL HEIGHT VALUE
				if(agentObject.GetComponent("EnemySlime"))
				{
					EnemySlime slimeScript = (EnemySlime)agentObject.GetComponent("EnemySlime");
					Vector3 rendPos = slimeScript.rendTrans.localPosition;
					rendPos.y = slimeScript.fallHeight;
					slimeScript.rendTrans.localPosition = rendPos;
					slimeScript.Land();
				}
				
				// DEACTIVATE AGENT
				agentObject.SetActive(false);
				agentActive = false;
			}
		}
		else // AGENT IS INACTIVE
		{
			// IF AGENT IS IN RANGE OF A PLAYER, ACTIVATE THE REAL AGENT
			if(player1Distance <= activeRange || player2Distance <= activeRange || player3Distance <= activeRange)
			{
				// ACTIVATE AGENT
				agentActive = true;
				agentObject.SetActive(true);
				
				// MAKE PUPPET MASTER CHILD OF PUPPET MASTER PARENT
				agentTrans.parent = null;
				// Detach from this object first for the same reason: this object must stop being
				// the parent before it becomes the child.
				agentTrans.parent = trans.parent;
				// MAKE CAR CHILD OF PUPPET MASTER
				trans.parent = agentTrans;
				
				// CHECK FOR GLOW SCRIPT AND COPY VALUES IF PRESENT
				if(agentObject.GetComponent("Glow"))	CopyGlow(false);
				
				// PUT WORM IN LAND STATE IF IT HAS A FALL HEIGHT VALUE
				if(agentObject.GetComponent("EnemySlime"))
				{
					EnemySlime slimeScript = (EnemySlime)agentObject.GetComponent("EnemySlime");
					Vector3 rendPos = slimeScript.rendTrans.localPosition;
					rendPos.y = slimeScript.fallHeight;
					slimeScript.rendTrans.localPosition = rendPos;
					slimeScript.Land();
				}
			}
		}
		
		// RUN DAY/NIGHT CYCLE IF AGENT OBJECT IS INACTIVE
		if(agentObject.activeSelf != true)
		{
			// Overshoot is dropped. With timer at 0.01 and deltaTime 0.02, the timer goes to -0.01
			// and the next frame sets it to the full length.
			if(timer > 0) 	timer -= Time.deltaTime;
			else if(time == "day")
			{
				timer = nightLength;
				time = "night";
			}
			else if(time == "night")
			{
				timer = dayLength;
				time = "day";
			}
		}
	}
	
	public void CopyGlow (bool direction) // COPY THE DAY/NIGHT CYCLE SCRIPT FIELD VALUES BETWEEN OBJECTS
	{
		if(direction == true) // COPY FROM PUPPET MASTER TO AGENT
		{
			time = ((Glow)agentObject.GetComponent("Glow")).time;
			timer = ((Glow)agentObject.GetComponent("Glow")).timer;
			dayLength = ((Glow)agentObject.GetComponent("Glow")).dayLength;
			nightLength = ((Glow)agentObject.GetComponent("Glow")).nightLength;
		}
		else // COPY FROM AGENT TO PUPPET MASTER
		{
			((Glow)agentObject.GetComponent("Glow")).time = time;
			((Glow)agentObject.GetComponent("Glow")).timer = timer;
			((Glow)agentObject.GetComponent("Glow")).dayLength = dayLength;
			((Glow)agentObject.GetComponent("Glow")).nightLength = nightLength;
			
			// Pick the material matching the copied phase before SetMats applies it.
			if(time == "day") 		((Glow)agentObject.GetComponent("Glow")).targetMat = ((Glow)agentObject.GetComponent("Glow")).matDay;
			if(time == "night") 	((Glow)agentObject.GetComponent("Glow")).targetMat = ((Glow)agentObject.GetComponent("Glow")).matNight;
			
			((Glow)agentObject.GetComponent("Glow")).SetMats();
		}
	}
}
