using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pooled answer button: shows an answer and reports whether it was the correct one.
/// </summary>
public class answerbutton_lg : MonoBehaviour
{
    public Text answerText;

    private answerdata_lg answerData;
    private gamecontroller_lg gameController;

    // Start is called before the first frame update
    void Start()
    {
        gameController = FindObjectOfType<gamecontroller_lg>();
        // Hooked here, as a pooled clone keeps no listener of its prefab.
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    public void SetUp(answerdata_lg data)
    {
        answerData = data;
        answerText.text = answerData.answerText;
    }

    public void HandleClick()
    {
        gameController.answerbuttonClicked(answerData.isCorrect);
    }
}
