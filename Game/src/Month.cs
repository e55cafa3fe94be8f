/// <summary>
/// Values match DateTime.Month, 1 to 12.
/// </summary>
public enum Month
{
    January = 1,
    February,
    March,
    April,
    May,
    June,
    July,
    August,
    September,
    October,
    November,
    December
}
