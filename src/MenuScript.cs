/*
 * Runs the title menu: New Game wipes all saved prefs before opening level select, Continue opens
 * level select with the save kept, and the other buttons quit or show credits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    public Button conButton;
    void Start()
    {
        // GetInt with no default returns 0 for a missing key, so Continue stays disabled until a
        // level of 1 or more is saved.
        if(PlayerPrefs.GetInt("level") >= 1)
        {
            return;
        }else
        {
            conButton.interactable = false;
        }

    }
    public void newGame()
    {
        
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("LevelSelect");
    }
    public void ContinueGame()
    {
        SceneManager.LoadScene("LevelSelect");
    }
    public void QuitApp()
    {
        Application.Quit();
    }
    public void CreditScene()
    {
        SceneManager.LoadScene("Credit");
    }
}
