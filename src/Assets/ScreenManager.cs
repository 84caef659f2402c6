/*
 * Loads the scene named GameScene when LoadGame is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenManager : MonoBehaviour
{
    public void LoadGame()
    {
        Debug.Log("Load Game");

        SceneManager.LoadScene("GameScene");
    }
}
