/*
 * Runs a timed quiz round using the first round held by a datacontroller_lg. Start loads the
 * questions and time limit, picks a random starting question and starts the timer. Each answer
 * click adds points if the answer is correct and moves to the next question. The round ends after
 * the last question or when time runs out. Answer buttons come from simpleobjectpool_lg and are
 * returned before each new question is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gamecontroller_lg : MonoBehaviour
{
    public Text questionDisplayText;
    public Text scoreDisplayText;
    public Text timeRemainingDisplayText;

    public simpleobjectpool_lg answerbuttonObjectPool;
    public Transform answerbuttonParent;

    public GameObject questionDisplay;
    public GameObject roundEndDisplay;

    private datacontroller_lg dataController;
    private rounddata_lg currentRoundData;
    private questiondata_lg[] questionPool;

    private bool isRoundActive;
    private float timeRemaining;
    private int questionIndex;
    private int playerScore;
    private List<GameObject> answerbuttonGameObjects = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        dataController = FindObjectOfType<datacontroller_lg>();
        currentRoundData = dataController.GetCurrentRoundData();
        questionPool = currentRoundData.questions;
        timeRemaining = currentRoundData.TimeLimitInSeconds;
        playerScore = 0;
        // Integer Random.Range excludes its upper bound, so the round starts at question 0 to 3
        // and continues from there; for example, starting at 2 with 5 questions shows 2, 3 and 4.
        questionIndex =Random.Range (0,4);


        ShowQuestion();
        isRoundActive = true;
    }

    private void ShowQuestion()
    {
        // Returning the previous buttons first keeps only the current question's answers under
        // answerbuttonParent.
        RemoveAnswerButtons();

        questiondata_lg questionData = questionPool[questionIndex];
        questionDisplayText.text = questionData.questionText;

        for (int i = 0; i < questionData.answers.Length; i++)
        {
            GameObject answerbuttonGameObject = answerbuttonObjectPool.GetObject();
            answerbuttonGameObjects.Add(answerbuttonGameObject);
            answerbuttonGameObject.transform.SetParent(answerbuttonParent);
            answerbutton_lg answerbutton = answerbuttonGameObject.GetComponent<answerbutton_lg>();
            answerbutton.SetUp(questionData.answers[i]);
        }
    }

    private void RemoveAnswerButtons()
    {
        while (answerbuttonGameObjects.Count > 0)
        {
            answerbuttonObjectPool.ReturnObject(answerbuttonGameObjects[0]);
            answerbuttonGameObjects.RemoveAt(0);
        }
    }
    public void answerbuttonClicked(bool isCorrect)
    {
        if (isCorrect)
        {
            playerScore += currentRoundData.pointsAddedForCorrectAnswer;
            scoreDisplayText.text = "Score: " + playerScore.ToString();
        }
        

        // Advances while a next question exists; for example, with 5 questions, an answer on index
        // 4 ends the round.
        if (questionPool.Length > questionIndex + 1)
        {
            questionIndex++;
            ShowQuestion();
        }
        else
        {
            EndRound();
        }
    }

    public void EndRound()
    {
        // Clearing isRoundActive stops the countdown in Update.
        isRoundActive = false;
        questionDisplay.SetActive(false);
        roundEndDisplay.SetActive(true);
    }
    public void ReturnToMenu()
    {
        SceneManager.LoadScene("menu scene_lg");

    }

    private void UpdateTimeRemainingDisplay()
    {
        // Displays the remaining time rounded to the nearest whole second.
        timeRemainingDisplayText.text = "Time: " + Mathf.Round(timeRemaining).ToString();


    }

    // Update is called once per frame
    void Update()
    {
        if(isRoundActive)
        {
            timeRemaining -= Time.deltaTime;
            UpdateTimeRemainingDisplay();

            if(timeRemaining <= 0f)
            {
                EndRound();
            }
        }

    }
}
