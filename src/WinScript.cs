/*
 * Hides wintext at start and shows it when any collider enters this trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScript : MonoBehaviour {

    public Text wintext;

    void Start () {

        wintext.gameObject.SetActive(false);
		
	}
	
	void OnTriggerEnter2D(Collider2D col)
    {
        wintext.gameObject.SetActive(true);
    }
}
