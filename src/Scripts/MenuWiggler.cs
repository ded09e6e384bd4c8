/*
 * Rocks trans between the forward directions of ref1 and ref2. Each frame it turns at most speed
 * radians per second toward the current reference, and when timer runs out it refills to timerMax
 * and the target swaps.
 */
using UnityEngine;

[System.SerializableAttribute()]
public class MenuWiggler : MonoBehaviour
{
	public Transform trans;
	public Transform ref1;
	public Transform ref2;
	private bool direction = true;
	public float timer = 0.5f;
	public float timerMax = 0.5f;
	public float speed = 0.5f;
	public virtual void Update()
	{
		if (direction == true)
		{
			trans.rotation = Quaternion.LookRotation(
				Vector3.RotateTowards(
					trans.forward,
					ref1.forward,
					speed * Time.deltaTime,
					0));
		}
		else
		{
			trans.rotation = Quaternion.LookRotation(
				Vector3.RotateTowards(
					trans.forward,
					ref2.forward,
					speed * Time.deltaTime,
					0));
		}
		if (timer > 0)
		{
			timer -= Time.deltaTime;
		}
		else
		{
			timer = timerMax;
			if (direction == true)
			{
				direction = false;
			}
			else
			{
				direction = true;
			}
		}
	}
}
