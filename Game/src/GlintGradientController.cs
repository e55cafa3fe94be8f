/*
 * Exposes the last awakened glint gradient controller statically; Singleton returns null until
 * one's Awake runs.
 */
using UnityEngine;

public class GlintGradientController : GradientController
{
    protected static GlintGradientController _singleton;

    protected void Awake()
    {
        _singleton = this;
    }

    public static GlintGradientController Singleton()
    {
        return _singleton;
    }
}
