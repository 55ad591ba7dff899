using UnityEngine;
using UnityEngine.SceneManagement;

public class datacontroller_lg : MonoBehaviour
{
    public rounddata_lg[] allRoundData;


    // Start is called before the first frame update
    void Start()
    {
        // Kept across scene loads so that gamecontroller_lg can still find it after the menu and
        // game scenes load.
        DontDestroyOnLoad(gameObject);

        //load menu scene
        SceneManager.LoadScene("menu scene_lg");
    }

    public rounddata_lg GetCurrentRoundData()
    {
        // Always serves the first round, so allRoundData needs at least one entry.
        return allRoundData[0];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
