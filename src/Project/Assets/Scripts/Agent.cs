using UnityEngine;

[System.Serializable]
public class Agent : MonoBehaviour
{
	/* VARIABLE DECLARATION */
	public GameObject selfPrefab;
	public Transform trans;
	public Collider[] colls;
	
	private Vector3 spawnPoint;
	
	public void Start ()
	{
		// TURN COLLIDERS ON
		for(var a = 0; a < colls.Length; a ++)
		{
			colls[a].enabled = true;
		}
	}
	
	public void Shift1 () // DISABLE SLIME IN CAR
	{
		if(((Enemy)GetComponent("Enemy")).inCar == false)
		{
			// TURN COLLIDERS OFF
			for(var a = 0; a < colls.Length; a ++)
			{
				colls[a].enabled = false;
			}
			// Remember a point 5000 units back along x for Shift2 to spawn the replacement at. If
			// Shift2 runs without a prior Shift1, spawnPoint is still the default zero vector.
			spawnPoint = new Vector3(trans.position.x - 5000, trans.position.y, trans.position.z);
		}
	}
	
	public void Shift2 () // ON GANTRY LEVEL, ENABLE SLIME
	{
		if(((Enemy)GetComponent("Enemy")).inCar == false)
		{
			GameObject slime;
			// SPAWN NEW WORM
			slime = Instantiate(selfPrefab, spawnPoint, trans.rotation);
			// Put the new worm under the same parent so it stays in this object's hierarchy.
			slime.transform.parent = trans.parent;
			
			// MAKE NEW WORM FALL FROM INITIAL HEIGHT
			if(slime.GetComponent("EnemySlime"))
			{
				EnemySlime slimeScript = (EnemySlime)slime.GetComponent("EnemySlime");
				Vector3 rendPos = slimeScript.rendTrans.localPosition;
				rendPos.y = slimeScript.fallHeight;
				slimeScript.rendTrans.localPosition = rendPos;
				slimeScript.Land();
			}
			
			//DESTROY THIS WORM'S OBJECTS
			Destroy(gameObject);
		}
	}
}
