/*
 * Shows one of seven outfits by toggling sets of six GameObjects, one set per outfit index. On
 * enable, the outfit comes either from the fixed inspector value or from the saved "Skin"
 * preference for this player. ActivateSkin hides all seven sets first and then shows only the
 * chosen set, so switching outfits never leaves two outfits visible at once.
 */
using UnityEngine;

public class Outfit : MonoBehaviour
{
    /// <summary>
    /// Appended to "Skin" to form the saved preference key, so playerId 3 reads "Skin3".
    /// </summary>
    public int playerId;
    /// <summary>
    /// When true, the inspector-set outfit is shown and the saved preference is ignored.
    /// </summary>
    public bool autoOutfit;
    public int outfit;

    /// <summary>
    /// Each rendsN array holds the objects that make up outfit N, and only indices 0 to 5 are
    /// touched, so every array needs at least six entries.
    /// </summary>
    public GameObject[] rends0;
    public GameObject[] rends1;
    public GameObject[] rends2;
    public GameObject[] rends3;
    public GameObject[] rends4;
    public GameObject[] rends5;
    public GameObject[] rends6;

    private void OnEnable()
    {
        if (autoOutfit == true)
            ActivateSkin(outfit);
        else
            ActivateSkin(PlayerPrefs.GetInt("Skin" + playerId));
    }

    public void ActivateSkin(int skinId)
    {
        // Every set is turned off before the chosen one is turned on; dropping this step would
        // leave the previous outfit showing alongside the new one.
        rends0[0].SetActive(false);
        rends0[1].SetActive(false);
        rends0[2].SetActive(false);
        rends0[3].SetActive(false);
        rends0[4].SetActive(false);
        rends0[5].SetActive(false);

        rends1[0].SetActive(false);
        rends1[1].SetActive(false);
        rends1[2].SetActive(false);
        rends1[3].SetActive(false);
        rends1[4].SetActive(false);
        rends1[5].SetActive(false);

        rends2[0].SetActive(false);
        rends2[1].SetActive(false);
        rends2[2].SetActive(false);
        rends2[3].SetActive(false);
        rends2[4].SetActive(false);
        rends2[5].SetActive(false);

        rends3[0].SetActive(false);
        rends3[1].SetActive(false);
        rends3[2].SetActive(false);
        rends3[3].SetActive(false);
        rends3[4].SetActive(false);
        rends3[5].SetActive(false);

        rends4[0].SetActive(false);
        rends4[1].SetActive(false);
        rends4[2].SetActive(false);
        rends4[3].SetActive(false);
        rends4[4].SetActive(false);
        rends4[5].SetActive(false);

        rends5[0].SetActive(false);
        rends5[1].SetActive(false);
        rends5[2].SetActive(false);
        rends5[3].SetActive(false);
        rends5[4].SetActive(false);
        rends5[5].SetActive(false);

        rends6[0].SetActive(false);
        rends6[1].SetActive(false);
        rends6[2].SetActive(false);
        rends6[3].SetActive(false);
        rends6[4].SetActive(false);
        rends6[5].SetActive(false);

        // A skinId outside 0 to 6 matches no branch, which leaves every outfit hidden.
        if (skinId == 0)
        {
            rends0[0].SetActive(true);
            rends0[1].SetActive(true);
            rends0[2].SetActive(true);
            rends0[3].SetActive(true);
            rends0[4].SetActive(true);
            rends0[5].SetActive(true);
        }
        else if (skinId == 1)
        {
            rends1[0].SetActive(true);
            rends1[1].SetActive(true);
            rends1[2].SetActive(true);
            rends1[3].SetActive(true);
            rends1[4].SetActive(true);
            rends1[5].SetActive(true);
        }
        else if (skinId == 2 )
        {
            rends2[0].SetActive(true);
            rends2[1].SetActive(true);
            rends2[2].SetActive(true);
            rends2[3].SetActive(true);
            rends2[4].SetActive(true);
            rends2[5].SetActive(true);
        }
        else if (skinId == 3 )
        {
            rends3[0].SetActive(true);
            rends3[1].SetActive(true);
            rends3[2].SetActive(true);
            rends3[3].SetActive(true);
            rends3[4].SetActive(true);
            rends3[5].SetActive(true);
        }
        else if (skinId == 4 )
        {
            rends4[0].SetActive(true);
            rends4[1].SetActive(true);
            rends4[2].SetActive(true);
            rends4[3].SetActive(true);
            rends4[4].SetActive(true);
            rends4[5].SetActive(true);
        }
        else if (skinId == 5 )
        {
            rends5[0].SetActive(true);
            rends5[1].SetActive(true);
            rends5[2].SetActive(true);
            rends5[3].SetActive(true);
            rends5[4].SetActive(true);
            rends5[5].SetActive(true);
        }
        else if (skinId == 6 )
        {
            rends6[0].SetActive(true);
            rends6[1].SetActive(true);
            rends6[2].SetActive(true);
            rends6[3].SetActive(true);
            rends6[4].SetActive(true);
            rends6[5].SetActive(true);
        }
    }
}
