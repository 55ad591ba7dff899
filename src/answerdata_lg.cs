/// <summary>
/// Serializable so each answer can be edited in the Inspector inside questiondata_lg.
/// </summary>
[System.Serializable]
public class answerdata_lg
{
    public string answerText;
    public bool isCorrect;
}
