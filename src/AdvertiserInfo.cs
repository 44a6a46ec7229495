/// <summary>
/// Plain data holder for one advertised entry: image, link, titles, ordering values, seconds and
/// package name.
/// </summary>
public class AdvertiserInfo
{
    public string Image;

    public string Link;

    public string Title;

    public string SubTitle;

    public int Sort;

    public int Priority;

    public float Seconds;

    public string PackageName;

    public AdvertiserInfo()
    {

    }
}
