// Stand-in of NGUI's UITweener: while enabled, moves its factor from 0 to 1 (or back) over duration
// on the frame clock and samples it, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    float factor;
    float direction = 1f;

    public void ResetToBeginning()
    {
        factor = direction < 0 ? 1f : 0f;
        OnUpdate(factor);
    }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    void Update()
    {
        factor = duration > 0 ? Mathf.Clamp01(factor + direction * Time.deltaTime / duration) : (direction > 0 ? 1f : 0f);
        OnUpdate(factor);
        if (direction > 0 ? factor >= 1f : factor <= 0f)
            enabled = false;
    }

    protected abstract void OnUpdate(float factor);
}
