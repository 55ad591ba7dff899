/// <summary>
/// Pairs a WirePortGroup with a flag, initially false, that marks it as checked.
/// </summary>
public class WirePortGroupChecker{
    public WirePortGroup group;
    public bool hasBeenChecked;

    public WirePortGroupChecker(WirePortGroup value){
        group = value;
        hasBeenChecked = false;
    }
}
