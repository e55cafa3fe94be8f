using UnityEngine;

public static class ProbabilityHelper
{
    /// <summary>
    /// The base value moved by a random whole number of steps within the allowed range, each equally likely.
    /// </summary>
    public static float GetRandomSteppedValue(SteppedRandomFloat steppedValue)
    {
        int steps = Random.Range(-steppedValue.stepsDown, steppedValue.stepsUp + 1);
        return steppedValue.baseValue + steps * steppedValue.stepSize;
    }
}
