/*
 * Bobs rendTrans up and down in local space at hoverSpeed per second, reversing once it passes
 * ±hoverAmount, so the mesh floats while its parent stays put.
 */
using UnityEngine;

[System.Serializable]
public class Hover : MonoBehaviour {
	
	public Transform rendTrans;
	
	/// <summary>
	/// Starts false, so the first motion is downward; each half cycle covers 0.1 units in about 0.5
	/// seconds.
	/// </summary>
	private bool hoverDirection;
	private float hoverAmount = 0.05f;
	private float hoverSpeed = 0.2f;
	
	public void Update (){
		if (hoverDirection == true ){
			if (rendTrans.localPosition.y < hoverAmount){
				Vector3 position = rendTrans.localPosition;
				position.y = rendTrans.localPosition.y + hoverSpeed * Time.deltaTime;
				rendTrans.localPosition = position;
			}
			else{
				hoverDirection = false;
			}
		}
		else if (hoverDirection == false){
			if (rendTrans.localPosition.y > -hoverAmount){
				Vector3 position = rendTrans.localPosition;
				position.y = rendTrans.localPosition.y - hoverSpeed * Time.deltaTime;
				rendTrans.localPosition = position;
			}
			else{
				hoverDirection = true;
			}
		}
	}
}
