using UnityEngine;

[System.Serializable]
public class Hover : MonoBehaviour {
	
	public Transform rendTrans;
	
	private bool hoverDirection;
	private float hoverAmount = 0.05f;
	private float hoverSpeed = 0.2f;
	
	public void Update (){
		if (hoverDirection == true ){
			if (rendTrans.localPosition.y < hoverAmount){
				var x = rendTrans.localPosition.y + hoverSpeed * Time.deltaTime;
				Vector3 temp = rendTrans.localPosition;
				temp.y = x;
				rendTrans.localPosition = temp;
			}
			else{
				hoverDirection = false;
			}
		}
		else if (hoverDirection == false){
			if (rendTrans.localPosition.y > -hoverAmount){
				var x = rendTrans.localPosition.y - hoverSpeed * Time.deltaTime;
				Vector3 temp = rendTrans.localPosition;
				temp.y = x;
				rendTrans.localPosition = temp;
			}
			else{
				hoverDirection = true;
			}
		}
	}
}
