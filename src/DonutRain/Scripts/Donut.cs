using System;

[Serializable]
public class Donut : UnityEngine.MonoBehaviour
{
	public bool randomizeSprinkles = (bool)true;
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
			for (int i = 0; i < UnityScript.Lang.Extensions.get_length(sprinklesB); i++)
			{
				sprinklesB[i].localRotation = UnityEngine.Quaternion.Euler((UnityEngine.Vector3)new UnityEngine.Vector3((float)UnityEngine.Random.Range(-30, 30), (float)0, (float)0));
				sprinklesC[i].localRotation = UnityEngine.Quaternion.Euler((UnityEngine.Vector3)new UnityEngine.Vector3((float)0, (float)UnityEngine.Random.Range(-90, 90), (float)0));
				rends[i].material = colors[UnityEngine.Random.Range((int)0, UnityScript.Lang.Extensions.get_length(colors))];
			}
		}
	}
	public virtual void CopySprinkles(UnityEngine.GameObject receiver)
	{
		sprinklesTrans.parent = ((UnityEngine.Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)receiver.GetComponent((System.String)"Donut"), (System.String)"donutTrans"));
		Boo.Lang.Runtime.RuntimeServices.SetProperty((object)receiver.GetComponent((System.String)"Donut"), (System.String)"sprinklesTrans", (object)sprinklesTrans);
		sprinklesTrans.localRotation = UnityEngine.Quaternion.Euler((UnityEngine.Vector3)UnityEngine.Vector3.zero);
	}
	public virtual void Main()
	{
	}
}
