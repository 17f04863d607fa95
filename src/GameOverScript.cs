using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Every Enter press schedules another load after 0.8 s, so pressing repeatedly queues
            // several loads.
            Invoke("returnMainMenu", 0.8f);
        }
    }

    void returnMainMenu()
    {
        SceneManager.LoadScene("TitleScene");
    }
}
