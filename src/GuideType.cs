/// <summary>
/// Which guide GuideManager runs: in the match, or in the lobby. The lobby guide is spelled both
/// Title and Tittle in the code; both names are the same value.
/// </summary>
public enum GuideType
{
    Game,
    Title,
    Tittle = Title,
}
