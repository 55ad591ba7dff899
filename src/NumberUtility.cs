/// <summary>
/// Formats an integer as an English ordinal: a tens digit of 1 gives "th" (112 gives "112th");
/// otherwise the last digit decides (23 gives "23rd").
/// </summary>
public static class NumberUtility
{
    public static string ToPlacement(this int value){

        string r = string.Empty;

        int rem = value % 10;

        if ((value % 100) / 10 == 1){
            r = "th";
        }
        else if (rem == 1){
            r = "st";
         }
        else if (rem == 2){
            r = "nd";
        }

        else if (rem == 3){
            r = "rd";
        }
        else{
            r = "th";
        }

        return $"{value}{r}";
    }
}
