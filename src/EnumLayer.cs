/// <summary>
/// Unity layers set from code.
/// </summary>
public enum EnumLayer
{
    LYR_GUNMODEL = 9,
}
