/*
 * Builds a cyborg car at carPoint and three enemies seated in it, then destroys its own spawner
 * object so this runs only once.
 */
using UnityEngine;

[System.Serializable]
public class CyborgGroup : MonoBehaviour {

	public Transform carPoint;
	public Transform enemyPoint1;
	public Transform enemyPoint2;
	public Transform enemyPoint3;
	public Transform enemyPoint4;
	public GameObject carPrefab;
	public GameObject enemyPrefab;
	private GameObject car;
	private int rando;

	void Start () {
		var newCar=Instantiate(carPrefab,carPoint.position,carPoint.rotation);
		newCar.GetComponent<Car>().cyborgCar=true;
		// The car is stored before any SpawnEnemy call, because each enemy reads this field to
		// find its car and its seat points.
		car=newCar;
		SpawnEnemy (enemyPoint1,1);
		SpawnEnemy (enemyPoint2,2);
		SpawnEnemy (enemyPoint3,3);
		Destroy(this.gameObject);
	}

	public void SpawnEnemy (Transform enemyPoint,int seatId) {
		var enemy=Instantiate(enemyPrefab,enemyPoint.position,enemyPoint.rotation);
		enemy.GetComponent<EnemyCyborgCar>().car=car;
		enemy.GetComponent<Enemy>().car=car;
		// Seat ids 1 to 3 map to the car's three seat points; any other id leaves seatTrans unset.
		// RegisterCar is called last, after the car and seat are assigned.
		if (seatId==1)
			enemy.GetComponent<Enemy>().seatTrans=car.GetComponent<Car>().seatPoint1;
		else if (seatId==2)
			enemy.GetComponent<Enemy>().seatTrans=car.GetComponent<Car>().seatPoint2;
		else if (seatId==3)
			enemy.GetComponent<Enemy>().seatTrans=car.GetComponent<Car>().seatPoint3;
		enemy.GetComponent<EnemyCyborgCar>().RegisterCar();
	}
}
