/*
 * Serializable settings for a generic page: title and explanation texts, two button labels, flags
 * that choose which elements appear, and three actions.
 */
using System;
namespace Weltafen {
[Serializable]
public struct GenericPageLayout {
	public string Title;
	public string Explanation;
	public string ButtonAText;
	public string ButtonBText;
	public bool IncludeClosePopup;
	public bool IncludeButtonA;
	public bool IncludeButtonB;
	public bool IncludeBackground;
	public Action OnButtonA;
	public Action OnButtonB;
	public Action OnResume;
}
}
