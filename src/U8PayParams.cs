/// <summary>
/// One purchase: the store product and how many.
/// </summary>
public class U8PayParams
{
    public string productId;
    public int buyNum;
}
