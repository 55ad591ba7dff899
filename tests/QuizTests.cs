/*
 * Plays the logic-gate quiz from its menu through a full round. It checks how the question list is
 * walked, how scoring and the countdown work, and how answer buttons are pooled. Every round
 * starts from main's quiz_lg handler. Three frames then carry the app on to "menu scene_lg", and
 * the start button opens "Game_lg". One datacontroller_lg instance must stay alive across that
 * load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class QuizTests
{
    static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Shared setup that leaves "Game_lg" showing its first question with the clock just started.
    /// </summary>
    static void StartRound()
    {
        Host.Start();
        Object.FindObjectOfType<main>().quiz_lg();
        Host.Frames(3);
        Host.Press(QuizScenes.StartButton);
    }

    [Fact]
    public void ARoundRunsFromTheQuizMenuToItsScoreAndBack()
    {
        Host.Start();
        Object.FindObjectOfType<main>().quiz_lg();
        Host.Frames(3);
        Assert.Equal("menu scene_lg", ActiveScene);
        // The data controller is captured before the scene change so the identity check afterwards
        // can tell a carried-over instance from a fresh one.
        datacontroller_lg data = Object.FindObjectOfType<datacontroller_lg>();
        Host.Press(QuizScenes.StartButton);
        Assert.Equal("Game_lg", ActiveScene);
        Assert.Same(data, Object.FindObjectOfType<datacontroller_lg>());

        // Single requires the shown text to match exactly one question in round 0, and the buttons
        // must list that question's answers in data order.
        questiondata_lg question = data.allRoundData[0].questions.Single(asked => asked.questionText == QuizScenes.Question.text);
        Assert.Equal(question.answers.Select(answer => answer.answerText),
            QuizScenes.AnswerParent.GetComponentsInChildren<answerbutton_lg>().Select(button => button.answerText.text));
        // Shown question texts are collected in order, starting with the one already on screen.
        List<string> asked = new List<string> { question.questionText };
        // One right answer is worth 10 points, giving "Score: 10".
        QuizScenes.Answer(true);
        Assert.Equal("Score: 10", QuizScenes.Score.text);
        // Wrong answers keep the round going until the question display hides, and they add
        // nothing to the score.
        while (QuizScenes.QuestionDisplay.activeSelf)
        {
            asked.Add(QuizScenes.Question.text);
            QuizScenes.Answer(false);
        }
        // The shown sequence must equal the same-length tail of round 0's list in order; with five
        // questions all shown, that is the whole list.
        Assert.Equal(data.allRoundData[0].questions.Select(round => round.questionText).TakeLast(asked.Count), asked);
        Assert.Equal("Score: 10", QuizScenes.Score.text);
        Assert.True(QuizScenes.RoundEnd.activeSelf);

        // Try Again reloads the game scene with a new round rather than returning to the menu.
        Host.Press(QuizScenes.TryAgain);
        Assert.Equal("Game_lg", ActiveScene);
        Assert.True(QuizScenes.QuestionDisplay.activeSelf);
        while (QuizScenes.QuestionDisplay.activeSelf) QuizScenes.Answer(true);
        Host.Press(QuizScenes.ReturnButton);
        Assert.Equal("menu scene_lg", ActiveScene);
    }

    [Fact]
    public void TheTimeCountsDownInWholeSecondsAndRunningOutEndsTheRound()
    {
        StartRound();
        // The label shows whole seconds, so 34 frames of the host's default step only bring it
        // from 20 to 19.
        Assert.Equal("Time: 20", QuizScenes.TimeLeft.text);
        Host.Frames(34);
        Assert.Equal("Time: 19", QuizScenes.TimeLeft.text);
        // With each frame now a full second, twenty more frames are sure to use up the rest of the
        // time, and the round ends on its own.
        Time.deltaTime = 1;
        Host.Frames(20);
        Assert.False(QuizScenes.QuestionDisplay.activeSelf);
        Assert.True(QuizScenes.RoundEnd.activeSelf);
    }

    [Fact]
    public void AnswerButtonsGoBackToThePoolAndAForeignObjectIsDestroyed()
    {
        StartRound();
        // Children are captured by reference so the next question can be checked for reusing the
        // same buttons.
        Transform[] shown = Enumerable.Range(0, QuizScenes.AnswerParent.childCount).Select(QuizScenes.AnswerParent.GetChild).ToArray();
        QuizScenes.Answer(false);
        Transform[] reused = Enumerable.Range(0, QuizScenes.AnswerParent.childCount).Select(QuizScenes.AnswerParent.GetChild).ToArray();
        Assert.Equal(4, reused.Length);
        // Set equality ignores order, since the pool may hand the buttons back in a different
        // sequence.
        Assert.True(shown.ToHashSet().SetEquals(reused));

        // An object made by a second pool with the same prefab must not be taken into the quiz
        // pool's stock.
        simpleobjectpool_lg other = Host.Make("Other pool").AddComponent<simpleobjectpool_lg>();
        other.prefab = QuizScenes.Pool.prefab;
        GameObject stranger = other.GetObject();
        QuizScenes.Pool.ReturnObject(stranger);
        // Unity destroys objects at the end of a frame, so one frame must pass before the check.
        Host.Frames(1);
        // Unity's overloaded == reports a destroyed object as null even though the C# reference is
        // still set.
        Assert.True(stranger == null);
    }
}
