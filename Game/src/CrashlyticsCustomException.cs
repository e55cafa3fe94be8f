using UnityEngine;

/// <summary>
/// Message is "[name] msg"; a null name or msg just yields an empty part inside the text.
/// </summary>
public class CrashlyticsCustomException : System.Exception
{
    public CrashlyticsCustomException( string name, string msg )
        : base( "[" + name + "] " + msg )
    {
        //in crash reporting, if Size meta data in any reported crash
        //is 16, then check to see if the file + line number is out of bounds
    }

    public CrashlyticsCustomException( string name, string msg, System.Exception innerException )
        : base( "[" + name + "] " + msg, innerException )
    {
        //in crash reporting, if Size meta data in any reported crash
        //is 16, then check to see if the file + line number is out of bounds
    }
}
