using System;

[Serializable]
public class Doom : UnityEngine.MonoBehaviour
{
	public UnityEngine.ParticleSystem lightning1;
	public UnityEngine.ParticleSystem lightning2;
	public UnityEngine.ParticleSystem lightning3;
	public UnityEngine.Transform lightningTrans1;
	public UnityEngine.Transform lightningTrans2;
	public UnityEngine.Transform lightningTrans3;
	private float lightningTimer1 = (float)1;
	private float lightningTimer2 = (float)1;
	private float lightningTimer3 = (float)1;
	public virtual void Update()
	{
		bool temp = (bool)true;
		if (lightningTimer1 > (float)0)
		{
			lightningTimer1 -= UnityEngine.Time.deltaTime;
		}
		else
		{
			lightningTimer1 = UnityEngine.Random.Range(0.5f, 1f);
			if (lightning1.isPlaying == temp)
			{
				lightning1.Stop();
			}
			int randomZ = UnityEngine.Random.Range((int)-2250, (int)2250);
			UnityEngine.Vector3 temp1 = (UnityEngine.Vector3)lightningTrans1.position;
			float temp_float = (float)randomZ;
			temp1[2] = (float)temp_float;
			lightningTrans1.position = (UnityEngine.Vector3)temp1;
			if (!lightning1.isPlaying)
			{
				lightning1.Play();
			}
		}
		if (lightningTimer2 > (float)0)
		{
			lightningTimer2 -= UnityEngine.Time.deltaTime;
		}
		else
		{
			lightningTimer2 = UnityEngine.Random.Range(0.5f, 1f);
			if (lightning2.isPlaying == temp)
			{
				lightning2.Stop();
			}
			int randomZ1 = UnityEngine.Random.Range((int)-2250, (int)2250);
			UnityEngine.Vector3 temp2 = (UnityEngine.Vector3)lightningTrans2.position;
			float temp_float1 = (float)randomZ1;
			temp2[2] = (float)temp_float1;
			lightningTrans2.position = (UnityEngine.Vector3)temp2;
			if (!lightning2.isPlaying)
			{
				lightning2.Play();
			}
		}
		if (lightningTimer3 > (float)0)
		{
			lightningTimer3 -= UnityEngine.Time.deltaTime;
		}
		else
		{
			lightningTimer3 = UnityEngine.Random.Range(0.5f, 1f);
			if (lightning3.isPlaying == temp)
			{
				lightning3.Stop();
			}
			int randomZ2 = UnityEngine.Random.Range((int)-2250, (int)2250);
			UnityEngine.Vector3 temp3 = (UnityEngine.Vector3)lightningTrans3.position;
			float temp_float2 = (float)randomZ2;
			temp3[2] = (float)temp_float2;
			lightningTrans3.position = (UnityEngine.Vector3)temp3;
			if (!lightning3.isPlaying)
			{
				lightning3.Play();
			}
		}
	}
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"PlayerHealth")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"PlayerHealth")), (System.String)"Die", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Enemy")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Enemy"), (System.String)"Die", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Mine")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Mine"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Barrel")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Barrel"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Bomb")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Bomb"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Rocket")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Rocket"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Tent")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Tent"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Mushroom")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Mushroom"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Tumbleweed")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Tumbleweed"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Bug")))
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject);
		}
	}
	public virtual void Main()
	{
	}
}
