/*
 * A value pair of pack ID (-1 means no pack open in the code that uses it) and normalized scroll
 * position, copied whenever it is assigned. Equality compares both fields exactly, with no
 * tolerance on the float.
 */
using UnityEngine;

[System.Serializable]
public struct PackSelectTrackedValues
{
	public int triviaPackID;
	public float scrollValue;

	public PackSelectTrackedValues(int _triviaPackID, float _scrollValue)
	{
		triviaPackID = _triviaPackID;
		scrollValue = _scrollValue;
	}

	public PackSelectTrackedValues(PackSelectTrackedValues oldTrackingValues)
	{
		triviaPackID = oldTrackingValues.triviaPackID;
		scrollValue = oldTrackingValues.scrollValue;
	}

	/// <summary>
	/// Copies the given state's values. The trackedValues getter already returns a copy.
	/// </summary>
	public PackSelectTrackedValues(PackSelectState packSelectState) : this(packSelectState.trackedValues){}

    public override bool Equals(object obj)
    {
        // obj must be a boxed PackSelectTrackedValues. The unboxing cast throws for anything else,
        // including null.
        return this == (PackSelectTrackedValues)obj;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static bool operator==(PackSelectTrackedValues a, PackSelectTrackedValues b)
    {
        return a.triviaPackID == b.triviaPackID
		&& a.scrollValue == b.scrollValue;
    }

    public static bool operator!=(PackSelectTrackedValues a, PackSelectTrackedValues b)
    {
        // Built as the negation of ==, so != is always the opposite of ==, even when a scroll
        // value is NaN.
        return a.triviaPackID != b.triviaPackID
		|| !(a.scrollValue == b.scrollValue);
    }
}
