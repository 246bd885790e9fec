using UnityEngine;

/// <summary>
/// Base of a panel that UIManagerN opens from a prefab.
/// </summary>
public class UIBase : MonoBehaviour
{
    /// <summary>
    /// Called by UIManagerN.OpenUI on every open, with the param given to it.
    /// </summary>
    public virtual void Refresh(object obj)
    {
    }
}
