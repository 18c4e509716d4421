/*
 * Moves this object down at fallSpeed units per second and destroys it below y -9.
 */
using UnityEngine;

public class FallDown : MonoBehaviour {

    [SerializeField] private float fallSpeed = 3;

	void Update () {

        if (transform.position.y < -9f)
        {
            Destroy(this.gameObject);
        }

        transform.position -= (new Vector3(0, fallSpeed * Time.deltaTime, 0));
    }
}
