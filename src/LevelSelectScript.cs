/*
 * Unlocks level buttons according to the saved level, and sends each of the four button handlers
 * to a different cutscene scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectScript : MonoBehaviour
{
    public Button[] buttons;
    // Start is called before the first frame update
    void Start()
    {
        int cLevel = PlayerPrefs.GetInt("level", 0);
        for(int i = 0; i < buttons.Length; i++) 
        {
            // Buttons at index cLevel and above are disabled. A saved level of 2 leaves only the
            // first two usable, and with no save every button is locked.
            if (i > cLevel - 1) 
            {
                buttons[i].interactable = false;
            }
        } 
        
    }

    public void Level1()
    {
        SceneManager.LoadScene("Cutscene");
    }
    public void Level2()
    {
        SceneManager.LoadScene("Cutscene1");
    }
    public void Level3()
    {
        SceneManager.LoadScene("Cutscene2");
    }

    public void Level4()
    {
        SceneManager.LoadScene("Cutscene3");
    }
}
