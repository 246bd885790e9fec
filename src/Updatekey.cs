/// <summary>
/// Kind of change in one ProtoCode.UpdateInfo of S2CUpdateInfo (UpdateInfo.type). The value is also
/// the number of the UpdateVar member that carries it: var1, var3, var4. No code uses a var2.
/// </summary>
public enum Updatekey
{
    // Role properties changed: UpdateVar.var1.
    PlayerProp = 1,
    // Count of an owned item changed: UpdateVar.var3.
    ItemChange = 3,
    // An item the role did not own: UpdateVar.var4.
    ItemNew = 4,
}
