/// <summary>
/// A named ad placement of the channel SDK; Name is what SDKManager.ShowAdvertising receives as its
/// placement name.
/// </summary>
public class AdPlacement
{
    public string Name;

    public AdPlacement(string name)
    {
        Name = name;
    }
}
