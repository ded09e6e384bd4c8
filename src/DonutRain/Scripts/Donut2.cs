/*
 * Randomizes sprinkles at start: each B entry gets a random height from -0.25 to 0.25 at the fixed
 * localPositionZ, each C entry gets a random Z turn, and each renderer gets a random material.
 */
using System;

[Serializable]
public class Donut2 : UnityEngine.MonoBehaviour
{
	public bool randomizeSprinkles = true;
	public UnityEngine.Transform[] sprinklesB;
	public UnityEngine.Transform[] sprinklesC;
	public UnityEngine.Renderer[] rends;
	public UnityEngine.Material[] colors;
	public float localPositionZ;
	public virtual void Start()
	{
		if (randomizeSprinkles == true)
		{
			// sprinklesB drives the loop, so sprinklesC and rends must be at least as long.
			for (int i = 0; i < UnityScript.Lang.Extensions.get_length(sprinklesB); i++)
			{
				sprinklesB[i].localPosition = new UnityEngine.Vector3(0, UnityEngine.Random.Range(-0.25f, 0.25f), localPositionZ);
				// The integer Range gives whole angles from -90 to 89.
				sprinklesC[i].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, UnityEngine.Random.Range(-90, 90)));
				rends[i].material = colors[UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(colors))];
			}
		}
	}
	public virtual void Main()
	{
	}
}
