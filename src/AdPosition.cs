/// <summary>
/// Screen spots where an ad banner can sit; ADController keys its banners by them.
/// </summary>
public enum AdPosition
{
    PopUpBtm,
    TopRight
}
