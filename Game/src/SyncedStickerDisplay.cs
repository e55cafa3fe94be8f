/*
 * Replays a sticker's grab state from outside input, starting movement only on a change to grabbed
 * and ending it only on release, and ignoring repeated updates with the same state.
 */
#pragma warning disable 0108

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SyncedStickerDisplay : DynamicStickerDisplay {

	protected bool _grabbed = false;

    public override void UpdateGrabState (bool stuckToPhoto, bool grabbed) {
		base.UpdateGrabState (stuckToPhoto, grabbed);

		if (!_grabbed && grabbed) {
			_grabbed = grabbed;
			BeginMovement ();
			return;
		}
		if (_grabbed && !grabbed) {
			_grabbed = grabbed;
			EndMovement (stuckToPhoto);
			return;
		}
	}
}
