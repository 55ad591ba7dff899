/*
 * Reloads the game_lg scene for another quiz attempt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class main_lg : MonoBehaviour
{
    public void tryagain()
    {
        SceneManager.LoadScene ("game_lg");
    }
}
