using System;

[Serializable]
public class Donut2 : UnityEngine.MonoBehaviour
{
	public bool randomizeSprinkles = (bool)true;
	public UnityEngine.Transform[] sprinklesB;
	public UnityEngine.Transform[] sprinklesC;
	public UnityEngine.Renderer[] rends;
	public UnityEngine.Material[] colors;
	public float localPositionZ;
	public virtual void Start()
	{
		if (randomizeSprinkles == true)
		{
			for (int i = 0; i < UnityScript.Lang.Extensions.get_length(sprinklesB); i++)
			{
				sprinklesB[i].localPosition = (UnityEngine.Vector3)new UnityEngine.Vector3((float)0, (float)UnityEngine.Random.Range(-0.25f, 0.25f), (float)localPositionZ);
				sprinklesC[i].localRotation = UnityEngine.Quaternion.Euler((UnityEngine.Vector3)new UnityEngine.Vector3((float)0, (float)0, (float)UnityEngine.Random.Range(-90, 90)));
				rends[i].material = colors[UnityEngine.Random.Range((int)0, UnityScript.Lang.Extensions.get_length(colors))];
			}
		}
	}
	public virtual void Main()
	{
	}
}
