/// <summary>
/// What to share through the platform SDK.
/// </summary>
public class U8ShareParams
{
}
