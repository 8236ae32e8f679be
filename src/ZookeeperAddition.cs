/*
 * At scene start, spawns three zookeeper prefabs at spawnPostion for each of State.snakeAdded and
 * State.bearAdded that is set, so zero, three or six in total.
 */
using UnityEngine;

public class ZookeeperAddition : MonoBehaviour {

    public GameObject zookeeperPrefab;
    public GameObject spawnPostion;

	// Use this for initialization
	void Start ()
    {
        if(State.snakeAdded)
        {
            SpawnEnemy(3);
        }

        if(State.bearAdded)
        {
            SpawnEnemy(3);
        }
    }

    private void SpawnEnemy(int numberOfEnemies)
    {
        for (int i = 0; i < numberOfEnemies; i++)
        {
            Instantiate(zookeeperPrefab, spawnPostion.transform.position, Quaternion.identity);
        }
    }
}
