/*
 * Serializable round settings: time limit, points per correct answer, questions.
 */
using UnityEngine;

[System.Serializable]
public class rounddata_lg
{

    public int TimeLimitInSeconds;
    public int pointsAddedForCorrectAnswer;
    public questiondata_lg[] questions;
}
