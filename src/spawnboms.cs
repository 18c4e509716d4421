/*
 * Spawns a copy of car every three seconds at y 8 and a random x between 4 and 5, while car is
 * assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spawnboms : MonoBehaviour {
    public GameObject car;

    void Start () {

        StartCoroutine (Spawn ());
		
	}

   
    IEnumerator Spawn()
    {
        while (car)
        {
            Instantiate(car, new Vector2(Random.Range(4.0f, 5.0f), 8), Quaternion.identity);
            yield return new WaitForSeconds(3f);
           
        }
    }
}
