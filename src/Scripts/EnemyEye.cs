/*
 * Drives an enemy eye's laser attack and its look, once per frame. When `attacking` is set, Update
 * reads the `hitAttack` value of the sibling `Enemy` component and reaches the hit object's
 * `PlayerHealth`, `PlayerWeapons` and `PlayerMove` components through late-bound runtime lookups.
 * It drains health at a fixed rate per second and stretches the laser to the hit point. It also
 * lights one of four beam objects depending on the target's aiming state and player id. When not
 * attacking, it puts the iris, laser and beams back to their idle state.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyEye : MonoBehaviour
{

	/// <summary>
	/// Origin of the laser distance; its `localScale.y` also divides that distance when sizing the
	/// laser.
	/// </summary>
	public Transform trans;

	public GameObject irisDefault;

	public GameObject irisAttack;

	public GameObject laser;

	/// <summary>
	/// Scaled only along z, so the laser's length follows the hit point while x and y are kept.
	/// </summary>
	public Transform laserTrans;

	/// <summary>
	/// Exactly one of `beam0` to `beam3` is left active after every Update, and `beam0` is the
	/// fallback and idle choice.
	/// </summary>
	public GameObject beam0;

	public GameObject beam1;

	public GameObject beam2;

	public GameObject beam3;

	/// <summary>
	/// Chooses between the attack branch and the idle branch on every frame.
	/// </summary>
	public bool attacking;

	/// <summary>
	/// Health removed per second of attack, scaled by the frame time in Update.
	/// </summary>
	private float attackRate;

	public EnemyEye()
	{
		attackRate = 12.5f;
	}

	public virtual void Update()
	{
		if (attacking == true)
		{
			// Damage is applied only while the target's health is above zero, but the iris, laser
			// and beam visuals below still update at zero health.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerHealth" }, typeof(MonoBehaviour)), "health"), 0)))
			{
				// `Damage` is called with 0 and true on every attacking frame, and the actual
				// health loss happens further down.
				UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerHealth" }, typeof(MonoBehaviour)), "Damage", new object[2] { 0, true }, typeof(MonoBehaviour));
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerHealth" }, typeof(MonoBehaviour)), "attackedByEye", true);
				// The overlay is switched on only while the target is aiming, and is switched off
				// otherwise, on every damaging frame.
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerWeapons" }, typeof(MonoBehaviour)), "aiming"), true))
				{
					UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerHealth" }, typeof(MonoBehaviour)), "damageOverlay"), "SetActive", new object[1] { true }, typeof(MonoBehaviour));
				}
				else
				{
					UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerHealth" }, typeof(MonoBehaviour)), "damageOverlay"), "SetActive", new object[1] { false }, typeof(MonoBehaviour));
				}
				// Subtracts `attackRate * deltaTime`, so the loss is per second rather than per
				// frame: at 60 fps, deltaTime is about 0.0167, giving about 0.21 per frame and
				// 12.5 over one second.
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerHealth" }, typeof(MonoBehaviour)), "health", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerHealth" }, typeof(MonoBehaviour)), "health"), attackRate * Time.deltaTime));
			}
			irisAttack.SetActive(true);
			irisDefault.SetActive(false);
			laser.SetActive(true);
			Vector3 laserScale = laserTrans.localScale;
			// Divides by the eye's y scale so the stretched laser spans the world distance. For
			// example, a hit 10 units away with `trans.localScale.y` at 2 gives z = 5.
			laserScale.z = Vector3.Distance(trans.position, (Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "point")) / trans.localScale.y;
			laserTrans.localScale = laserScale;
			// Player ids 1, 2 and 3 each get their own beam, but only while that player is aiming.
			// Any other id, or any player who is not aiming, falls through to `beam0`.
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerWeapons" }, typeof(MonoBehaviour)), "aiming"), true) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerMove" }, typeof(MonoBehaviour)), "playerId"), 1))
			{
				beam1.SetActive(true);
				beam0.SetActive(false);
				beam2.SetActive(false);
				beam3.SetActive(false);
			}
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerWeapons" }, typeof(MonoBehaviour)), "aiming"), true) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerMove" }, typeof(MonoBehaviour)), "playerId"), 2))
			{
				beam2.SetActive(true);
				beam0.SetActive(false);
				beam1.SetActive(false);
				beam3.SetActive(false);
			}
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerWeapons" }, typeof(MonoBehaviour)), "aiming"), true) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "hitAttack"), "transform"), "gameObject"), "GetComponent", new object[1] { "PlayerMove" }, typeof(MonoBehaviour)), "playerId"), 3))
			{
				beam3.SetActive(true);
				beam0.SetActive(false);
				beam1.SetActive(false);
				beam2.SetActive(false);
			}
			else
			{
				beam0.SetActive(true);
				beam1.SetActive(false);
				beam2.SetActive(false);
				beam3.SetActive(false);
			}
		}
		else
		{
			irisDefault.SetActive(true);
			irisAttack.SetActive(false);
			laser.SetActive(false);
			Vector3 laserScale = laserTrans.localScale;
			// Resets the laser length to 1 so that it starts from its base scale the next time the
			// attack branch resizes it.
			laserScale.z = 1;
			laserTrans.localScale = laserScale;
			beam0.SetActive(true);
			beam1.SetActive(false);
			beam2.SetActive(false);
			beam3.SetActive(false);
		}
	}

	public virtual void Main()
	{
	}
}
