// The logic-gate quiz's scenes, built in code: "persistent_lg" with the round's data, as the Unity scene
// held it, "menu scene_lg" with its start button, and "Game_lg" with the answer-button pool.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class QuizScenes
{
    public static Button StartButton, ReturnButton, TryAgain;
    public static Text Question, Score, TimeLeft;
    public static GameObject QuestionDisplay, RoundEnd;
    public static Transform AnswerParent;
    public static simpleobjectpool_lg Pool;

    public static void BuildPersistent()
    {
        // One round of five questions, 20 seconds, 10 points for each correct answer.
        Host.Make("Data controller").AddComponent<datacontroller_lg>().allRoundData = new[]
        {
            new rounddata_lg
            {
                TimeLimitInSeconds = 20,
                pointsAddedForCorrectAnswer = 10,
                questions = new[]
                {
                    Ask("Which gate outputs 1 only when all of its inputs are 1?", "AND", "AND", "OR", "NOT", "NOR"),
                    Ask("Which gate outputs 1 when any of its inputs is 1?", "OR", "NAND", "OR", "NOT", "AND"),
                    Ask("Which gate has a single input and inverts it?", "NOT", "NOR", "AND", "NOT", "OR"),
                    Ask("Which gate outputs 0 only when all of its inputs are 1?", "NAND", "AND", "NOR", "OR", "NAND"),
                    Ask("Which gate outputs 1 only when all of its inputs are 0?", "NOR", "NOR", "NAND", "AND", "NOT")
                }
            }
        };
    }

    /// <summary>
    /// The first string is the correct text and the rest are the offered answers, in order; an
    /// answer is correct when its text equals it. "AND" followed by "AND", "OR", "NOT", "NOR"
    /// offers four answers with the first marked correct.
    /// </summary>
    static questiondata_lg Ask(string text, string correct, params string[] answers)
    {
        return new questiondata_lg
        {
            questionText = text,
            answers = answers.Select(answer => new answerdata_lg { answerText = answer, isCorrect = answer == correct }).ToArray()
        };
    }

    public static void BuildMenu()
    {
        StartButton = Host.MakeButton("Start", null, new Rect(350, 250, 100, 50));
        StartButton.onClick.AddListener(Host.Make("Menu").AddComponent<Menuscreencontroller_lg>().startgame);
    }

    public static void BuildGame()
    {
        QuestionDisplay = Host.Make("Question display");
        Question = Host.Make("Question", QuestionDisplay.transform).AddComponent<Text>();
        AnswerParent = Host.Make("Answers", QuestionDisplay.transform).transform;
        Score = Host.Make("Score").AddComponent<Text>();
        Score.text = "Score: 0";
        TimeLeft = Host.Make("Time").AddComponent<Text>();
        RoundEnd = Host.Make("Round end");
        Pool = Host.Make("Answer pool").AddComponent<simpleobjectpool_lg>();
        Pool.prefab = AnswerButton();

        gamecontroller_lg game = Host.Make("Game controller").AddComponent<gamecontroller_lg>();
        game.questionDisplayText = Question;
        game.scoreDisplayText = Score;
        game.timeRemainingDisplayText = TimeLeft;
        game.answerbuttonObjectPool = Pool;
        game.answerbuttonParent = AnswerParent;
        game.questionDisplay = QuestionDisplay;
        game.roundEndDisplay = RoundEnd;

        ReturnButton = Host.MakeButton("Return to menu", RoundEnd.transform, new Rect(250, 250, 100, 50));
        ReturnButton.onClick.AddListener(game.ReturnToMenu);
        TryAgain = Host.MakeButton("Try again", RoundEnd.transform, new Rect(450, 250, 100, 50));
        TryAgain.onClick.AddListener(Host.Make("Retry").AddComponent<main_lg>().tryagain);
        // Hidden until the round ends, which also hides its Return and Try again buttons.
        RoundEnd.SetActive(false);
    }

    static GameObject AnswerButton()
    {
        GameObject button = Host.Make("Answer button");
        // As an asset it stays outside every scene, so the engine sends it no messages and only
        // its pooled clones act as answer buttons.
        Engine.MarkAsset(button);
        button.AddComponent<Button>();
        button.AddComponent<answerbutton_lg>().answerText = Host.Make("Label", button.transform).AddComponent<Text>();
        return button;
    }

    /// <summary>Presses the shown answer that is right, or wrong, for the question on screen.</summary>
    public static string Answer(bool correct)
    {
        // The question is found by its shown text; First throws if no question of the round
        // matches.
        questiondata_lg question = Object.FindObjectOfType<datacontroller_lg>().GetCurrentRoundData().questions
            .First(asked => asked.questionText == Question.text);
        // Takes the first answer whose correctness matches, so Answer(false) presses the first
        // wrong answer listed.
        string answer = question.answers.First(offered => offered.isCorrect == correct).answerText;
        // The button is matched by its label, so it must be among the answer buttons under
        // AnswerParent.
        Host.Press(AnswerParent.GetComponentsInChildren<answerbutton_lg>().First(button => button.answerText.text == answer).GetComponent<Button>());
        return answer;
    }
}
