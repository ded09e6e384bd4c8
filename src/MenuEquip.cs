/*
 * Runs once in Start. It reads controllerType by name from the "Menu" component on menu and swaps
 * both prompt icons: imageA for "xbox" or "switchpro", imageX for "playstation". Any other type
 * keeps the sprites set in the scene.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.UI;

[System.Serializable]
public class MenuEquip : MonoBehaviour
{
	public GameObject menu;
	public Image controlEquip;
	public Image controlUnlock;
	public Sprite imageA;
	public Sprite imageX;
	
	public virtual void Start()
	{
		if(RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(menu.GetComponent("Menu"), "controllerType"), "xbox") || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(menu.GetComponent("Menu"), "controllerType"), "switchpro"))
		{
			controlEquip.sprite = imageA;
			controlUnlock.sprite = imageA;
		}
		if(RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(menu.GetComponent("Menu"), "controllerType"), "playstation"))
		{
			controlEquip.sprite = imageX;
			controlUnlock.sprite = imageX;
		}
	}
}
