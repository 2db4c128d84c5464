/*
 * Keeps the enemy count at SoundSystem's audio level by checking every 0.1 seconds and spawning at
 * random spawn points; once the level hits 4, it also adds an enemy every 5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawner : MonoBehaviour {
	public GameObject enemyPrefab;
	public List<Transform> spawnLocations;
	private bool infiniteSpawning;
	public float radius = 30;

	// Use this for initialization
	void Start () {
	}

	void Awake()
	{
		// Resets the shared static count before spawning starts.
		Enemy.numEnemies = 0;
		StartCoroutine("Spawn");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Spawn(){
		while(true)
		{
			yield return new WaitForSeconds(0.1f);

			// Ends only when Enemy.numEnemies reaches AudioLevel, since SpawnEnemy does not change
			// the count itself.
			while(Enemy.numEnemies < SoundSystem.instance.AudioLevel)
			{
				SpawnEnemy();

				// The flag starts InfiniteSpawn only once.
				if(SoundSystem.instance.AudioLevel == 4 && !infiniteSpawning)
				{
					infiniteSpawning = true;
					StartCoroutine("InfiniteSpawn");
				}
			}
		}
	}

	IEnumerator InfiniteSpawn()
	{
		while(true)
		{
			SpawnEnemy();
			yield return new WaitForSeconds(5);
		}
	}

	void SpawnEnemy(){
		// Integer Random.Range excludes its upper bound, so the index is 0 to Count-1; an empty
		// list makes the indexing throw.
		Vector3 location = spawnLocations[Random.Range(0, spawnLocations.Count)].position;
		Instantiate(enemyPrefab, location, Quaternion.identity);
	}
}
