/*
 * At start, gives each renderer a random material and turns the pivotsC entry at the same index
 * around Z by a whole angle from -90 to 89 degrees.
 */
using System;

[Serializable]
public class Donut3 : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform[] pivotsA;
	public UnityEngine.Transform[] pivotsC;
	public UnityEngine.Renderer[] rends;
	public UnityEngine.Material[] colors;
	public virtual void Start()
	{
		// The length of rends drives the loop, so pivotsC must have at least as many entries.
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(rends); i++)
		{
			pivotsC[i].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, UnityEngine.Random.Range(-90, 90)));
			rends[i].material = colors[UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(colors))];
		}
	}
	public virtual void Main()
	{
	}
}
