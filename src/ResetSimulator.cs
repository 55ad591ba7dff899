/*
 * Restart confirmation dialog: the open and close buttons toggle it, and confirming reloads the
 * active scene by its build index, rebuilding all scene state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResetSimulator : MonoBehaviour
{
    [SerializeField] private GameObject dialogBox;
    [SerializeField] private Button openDialogBoxButton;
    [SerializeField] private Button reset;
    [SerializeField] private Button closeDialogBoxButton;
    // Start is called before the first frame update
    void Start()
    {
        openDialogBoxButton.onClick.AddListener(OpenDialogBox);
        reset.onClick.AddListener(ResetSim);
        closeDialogBoxButton.onClick.AddListener(CloseDialogBox);
        // Hidden until the open button is pressed.
        dialogBox.SetActive(false);
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void OpenDialogBox()
    {
        dialogBox.SetActive(true);
    }

    public void ResetSim()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void CloseDialogBox()
    {
        dialogBox.SetActive(false);
    }
}
