/*
 * Spawns the game-ID debugging widget when the debug config enables it; otherwise it removes its
 * own object.
 */
using UnityEngine;

public class GameIDDebuggingWidgetInstantiator : MonoBehaviour 
{
	#region Muh' Members

	[Header( "References" )]
	[SerializeField]
	protected GameIDDebuggingWidget gameIDDebuggingWidgetPrefab = null;
	
	#endregion

	#region Monobehaviour Functions

	private void Start()
	{
		if ( DebugConfig.Singleton().GetEnableGameIDDebuggingWidget() )
		{
			// In this branch the instantiator object is kept.
			GameIDDebuggingWidget gameIDDebuggingWidget = GameObject.Instantiate<GameIDDebuggingWidget>( gameIDDebuggingWidgetPrefab );
		}
		else
		{
			GameObject.Destroy( gameObject );
		}
	}

	#endregion
}
