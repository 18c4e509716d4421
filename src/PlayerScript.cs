/*
 * Runs the player's level logic. Each collision with a Cars object shows one more star, and the
 * third one calls PlayerLose. Hitting a FallDownCar loses at once, and entering a Fin trigger
 * shows Winner. Start caches the current and next build indices for RestartScene and NextScenes,
 * and it initializes ads where supported. The button handlers match the button script, except that
 * restart reloads the current scene instead of a fixed one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class PlayerScript : MonoBehaviour {
    /// <summary>
    /// The flag is static, so it is shared by every instance and keeps its value across scene
    /// loads.
    /// </summary>
    public static bool lose;
    private bool isPaused;
    public GameObject Menu;
    public GameObject MenuLose;
    public GameObject Winner;
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public GameObject police;
    int nextScene;
    int thisScene;
    int hits;

    void Start () {

        hits = 0;
        // Levels follow each other in build order, so the next level is the current build index
        // plus 1.
        nextScene = SceneManager.GetActiveScene().buildIndex + 1;
        thisScene = SceneManager.GetActiveScene().buildIndex;
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_GAME_ID", false);
        }
        else
        {
            Debug.Log("Platform not supported");

        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Fin")
        {
            Winner.SetActive(true);
          
        }
    }

    public void NextScenes()
    {

        SceneManager.LoadScene(nextScene);
        
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        
       
        if (collision.gameObject.tag == "Cars")
        {
            hits++;
            // Hits 1, 2 and 3 each turn on one star. Any later hit matches none of these checks,
            // so this path calls PlayerLose only once.
            if(hits == 1)
            {
                Star1.SetActive(true);
            }
            if (hits == 2)
            {
                Star2.SetActive(true);
            }
            if (hits == 3)
            {
                Star3.SetActive(true);
                PlayerLose();
            }
            
        }

        if (collision.gameObject.tag == "FallDownCar")
        {
            
            PlayerLose();
        }
    }

    public void PlayerLose()
    {
        lose = true;
        MenuLose.SetActive(true);

        police.SetActive(true);
        
        // An ad is shown only if one has finished loading; otherwise the loss screen appears
        // without one.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
  

    public void StartGame()
    {
        SceneManager.LoadScene("Level1");
        Time.timeScale = 1;
    }

    public void RestartScene()
    {
        SceneManager.LoadScene(thisScene);
        Time.timeScale = 1;
        Winner.SetActive(false);
        MenuLose.SetActive(false);
        police.SetActive(false);
    }

    public void Rating()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.TeltaNix.KingParking");
    }

    public void Facebook()
    {
        Application.OpenURL("https://facebook.com/Example-Games-Page-0000000000");
    }


    public void Home()
    {
        SceneManager.LoadScene("Intro");
        Time.timeScale = 1;

    }
    public void ShopButton()
    {
        SceneManager.LoadScene("Shop");
        Time.timeScale = 1;
    }

    public void ExitMenu()
    {
        Menu.SetActive(false);
        Time.timeScale = 1;
        isPaused = false;
    }

    /// <summary>
    /// This is the same toggle as the pause handler in the button script: a timeScale of 0 halts
    /// motion scaled by deltaTime.
    /// </summary>
    public void Pause()
    {
        if (isPaused)
        {
            Menu.SetActive(false);
            Time.timeScale = 1;
            isPaused = false;
        }
        else
        {
            Menu.SetActive(true);
            Time.timeScale = 0;
            isPaused = true;

        }

    }

}
