/// <summary>
/// Sex of a role's model, the `var1` column of a Hero item in item.json. Man and Boy are the same
/// male value, which uses `model`; any other value (1) is female and uses `model_women`.
/// </summary>
public enum RoleSex
{
    Man = 0,
    Boy = Man,
}
