using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CarManager : MonoBehaviour
{
	private bool player1Driving;

	private bool player2Driving;

	private bool player3Driving;

	private bool player1DrivingFast;

	private bool player2DrivingFast;

	private bool player3DrivingFast;

	private bool drivingFast;

	private bool drivingSlow;

	public AudioSource audioEngine;

	public AudioSource audioDriveSlow;

	public AudioSource audioDriveFast;

	public CarManager()
	{
	}

	public virtual void Update()
	{
		bool flag = true;
		if (player1DrivingFast == flag || player2DrivingFast == flag || player3DrivingFast == flag)
		{
			drivingFast = true;
		}
		else
		{
			drivingFast = false;
			if (player1Driving == flag || player2Driving == flag || player3Driving == flag)
			{
				drivingSlow = true;
			}
			else
			{
				drivingSlow = false;
			}
		}
		if (drivingFast == flag)
		{
			if (!audioDriveFast.isPlaying)
			{
				audioDriveFast.Play();
			}
			if (audioDriveSlow.isPlaying == flag)
			{
				audioDriveSlow.Stop();
			}
		}
		else
		{
			if (audioDriveFast.isPlaying == flag)
			{
				audioDriveFast.Stop();
			}
			if (drivingSlow == flag)
			{
				if (!audioDriveSlow.isPlaying)
				{
					audioDriveSlow.Play();
				}
			}
			else if (audioDriveSlow.isPlaying == flag)
			{
				audioDriveSlow.Stop();
			}
		}
	}

	public virtual void Main()
	{
	}
}
