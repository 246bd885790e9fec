/// <summary>
/// Extra model parts shown on a role; the value is the modelId of SetPartModel.
/// </summary>
public enum PartModel
{
    Parachute = 1,
}
