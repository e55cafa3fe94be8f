/*
 * Lets other objects subscribe to press and release of a button through UnityEvents, which fire
 * after the base button's own handling.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CallbackButton : GeneralButton {
	
	public UnityEvent onPointerDown = new UnityEvent();
	public UnityEvent onPointerUp = new UnityEvent();
	
	//Implementation
	public override void OnPointerDown(PointerEventData eventData) {
		base.OnPointerDown(eventData);
		onPointerDown.Invoke();
	}
	public override void OnPointerUp(PointerEventData eventData) {
		base.OnPointerUp(eventData);
		onPointerUp.Invoke();
	}
	
	//Events
	protected override void OnDestroy() {
		// Listeners are cleared before base.OnDestroy, so nothing stays subscribed through a
		// destroyed button.
		onPointerUp.RemoveAllListeners();
		onPointerDown.RemoveAllListeners();
		
		base.OnDestroy();
	}
}
