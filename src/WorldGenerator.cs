/*
 * Runs an endless track along x. A doom front advances behind the players, and per-player overlays
 * and a shared sound fade with the distance to it. When any active player passes x 5000,
 * ShiftWorld puts the tiles, moons, players on foot and the doom under a temporary root and moves
 * it 5000 back. It then drops the oldest of five tiles and spawns one more, and UpdateTile picks
 * the prefab for the next spawn.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class WorldGenerator : MonoBehaviour
{
	/// <summary>
	/// While false, the doom stays still and its speed does not grow.
	/// </summary>
	public bool playing;
	public GameObject player1;
	public GameObject player2;
	public GameObject player3;
	public Transform player1Trans;
	public Transform player2Trans;
	public Transform player3Trans;
	public GameObject doom;
	public Transform doomTrans;
	public float speed;
	private int speedMax;
	private float speedUpRate;
	public bool shifting;
	private float shiftingResetTimer;
	private GameObject tilePrefab;
	public GameObject tile0;
	public GameObject tile1;
	public GameObject tile2;
	public GameObject tile3;
	public GameObject tile4;
	public Transform spawnPoint;
	public Transform moon1;
	public Transform moon2;
	public Transform moon3;
	public GameObject shiftPrefab;
	private Transform shiftTrans;
	public Image doomOverlay1;
	public Image doomOverlay2;
	public Image doomOverlay3;
	private Transform playerNearestDoom;
	public AudioSource audioDoom;
	public GameObject lightning1;
	public GameObject lightning2;
	public GameObject lightning3;
	public Transform lightningTrans1;
	public Transform lightningTrans2;
	public Transform lightningTrans3;
	public GameObject lightningPrefab;
	private int tilePhase;
	private int phaseStep;
	private int phaseLength;
	public int phase1Length;
	public int phase2Length;
	public int phase3Length;
	public GameObject[] tilesPhase1;
	public GameObject[] tilesPhase2;
	public GameObject[] tilesPhase3;
	public GameObject[] tilesPhase4;
	public int startPhase;
	private bool shiftReady;
	private float shiftResetTimer;

	public virtual void ShiftWorld()
	{
		// A call while a shift is running or during the cooldown does nothing.
		if (!shifting && shiftReady == true)
		{
			shifting = true;
			shiftReady = false;
			shiftResetTimer = 1;
			lightning1.SetActive(false);
			lightning2.SetActive(false);
			lightning3.SetActive(false);
			var i = 0;
			var cars1 = GameObject.FindGameObjectsWithTag("Car");
			// The Car and Agent components and their methods are looked up by name at runtime, so
			// renaming ShiftFx1, Shift1 or the components breaks these calls without a compile
			// error.
			for (; i < cars1.Length; i++) if (cars1[i].GetComponent("Car")) UnityRuntimeServices.Invoke(cars1[i].GetComponent("Car"), "ShiftFx1", new object[0], typeof(MonoBehaviour));
			var j = 0;
			var agents = GameObject.FindGameObjectsWithTag("Agent");
			for (; j < agents.Length; j++) if (agents[j].GetComponent("Agent")) UnityRuntimeServices.Invoke(agents[j].GetComponent("Agent"), "Shift1", new object[0], typeof(MonoBehaviour));
			GameObject newShift = UnityEngine.Object.Instantiate(shiftPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			shiftTrans = newShift.transform;
			// Everything placed under the root keeps its position relative to the players when the
			// root moves.
			tile0.transform.parent = shiftTrans;
			tile1.transform.parent = shiftTrans;
			tile2.transform.parent = shiftTrans;
			tile3.transform.parent = shiftTrans;
			tile4.transform.parent = shiftTrans;
			if (player1.activeSelf == true)
			{
				moon1.parent = shiftTrans;
				// A player is parented only if PlayerCar reports inCar as false; its moon is
				// parented whenever the player is active.
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player1.GetComponent("PlayerCar"), "inCar"), false)) player1Trans.parent = shiftTrans;
			}
			if (player2.activeSelf == true)
			{
				moon2.parent = shiftTrans;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player2.GetComponent("PlayerCar"), "inCar"), false)) player2Trans.parent = shiftTrans;
			}
			if (player3.activeSelf == true)
			{
				moon3.parent = shiftTrans;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player3.GetComponent("PlayerCar"), "inCar"), false)) player3Trans.parent = shiftTrans;
			}
			doomTrans.parent = shiftTrans;
			// Moving the root 5000 back moves every child by the same amount: a player on foot at
			// x 5010 ends at 10, and the doom keeps its distance behind.
			shiftTrans.position = new Vector3(shiftTrans.position.x - 5000, shiftTrans.position.y, shiftTrans.position.z);
			// New lightning is made at the moved positions and the old objects are destroyed;
			// Doom's fields are then set by property name, so those names must exist on Doom.
			GameObject newLightning1 = UnityEngine.Object.Instantiate(lightningPrefab, lightningTrans1.position, Quaternion.identity);
			GameObject newLightning2 = UnityEngine.Object.Instantiate(lightningPrefab, lightningTrans2.position, Quaternion.identity);
			GameObject newLightning3 = UnityEngine.Object.Instantiate(lightningPrefab, lightningTrans3.position, Quaternion.identity);
			UnityEngine.Object.Destroy(lightning1);
			UnityEngine.Object.Destroy(lightning2);
			UnityEngine.Object.Destroy(lightning3);
			lightning1 = newLightning1;
			lightning2 = newLightning2;
			lightning3 = newLightning3;
			lightningTrans1 = lightning1.transform;
			lightningTrans2 = lightning2.transform;
			lightningTrans3 = lightning3.transform;
			lightningTrans1.parent = doomTrans;
			lightningTrans2.parent = doomTrans;
			lightningTrans3.parent = doomTrans;
			Boo.Lang.Runtime.RuntimeServices.SetProperty(doom.GetComponent("Doom"), "lightning1", lightning1.GetComponent(typeof(ParticleSystem)));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(doom.GetComponent("Doom"), "lightning2", lightning2.GetComponent(typeof(ParticleSystem)));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(doom.GetComponent("Doom"), "lightning3", lightning3.GetComponent(typeof(ParticleSystem)));
			Boo.Lang.Runtime.RuntimeServices.SetProperty(doom.GetComponent("Doom"), "lightningTrans1", lightningTrans1);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(doom.GetComponent("Doom"), "lightningTrans2", lightningTrans2);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(doom.GetComponent("Doom"), "lightningTrans3", lightningTrans3);
			var j1 = 0;
			var cars2 = GameObject.FindGameObjectsWithTag("Car");
			for (; j1 < cars2.Length; j1++) if (cars2[j1].GetComponent("Car")) UnityRuntimeServices.Invoke(cars2[j1].GetComponent("Car"), "ShiftFx2", new object[0], typeof(MonoBehaviour));
			var k = 0;
			var agents1 = GameObject.FindGameObjectsWithTag("Agent");
			for (; k < agents1.Length; k++) if (agents1[k].GetComponent("Agent")) UnityRuntimeServices.Invoke(agents1[k].GetComponent("Agent"), "Shift2", new object[0], typeof(MonoBehaviour));
			// Children are detached first, so destroying the root below removes only the empty
			// root.
			tile0.transform.parent = null;
			tile1.transform.parent = null;
			tile2.transform.parent = null;
			tile3.transform.parent = null;
			tile4.transform.parent = null;
			if (player1.activeSelf == true)
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player1.GetComponent("PlayerCar"), "inCar"), false)) player1Trans.parent = null;
				moon1.parent = null;
			}
			if (player2.activeSelf == true)
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player2.GetComponent("PlayerCar"), "inCar"), false)) player2Trans.parent = null;
				moon2.parent = null;
			}
			if (player3.activeSelf == true)
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player3.GetComponent("PlayerCar"), "inCar"), false)) player3Trans.parent = null;
				moon3.parent = null;
			}
			doomTrans.parent = null;
			// The oldest tile is dropped and the rest move up one slot; the new tile uses the
			// prefab chosen by the previous UpdateTile and spawns at spawnPoint, which was not
			// moved.
			UnityEngine.Object.Destroy(tile0);
			tile0 = tile1;
			tile1 = tile2;
			tile2 = tile3;
			tile3 = tile4;
			tile4 = UnityEngine.Object.Instantiate(tilePrefab, spawnPoint.position, spawnPoint.rotation);
			UnityEngine.Object.Destroy(newShift);
			UpdateTile();
			shifting = false;
		}
	}
	public virtual void UpdateTile()
	{
		// The int overload of Random.Range excludes its upper bound, so any element of the phase's
		// array can be picked.
		if (tilePhase == 1) tilePrefab = tilesPhase1[UnityEngine.Random.Range(0, tilesPhase1.Length)]; else if (tilePhase == 2) tilePrefab = tilesPhase2[UnityEngine.Random.Range(0, tilesPhase2.Length)]; else if (tilePhase == 3) tilePrefab = tilesPhase3[UnityEngine.Random.Range(0, tilesPhase3.Length)]; else if (tilePhase == 4) tilePrefab = tilesPhase4[UnityEngine.Random.Range(0, tilesPhase4.Length)];
		// The else belongs to the inner if. With phaseLength 3, calls take phaseStep from 0 to 1
		// and from 1 to 2, and the third call moves to the next phase with phaseStep 0. Phase 4 is
		// never left.
		if (tilePhase < 4) if (phaseStep + 1 < phaseLength) phaseStep++;
		else
		{
			tilePhase++;
			phaseStep = 0;
			if (tilePhase == 2) phaseLength = phase2Length;
			else if (tilePhase == 3) phaseLength = phase3Length;
		}
	}
	public virtual void Start()
	{
		// The first spawn uses the first element of the start phase's array rather than a random
		// one.
		tilePhase = startPhase;
		if (tilePhase == 1)
		{
			tilePrefab = tilesPhase1[0];
			phaseLength = phase1Length;
		}
		else if (tilePhase == 2)
		{
			tilePrefab = tilesPhase2[0];
			phaseLength = phase2Length;
		}
		else if (tilePhase == 3)
		{
			tilePrefab = tilesPhase3[0];
			phaseLength = phase3Length;
		}
		else if (tilePhase == 4)
		{
			tilePrefab = tilesPhase4[0];
		}
	}
	public virtual void Update()
	{
		if (!playing)
		{
			// Play starts once any player is below x -2500 or above -1250.
			if (player1Trans.position.x < -2500 || (player1Trans.position.x > -1250 || (player2Trans.position.x < -2500 || (player2Trans.position.x > -1250 || (player3Trans.position.x < -2500 || !(player3Trans.position.x <= -1250)))))) playing = true;
		}
		else
		{
			// The doom moves at one eighth of speed per second, which is 25 units per second at
			// 200. Speed grows by speedUpRate per second up to speedMax, so going from 200 to 600
			// at 0.1 takes 4000 seconds.
			doomTrans.position = new Vector3(doomTrans.position.x + speed * 0.125f * Time.deltaTime, doomTrans.position.y, doomTrans.position.z);
			if (!shifting)
			{
				// A doom behind x -5000 moves up 250 per frame until it is at -5000 or beyond:
				// -5400 goes to -5150, then to -4900.
				if (!(doomTrans.position.x >= -5000)) doomTrans.position = new Vector3(doomTrans.position.x + 250, doomTrans.position.y, doomTrans.position.z);
			}
			if (!(speed >= speedMax)) speed += speedUpRate * Time.deltaTime;
			else speed = speedMax;
		}
		// The nearest player is the active one with the smallest x, with ties going to the lower
		// number; failing players 1 and 2, player3 is used even when inactive.
		if (player1.gameObject.activeSelf == true && (player1Trans.position.x <= player2Trans.position.x || !player2.gameObject.activeSelf) && (player1Trans.position.x <= player3Trans.position.x || !player3.gameObject.activeSelf))
		{
			playerNearestDoom = player1Trans;
		}
		else if (player2.gameObject.activeSelf == true && (player2Trans.position.x <= player1Trans.position.x || !player1.gameObject.activeSelf) && (player2Trans.position.x <= player3Trans.position.x || !player3.gameObject.activeSelf))
		{
			playerNearestDoom = player2Trans;
		}
		else playerNearestDoom = player3Trans;
		// Alpha is 0.75 at 250 ahead of the doom and falls by 0.00375 per unit, so 350 ahead gives
		// 0.375 and 450 ahead gives 0; from 500 ahead it is set to 0.
		if (!(player1Trans.position.x >= doomTrans.position.x + 500))
		{
			Color overlayColor = doomOverlay1.color;
			overlayColor.a = 0.75f - (player1Trans.position.x - (doomTrans.position.x + 250)) * 0.00375f;
			doomOverlay1.color = overlayColor;
		}
		else
		{
			Color overlayColor = doomOverlay1.color;
			overlayColor.a = 0;
			doomOverlay1.color = overlayColor;
		}
		if (!(player2Trans.position.x >= doomTrans.position.x + 500))
		{
			Color overlayColor = doomOverlay2.color;
			overlayColor.a = 0.75f - (player2Trans.position.x - (doomTrans.position.x + 250)) * 0.00375f;
			doomOverlay2.color = overlayColor;
		}
		else
		{
			Color overlayColor = doomOverlay2.color;
			overlayColor.a = 0;
			doomOverlay2.color = overlayColor;
		}
		if (!(player3Trans.position.x >= doomTrans.position.x + 500))
		{
			Color overlayColor = doomOverlay3.color;
			overlayColor.a = 0.75f - (player3Trans.position.x - (doomTrans.position.x + 250)) * 0.00375f;
			doomOverlay3.color = overlayColor;
		}
		else
		{
			Color overlayColor = doomOverlay3.color;
			overlayColor.a = 0;
			doomOverlay3.color = overlayColor;
		}
		if (player1.activeSelf == true || player2.activeSelf == true || player3.activeSelf == true)
		{
			if (!audioDoom.isPlaying) audioDoom.Play();
			// Within 1500 of the doom the volume is 0.375; beyond that it drops by 0.000625 per
			// unit, so 1700 ahead gives 0.25 and 2100 ahead gives 0.
			if (playerNearestDoom.gameObject.activeSelf == true && !(playerNearestDoom.position.x <= doomTrans.position.x + 1500))
			{
				audioDoom.volume = 0.375f - (playerNearestDoom.position.x - (doomTrans.position.x + 1500)) * 0.000625f;
			}
			else audioDoom.volume = 0.375f;
		}
		else if (audioDoom.isPlaying == true)
		{
			audioDoom.Stop();
			audioDoom.volume = 0f;
		}
		// Any active player past x 5000 requests a shift; ShiftWorld's own guard rejects repeat
		// requests during the cooldown.
		if (player1.activeSelf == true && player1Trans.position.x > 5000 || (player2.activeSelf == true && player2Trans.position.x > 5000 || player3.activeSelf == true && !(player3Trans.position.x <= 5000))) ShiftWorld();
		if (!shifting)
		{
			// Each moon follows its player 500 ahead at height 62.5, including players that are
			// inactive.
			moon1.position = new Vector3(player1Trans.position.x + 500, 62.5f, player1Trans.position.z);
			moon2.position = new Vector3(player2Trans.position.x + 500, 62.5f, player2Trans.position.z);
			moon3.position = new Vector3(player3Trans.position.x + 500, 62.5f, player3Trans.position.z);
		}
		// ShiftWorld sets this cooldown to 1 second. It counts down only while shiftReady is false
		// and re-arms shifting on the first frame the timer is at or below 0.
		if (!shiftReady)
		{
			if (!(shiftResetTimer <= 0)) shiftResetTimer -= Time.deltaTime;
			else shiftReady = true;
		}
	}

	public WorldGenerator()
	{
		playing = true;
		speed = 200f;
		speedMax = 600;
		speedUpRate = 0.1f;
		shiftingResetTimer = 10f;
		tilePhase = 1;
		phaseLength = 1;
		phase1Length = 1;
		phase2Length = 1;
		phase3Length = 1;
		startPhase = 1;
		shiftReady = true;
		shiftResetTimer = 1f;
	}
}
