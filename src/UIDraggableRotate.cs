using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns target about its vertical axis while the player drags across this UI object; a drag to
/// the right turns it to the left, as if pushing it round.
/// </summary>
public class UIDraggableRotate : MonoBehaviour, IDragHandler
{
    public Transform target;
    /// <summary>
    /// Degrees per pixel dragged.
    /// </summary>
    public float speed = 0.5f;

    public void OnDrag(PointerEventData eventData)
    {
        if (target != null)
        {
            target.Rotate(new Vector3(0f, -eventData.delta.x * speed, 0f));
        }
    }
}
