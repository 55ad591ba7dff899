/// <summary>
/// Serializable question holding its text and the answers shown as buttons.
/// </summary>
[System.Serializable]
public class questiondata_lg
{
    public string questionText;
    public answerdata_lg[] answers;
}
