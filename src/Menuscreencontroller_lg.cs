/*
 * Loads the Game_lg scene when startgame is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menuscreencontroller_lg : MonoBehaviour
{
    public void startgame()
    {
        SceneManager.LoadScene("Game_lg");
    }
}
