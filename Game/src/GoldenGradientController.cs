/*
 * Exposes the last awakened golden gradient controller statically; Singleton returns null until
 * one's Awake runs.
 */
using UnityEngine;

public class GoldenGradientController : GradientController
{
    protected static GoldenGradientController _singleton;

    protected void Awake()
    {
        _singleton = this;
    }

    public static GoldenGradientController Singleton()
    {
        return _singleton;
    }
}
