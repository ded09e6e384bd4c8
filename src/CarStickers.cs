/*
 * At start, shows the saved sticker on a car and colours it to match the saved body colour. The
 * indexes come from the PlayerPrefs keys CarSticker and CarColor, both defaulting to 0, so the
 * sticker, renderer and material arrays must all have an entry at the saved sticker index.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CarStickers : MonoBehaviour
{
	private int skin;

	private int sticker;

	public GameObject[] stickers;

	public Renderer[] stickerRends1;

	public Renderer[] stickerRends2;

	private Renderer stickerRend1;

	private Renderer stickerRend2;

	public Material[] stickerColorsPink1;

	public Material[] stickerColorsPink2;

	public Material[] stickerColorsRed1;

	public Material[] stickerColorsRed2;

	public Material[] stickerColorsOrange1;

	public Material[] stickerColorsOrange2;

	public Material[] stickerColorsYellow1;

	public Material[] stickerColorsYellow2;

	public Material[] stickerColorsGreen1;

	public Material[] stickerColorsGreen2;

	public Material[] stickerColorsTurquoise1;

	public Material[] stickerColorsTurquoise2;

	public Material[] stickerColorsBlue1;

	public Material[] stickerColorsBlue2;

	public Material[] stickerColorsPurple1;

	public Material[] stickerColorsPurple2;

	public Material[] stickerColorsBlack1;

	public Material[] stickerColorsBlack2;

	public CarStickers()
	{
	}

	public virtual void Start()
	{
		skin = PlayerPrefs.GetInt("CarColor", 0);
		sticker = PlayerPrefs.GetInt("CarSticker", 0);
		// Only the chosen sticker is activated and the others keep their scene state. Unlike
		// CarFake.UpdateSticker there is no null check, so an unassigned slot throws here.
		stickers[sticker].SetActive(true);
		// The renderers are crossed: stickerRend1 comes from stickerRends2 and gets the ...1
		// material, and stickerRend2 comes from stickerRends1 and gets the ...2 material. E.g.
		// sticker 2 with colour 1 sets stickerRends2[2] to stickerColorsRed1[2].
		stickerRend1 = stickerRends2[sticker];
		stickerRend2 = stickerRends1[sticker];
		// A saved colour outside 0..8 matches no branch, and the sticker keeps its scene
		// materials.
		if (skin == 0)
		{
			stickerRend1.material = stickerColorsPink1[sticker];
			stickerRend2.material = stickerColorsPink2[sticker];
		}
		if (skin == 1)
		{
			stickerRend1.material = stickerColorsRed1[sticker];
			stickerRend2.material = stickerColorsRed2[sticker];
		}
		if (skin == 2)
		{
			stickerRend1.material = stickerColorsOrange1[sticker];
			stickerRend2.material = stickerColorsOrange2[sticker];
		}
		if (skin == 3)
		{
			stickerRend1.material = stickerColorsYellow1[sticker];
			stickerRend2.material = stickerColorsYellow2[sticker];
		}
		if (skin == 4)
		{
			stickerRend1.material = stickerColorsGreen1[sticker];
			stickerRend2.material = stickerColorsGreen2[sticker];
		}
		if (skin == 5)
		{
			stickerRend1.material = stickerColorsTurquoise1[sticker];
			stickerRend2.material = stickerColorsTurquoise2[sticker];
		}
		if (skin == 6)
		{
			stickerRend1.material = stickerColorsBlue1[sticker];
			stickerRend2.material = stickerColorsBlue2[sticker];
		}
		if (skin == 7)
		{
			stickerRend1.material = stickerColorsPurple1[sticker];
			stickerRend2.material = stickerColorsPurple2[sticker];
		}
		if (skin == 8)
		{
			stickerRend1.material = stickerColorsBlack1[sticker];
			stickerRend2.material = stickerColorsBlack2[sticker];
		}
	}

	public virtual void Main()
	{
	}
}
