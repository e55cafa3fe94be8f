using System;

/// <summary>
/// Marks a method as callable through SOLBEZO; channel defaults to 0.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class SOLBEZOCall : Attribute
{
    public int channel;

    public SOLBEZOCall()
    {
        channel = 0;
    }

    public SOLBEZOCall(int _channel)
    {
        channel = _channel;
    }
}
