using UnityEngine;

// Base of the one-shot visual effects that a CustomEffectManager plays together; each effect
// overrides all three.
public class CustomEffectController : MonoBehaviour
{
    public virtual void Play() { }

    // Back to the state before Play.
    public virtual void Reset() { }

    // Freezes the effect where it is.
    public virtual void Stop() { }
}
