/// <summary>
/// Class whose constructor fills three privately settable properties with fixed sample values.
/// </summary>
public class Obdenix
{
    public Obdenix()
    {
        Name = "Jane Sample";
        Age = 34;
        Url = "http://www.sample-author.example";
    }
    public string Name { get; private set; }
    public int Age { get; private set; }
    public string Url { get; private set; }
}
