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
		float num;
		Vector3 position;
		int num2;
		Vector3 position2;
		if (objects.localPosition.z > -400)
		{
			num = objects.localPosition.z - speed * Time.deltaTime;
			position = objects.localPosition;
			float _z = (position.z = num);
			Vector3 _position = (objects.localPosition = position);
			float z = position.z;
			return;
		}
		num2 = 400;
		position2 = objects.localPosition;
		float _z2 = (position2.z = num2);
		Vector3 _position2 = (objects.localPosition = position2);
		float z2 = position2.z;
	}
}
