/*
 * Half a second after start, spawns a Star prefab every 0.5 s without end. Each star appears at a
 * random x between minX and maxX on the minY line.
 */
using System.Collections;
using UnityEngine;

public class StarsSpawner : MonoBehaviour
{
    private Vector3 spawnPosition;
    public GameObject Star;

    public float minX;
    public float maxX;
    public float minY;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SpawnStars());
    }

    IEnumerator SpawnStars()
    {
        yield return new WaitForSeconds(0.5f);

        while (true)
        {
            spawnPosition = new Vector3(Random.Range(minX, maxX), minY);
            Instantiate(Star, spawnPosition, Quaternion.identity);

            yield return new WaitForSeconds(0.5f);
        }
    }
}
