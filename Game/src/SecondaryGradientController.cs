/*
 * Exposes the last awakened secondary gradient controller statically; Singleton returns null until
 * one's Awake runs.
 */
using UnityEngine;

public class SecondaryGradientController : GradientController
{
    protected static SecondaryGradientController _singleton;

    protected void Awake()
    {
        _singleton = this;
    }

    public static SecondaryGradientController Singleton()
    {
        return _singleton;
    }
}
