/*
 * Randomizes a donut's sprinkles when it starts and can hand its sprinkle group over to another
 * donut. Start walks three parallel arrays by index, tilting each B transform on X, turning each C
 * transform on Y and giving each renderer a random material. CopySprinkles moves the sprinkle
 * group under the receiver's donut transform and records it there as that donut's sprinklesTrans.
 */
using System;

[Serializable]
public class Donut : UnityEngine.MonoBehaviour
{
	public bool randomizeSprinkles = true;
	public UnityEngine.Transform[] sprinklesB;
	public UnityEngine.Transform[] sprinklesC;
	public UnityEngine.Renderer[] rends;
	public UnityEngine.Material[] colors;
	public UnityEngine.Transform donutTrans;
	public UnityEngine.Transform sprinklesTrans;
	public virtual void Start()
	{
		if (randomizeSprinkles == true)
		{
			// The length of sprinklesB sets the loop count, so sprinklesC and rends need at least
			// as many entries.
			for (int i = 0; i < UnityScript.Lang.Extensions.get_length(sprinklesB); i++)
			{
				// The integer overload of Random.Range excludes its maximum, so the tilt is a
				// whole angle from -30 to 29 degrees.
				sprinklesB[i].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(UnityEngine.Random.Range(-30, 30), 0, 0));
				sprinklesC[i].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, UnityEngine.Random.Range(-90, 90), 0));
				// With the integer overload, Range(0, length) yields an index from 0 to length -
				// 1.
				rends[i].material = colors[UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(colors))];
			}
		}
	}
	public virtual void CopySprinkles(UnityEngine.GameObject receiver)
	{
		sprinklesTrans.parent = (UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty(receiver.GetComponent("Donut"), "donutTrans");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(receiver.GetComponent("Donut"), "sprinklesTrans", sprinklesTrans);
		// Zeroing the local rotation after reparenting lines the sprinkles up with their new
		// parent.
		sprinklesTrans.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
	}
	public virtual void Main()
	{
	}
}
