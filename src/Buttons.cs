/*
 * Handles UI buttons. They load the level, restart it, go home or open the shop, open two external
 * pages, and toggle a pause menu. Every scene-loading handler sets Time.timeScale back to 1, so a
 * game paused at 0 does not stay frozen after the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Buttons : MonoBehaviour
{
    public GameObject Menu;

    private bool isPaused;


    public void StartGame()
    {
        SceneManager.LoadScene("Level1");
        Time.timeScale = 1;
    }

    public void RestartScene()
    {
        SceneManager.LoadScene("Level1");
        Time.timeScale = 1;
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


    /// <summary>
    /// Closes the menu just as a second Pause call would. It clears isPaused so the next Pause
    /// opens the menu again.
    /// </summary>
    public void ExitMenu()
    {
        Menu.SetActive(false);
        Time.timeScale = 1;
        isPaused = false;
    }

    /// <summary>
    /// Works as a toggle. The first call shows Menu and sets timeScale to 0, which halts motion
    /// scaled by Time.deltaTime. The next call reverses this.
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
