using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Returns to the tutorial content scene when Escape is pressed. Unity also raises Escape for the
/// Android back button.
/// </summary>
public class backfromns : MonoBehaviour
{
    private int sceneIndex;
    // Start is called before the first frame update
    void Start()
    {
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the frame of the press counts, so holding the key loads the scene once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
            {

                SceneManager.LoadScene("tutorial content");
            }
        }
    }
}
