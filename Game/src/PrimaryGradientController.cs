/*
 * Static accessor to the last awakened PrimaryGradientController, plus preset names that can be
 * passed to StartGradientTransition(string); a name with no matching preset falls back to index 0.
 */
using UnityEngine;

public class PrimaryGradientController : GradientController
{
    public const string COOL_GRADIENT_NAME = "coolGradient";
    public const string MEDIUM_GRADIENT_NAME = "mediumGradient";
    public const string HOT_GRADIENT_NAME = "hotGradient";
    public const string ALL_GRADIENT_NAME = "allGradient";

    protected static PrimaryGradientController _singleton;

    protected void Awake()
    {
        _singleton = this;
    }

    public static PrimaryGradientController Singleton()
    {
        return _singleton;
    }
}
