/*
 * Holds a time-of-day label that Day and Night switch between.
 */
using UnityEngine;

[System.Serializable]
public class DayNightBloom : MonoBehaviour
{
	public string time="day";

	public virtual void Day() {
		time="day";
	}

	public virtual void Night() {
		time="night";
	}
}
