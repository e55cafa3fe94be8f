using System;

/// <summary>
/// A base value that can move a whole number of steps down or up, e.g. a pitch of 1 with steps of a
/// twelfth, three steps each way.
/// </summary>
[Serializable]
public class SteppedRandomFloat
{
    public float baseValue;
    public float stepSize;
    public int stepsDown;
    public int stepsUp;

    public SteppedRandomFloat(float baseValue, float stepSize, int stepsDown, int stepsUp)
    {
        this.baseValue = baseValue;
        this.stepSize = stepSize;
        this.stepsDown = stepsDown;
        this.stepsUp = stepsUp;
    }
}
