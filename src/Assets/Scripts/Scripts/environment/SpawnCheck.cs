/*
 * Destroys parentObject once, about half a second after spawning, if a sphere or capsule overlap
 * on castMask finds any collider that is not this object's parent. The checker itself is destroyed
 * after roughly one second.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnCheck : MonoBehaviour
{
	float timer = 1;
	Transform trans;
	public GameObject parentObject;

	public float castRadius = 0.875f;
	public Transform castCapsuleStart;
	public Transform castCapsuleEnd;

	public string type = "sphere";
	RaycastHit castHit;
	public LayerMask castMask;

	/// <summary>
	/// Makes sure the overlap test runs only once, on the first frame the timer drops below 0.5.
	/// </summary>
	bool @checked = false;

    // Start is called before the first frame update
    public virtual void Start()
    {
		trans = transform;
    }

    // Update is called once per frame
    public virtual void Update()
    {
		// Destroy is deferred to the end of the frame, so the check below can still run in the
		// frame that destroys this object.
		if(timer > 0)
			timer -= Time.deltaTime;
		else
			Destroy(gameObject);

		if(timer < 0.5f && @checked == false)
		{
			@checked = true;
			if(type == "sphere")
			{
				Collider[] castSpheres = Physics.OverlapSphere(trans.position, castRadius, castMask);

				foreach(Collider casting in castSpheres)
				{
					// Colliders on the parent transform are ignored; any other hit removes
					// parentObject, and repeated hits only repeat the same destroy request.
					if(casting.gameObject.transform != trans.parent)
						Destroy(parentObject);
				}
			}
			else if(type == "capsule")
			{
				Collider[] castCapsules = Physics.OverlapCapsule(castCapsuleStart.position, castCapsuleEnd.position, castRadius, castMask);
			
				foreach(Collider casting in castCapsules)
				{
					if(casting.gameObject.transform != trans.parent)
						Destroy(parentObject);
				}
			}
		}
    }
}
