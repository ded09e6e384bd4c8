using System;

[Serializable]
public class DragonDestroyTrigger : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject parentObject;
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (((UnityEngine.Object)((UnityEngine.Component)other).transform).name == (System.String)"DragonCollider" || ((UnityEngine.Object)((UnityEngine.Component)other).transform).name == (System.String)"EnemyDragon" || ((UnityEngine.Object)((UnityEngine.Component)other).transform).name == (System.String)"EnemyDragon(Clone)")
		{
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"PlayerHealth")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"PlayerHealth"), (System.String)"Die", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Item")))
			{
				UnityEngine.Object.Destroy((UnityEngine.Object)parentObject);
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Enemy")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Enemy"), (System.String)"Die", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Mushroom")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Mushroom"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Mine")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Mine"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Barrel")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Barrel"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Tent")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Tent"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Car")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Car"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"CrashedCar")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"CrashedCar"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"TreeScript")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"TreeScript"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Ufo")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Ufo"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Billboard")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Billboard"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Windmill")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Windmill"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Balloon")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Balloon"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if ((bool)((UnityEngine.Object)parentObject.GetComponent((System.String)"Destructible")))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)parentObject.GetComponent((System.String)"Destructible"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
			}
		}
	}
	public virtual void Main()
	{
	}
}
