using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A collection of all the errors that the IAP Controller can accumulate 
/// into one pop up for the player.
/// </summary>
[CreateAssetMenu( fileName = "IAPErrorConfig", menuName = "ScriptableObject/IAPErrorConfig" )]
public class IAPErrorConfig : ScriptableObject
{
	[SerializeField]
	protected List<IAPErrorInfo> _errorInfo;

	public IAPErrorInfo GetIAPErrorInfo( IAPPurchaseFailureReason failureReason )
	{
		IAPErrorInfo errorInfo = null;
		for ( int errorIndex = 0; errorIndex < _errorInfo.Count; errorIndex++ )
		{
			// Null entries are skipped; with duplicate reasons the last match wins, and null is
			// returned when none matches.
			if ( _errorInfo[errorIndex] != null )
			{
				if ( _errorInfo[errorIndex].failureReason == failureReason )
				{
					errorInfo = _errorInfo[errorIndex];
				}
			}
		}

		return errorInfo;
	}

	[System.Serializable]
	public class IAPErrorInfo
	{
		public IAPPurchaseFailureReason failureReason;
		public string bodyText;
	}
}
