/*
 * Connects the two displays of one device by direct method calls, with no network in between.
 * During Awake, each display's instance stores itself in one of two static slots, chosen by
 * whether its display type is Primary. Each overridden call other than Awake asks
 * DeviceHelper.GetOtherDisplayType for the target type and fetches that instance with
 * GetDualDisplayDoubleton. It then calls the target's paired public entry method, which runs the
 * base implementation against the receiving instance's own state. Control goes from the calling
 * instance into the other one and comes back synchronously, so both instances must have finished
 * Awake before the first forwarded call.
 */
using UnityEngine;

/// <summary>
/// Lets the two displays on one device talk to each other without the network. Each override here
/// does no local work. It looks up the layer instance registered for the other display and calls
/// that instance's matching SOLBEZODualDisplayCall method, which runs the base implementation there. So
/// every call made on one display's layer takes effect on the other display's layer only. The whole
/// class depends on exactly one instance existing per display type.
/// </summary>
public class SOLBEZONetworkLayerDualDisplay : SOLBEZONetworkLayer
{
	//**********************
	#region doubleton

	private static SOLBEZONetworkLayerDualDisplay _doubletonPrimary;

	/// <summary>
	/// Holds whichever instance had any non-Primary display type. Every display type other than
	/// Primary lands in this one slot.
	/// </summary>
	private static SOLBEZONetworkLayerDualDisplay _doubletonSecondary;

	#endregion doubleton

	//**********************
	public SOLBEZONetworkLayerDualDisplay() : base() { }
	
	//**********************
	protected override void Awake()
    {
		// Registration happens before base.Awake so the instance is already findable if anything
		// in the base start-up sends a call across. Until the other display's layer has run its
		// own Awake, its slot is still null.
		if(_displayType == SOLBEZODisplayType.Primary)
        {
			// A Primary instance takes this slot. If a second Primary instance runs Awake later,
			// it replaces this reference, and every lookup for Primary from then on returns only
			// the newer instance.
			_doubletonPrimary = this;
		}
        else
        {
			// Every display type other than Primary is stored here. For example, if two
			// non-Primary instances wake one after the other, only the second stays in this slot,
			// so a lookup for any non-Primary type returns that second instance.
			_doubletonSecondary = this;
		}

		// Stays last so the base class starts up only after this instance can be reached from the
		// other display.
		base.Awake();
	}

	//**********************
	protected static SOLBEZONetworkLayerDualDisplay GetDualDisplayDoubleton(SOLBEZODisplayType myDisplayType)
	{
		// Returns null when the requested display's layer has not run Awake yet. Every forwarding
		// override dereferences this result directly, so a call sent before both layers exist
		// throws a NullReferenceException instead of being dropped or queued.
		return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
	}

	//**********************
	public override void SOLBEZOCallSendAppVersion(string appVersion)
    {
		// Pattern shared by every override below: the call goes to the other display's layer, and
		// nothing runs on this instance. The receiving method calls base directly rather than the
		// override. Calling the override on the other instance would bounce straight back here,
		// and the two layers would forward to each other without end.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendAppVersion(appVersion);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendAppVersion(string appVersion)
    {
		// Entry point used only by the other display's forwarding override. It runs the base
		// behaviour on this instance. Routing it through the override instead would send the call
		// back across and loop.
		base.SOLBEZOCallSendAppVersion(appVersion);
	}

	//**********************
	public override void SOLBEZOCallDeterminePermission(NetworkedAction action)
	{
		// Permission requests cross to the other display the same way; the base permission logic
		// runs on the receiving layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallDeterminePermission(action);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallDeterminePermission(NetworkedAction action)
	{
		// Runs the base permission logic on this instance, so the fields it reads and writes
		// belong to the receiving display. If the base method calls a virtual member that this
		// class overrides, the call goes to the override and so crosses back to the first display.
		base.SOLBEZOCallDeterminePermission(action);
	}

	//**********************
	public override void SOLBEZOCallReceivePermissionFromOtherDevice(NetworkedAction action, bool allowAction)
	{
		// The permission answer is applied on the other display's layer, not on the one that
		// received it here.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallReceivePermissionFromOtherDevice(action, allowAction);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallReceivePermissionFromOtherDevice(NetworkedAction action, bool allowAction)
	{
		// The answer is handled by this instance's base method. allowAction is a bool copied by
		// value, so the caller cannot change what arrives here after the call.
		base.SOLBEZOCallReceivePermissionFromOtherDevice(action, allowAction);
	}

	//**********************
	public override void SOLBEZOCallSendReceiptOfAction(NetworkedAction action)
	{
		// Receipts are delivered by a direct method call in the same process, so they arrive
		// synchronously, before this method returns.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendReceiptOfAction(action);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendReceiptOfAction(NetworkedAction action)
	{
		// The base receipt handler runs here. The sending display gets control back only when this
		// method returns.
		base.SOLBEZOCallSendReceiptOfAction(action);
	}

	//**********************
	public override void SOLBEZOCallActionReceivedByOtherDevice(NetworkedAction action)
	{
		// Example of the routing: if a Primary layer calls this and GetOtherDisplayType gives
		// anything other than Primary, GetDualDisplayDoubleton returns the secondary slot, and
		// that instance's entry method runs the base code.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallActionReceivedByOtherDevice(action);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallActionReceivedByOtherDevice(NetworkedAction action)
	{
		// The base acknowledgement runs against this display's state only. The calling display's
		// state is left as it was.
		base.SOLBEZOCallActionReceivedByOtherDevice(action);
	}

	//**********************
	public override void SOLBEZOCallReenableInteractivity()
    {
		// Because forwarding is a direct call, any interactivity change made by the base method
		// happens on the other display before the caller continues.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallReenableInteractivity();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallReenableInteractivity()
    {
		// If the base re-enable throws, the exception passes back out through the forwarding
		// override to the original caller on the other display.
		base.SOLBEZOCallReenableInteractivity();
	}

	//**********************
	public override void SOLBEZOCallPopGameState()
    {
		// Pops the game state on the other display only; this display's own state stack is left
		// alone.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPopGameState();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPopGameState()
    {
		// Pops this instance's game state through the base method. Nothing is popped on the
		// display that made the call.
		base.SOLBEZOCallPopGameState();
	}

	//**********************
	public override void SOLBEZOCallPushGameStatePauseMenuFeedback()
	{
		// Pushes the pause menu feedback state on the other display only. The calling display
		// shows no change from this call.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushGameStatePauseMenuFeedback();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPushGameStatePauseMenuFeedback()
	{
		// The base push works on this instance's own game state stack.
		base.SOLBEZOCallPushGameStatePauseMenuFeedback();
	}

	//**********************
	public override void SOLBEZOCallPushGameStateOtherDeviceInNativePopup(bool animateIn, string textToShow)
	{
		// Strings are immutable, so the receiving layer sees exactly the text passed in.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushGameStateOtherDeviceInNativePopup(animateIn, textToShow);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPushGameStateOtherDeviceInNativePopup(bool animateIn, string textToShow)
	{
		// animateIn and textToShow reach the base method unchanged and in the order they were
		// received.
		base.SOLBEZOCallPushGameStateOtherDeviceInNativePopup(animateIn, textToShow);
	}

	//**********************
	public override void SOLBEZOCallPopGameStateOtherDeviceInNativePopup()
	{
		// The matching pop for the native popup state pushed two methods earlier. It is forwarded
		// to the same other display, so a push and its pop act on one instance.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPopGameStateOtherDeviceInNativePopup();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPopGameStateOtherDeviceInNativePopup()
	{
		// The base pop of the native popup state runs on this instance.
		base.SOLBEZOCallPopGameStateOtherDeviceInNativePopup();
	}

	//**********************
	public override void SOLBEZOCallPushFeedbackRequestPopup()
    {
		// No arguments go with this call. Only the fact that it was made reaches the other
		// display's layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushFeedbackRequestPopup();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPushFeedbackRequestPopup()
    {
		// The base method pushes the feedback request popup on this display.
		base.SOLBEZOCallPushFeedbackRequestPopup();
	}

	//**********************
	public override void SOLBEZOCallCloseFeedbackRequestPopup(bool acceptedReminder)
    {
		// acceptedReminder crosses as a copied bool. What to do with it is left to the receiving
		// layer's base method.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallCloseFeedbackRequestPopup(acceptedReminder);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallCloseFeedbackRequestPopup(bool acceptedReminder)
    {
		// The base close handler runs with this instance's state.
		base.SOLBEZOCallCloseFeedbackRequestPopup(acceptedReminder);
	}

	//**********************
	public override void SOLBEZOCallPauseTutorialVideo()
	{
		// The pause request for the tutorial video goes to the other layer. Whether anything is
		// playing there is not checked here.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPauseTutorialVideo();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPauseTutorialVideo()
	{
		// The base pause runs on this display's instance.
		base.SOLBEZOCallPauseTutorialVideo();
	}

	//**********************
	public override void SOLBEZOCallSendPauseTutorialVideoReceipt()
	{
		// The receipt for the video pause is sent the same way as the pause itself, by a direct
		// call to the other instance.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendPauseTutorialVideoReceipt();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendPauseTutorialVideoReceipt()
	{
		// The base receipt handling runs here, before control returns to the sender.
		base.SOLBEZOCallSendPauseTutorialVideoReceipt();
	}

	//**********************
	public override void SOLBEZOCallClosePauseMenuFeedback()
	{
		// Closing the pause menu feedback is applied on the other display and not on the one that
		// called.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallClosePauseMenuFeedback();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallClosePauseMenuFeedback()
	{
		// The base close runs on this instance.
		base.SOLBEZOCallClosePauseMenuFeedback();
	}

	//**********************
	public override void SOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(float gameplayTimer)
	{
		// The timer value is passed by value; later changes on the sending side do not reach the
		// receiver.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(gameplayTimer);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(float gameplayTimer)
	{
		// gameplayTimer reaches the base method as the exact float sent. For example, 42.5 arrives
		// as 42.5, with no rounding or clamping in this layer.
		base.SOLBEZOCallCloseGameplayGuesserPauseMenuFeedback(gameplayTimer);
	}

	//**********************
	public override void SOLBEZOCallPushGameStateVideoPlayerFeedbackPopup()
    {
		// Pushes the video player feedback popup state on the other display's layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushGameStateVideoPlayerFeedbackPopup();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPushGameStateVideoPlayerFeedbackPopup()
    {
		// The base push runs on this display's state stack.
		base.SOLBEZOCallPushGameStateVideoPlayerFeedbackPopup();
	}

	//**********************
	public override void SOLBEZOCallPushGameStateVideoPlayerPopup()
	{
		// The video player popup state is pushed on the other display. This display's stack is not
		// touched by this call.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushGameStateVideoPlayerPopup();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPushGameStateVideoPlayerPopup()
	{
		// The base push of the video player popup runs here.
		base.SOLBEZOCallPushGameStateVideoPlayerPopup();
	}

	//**********************
	public override void SOLBEZOCallPushPurchaseFeedbackPopup()
	{
		// The purchase feedback popup is forwarded without arguments to the other display's
		// instance.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushPurchaseFeedbackPopup();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPushPurchaseFeedbackPopup()
	{
		// The base popup push runs with this instance as its target.
		base.SOLBEZOCallPushPurchaseFeedbackPopup();
	}

	//**********************
	public override void SOLBEZOCallSetGameStateTyperGameplay()
	{
		// Switches the other display to the typer gameplay state. The calling display's own state
		// does not change through this path.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateTyperGameplay();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateTyperGameplay()
	{
		// The base state change runs here. Any virtual calls it makes go back through this class's
		// overrides.
		base.SOLBEZOCallSetGameStateTyperGameplay();
	}

	//**********************
	public override void SOLBEZOCallSetGameStateGuesserGameplay()
	{
		// The guesser gameplay state is set on the other display's layer, not on this one.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateGuesserGameplay();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateGuesserGameplay()
	{
		// The base state change runs on this display's instance.
		base.SOLBEZOCallSetGameStateGuesserGameplay();
	}

	//**********************
	public override void SOLBEZOCallSetGameStatePackSelect()
	{
		// The pack select state is set on the other display. The lookup happens on every call, so
		// a slot replaced since the last call is picked up at once.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePackSelect();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePackSelect()
	{
		// The base pack select transition runs here.
		base.SOLBEZOCallSetGameStatePackSelect();
	}

	//**********************
	public override void SOLBEZOCallSetGameStateResultsScreen()
	{
		// The results screen state goes to the other display's instance through its entry method.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateResultsScreen();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateResultsScreen()
	{
		// The base results screen transition runs on this instance.
		base.SOLBEZOCallSetGameStateResultsScreen();
	}

	//**********************
	public override void SOLBEZOCallSetGameStateStickerPlacement()
	{
		// The sticker placement state is forwarded with no arguments.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateStickerPlacement();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateStickerPlacement()
	{
		// The base sticker placement state change runs here.
		base.SOLBEZOCallSetGameStateStickerPlacement();
	}

	//**********************
	public override void SOLBEZOCallSetGameStatePlayerSelectFeedback(bool transitionToGameplay)
	{
		// transitionToGameplay crosses as a copied bool. This layer does not branch on it.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePlayerSelectFeedback(transitionToGameplay);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePlayerSelectFeedback(bool transitionToGameplay)
	{
		// The base method decides how transitionToGameplay is used, with this instance's state.
		base.SOLBEZOCallSetGameStatePlayerSelectFeedback(transitionToGameplay);
	}

	//**********************
	public override void SOLBEZOCallSetAddingNewPlayer(bool addingNewPlayer)
    {
		// The adding-new-player flag is set on the other display's layer only.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetAddingNewPlayer(addingNewPlayer);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetAddingNewPlayer(bool addingNewPlayer)
    {
		// The base setter stores or acts on the flag for this display.
		base.SOLBEZOCallSetAddingNewPlayer(addingNewPlayer);
	}

	//**********************
	public override void SOLBEZOCallSetRetakingPlayerPhoto(bool retakingPlayerPhoto)
    {
		// retakingPlayerPhoto is forwarded unchanged to the other instance.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetRetakingPlayerPhoto(retakingPlayerPhoto);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetRetakingPlayerPhoto(bool retakingPlayerPhoto)
    {
		// The base setter runs on this instance's state.
		base.SOLBEZOCallSetRetakingPlayerPhoto(retakingPlayerPhoto);
	}

	//**********************
	public override void SOLBEZOCallSetCurrentPlayerPhotoRetaken(bool retaken)
    {
		// The retaken flag crosses as a copied bool to the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetCurrentPlayerPhotoRetaken(retaken);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetCurrentPlayerPhotoRetaken(bool retaken)
    {
		// The base method applies the flag here.
		base.SOLBEZOCallSetCurrentPlayerPhotoRetaken(retaken);
	}

	//**********************
	public override void SOLBEZOCallSetActivePlayer(GameMode gameMode, int activePlayerID)
	{
		// gameMode and activePlayerID are handed over as given. For example, player 3 arrives as
		// 3, and no range check happens in this layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetActivePlayer(gameMode, activePlayerID);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetActivePlayer(GameMode gameMode, int activePlayerID)
	{
		// The base method selects the active player against this display's data.
		base.SOLBEZOCallSetActivePlayer(gameMode, activePlayerID);
	}

	//**********************
	public override void SOLBEZOCallSelectPlayerTemporarily(GameMode gameMode, int playerID)
	{
		// The temporary selection is applied on the other display. playerID is not checked against
		// any list here.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSelectPlayerTemporarily(gameMode, playerID);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSelectPlayerTemporarily(GameMode gameMode, int playerID)
	{
		// The base temporary selection runs on this instance.
		base.SOLBEZOCallSelectPlayerTemporarily(gameMode, playerID);
	}
	
	//**********************
	public override void SOLBEZOCallSetGameStatePlayerSelect()
	{
		// The player select state is set on the other display's layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePlayerSelect();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePlayerSelect()
	{
		// The base transition to player select runs here.
		base.SOLBEZOCallSetGameStatePlayerSelect();
	}

	//**********************
	public override void SOLBEZOCallSaveRoundEndData()
	{
		// Saving the round end data runs on the other display's instance, so the save uses that
		// instance's state.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSaveRoundEndData();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSaveRoundEndData()
	{
		// The base save runs with this instance's fields, not the caller's.
		base.SOLBEZOCallSaveRoundEndData();
	}

	//**********************
	public override void SOLBEZOCallGameplayFinished()
	{
		// The gameplay-finished signal crosses to the other display, and the caller waits until
		// the base handling there returns.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallGameplayFinished();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallGameplayFinished()
	{
		// The base gameplay-finished handling runs on this instance.
		base.SOLBEZOCallGameplayFinished();
	}

	//**********************
	public override void SOLBEZOCallSendPackSelectAction(PackSelectAction action, PackSelectTrackedValues trackedValues)
    {
		// Whether the receiver gets its own copy of trackedValues depends on whether
		// PackSelectTrackedValues is a struct or a class, which this code does not show.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendPackSelectAction(action, trackedValues);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendPackSelectAction(PackSelectAction action, PackSelectTrackedValues trackedValues)
    {
		// The base method receives action and trackedValues exactly as the sender passed them.
		base.SOLBEZOCallSendPackSelectAction(action, trackedValues);
	}

	//**********************
	public override void SOLBEZOCallBouncePackInfoPopup()
    {
		// The bounce of the pack info popup is forwarded with no data.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallBouncePackInfoPopup();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallBouncePackInfoPopup()
    {
		// The base bounce animation call runs on this display's instance.
		base.SOLBEZOCallBouncePackInfoPopup();
	}

	//**********************
	public override void SOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(PackSelectPushNotificationSlideout.State state, bool animate)
    {
		// state and animate are handed through unchanged to the other display's slideout handling.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(state, animate);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(PackSelectPushNotificationSlideout.State state, bool animate)
    {
		// The base method changes the slideout on this instance.
		base.SOLBEZOCallChangeGuesserPackSelectPushNotificationSlideoutState(state, animate);
	}

	//**********************
	public override void SOLBEZOCallPlayerSelectOtherScreenTransitionComplete()
	{
		// Tells the other display that this display's player select transition has finished.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPlayerSelectOtherScreenTransitionComplete();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPlayerSelectOtherScreenTransitionComplete()
	{
		// The base completion handling runs here, on the receiving side.
		base.SOLBEZOCallPlayerSelectOtherScreenTransitionComplete();
	}

	//**********************
	public override void SOLBEZOCallTransitionToPlayerMenu()
	{
		// The transition to the player menu is applied on the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallTransitionToPlayerMenu();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallTransitionToPlayerMenu()
	{
		// The base transition runs on this instance.
		base.SOLBEZOCallTransitionToPlayerMenu();
	}

	//**********************
	public override void SOLBEZOCallTransitionToConfirmPlayer()
	{
		// The confirm-player transition is sent across without arguments.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallTransitionToConfirmPlayer();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallTransitionToConfirmPlayer()
	{
		// The base confirm-player transition runs here.
		base.SOLBEZOCallTransitionToConfirmPlayer();
	}

	//**********************
	public override void SOLBEZOCallTransitionToRetakePhoto()
	{
		// The retake-photo transition goes to the other display's layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallTransitionToRetakePhoto();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallTransitionToRetakePhoto()
	{
		// The base retake transition runs on this instance.
		base.SOLBEZOCallTransitionToRetakePhoto();
	}

	//**********************
	public override void SOLBEZOCallTransitionToNewPhoto()
	{
		// The new-photo transition is applied only on the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallTransitionToNewPhoto();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallTransitionToNewPhoto()
	{
		// The base new-photo transition runs here.
		base.SOLBEZOCallTransitionToNewPhoto();
	}

	//**********************
	public override void SOLBEZOCallTransitionToConfirmPhoto()
	{
		// The confirm-photo transition is forwarded to the other instance.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallTransitionToConfirmPhoto();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallTransitionToConfirmPhoto()
	{
		// The base confirm-photo transition runs on this display.
		base.SOLBEZOCallTransitionToConfirmPhoto();
	}

	//**********************
	public override void SOLBEZOCallEndRound()
    {
		// Ending the round is applied on the other display's layer. The calling display does not
		// end its own round through this override.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallEndRound();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallEndRound()
    {
		// The base end-of-round handling runs with this instance's state.
		base.SOLBEZOCallEndRound();
	}

	//**********************
	public override void SOLBEZOCallSendGuesserRoundFinishedAnalyticsData(bool manualRoundQuit, string packName, int packID, int score, int phrasesSkipped, bool isRandomPack)
    {
		// Runs the base analytics call on the other display's layer. This layer does not also run
		// it, so the data goes out once per call.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendGuesserRoundFinishedAnalyticsData(manualRoundQuit, packName, packID, score, phrasesSkipped, isRandomPack);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendGuesserRoundFinishedAnalyticsData(bool manualRoundQuit, string packName, int packID, int score, int phrasesSkipped, bool isRandomPack)
    {
		// All six values arrive exactly as sent. For example, score 7 and phrasesSkipped 2 reach
		// the base method as 7 and 2.
		base.SOLBEZOCallSendGuesserRoundFinishedAnalyticsData(manualRoundQuit, packName, packID, score, phrasesSkipped, isRandomPack);
	}

	//**********************
	public override void SOLBEZOCallSetActiveTriviaCache(int packID, bool isRandomPack)
	{
		// packID and isRandomPack are copied values. The cache choice itself is made by the base
		// method on the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetActiveTriviaCache(packID, isRandomPack);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetActiveTriviaCache(int packID, bool isRandomPack)
	{
		// The base method sets the active trivia cache on this instance.
		base.SOLBEZOCallSetActiveTriviaCache(packID, isRandomPack);
	}

	//**********************
	public override void PlayPackSelectedSound()
    {
		// Playing the pack selected sound is handed to the other display's layer, so the base
		// sound call runs there instead of here.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallPlayPackSelectedSound();
	}

	//**********************
	public void SOLBEZODualDisplayCallPlayPackSelectedSound()
    {
		// The base sound call runs on this instance.
		base.PlayPackSelectedSound();
	}

	//**********************
	public override void SOLBEZOCallPullTriviaPackEntry(int entryID, bool cacheGuesserCurrentPhraseData)
	{
		// Runs the base trivia entry pull on the other display's instance.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPullTriviaPackEntry( entryID, cacheGuesserCurrentPhraseData);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPullTriviaPackEntry(int entryID, bool cacheGuesserCurrentPhraseData)
	{
		// The base pull runs with entryID and cacheGuesserCurrentPhraseData exactly as the other
		// display passed them.
		base.SOLBEZOCallPullTriviaPackEntry(entryID, cacheGuesserCurrentPhraseData);
	}

	//**********************
	public override void SOLBEZOCallStartOtherDeviceRoundScore(int roundScore, int totalScore)
    {
		// roundScore and totalScore are copied ints with no arithmetic in this layer. For example,
		// 3 and 12 arrive as 3 and 12.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallStartOtherDeviceRoundScore(roundScore, totalScore);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallStartOtherDeviceRoundScore(int roundScore, int totalScore)
    {
		// The base round score display starts on this instance.
		base.SOLBEZOCallStartOtherDeviceRoundScore(roundScore, totalScore);
	}

	//**********************
	public override void SOLBEZOCallShowGuesserTriviaPackEntryInfo()
	{
		// Showing the guesser trivia entry info is forwarded with no arguments.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallShowGuesserTriviaPackEntryInfo();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallShowGuesserTriviaPackEntryInfo()
	{
		// The base info display runs on this instance.
		base.SOLBEZOCallShowGuesserTriviaPackEntryInfo();
	}

	//**********************
	public override void SOLBEZOCallSetGameplayState(string stateTypeString)
    {
		// stateTypeString is passed as the same immutable string. Any parsing of it is left to the
		// base method on the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameplayState(stateTypeString);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGameplayState(string stateTypeString)
    {
		// The base method interprets stateTypeString for this display.
		base.SOLBEZOCallSetGameplayState(stateTypeString);
	}

	//**********************
	public override void SOLBEZOCallStateChangeReceived()
    {
		// Reports a received state change to the other display's layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallStateChangeReceived();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallStateChangeReceived()
    {
		// The base handler runs on this instance.
		base.SOLBEZOCallStateChangeReceived();
	}

	//**********************
	public override void SOLBEZOCallStartEndingTransition()
	{
		// The ending transition is started on the other display only.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallStartEndingTransition();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallStartEndingTransition()
	{
		// The base transition start runs here.
		base.SOLBEZOCallStartEndingTransition();
	}

	//**********************
	public override void SOLBEZOCallGuesserGameplayIntroEnterCountdown()
    {
		// The countdown step of the guesser intro is forwarded to the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallGuesserGameplayIntroEnterCountdown();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallGuesserGameplayIntroEnterCountdown()
    {
		// The base countdown entry runs on this instance.
		base.SOLBEZOCallGuesserGameplayIntroEnterCountdown();
	}

	//**********************
	public override void SOLBEZOCallGuesserGameplayIntroGameplayCallout()
    {
		// The gameplay callout step of the intro goes to the other layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallGuesserGameplayIntroGameplayCallout();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallGuesserGameplayIntroGameplayCallout()
    {
		// The base callout runs on this display.
		base.SOLBEZOCallGuesserGameplayIntroGameplayCallout();
	}

	//**********************
	public override void SOLBEZOCallGuesserGameplayOutroShowScore()
    {
		// Showing the outro score is applied on the other display's layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallGuesserGameplayOutroShowScore();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallGuesserGameplayOutroShowScore()
    {
		// The base score display runs here.
		base.SOLBEZOCallGuesserGameplayOutroShowScore();
	}

	//**********************
	public override void SOLBEZOCallBounceGuesserGameplayIntroTimer(int counterIndex)
    {
		// counterIndex is forwarded as given. For example, index 2 arrives as 2, and no bounds
		// check happens here.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallBounceGuesserGameplayIntroTimer(counterIndex);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallBounceGuesserGameplayIntroTimer(int counterIndex)
    {
		// The base bounce runs with this instance's timer visuals.
		base.SOLBEZOCallBounceGuesserGameplayIntroTimer(counterIndex);
	}

	//**********************
	public override void SOLBEZOCallSetGuesserGameplayTimer(float timerValue, bool reconstructing)
    {
		// The reconstructing flag is handed through unchanged; both paths cross displays the same
		// way.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGuesserGameplayTimer(timerValue, reconstructing);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetGuesserGameplayTimer(float timerValue, bool reconstructing)
    {
		// The base setter receives timerValue and reconstructing together, as one call.
		base.SOLBEZOCallSetGuesserGameplayTimer(timerValue, reconstructing);
	}

	//**********************
	public override void SOLBEZOCallSyncGameplayTimerToGuesser(float timerValue)
    {
		// Synchronizes the timer value into the other display's layer by a direct call.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSyncGameplayTimerToGuesser(timerValue);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSyncGameplayTimerToGuesser(float timerValue)
    {
		// The base sync runs on this instance.
		base.SOLBEZOCallSyncGameplayTimerToGuesser(timerValue);
	}

	//**********************
	public override void SOLBEZOCallAcknowledgeTimerSetOverNetwork(float timerValue)
    {
		// The acknowledgement carries back the timer value it confirms, unchanged.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallAcknowledgeTimerSetOverNetwork(timerValue);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallAcknowledgeTimerSetOverNetwork(float timerValue)
    {
		// The base acknowledgement handling runs here.
		base.SOLBEZOCallAcknowledgeTimerSetOverNetwork(timerValue);
	}

	//**********************
	public override void SOLBEZOCallShowGuesserSixtySecondsWarning(float timerValue)
    {
		// Shows the sixty-second warning on the other display. The timer value goes with it as
		// given.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallShowGuesserSixtySecondsWarning(timerValue);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallShowGuesserSixtySecondsWarning(float timerValue)
    {
		// The base warning runs on this instance.
		base.SOLBEZOCallShowGuesserSixtySecondsWarning(timerValue);
	}

	//**********************
	public override void SOLBEZOCallShowGuesserThirtySecondsWarning(float timerValue)
    {
		// The thirty-second warning is forwarded the same way, as a direct call.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallShowGuesserThirtySecondsWarning(timerValue);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallShowGuesserThirtySecondsWarning(float timerValue)
    {
		// The base warning runs here.
		base.SOLBEZOCallShowGuesserThirtySecondsWarning(timerValue);
	}

	//**********************
	public override void SOLBEZOCallShowGuesserTenSecondsWarning(float timerValue)
    {
		// The ten-second warning goes to the other display's layer.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallShowGuesserTenSecondsWarning(timerValue);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallShowGuesserTenSecondsWarning(float timerValue)
    {
		// The base warning runs on this instance.
		base.SOLBEZOCallShowGuesserTenSecondsWarning(timerValue);
	}

	//**********************
	public override void SOLBEZOCallSendGuesserEmoji(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID)
    {
		// Emoji data is handed straight to the other layer; no serialization takes place here.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendGuesserEmoji(emojiDatabaseEntry_NetworkStruct, emojiDisplayID);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendGuesserEmoji(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID)
    {
		// The base method receives the emoji entry and emojiDisplayID as passed, with no
		// conversion in this layer.
		base.SOLBEZOCallSendGuesserEmoji(emojiDatabaseEntry_NetworkStruct, emojiDisplayID);
	}

	//**********************
	public override void SOLBEZOCallSendGuesserReconstructionEmoji(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID)
    {
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendGuesserReconstructionEmoji(emojiDatabaseEntry_NetworkStruct, emojiDisplayID);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendGuesserReconstructionEmoji(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct, int emojiDisplayID)
    {
		// The reconstruction emoji takes the same direct path as a normal guesser emoji, with the
		// same arguments.
		base.SOLBEZOCallSendGuesserReconstructionEmoji(emojiDatabaseEntry_NetworkStruct, emojiDisplayID);
	}

	//**********************
	public override void SOLBEZOCallDestroyGuesserEmoji(int displayID)
    {
		// displayID is a copied int. This layer does not check whether such an emoji exists.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallDestroyGuesserEmoji(displayID);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallDestroyGuesserEmoji(int displayID)
    {
		// The base destroy runs against this display's emoji set.
		base.SOLBEZOCallDestroyGuesserEmoji(displayID);
	}

	//**********************
	public override void SOLBEZOCallSendFillerEmojiToGuesser(EmojiDatabaseEntry_NetworkStruct[] fillerEmoji, float timeLeft)
    {
		// Arrays are reference types, so the receiver gets the same fillerEmoji array object, not
		// a copy. Changing its elements after this call also changes what the other display holds.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendFillerEmojiToGuesser(fillerEmoji, timeLeft);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendFillerEmojiToGuesser(EmojiDatabaseEntry_NetworkStruct[] fillerEmoji, float timeLeft)
    {
		// The base method works on the same array object the sender passed, along with the copied
		// timeLeft.
		base.SOLBEZOCallSendFillerEmojiToGuesser(fillerEmoji, timeLeft);
	}

	//**********************
	public override void SOLBEZOCallResolveTriviaPackEntry(bool scored, int nextPackID, int nextPackEntryID, int newScore, int newPhrasesSkipped, float timeLeft, bool isRandomPack)
	{
		// All seven values go to the other display in one call. For example, newScore 5 and
		// newPhrasesSkipped 1 arrive as 5 and 1.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallResolveTriviaPackEntry(scored, nextPackID, nextPackEntryID, newScore, newPhrasesSkipped, timeLeft, isRandomPack);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallResolveTriviaPackEntry(bool scored, int nextPackID, int nextPackEntryID, int newScore, int newPhrasesSkipped, float timeLeft, bool isRandomPack)
	{
		// The base resolution runs with this instance's trivia state.
		base.SOLBEZOCallResolveTriviaPackEntry(scored, nextPackID, nextPackEntryID, newScore, newPhrasesSkipped, timeLeft, isRandomPack);
	}

	//**********************
	public override void SOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(int newScore, int phrasesSkipped)
	{
		// Reconstruction score values are forwarded as copied ints, with nothing computed here.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(newScore, phrasesSkipped);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(int newScore, int phrasesSkipped)
	{
		// The base update applies the values to this instance.
		base.SOLBEZOCallUpdateScoreAndPhrasesSkippedFromReconstruction(newScore, phrasesSkipped);
	}

	//**********************
	public override void SOLBEZOCallSyncReconstructionDeviceInfo(SOLBEZODiscoveredDeviceOption.DeviceInfoStruct deviceInfo)
	{
		// deviceInfo is handed over without any change.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSyncReconstructionDeviceInfo(deviceInfo);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSyncReconstructionDeviceInfo(SOLBEZODiscoveredDeviceOption.DeviceInfoStruct deviceInfo)
	{
		// The base sync runs on this display.
		base.SOLBEZOCallSyncReconstructionDeviceInfo(deviceInfo);
	}

	//**********************
	public override void SOLBEZOCallSendCasualReconstructionData(CasualModeReconstructionData.NetworkStruct data, bool initiatedConnection, string gameID, bool gameIDIsFresh, string connectionID, bool shouldShowWeltafenBanner)
	{
		// Each string and bool argument crosses unchanged; nothing checks or fills in the game or
		// connection IDs here.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendCasualReconstructionData(data, initiatedConnection, gameID, gameIDIsFresh, connectionID, shouldShowWeltafenBanner);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendCasualReconstructionData(CasualModeReconstructionData.NetworkStruct data, bool initiatedConnection, string gameID, bool gameIDIsFresh, string connectionID, bool shouldShowWeltafenBanner)
	{
		// The base method gets all six reconstruction arguments from the other display exactly as
		// they were sent.
		base.SOLBEZOCallSendCasualReconstructionData(data, initiatedConnection, gameID, gameIDIsFresh, connectionID, shouldShowWeltafenBanner);
	}

	//**********************
	public override void SOLBEZOCallSendCompetitiveReconstructionData(CompetitiveModeData.NetworkStruct data)
	{
		// Competitive reconstruction data is passed straight across with no transformation.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendCompetitiveReconstructionData(data);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendCompetitiveReconstructionData(CompetitiveModeData.NetworkStruct data)
	{
		// The base method consumes data on this instance.
		base.SOLBEZOCallSendCompetitiveReconstructionData(data);
	}

	//**********************
	public override void SOLBEZOCallSendGroupLastTimeModifiedBinary(GameMode gameMode, long timeModifiedBinary)
	{
		// timeModifiedBinary is a copied long that crosses with no conversion to a date.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendGroupLastTimeModifiedBinary(gameMode, timeModifiedBinary);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSendGroupLastTimeModifiedBinary(GameMode gameMode, long timeModifiedBinary)
	{
		// The base method interprets the value for this display.
		base.SOLBEZOCallSendGroupLastTimeModifiedBinary(gameMode, timeModifiedBinary);
	}

    //**********************
    public override void SOLBEZOCallSendFinalReconstructionReadyConfirmation()
    {
        // The final readiness confirmation goes to the other display's layer.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendFinalReconstructionReadyConfirmation();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSendFinalReconstructionReadyConfirmation()
    {
        // The base confirmation handling runs here.
        base.SOLBEZOCallSendFinalReconstructionReadyConfirmation();
    }

    //**********************
    public override void SOLBEZOCallPrepToReceivePlayerData(GameMode gameMode)
    {
        // Prepares the other display to receive player data for gameMode.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPrepToReceivePlayerData(gameMode);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallPrepToReceivePlayerData(GameMode gameMode)
    {
        // The base preparation runs on this instance.
        base.SOLBEZOCallPrepToReceivePlayerData(gameMode);
    }

    //**********************
    public override void SOLBEZOCallSendInvidiualPlayerData(PlayerData_NetworkStruct playerData, float connectionPercent)
    {
        // connectionPercent is passed through as given; no progress is computed on this side.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendInvidiualPlayerData(playerData, connectionPercent);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSendInvidiualPlayerData(PlayerData_NetworkStruct playerData, float connectionPercent)
    {
        // The base method receives playerData and connectionPercent unchanged. For example, 0.5
        // arrives as 0.5.
        base.SOLBEZOCallSendInvidiualPlayerData(playerData, connectionPercent);
    }

    //**********************
    public override void SOLBEZOCallSendIndividualPlayerPhotoChunk(int position, int length, byte[] chunk)
    {
        // The chunk array is shared with the receiver, not copied. If a buffer is reused for the
        // next chunk before the receiver has finished with this one, the receiver would see the
        // overwritten bytes. position and length are passed through unchecked against
        // chunk.Length.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendIndividualPlayerPhotoChunk(position, length, chunk);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSendIndividualPlayerPhotoChunk(int position, int length, byte[] chunk)
    {
        // Receives the same byte array instance the sender passed in.
        base.SOLBEZOCallSendIndividualPlayerPhotoChunk(position, length, chunk);
    }

    //**********************
    public override void SOLBEZOCallReadyToReceiveNextPlayer()
    {
        // Signals the other display that the next player can be sent.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallReadyToReceiveNextPlayer();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallReadyToReceiveNextPlayer()
    {
        // The base handling runs here, and the sender resumes only after it returns.
        base.SOLBEZOCallReadyToReceiveNextPlayer();
    }

    //**********************
    public override void SOLBEZOCallAllPlayerDataSent()
    {
        // Reports the end of the player data transfer to the other layer.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallAllPlayerDataSent();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallAllPlayerDataSent()
    {
        // The base completion handling runs on this instance.
        base.SOLBEZOCallAllPlayerDataSent();
    }

    //**********************
    public override void SOLBEZOCallSendPlayerDataReceived(GameMode gameMode)
    {
        // Confirms receipt of player data for gameMode to the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendPlayerDataReceived(gameMode);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSendPlayerDataReceived(GameMode gameMode)
    {
        // The base receipt handling runs here.
        base.SOLBEZOCallSendPlayerDataReceived(gameMode);
    }

	//**********************
	public override void SOLBEZOCallReadyForNextTriviaPackEntry()
	{
		// Tells the other display that the next trivia entry can be sent.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallReadyForNextTriviaPackEntry();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallReadyForNextTriviaPackEntry()
	{
		// The base readiness handling runs on this instance.
		base.SOLBEZOCallReadyForNextTriviaPackEntry();
	}

	//**********************
	public override void SOLBEZOCallSyncSyncGameplayTestModeSettings(GameplayTestMode gameplayTestMode, bool[] includedSteps)
	{
		// includedSteps is the same bool array on both sides; edits made after the call affect
		// both.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSyncSyncGameplayTestModeSettings(gameplayTestMode, includedSteps);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSyncSyncGameplayTestModeSettings(GameplayTestMode gameplayTestMode, bool[] includedSteps)
	{
		// The base method receives the shared includedSteps array and the copied mode value.
		base.SOLBEZOCallSyncSyncGameplayTestModeSettings(gameplayTestMode, includedSteps);
	}

    //**********************
    public override void SOLBEZOCallSyncPlayableWorkingContentSettings(bool playableWorkingContent, bool[] includedSteps)
    {
        // Shares the includedSteps array reference with the other display, as above.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSyncPlayableWorkingContentSettings(playableWorkingContent, includedSteps);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSyncPlayableWorkingContentSettings(bool playableWorkingContent, bool[] includedSteps)
    {
        // The base sync runs here with the same array object the sender holds.
        base.SOLBEZOCallSyncPlayableWorkingContentSettings(playableWorkingContent, includedSteps);
    }

    //**********************
    public override void SOLBEZOCallSendReceiptOfImage()
    {
        // The image receipt is forwarded without data.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendReceiptOfImage();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSendReceiptOfImage()
    {
        // The base receipt handling runs on this instance.
        base.SOLBEZOCallSendReceiptOfImage();
    }

    //**********************
    public override void SOLBEZOCallCreateTempPlayer(GameMode gameMode, int playerID)
    {
        // Creating the temporary player happens on the other display, with playerID as given.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallCreateTempPlayer(gameMode, playerID);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallCreateTempPlayer(GameMode gameMode, int playerID)
    {
        // The base method creates the temporary player in this instance's data.
        base.SOLBEZOCallCreateTempPlayer(gameMode, playerID);
    }

    //**********************
    public override void SOLBEZOCallPrepareForNewChunkedImage(int width, int height)
    {
        // No check is made here on width or height; zero or negative values reach the base method
        // as given.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPrepareForNewChunkedImage(width, height);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallPrepareForNewChunkedImage(int width, int height)
    {
        // The base preparation receives width and height exactly as sent. For example, 512 and 512
        // arrive as 512 and 512.
        base.SOLBEZOCallPrepareForNewChunkedImage(width, height);
    }

    //**********************
    public override void SOLBEZOCallSendImageTimeTaken(long timeTakenBinary)
    {
        // The long travels as a raw value. Converting it back to a time is left to the base
        // method.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendImageTimeTaken(timeTakenBinary);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSendImageTimeTaken(long timeTakenBinary)
    {
        // The base method handles the raw value for this display.
        base.SOLBEZOCallSendImageTimeTaken(timeTakenBinary);
    }

    //**********************
    public override void SOLBEZOCallSendImageChunk(int position, int length, byte[] chunk)
    {
        // The image chunk array is shared rather than copied; position and length are not
        // validated here.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendImageChunk(position, length, chunk);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSendImageChunk(int position, int length, byte[] chunk)
    {
        // The base method reads chunk using the position and length supplied by the other display.
        base.SOLBEZOCallSendImageChunk(position, length, chunk);
    }

    //**********************
    public override void SOLBEZOCallSendSmallImageChunk(int position, int length, byte[] chunk)
    {
        // Same sharing rule as the larger chunk path: the receiver holds the caller's array
        // object.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSendSmallImageChunk(position, length, chunk);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSendSmallImageChunk(int position, int length, byte[] chunk)
    {
        // The base small-chunk handling runs here on the shared array.
        base.SOLBEZOCallSendSmallImageChunk(position, length, chunk);
    }

    //**********************
    public override void SOLBEZOCallConfirmNewPlayer(GameMode gameMode, bool isActive)
    {
        // gameMode and isActive are forwarded unchanged to the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallConfirmNewPlayer(gameMode, isActive);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallConfirmNewPlayer(GameMode gameMode, bool isActive)
    {
        // The base confirmation runs on this instance's player data.
        base.SOLBEZOCallConfirmNewPlayer(gameMode, isActive);
    }

    //**********************
    public override void SOLBEZOCallSaveRetakenPhoto(bool setActive)
    {
        // setActive crosses as a copied bool.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSaveRetakenPhoto(setActive);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSaveRetakenPhoto(bool setActive)
    {
        // The base save of the retaken photo runs here.
        base.SOLBEZOCallSaveRetakenPhoto(setActive);
    }

    //**********************
    public override void SOLBEZOCallClearAllPlayers(GameMode gameMode, bool manualResetWhileConnected)
    {
        // Clearing players runs only on the other display's layer, not on this one.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallClearAllPlayers(gameMode, manualResetWhileConnected);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallClearAllPlayers(GameMode gameMode, bool manualResetWhileConnected)
    {
        // The base clear runs here. It receives manualResetWhileConnected from the other display
        // unchanged.
        base.SOLBEZOCallClearAllPlayers(gameMode, manualResetWhileConnected);
    }

    //**********************
    public override void SOLBEZOCallClearTempPlayerData()
    {
        // Temporary player data is cleared on the other display only.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallClearTempPlayerData();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallClearTempPlayerData()
    {
        // The base clear runs on this instance.
        base.SOLBEZOCallClearTempPlayerData();
    }

    //**********************
    public override void SOLBEZOCallSerializeActivePlayer(GameMode gameMode)
    {
        // Serializing the active player happens on the other display, so it serializes that
        // display's active player.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSerializeActivePlayer(gameMode);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSerializeActivePlayer(GameMode gameMode)
    {
        // The base serialization uses this instance's data.
        base.SOLBEZOCallSerializeActivePlayer(gameMode);
    }

    //**********************
    public override void SOLBEZOCallIncrementStickerRewardProgressBar(int roundScore, int tierScore, float incrementTime)
    {
        // roundScore, tierScore and incrementTime are copied values. For example, 4, 10 and 0.5
        // arrive as 4, 10 and 0.5.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallIncrementStickerRewardProgressBar(roundScore, tierScore, incrementTime);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallIncrementStickerRewardProgressBar(int roundScore, int tierScore, float incrementTime)
    {
        // The base progress bar increment runs here.
        base.SOLBEZOCallIncrementStickerRewardProgressBar(roundScore, tierScore, incrementTime);
    }

    //**********************
    public override void SOLBEZOCallPlayProgressBarRewardAnimation()
    {
        // The progress bar reward animation plays on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPlayProgressBarRewardAnimation();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallPlayProgressBarRewardAnimation()
    {
        // The base animation call runs on this instance.
        base.SOLBEZOCallPlayProgressBarRewardAnimation();
    }

    //**********************
    public override void SOLBEZOCallPlayGetRewardAnimation()
    {
        // The get-reward animation is forwarded without arguments.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPlayGetRewardAnimation();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallPlayGetRewardAnimation()
    {
        // The base animation runs here.
        base.SOLBEZOCallPlayGetRewardAnimation();
    }

    //**********************
    public override void SOLBEZOCallRevealStickerRewards(int[] stickerIDs, int rewardListID)
    {
        // stickerIDs is passed by reference; the other display reads the caller's array.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallRevealStickerRewards(stickerIDs, rewardListID);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallRevealStickerRewards(int[] stickerIDs, int rewardListID)
    {
        // The base method reads the same stickerIDs array the caller holds, plus the copied
        // rewardListID.
        base.SOLBEZOCallRevealStickerRewards(stickerIDs, rewardListID);
    }

    //**********************
    public override void SOLBEZOCallRewardSelected(int selectedButtonIndex, int selectedStickerID, int newRewardTierIndex)
    {
        // The three indices are forwarded unchanged. None of them is checked against a range in
        // this layer.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallRewardSelected(selectedButtonIndex, selectedStickerID, newRewardTierIndex);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallRewardSelected(int selectedButtonIndex, int selectedStickerID, int newRewardTierIndex)
    {
        // The base selection handling runs on this instance.
        base.SOLBEZOCallRewardSelected(selectedButtonIndex, selectedStickerID, newRewardTierIndex);
    }

    //**********************
    public override void SetMusicEnabled(bool value)
    {
        // Audio settings go only to the other display's layer. This layer's base SetMusicEnabled
        // is not called from here.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSetMusicEnabled(value);
    }

    //**********************
    public void SOLBEZODualDisplayCallSetMusicEnabled(bool value)
    {
        // The base music setter runs here with the value the other display passed.
        base.SetMusicEnabled(value);
    }

    //**********************
    public override void SetSfxEnabled(bool value)
    {
        // As with music, only the other display applies the sound-effect setting through this
        // path.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSetSfxEnabled(value);
    }

    //**********************
    public void SOLBEZODualDisplayCallSetSfxEnabled(bool value)
    {
        // The base sound-effect setter runs on this instance.
        base.SetSfxEnabled(value);
    }
    //**********************
    public override void SetGiphyEnabled(bool value)
    {
        // Only the other display's layer runs the base setter for this flag.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSetGiphyEnabled(value);
    }

    //**********************
    public void SOLBEZODualDisplayCallSetGiphyEnabled(bool value)
    {
        // The base setter for this flag runs here with the value as sent.
        base.SetGiphyEnabled(value);
    }

    //**********************
    public override void SOLBEZOCallPushGameStateChooseModePopup()
    {
        // Pushes the choose-mode popup state on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushGameStateChooseModePopup();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallPushGameStateChooseModePopup()
    {
        // The base push runs on this instance's state stack.
        base.SOLBEZOCallPushGameStateChooseModePopup();
    }

    //**********************
    public override void SOLBEZOCallResetMode()
    {
        // Resetting the mode is applied on the other display's layer.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallResetMode();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallResetMode()
    {
        // The base reset runs here.
        base.SOLBEZOCallResetMode();
    }

    //**********************
    public override void SOLBEZOCallSetGameStateTyperTeamSetup(TeamId teamIdA, TeamId teamIdB)
    {
        // Both team ids are passed through in the same order, A then B.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateTyperTeamSetup(teamIdA, teamIdB);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateTyperTeamSetup(TeamId teamIdA, TeamId teamIdB)
    {
        // The base typer team setup runs on this instance.
        base.SOLBEZOCallSetGameStateTyperTeamSetup(teamIdA, teamIdB);
    }

    //**********************
    public override void SOLBEZOCallSetGameStateGuesserTeamSetup(TeamId teamIdA, TeamId teamIdB)
    {
        // The guesser team setup goes to the other display, with the team order kept.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateGuesserTeamSetup(teamIdA, teamIdB);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateGuesserTeamSetup(TeamId teamIdA, TeamId teamIdB)
    {
        // The base guesser team setup runs here.
        base.SOLBEZOCallSetGameStateGuesserTeamSetup(teamIdA, teamIdB);
    }

    //**********************
    public override void SOLBEZOCallChangeTeamChoice(bool isTeamA, TeamId teamId)
    {
        // isTeamA and teamId travel together, so the receiver knows which side changed.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallChangeTeamChoice(isTeamA, teamId);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallChangeTeamChoice(bool isTeamA, TeamId teamId)
    {
        // The base team change is applied to this display.
        base.SOLBEZOCallChangeTeamChoice(isTeamA, teamId);
    }

    //**********************
    public override void SOLBEZOCallSetTeams(TeamId teamIdA, TeamId teamIdB)
    {
        // The team pair is set on the other display's layer.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetTeams(teamIdA, teamIdB);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetTeams(TeamId teamIdA, TeamId teamIdB)
    {
        // The base setter runs on this instance.
        base.SOLBEZOCallSetTeams(teamIdA, teamIdB);
    }

    //**********************
    public override void SOLBEZOCallDoWheelSequence()
    {
        // The wheel sequence is started on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallDoWheelSequence();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallDoWheelSequence()
    {
        // The base wheel sequence runs here.
        base.SOLBEZOCallDoWheelSequence();
    }

    //**********************
    public override void SOLBEZOCallConfirmTeamOrderAndSetToNextScreen(TeamId teamIdA, TeamId teamIdB)
    {
        // The confirmed team order is handed over as given, A then B.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallConfirmTeamOrderAndSetToNextScreen(teamIdA, teamIdB);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallConfirmTeamOrderAndSetToNextScreen(TeamId teamIdA, TeamId teamIdB)
    {
        // The base confirmation runs on this instance.
        base.SOLBEZOCallConfirmTeamOrderAndSetToNextScreen(teamIdA, teamIdB);
    }

    //**********************
    public override void SOLBEZOCallSetGameStatePassPhone(TeamId teamId)
    {
        // The pass-phone state is set on the other display for teamId.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePassPhone(teamId);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePassPhone(TeamId teamId)
    {
        // The base pass-phone state runs here.
        base.SOLBEZOCallSetGameStatePassPhone(teamId);
    }

    //**********************
    public override void SOLBEZOCallSetCurrentTeamRoundScore(int score)
    {
        // score is a copied int. For example, 8 arrives as 8.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetCurrentTeamRoundScore(score);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetCurrentTeamRoundScore(int score)
    {
        // The base setter stores the round score for this display.
        base.SOLBEZOCallSetCurrentTeamRoundScore(score);
    }

    //**********************
    public override void SOLBEZOCallSetCurrenTeamIndex(TeamIndex teamIndex)
    {
        // teamIndex is forwarded unchanged to the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetCurrenTeamIndex(teamIndex);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetCurrenTeamIndex(TeamIndex teamIndex)
    {
        // The base setter runs on this instance.
        base.SOLBEZOCallSetCurrenTeamIndex(teamIndex);
    }

    //**********************
    public override void SOLBEZOCallSetCurrentRoundIndex(int roundIndex)
    {
        // roundIndex crosses without any bounds check in this layer.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetCurrentRoundIndex(roundIndex);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetCurrentRoundIndex(int roundIndex)
    {
        // The base setter applies roundIndex here.
        base.SOLBEZOCallSetCurrentRoundIndex(roundIndex);
    }

    //**********************
    public override void SOLBEZOCallSetWhoseTurnToChoosePack(TeamIndex teamIndex)
    {
        // The team that chooses the next pack is set on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetWhoseTurnToChoosePack(teamIndex);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetWhoseTurnToChoosePack(TeamIndex teamIndex)
    {
        // The base setter runs on this instance.
        base.SOLBEZOCallSetWhoseTurnToChoosePack(teamIndex);
    }

    //**********************
    public override void SOLBEZOCallSetMatchScores(CompetitiveModeScoreData matchScores)
    {
        // Whether the receiver gets its own copy of matchScores depends on whether
        // CompetitiveModeScoreData is a struct or a class, which this code does not show.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetMatchScores(matchScores);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetMatchScores(CompetitiveModeScoreData matchScores)
    {
        // The base setter receives matchScores as the other display passed it.
        base.SOLBEZOCallSetMatchScores(matchScores);
    }

    //**********************
    public override void SOLBEZOCallResetCompetitiveModeData()
    {
        // The competitive mode data is reset on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallResetCompetitiveModeData();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallResetCompetitiveModeData()
    {
        // The base reset runs here.
        base.SOLBEZOCallResetCompetitiveModeData();
    }

    //**********************
    public override void SOLBEZOCallSetGameStateRoundOver()
    {
        // The round-over state is set on the other display's layer.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateRoundOver();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateRoundOver()
    {
        // The base round-over transition runs on this instance.
        base.SOLBEZOCallSetGameStateRoundOver();
    }

    //**********************
    public override void SOLBEZOCallSetGameStatePlayAgain()
    {
        // The play-again state is set on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePlayAgain();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePlayAgain()
    {
        // The base play-again transition runs here.
        base.SOLBEZOCallSetGameStatePlayAgain();
    }

    //**********************
    public override void SOLBEZOCallSetCurrentMode(GameMode mode)
    {
        // The current mode is set on the other display to the given value.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetCurrentMode(mode);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetCurrentMode(GameMode mode)
    {
        // The base setter runs on this instance.
        base.SOLBEZOCallSetCurrentMode(mode);
    }

    //**********************
    public override void SOLBEZOCallSetGameStateWatchOtherScreen()
    {
        // The watch-other-screen state is set on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateWatchOtherScreen();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateWatchOtherScreen()
    {
        // The base transition runs here.
        base.SOLBEZOCallSetGameStateWatchOtherScreen();
    }

    //**********************
    public override void SOLBEZOCallSetGameStateModeSplash(GameMode mode)
    {
        // The mode splash for mode is shown on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStateModeSplash(mode);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStateModeSplash(GameMode mode)
    {
        // The base splash runs on this instance.
        base.SOLBEZOCallSetGameStateModeSplash(mode);
    }

    //**********************
    public override void SOLBEZOCallDoReconstructionCompetitiveMode()
    {
        // Competitive mode reconstruction runs on the other display's layer.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallDoReconstructionCompetitiveMode();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallDoReconstructionCompetitiveMode()
    {
        // The base reconstruction uses this instance's state.
        base.SOLBEZOCallDoReconstructionCompetitiveMode();
    }

    //**********************
    public override void SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(CompetitiveModeScreen screen)
    {
        // The screen choice is forwarded unchanged. Both setting and saving happen in the base
        // method over there.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(screen);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(CompetitiveModeScreen screen)
    {
        // The base method sets and saves the screen for this display.
        base.SOLBEZOCallSetCompetitiveModeReconstructionScreenAndSave(screen);
    }

	//**********************
	public override void SOLBEZOCallSetCasualModeReconstructionScreen(CasualModeReconstructionScreen screen)
	{
		// The casual reconstruction screen is set on the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetCasualModeReconstructionScreen(screen);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetCasualModeReconstructionScreen(CasualModeReconstructionScreen screen)
	{
		// The base setter runs on this instance.
		base.SOLBEZOCallSetCasualModeReconstructionScreen(screen);
	}

	//**********************
	public override void SOLBEZOCallSetRoundEndData(CompetitiveModeScoreData matchScores, int currentRoundIndex, TeamIndex whoseTurnToChoosePack, CompetitiveModeScreen nextScreen)
    {
        // All four round-end values are handed over in one call, so the receiver gets them
        // together.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetRoundEndData(matchScores, currentRoundIndex, whoseTurnToChoosePack, nextScreen);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetRoundEndData(CompetitiveModeScoreData matchScores, int currentRoundIndex, TeamIndex whoseTurnToChoosePack, CompetitiveModeScreen nextScreen)
    {
        // The base method receives the four round-end values exactly as they were sent.
        base.SOLBEZOCallSetRoundEndData(matchScores, currentRoundIndex, whoseTurnToChoosePack, nextScreen);
    }

    //**********************
    public override void SOLBEZOCallSetGameOverData(CompetitiveModeScoreData matchScores, CompetitiveModeScreen nextScreen)
    {
        // The final scores and the next screen are forwarded together in one call.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameOverData(matchScores, nextScreen);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameOverData(CompetitiveModeScoreData matchScores, CompetitiveModeScreen nextScreen)
    {
        // The base game-over handling runs here.
        base.SOLBEZOCallSetGameOverData(matchScores, nextScreen);
    }

    //**********************
    public override void SOLBEZOCallSetGameStatePassPurchaseSuccessful()
    {
        // The pass-purchase-successful state is set on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePassPurchaseSuccessful();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetGameStatePassPurchaseSuccessful()
    {
        // The base transition runs on this instance.
        base.SOLBEZOCallSetGameStatePassPurchaseSuccessful();
    }

    //**********************
    public override void SOLBEZOCallPassPurchaseSuccessfulActivateTyperInput()
    {
        // Typer input is reactivated on the other display after a pass purchase.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPassPurchaseSuccessfulActivateTyperInput();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallPassPurchaseSuccessfulActivateTyperInput()
    {
        // The base activation runs here.
        base.SOLBEZOCallPassPurchaseSuccessfulActivateTyperInput();
    }

    //**********************
    public override void SOLBEZOCallSyncPassInfo(PassType passType, long purchaseDateBinary)
    {
        // The purchase date travels as a raw long; its meaning is left to the base method.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSyncPassInfo(passType, purchaseDateBinary);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSyncPassInfo(PassType passType, long purchaseDateBinary)
    {
        // The base method receives passType and the raw date value as sent.
        base.SOLBEZOCallSyncPassInfo(passType, purchaseDateBinary);
    }

	//**********************
	public override void SOLBEZOCallSyncWeltafenBannerEnabledOnTyper(bool showWeltafenBanner)
	{
		// showWeltafenBanner crosses as a copied bool to the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSyncWeltafenBannerEnabledOnTyper(showWeltafenBanner);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSyncWeltafenBannerEnabledOnTyper(bool showWeltafenBanner)
	{
		// The base sync applies the flag on this instance.
		base.SOLBEZOCallSyncWeltafenBannerEnabledOnTyper(showWeltafenBanner);
	}

	//**********************
	public override void SOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen()
	{
		// Sets the other display to show the unlocked packs popup on entering pack select.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen()
	{
		// The base setter runs here.
		base.SOLBEZOCallSetShowUnlockedPacksPopupOnEnterPackSelectScreen();
	}

	//**********************
	public override void SOLBEZOCallTriggerEmojiLauncher(int launcherIndex)
	{
		// launcherIndex is forwarded as given, with no range check.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallTriggerEmojiLauncher(launcherIndex);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallTriggerEmojiLauncher(int launcherIndex)
	{
		// The base launcher trigger runs on this instance.
		base.SOLBEZOCallTriggerEmojiLauncher(launcherIndex);
	}

	//**********************
	public override void SOLBEZOCallSpawnBalloon(int balloonFillerIndex, Vector2 balloonPos, int balloonSpriteIndex, int secretEmojiSpriteIndex)
	{
		// Vector2 is a struct, so the receiver gets its own copy of balloonPos.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSpawnBalloon(balloonFillerIndex, balloonPos, balloonSpriteIndex, secretEmojiSpriteIndex);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallSpawnBalloon(int balloonFillerIndex, Vector2 balloonPos, int balloonSpriteIndex, int secretEmojiSpriteIndex)
	{
		// The base spawn receives the three indices and its own copy of the position.
		base.SOLBEZOCallSpawnBalloon(balloonFillerIndex, balloonPos, balloonSpriteIndex, secretEmojiSpriteIndex);
	}

	//**********************
	public override void SOLBEZOCallTapBalloon(int balloonFillerIndex, int balloonIndex)
	{
		// The balloon indices are passed through unchanged.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallTapBalloon(balloonFillerIndex, balloonIndex);
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallTapBalloon(int balloonFillerIndex, int balloonIndex)
	{
		// The base tap handling runs on this display.
		base.SOLBEZOCallTapBalloon(balloonFillerIndex, balloonIndex);
	}

	//**********************
	public override void SOLBEZOCallPushGameStateUnlockedPackSelect()
	{
		// Pushes the unlocked pack select state on the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushGameStateUnlockedPackSelect();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPushGameStateUnlockedPackSelect()
	{
		// The base push runs on this instance's state stack.
		base.SOLBEZOCallPushGameStateUnlockedPackSelect();
	}

	//**********************
	public override void SOLBEZOCallPopGameStateUnlockedPackSelect()
	{
		// Pops the unlocked pack select state on the other display. This pairs with the push just
		// above.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPopGameStateUnlockedPackSelect();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPopGameStateUnlockedPackSelect()
	{
		// The base pop runs here.
		base.SOLBEZOCallPopGameStateUnlockedPackSelect();
	}

	//**********************
	public override void SOLBEZOCallPushGameStatePassExpirationPopup()
	{
		// Pushes the pass expiration popup state on the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPushGameStatePassExpirationPopup();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPushGameStatePassExpirationPopup()
	{
		// The base push runs on this instance.
		base.SOLBEZOCallPushGameStatePassExpirationPopup();
	}

	//**********************
	public override void SOLBEZOCallPopGameStatePassExpirationPopup()
	{
		// Pops the pass expiration popup state on the other display.
		SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPopGameStatePassExpirationPopup();
	}

	//**********************
	public void SOLBEZODualDisplayCallSOLBEZOCallPopGameStatePassExpirationPopup()
	{
		// The base pop runs here.
		base.SOLBEZOCallPopGameStatePassExpirationPopup();
	}

    //**********************
    public override void SOLBEZOCallOpenLinkToAppStorePage()
    {
        // Opening the store page runs on the other display's layer, not on the one that was
        // called.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallOpenLinkToAppStorePage();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallOpenLinkToAppStorePage()
    {
        // The base store-page call runs on this instance.
        base.SOLBEZOCallOpenLinkToAppStorePage();
    }

    //**********************
    public override void SOLBEZOCallSetupPassPurchaseStore(bool isStoreAvailable)
    {
        // isStoreAvailable crosses as a copied bool.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetupPassPurchaseStore(isStoreAvailable);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetupPassPurchaseStore(bool isStoreAvailable)
    {
        // The base store setup runs on this display.
        base.SOLBEZOCallSetupPassPurchaseStore(isStoreAvailable);
    }

    //**********************
    public override void SOLBEZOCallSetPassPurchaseButtonsText(string threeDayText, string thirtyDayText, string lifetimeText)
    {
        // The three button texts are passed through unchanged, and in the same order.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSetPassPurchaseButtonsText(threeDayText, thirtyDayText, lifetimeText);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSetPassPurchaseButtonsText(string threeDayText, string thirtyDayText, string lifetimeText)
    {
        // The base method receives the three texts in the order the caller gave them.
        base.SOLBEZOCallSetPassPurchaseButtonsText(threeDayText, thirtyDayText, lifetimeText);
    }

    //**********************
    public override void SOLBEZOCallHidePassPurchaseButtonsText()
    {
        // Hiding the purchase button texts is applied on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallHidePassPurchaseButtonsText();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallHidePassPurchaseButtonsText()
    {
        // The base hide runs here.
        base.SOLBEZOCallHidePassPurchaseButtonsText();
    }
    //**********************
    public override void SOLBEZOCallShowVersusChallengeAcceptedPopup(VsGuesserPopupData popupData)
    {
        // The popup data reference is passed straight through to the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallShowVersusChallengeAcceptedPopup(popupData);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallShowVersusChallengeAcceptedPopup(VsGuesserPopupData popupData)
    {
        // The base popup display uses popupData as the other display passed it.
        base.SOLBEZOCallShowVersusChallengeAcceptedPopup(popupData);
    }

    //**********************
    public override void SOLBEZOCallHideVersusChallengeAcceptedPopup()
    {
        // Hides the challenge-accepted popup on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallHideVersusChallengeAcceptedPopup();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallHideVersusChallengeAcceptedPopup()
    {
        // The base hide runs on this instance.
        base.SOLBEZOCallHideVersusChallengeAcceptedPopup();
    }

    //**********************
    public override void SOLBEZOCallShowVersusChallengeWonPopup(VsGuesserPopupData popupData)
    {
        // popupData is forwarded without change to the won popup on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallShowVersusChallengeWonPopup(popupData);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallShowVersusChallengeWonPopup(VsGuesserPopupData popupData)
    {
        // The base won popup runs here.
        base.SOLBEZOCallShowVersusChallengeWonPopup(popupData);
    }

    //**********************
    public override void SOLBEZOCallHideVersusChallengeWonPopup()
    {
        // Hides the challenge-won popup on the other display.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallHideVersusChallengeWonPopup();
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallHideVersusChallengeWonPopup()
    {
        // The base hide runs on this instance.
        base.SOLBEZOCallHideVersusChallengeWonPopup();
    }

    //**********************
    public override void SOLBEZOCallPrecacheVersusPrizeImages(VsGuesserPopupData popupData)
    {
        // Precaching the prize images runs on the other display's layer, with the same popupData.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallPrecacheVersusPrizeImages(popupData);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallPrecacheVersusPrizeImages(VsGuesserPopupData popupData)
    {
        // The base precache runs here.
        base.SOLBEZOCallPrecacheVersusPrizeImages(popupData);
    }
    //**********************
    public override void SOLBEZOCallSyncPackUnlocks(int[] unlockedPackIds)
    {
        // unlockedPackIds is shared with the receiver; changes to the array after the call are
        // visible on both displays.
        SOLBEZONetworkLayerDualDisplay.GetDualDisplayDoubleton(DeviceHelper.GetOtherDisplayType(_displayType)).SOLBEZODualDisplayCallSOLBEZOCallSyncPackUnlocks(unlockedPackIds);
    }

    //**********************
    public void SOLBEZODualDisplayCallSOLBEZOCallSyncPackUnlocks(int[] unlockedPackIds)
    {
        // The base sync reads the array shared with the sending display.
        base.SOLBEZOCallSyncPackUnlocks(unlockedPackIds);
    }
}
