/*
 * Shows one of two car models at random, paints it with a random material from colors, and on
 * Explode replaces itself with the explosion prefab at the same position and rotation.
 */
using UnityEngine;

[System.Serializable]
public class CrashedCar : MonoBehaviour {

	public Transform trans;
	public GameObject rend1;
	public GameObject rend2;
	public Renderer rendColor1;
	public Renderer rendColor2;
	public Material[] colors;
	Material carColor;
	private int rando;
	public GameObject explosion;

	void Start () {
		// Random.Range with int arguments excludes the maximum, so this yields 0 or 1.
		rando=Random.Range(0,2);
		if (rando==0)
			rend1.SetActive(true);
		else
			rend2.SetActive(true);

		rando=Random.Range(0,colors.Length);
		carColor=colors[rando];
		if (rend1.activeSelf==true)
			rendColor1.material=carColor;
		else if (rend2.activeSelf==true)
			rendColor2.material=carColor;
	}

	public void Explode () {
		Instantiate(explosion,trans.position,trans.rotation);
		Destroy(gameObject);
	}
}
