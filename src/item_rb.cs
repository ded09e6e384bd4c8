/*
 * Counts down lifespan each frame, then replaces this physics-driven object with a new instance of
 * itemPrefab. The new item is placed at trans's position with rendTrans's rotation and parented
 * beside this object. It inherits origin from this object's Item component, and a donut also hands
 * over its sprinkles before this object destroys itself.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class ItemRb : MonoBehaviour
{
	public Rigidbody rb;
	
	public Transform trans;
	
	public Transform rendTrans;
	
	public GameObject itemPrefab;
	
	private float lifespan = 1;
	
	public virtual void Update()
	{
		if (lifespan > 0)
		{
			lifespan -= Time.deltaTime;
		}
		else
		{
			GameObject item = GameObject.Instantiate(itemPrefab, trans.position, rendTrans.rotation);
			// The spawned item keeps the rotation it was given instead of picking a random one.
			RuntimeServices.SetProperty(item.GetComponent("Item"), "randomizeRotation", false);
			RuntimeServices.SetProperty(item.GetComponent("Item"), "origin", UnityRuntimeServices.GetProperty(GetComponent("Item"), "origin"));
			Transform itemParent = trans.parent;
			Component itemComponent = item.GetComponent("Item");
			object itemTrans = UnityRuntimeServices.GetProperty(itemComponent, "trans");
			RuntimeServices.SetProperty(itemTrans, "parent", itemParent);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
				new UnityRuntimeServices.MemberValueTypeChange(itemComponent, "trans", itemTrans)});
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(item.GetComponent("Item"), "itemId"), "donut"))
			{
				RuntimeServices.SetProperty(item.GetComponent("Donut"), "randomizeSprinkles", false);
				{
					object sprinklesObject = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(item.GetComponent("Donut"), "sprinklesTrans"), "gameObject");
					if (!(sprinklesObject is UnityEngine.Object))
					{
						sprinklesObject = RuntimeServices.Coerce(sprinklesObject, typeof(UnityEngine.Object));
					}
					// Destroy is deferred to the end of the frame, so the new item's sprinkles
					// still exist while CopySprinkles runs below.
					Destroy((UnityEngine.Object) sprinklesObject);
				}
				UnityRuntimeServices.Invoke(GetComponent("Donut"), "CopySprinkles", new object[] {
					item}, typeof(MonoBehaviour));
			}
			Destroy(gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
}
