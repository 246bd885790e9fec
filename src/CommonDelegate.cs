/// <summary>
/// Holds only shared delegate types, each named by its return type and then its parameter types.
/// Callbacks across the game can then share one signature, as TimerManager's tick events and
/// GameLogicManager's red-dot callback do.
/// </summary>
public class CommonDelegate
{
    public delegate void DelegateVoid_Int(int i);
    public delegate void DelegateVoid_UInt(uint i);
    public delegate void DelegateVoid_Float(float f);
    public delegate void DelegateVoid_Bool(bool b);
    public delegate void DelegateVoid_String(string s);
    public delegate void DelegateVoid_Bool_String(bool b, string s);
    public delegate void DelegateVoid_String_String(string s1, string s2);
    public delegate void DelegateVoid_Int_Int(int i, int j);
    public delegate void DelegateVoid_Int_bool(int i, bool b);
    public delegate void DelegateVoid_Int_Int_Float(int i, int j, float f);
    public delegate void DelegateVoid_Int_Float_Bool(int i, float f, bool b);
    /// <summary>
    /// The one delegate here that returns a value, mapping one long to another.
    /// </summary>
    public delegate long DelegateLong_Long(long l);
    public delegate void DelegateVoid_Long_Long(long i, long j);
    public delegate void DelegateVoid_Void();
    public delegate void DelegateVoid_Int64(long i);
    public delegate void DelegateVoid_Vector(UnityEngine.Vector3 v);
    public delegate void DelegateVoid_String_String_String_String(string s1, string s2, string s3, string s4);
     
}
