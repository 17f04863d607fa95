using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public PlayerScript player;
    public float gameOverDelay = 3f;

    /// <summary>
    /// Called when the player dies: the fight stops, and after a pause the game-over scene loads.
    /// </summary>
    public void EndGame()
    {
        player.controls = false;
        player.gameEnd = true;
        Invoke("GameOver", gameOverDelay);
    }

    void GameOver()
    {
        SceneManager.LoadScene("GameOver");
    }
}
