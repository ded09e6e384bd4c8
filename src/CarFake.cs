/*
 * Paints a display car from integer choices of colour, sticker and accessories stored in public
 * fields. OnEnable reapplies only the body colour, so UpdateSticker and UpdateAccessory must be
 * called separately after their fields change. The skin index picks the body material from colors,
 * and in UpdateSticker it also picks which pair of sticker material arrays is used, so skin is
 * expected to lie in 0..8.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CarFake : MonoBehaviour
{
	public int skin;

	public int sticker;

	public int accessoryBack;

	public int accessoryMiddle;

	public int accessoryFront;

	public Material[] colors;

	public Material colorWheel;

	public Renderer rendMain;

	public Renderer rendWheel1;

	public Renderer rendWheel2;

	public Renderer rendWheel3;

	public Renderer rendWheel4;

	public Renderer rendLight1;

	public Renderer rendLight2;

	public Renderer rendLight3;

	public Renderer rendLight4;

	public GameObject[] stickers;

	public Renderer[] stickerRends1;

	public Renderer[] stickerRends2;

	/// <summary>
	/// Working references filled in by UpdateSticker: stickerRend1 is taken from stickerRends2 and
	/// stickerRend2 from stickerRends1.
	/// </summary>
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

	public GameObject[] accessories;

	public CarFake()
	{
	}

	public virtual void OnEnable()
	{
		UpdateSkin();
	}

	public virtual void UpdateSkin()
	{
		// Skin 0 paints the body and all four wheels with colors[0]. Any other skin paints the
		// body with colors[skin] and the wheels with colorWheel; e.g. skin 3 gives the body
		// colors[3] and the wheels colorWheel.
		if (skin == 0)
		{
			rendMain.material = colors[0];
			rendWheel1.material = colors[0];
			rendWheel2.material = colors[0];
			rendWheel3.material = colors[0];
			rendWheel4.material = colors[0];
		}
		else
		{
			rendMain.material = colors[skin];
			rendWheel1.material = colorWheel;
			rendWheel2.material = colorWheel;
			rendWheel3.material = colorWheel;
			rendWheel4.material = colorWheel;
		}
		// Lights use colors[8] except when skin is 8, where they take colorWheel, so the lights
		// never take the same colors slot as the body.
		if (skin == 8)
		{
			rendLight1.material = colorWheel;
			rendLight2.material = colorWheel;
			rendLight3.material = colorWheel;
			rendLight4.material = colorWheel;
		}
		else
		{
			rendLight1.material = colors[8];
			rendLight2.material = colors[8];
			rendLight3.material = colors[8];
			rendLight4.material = colors[8];
		}
	}

	public virtual void UpdateSticker()
	{
		// Stickers 1 to 8 are hidden first, so the array needs at least 9 entries; slot 0 is never
		// hidden here and keeps whatever state it had.
		stickers[1].SetActive(false);
		stickers[2].SetActive(false);
		stickers[3].SetActive(false);
		stickers[4].SetActive(false);
		stickers[5].SetActive(false);
		stickers[6].SetActive(false);
		stickers[7].SetActive(false);
		stickers[8].SetActive(false);
		// The null check lets an unassigned slot mean no sticker is shown; an index past the end
		// of the array still throws.
		if (stickers[sticker] != null)
		{
			stickers[sticker].SetActive(true);
			stickerRend1 = stickerRends2[sticker];
			stickerRend2 = stickerRends1[sticker];
			// The ifs are independent rather than chained, but each tests a different skin value,
			// so at most one matches. A skin outside 0..8 leaves the renderers with their previous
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
	}

	public virtual void UpdateAccessory()
	{
		// Accessories 1, 2, 4, 5, 7 and 8 are hidden; slots 0, 3 and 6 are not touched here, so
		// whatever they show stays shown.
		accessories[1].SetActive(false);
		accessories[2].SetActive(false);
		accessories[4].SetActive(false);
		accessories[5].SetActive(false);
		accessories[7].SetActive(false);
		accessories[8].SetActive(false);
		// Back, middle and front all index the same array, and each assigned slot is shown. If two
		// fields hold the same index, that one object is simply shown twice.
		if (accessories[accessoryBack] != null)
		{
			accessories[accessoryBack].SetActive(true);
		}
		if (accessories[accessoryMiddle] != null)
		{
			accessories[accessoryMiddle].SetActive(true);
		}
		if (accessories[accessoryFront] != null)
		{
			accessories[accessoryFront].SetActive(true);
		}
	}

	public virtual void Main()
	{
	}
}
