/*
 * Keeps an object parented to whichever of five WorldGenerator tiles covers its x position. Each
 * frame, Update calls Shift when the object has no parent or has moved more than 2505 units along
 * x from its parent's position, unless it is an Enemy with inCar set. Shift picks the first tile
 * whose x lies within 2500 of the object, reparents to it, then lets a Car refresh its own parents
 * and moves an Enemy's spawn point to the same tile.
 */
using UnityEngine;

[System.Serializable]
public class TileChecker : MonoBehaviour
{
    public Transform trans;

    GameObject worldGenerator;
    int tile0Position = -2500;
    int tile1Position = 2500;
    int tile2Position = 7500;
    int tile3Position = 12500;
    int tile4Position = 17500;

    bool shiftable;

    public virtual void Start()
    {
        worldGenerator = GameObject.Find("WorldGenerator");
    }

    public virtual void Update()
    {
        // An unparented object is assigned a tile on its first Update, without the distance test
        // below.
        if (trans.parent == null)
            Shift();

        else
        {
            // The 2505 margin is 5 units wider than the 2500 used in Shift, so Shift only runs
            // once the object is clearly outside its tile. Example: with the parent at x=2500,
            // x=5006 triggers (above 5005) but x=5003 does not.
            if (trans.position.x < trans.parent.position.x - 2505 || trans.position.x > trans.parent.position.x + 2505)
            {
                shiftable = true;
                // An enemy riding in a car keeps its current parent here, even when it has left
                // that tile's range.
                if (GetComponent<Enemy>() && GetComponent<Enemy>().inCar == true)
                    shiftable = false;
                if (shiftable == true)
                    Shift();
            }
        }
    }

    public virtual void Shift()
    {
        // Tiles are checked in order 0 to 4 with inclusive bounds, so a position on an edge shared
        // by two tiles goes to the one checked first. If no tile matches, the parent stays as it
        // was.
        if (trans.position.x >= worldGenerator.GetComponent<WorldGenerator>().tile0.transform.position.x - 2500 && trans.position.x <= worldGenerator.GetComponent<WorldGenerator>().tile0.transform.position.x + 2500)
        {
            trans.parent = worldGenerator.GetComponent<WorldGenerator>().tile0.transform;
        }

        else if (trans.position.x >= worldGenerator.GetComponent<WorldGenerator>().tile1.transform.position.x - 2500 && trans.position.x <= worldGenerator.GetComponent<WorldGenerator>().tile1.transform.position.x + 2500)
        {
            trans.parent = worldGenerator.GetComponent<WorldGenerator>().tile1.transform;
        }

        else if (trans.position.x >= worldGenerator.GetComponent<WorldGenerator>().tile2.transform.position.x - 2500 && trans.position.x <= worldGenerator.GetComponent<WorldGenerator>().tile2.transform.position.x + 2500)
        {
            trans.parent = worldGenerator.GetComponent<WorldGenerator>().tile2.transform;
        }

        else if (trans.position.x >= worldGenerator.GetComponent<WorldGenerator>().tile3.transform.position.x - 2500 && trans.position.x <= worldGenerator.GetComponent<WorldGenerator>().tile3.transform.position.x + 2500)
        {
            trans.parent = worldGenerator.GetComponent<WorldGenerator>().tile3.transform;
        }

        else if (trans.position.x >= worldGenerator.GetComponent<WorldGenerator>().tile4.transform.position.x - 2500 && trans.position.x <= worldGenerator.GetComponent<WorldGenerator>().tile4.transform.position.x + 2500)
        {
            trans.parent = worldGenerator.GetComponent<WorldGenerator>().tile4.transform;
        }


        if (GetComponent<Car>())
            GetComponent<Car>().UpdateParents();

        // The spawn point is moved onto the same tile as the enemy.
        if (GetComponent<Enemy>() && GetComponent<Enemy>().spawnPoint != null)
        {
            GetComponent<Enemy>().spawnPoint.parent = null;
            GetComponent<Enemy>().spawnPoint.parent = trans.parent;
        }
    }
}
