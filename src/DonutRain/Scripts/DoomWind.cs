using System;

[Serializable]
public class DoomWind : UnityEngine.MonoBehaviour
{
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Tent")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Tent")), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Mushroom")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Mushroom"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Balloon")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Balloon"), (System.String)"Explode", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Tumbleweed")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Tumbleweed"), (System.String)"Blow", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"EnemyFairy")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"Enemy"), (System.String)"Die", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if ((bool)((UnityEngine.Object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"EnemySlimeCollider")))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)((UnityEngine.Component)((UnityEngine.Component)other).transform).gameObject.GetComponent((System.String)"EnemySlimeCollider"), (System.String)"slime"), (System.String)"GetComponent", (object[])new object[1]{
(System.String)"Enemy"}, typeof(UnityEngine.MonoBehaviour)), (System.String)"Die", (object[])new object[0], typeof(UnityEngine.MonoBehaviour));
		}
	}
	public virtual void Main()
	{
	}
}
