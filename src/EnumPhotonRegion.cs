/// <summary>
/// Server region, in the order of the region list (EU, America, Asia); also the `continent` column
/// of country.json.
/// </summary>
public enum EnumPhotonRegion
{
    Eu = 0,
}
