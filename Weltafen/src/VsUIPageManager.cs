/*
 * Owns the UI pages found under one root Transform and switches which page is current. The
 * constructor looks up one child per page, initialises it and appends it, so each list index
 * equals that page's VsUIPage value. SetPage moves the current index, tells the old page it is
 * exiting and the new page it is entering, fires the matching enter and exit callbacks, and
 * optionally hides the rest. An index of -1 means no page is current, and CloseAll returns to that
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Weltafen {
public class VsUIPageManager {
	/// <summary>
	/// Index of the current page, equal to its VsUIPage value, or -1 when no page is current.
	/// </summary>
	int _n_currentPageIndex;
	List<iVsUIPage> _list_uiPages;
	Transform _tr_root;
	public VsUIPageManager (Transform tr_root) {
		_tr_root = tr_root;
		_list_uiPages = new List<iVsUIPage>();
		// Registration order fixes each page's list index and must follow the VsUIPage enum
		// declaration order.
		GetVsUIPage<VsUIPage_AboutWeltafen>("AboutWeltafen");
		GetVsUIPage<VsUIPage_ExplanationOfLocationPermission>("ExplanationOfLocationPermission");
		GetVsUIPage<VsUIPage_SignUpForm>("SignUpForm");
		GetVsUIPage<VsUIPage_Login>("Login");
		GetVsUIPage<VsUIPage_EnterEmailResetPassword>("EnterEmailResetPassword");
		GetVsUIPage<VsUIPage_TurnOnLocationPopUp>("TurnOnLocationPopUp");
		GetVsUIPage<VsUIPage_ChallengesAndPrizes>("ChallengesAndPrizes");
		GetVsUIPage<VsUIPage_ChallengeDetails>("ChallengeDetails");
		GetVsUIPage<VsUIPage_ChallengeInProgressDetails>("ChallengeInProgressDetails");
		GetVsUIPage<VsUIPage_PrizeDetailsPopUp>("PrizeDetailsPopUp");
		GetVsUIPage<VsUIPage_PrizeDetailsAction>("PrizeDetailsAction");
		GetVsUIPage<VsUIPage_SweepstakeDetails>("SweepstakeDetails");
		GetVsUIPage<VsUIPage_ChallengeWon>("ChallengeWon");
		GetVsUIPage<VsUIPage_AccountSettings>("AccountSettings");
		GetVsUIPage<VsUIPage_ChangePassword>("ChangePassword");
		GetVsUIPage<VsUIPage_AlmostThere>("AlmostThere");
		GetVsUIPage<VsUIPage_TimeOut>("TimeOut");
		GetVsUIPage<VsUIPage_SweepstakesEmailSent>("SweepstakesEmailSent");
		GetVsUIPage<VsUIPage_PasswordChangedSuccessfully>("PasswordChangedSuccessfully");
		GetVsUIPage<VsUIPage_NewTOSPopup>("NewTOSPopup");
		GetVsUIPage<VsUIPage_ChallengeStarted>("ChallengeStarted");
		GetVsUIPage<VsUIPage_PasswordResetEmailSent>("PasswordResetEmailSent");
		GetVsUIPage<VsUIPage_GenericMessage>("GenericMessage");
		// Set last, so no page counts as current until SetPage is first called.
		_n_currentPageIndex = -1;
	}
	/// <summary>
	/// When no page is open this casts -1, which is not a named VsUIPage member.
	/// </summary>
	public VsUIPage CurrentPage { get { return (VsUIPage)_n_currentPageIndex; } }
	public iVsUIPage GetPage (VsUIPage targetPage) {
		if(_list_uiPages is null) { return null; }
		int n_target = (int)targetPage;
		// Values beyond the registered pages return null instead of throwing.
		if(n_target >= _list_uiPages.Count) {
			return null;
		}
		return _list_uiPages[n_target];
	}
	public void SetPage (VsUIPage targetPage, bool b_hide_other_pages=true) {
		int n_target = (int)targetPage;
		// Selecting the current page again does nothing: no callbacks fire and other pages keep
		// their state.
		if(_n_currentPageIndex == n_target) { return; }
		int n_previous = _n_currentPageIndex;
		VsUIPage previousPage = (VsUIPage)n_previous;
		// Updated before the loop so that ExitTo receives the new page through CurrentPage.
		_n_currentPageIndex = n_target;
		// Pages are visited in index order, so entering can run before exiting. For example, going
		// from ChallengesAndPrizes (6) to Login (3) enters Login at p=3 before ChallengesAndPrizes
		// exits at p=6. With no previous page (-1), EnterFrom receives (VsUIPage)-1.
		for(int p = 0; p < _list_uiPages.Count; ++p) {
			if(p == n_previous) {
				_list_uiPages[p].ExitTo(CurrentPage);
				// Fires after the page's own ExitTo; with no previous page this branch is never
				// reached, so no exit callback fires.
				VsCallbackManager.Singleton.Call(previousPage, EnterOrExit.Exit);
			} else if(p == n_target) {
				_list_uiPages[p].EnterFrom(previousPage);
				// Fires after the page's own EnterFrom has run.
				VsCallbackManager.Singleton.Call(targetPage, EnterOrExit.Enter);
			} else if(b_hide_other_pages == true) {
				_list_uiPages[p].Hide();
			}
		}
	}
	public void CloseAll() {
		// Resets to no current page without calling ExitTo or firing exit callbacks; the pages are
		// only hidden.
		_n_currentPageIndex = -1;
		for(int i = 0; i < _list_uiPages.Count; ++i) {
			_list_uiPages[i].Hide();
		}
	}
	//DEBUG functions
	public void DEBUG_DecrementPage () {
		int currentPage = (int)CurrentPage;
		currentPage--;
		// Starting from -1, decrementing gives -2 and wraps to the last page, GenericMessage (22).
		if(currentPage < 0) {
			currentPage = _list_uiPages.Count - 1;
		}
		SetPage((VsUIPage)currentPage, true);
	}
	public void DEBUG_IncrementPage () {
		int currentPage = (int)CurrentPage;
		currentPage++;
		// Incrementing from 22 gives 23, which equals Count and wraps to 0; from -1 it gives 0
		// directly.
		if(currentPage >= _list_uiPages.Count) {
			currentPage = 0;
		}
		SetPage((VsUIPage)currentPage, true);
	}
	private void GetVsUIPage<T> (string str_gameobjectName) where T : iVsUIPage {
		// If the child is missing, t is null and the next call throws, which aborts construction.
		Transform t = _tr_root.Find(str_gameobjectName);
		iVsUIPage page = t.GetComponent<iVsUIPage>();
		// For each page, InitCommon runs before InitCustom, and both run before the page is
		// stored.
		page.InitCommon();
		page.InitCustom();
		_list_uiPages.Add(page);
	}
	public void CustomFixedUpdate () {
		// Every registered page is ticked, whether or not it is current.
		for(int i = 0; i < _list_uiPages.Count; ++i) {
			_list_uiPages[i].CustomFixedUpdate();
		}
	}
	/// <summary>
	/// Raw index, which is -1 when no page is current.
	/// </summary>
	public int CurrentPageIndex { get { return _n_currentPageIndex; } }
}
}
