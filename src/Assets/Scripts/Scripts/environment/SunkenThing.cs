/*
 * Enables one of four renderer objects, chosen at random on Start.
 */
using System;
using UnityEngine;

[Serializable]
public class SunkenThing : MonoBehaviour
{
	public GameObject rend1;
	public GameObject rend2;
	public GameObject rend3;
	public GameObject rend4;
	int rando;

    // Start is called before the first frame update
    public virtual void Start()
    {
		// The integer range excludes 5, so rando is 1–4, each with equal chance, and one branch
		// below always fires.
		rando = UnityEngine.Random.Range(1, 5);
		if(rando == 1)
			rend1.SetActive(true);
		else if(rando == 2)
			rend2.SetActive(true);
		else if(rando == 3)
			rend3.SetActive(true);
		else if(rando == 4)
			rend4.SetActive(true);
    }
}
