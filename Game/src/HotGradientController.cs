/*
 * Exposes the last awakened hot gradient controller statically; null until one has awakened.
 */
using UnityEngine;

public class HotGradientController : GradientController
{
    protected static HotGradientController _singleton;

    protected void Awake()
    {
        _singleton = this;
    }

    public static HotGradientController Singleton()
    {
        return _singleton;
    }
}
