/*
 * Scrolls objects along local z at 200 units per second from 400 down to -400, then snaps back to
 * 400, so one loop takes about four seconds.
 */
using UnityEngine;

[System.SerializableAttribute()]
public class MenuScroller : MonoBehaviour
{
	public Transform objects;
	private float speed;
	public MenuScroller()
	{
		speed = 200f;
	}
	public virtual void Update()
	{
		if (objects.localPosition.z > -400)
		{
			Vector3 position = objects.localPosition;
			position.z = objects.localPosition.z - speed * Time.deltaTime;
			objects.localPosition = position;
			return;
		}
		Vector3 startPosition = objects.localPosition;
		startPosition.z = 400;
		objects.localPosition = startPosition;
	}
}
