/*
 * Each frame, chooses between two looping drive sounds using six per-player flags. Fast driving by
 * any player wins over slow driving. A source is started or stopped only when its state must
 * change, so a clip that is already playing is not restarted.
 */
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
		// While any fast flag is set, drivingSlow keeps its last value, but the fast branch below
		// never reads it.
		if (player1DrivingFast == true || player2DrivingFast == true || player3DrivingFast == true)
		{
			drivingFast = true;
		}
		else
		{
			drivingFast = false;
			if (player1Driving == true || player2Driving == true || player3Driving == true)
			{
				drivingSlow = true;
			}
			else
			{
				drivingSlow = false;
			}
		}
		if (drivingFast == true)
		{
			if (!audioDriveFast.isPlaying)
			{
				audioDriveFast.Play();
			}
			if (audioDriveSlow.isPlaying == true)
			{
				audioDriveSlow.Stop();
			}
		}
		else
		{
			if (audioDriveFast.isPlaying == true)
			{
				audioDriveFast.Stop();
			}
			// The slow sound plays only when no fast flag is set and at least one player is
			// driving.
			if (drivingSlow == true)
			{
				if (!audioDriveSlow.isPlaying)
				{
					audioDriveSlow.Play();
				}
			}
			else if (audioDriveSlow.isPlaying == true)
			{
				audioDriveSlow.Stop();
			}
		}
	}

	public virtual void Main()
	{
	}
}
