/*
 * Raises onTapped each time the EventSystem selects this object; with no subscribers, the
 * selection does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class VsTapDetector : MonoBehaviour, ISelectHandler
{
	public delegate void CallbackTapped();
	public event CallbackTapped    onTapped;
	public int TapCount            { get; private set; }


	public void OnSelect (BaseEventData data)
	{
		if ( onTapped != null ) { onTapped(); }
	}
}
