/*
 * Runs the connection flow as a stack of page instances. GoToPage builds a page from the config
 * and parents it under the page or overlay root. It hands the outgoing and incoming pages to the
 * transition animator, pushes the new page and calls its Init. PopPage removes the top page and
 * animates back to the one beneath. Init must run first: it sets the static singleton that pages
 * reach in their own Init, then opens the Opening page.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConnectionPageManager : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected ConnectionPageConfig _pageConfig = null;
    [SerializeField]
    protected ConnectionPageTransitionAnimator _transitionAnimator = null;
    [SerializeField]
    protected RectTransform _pageParent = null;
    [SerializeField]
    protected RectTransform _overlayParent = null;
    [SerializeField]
    protected RoomCodeEntryWidget _codeEntry = null;

    protected static ConnectionPageManager _singleton = null;

    protected Stack<ConnectionPage> _connectionPageStack = new Stack<ConnectionPage>();

    public RoomCodeEntryWidget codeEntry { get { return _codeEntry; } }


    public ConnectionPageManager Init()
    {
        // This is set before GoToFirstPage because the first page's Init reaches back through
        // Singleton() for the code entry widget.
        _singleton = this;
        GoToFirstPage();

        return this;
    }

    public ConnectionPage GoToPage(ConnectionPageType pageType, ConnectionPageTransitionType transitionType = ConnectionPageTransitionType.None)
    {
        ConnectionPage newPageInstance = _pageConfig.InstantiatePage(pageType);

        if (newPageInstance != null)
        {
            if (newPageInstance is OverlayPage)
            {
                newPageInstance.transform.SetParent(_overlayParent, false);
            }
            else
            {
                newPageInstance.transform.SetParent(_pageParent, false);
            }

            ConnectionPage pageToTransitionOut = null;
            // A normal transition pops the old page, dropping it from history. An Overlay
            // transition only peeks, leaving the old page under the new one so PopPage can return
            // to it.
            if (_connectionPageStack.Count > 0)
            {
                if (transitionType != ConnectionPageTransitionType.Overlay)
                {
                    pageToTransitionOut = _connectionPageStack.Pop();
                }
                else
                {
                    pageToTransitionOut = _connectionPageStack.Peek();
                }
            }

            _transitionAnimator.DoTransitionAnimation(pageToTransitionOut, newPageInstance, transitionType);

            _connectionPageStack.Push(newPageInstance);

            // Init runs after the push, so during Init this page is already the current page.
            newPageInstance.Init();
        }
        else
        {
            Debug.LogFormat("Page '{0}' not yet implemented", pageType);
        }

        return newPageInstance;
    }

    public void PopPage()
    {
        // This check keeps at least one page on the stack. The page beneath is only passed to the
        // animator as the destination and gets no second Init call.
        if (_connectionPageStack.Count > 1)
        {
            ConnectionPage pageToTransitionOut = _connectionPageStack.Pop();
            ConnectionPage pageToTransitionTo = _connectionPageStack.Peek();

            _transitionAnimator.DoTransitionAnimation(pageToTransitionOut, pageToTransitionTo, ConnectionPageTransitionType.RemoveOverlay);
        }
        else
        {
            Debug.LogError("Can't pop a page if it's the only page in the stack.");
        }
    }

    protected void GoToFirstPage()
    {
        GoToPage(ConnectionPageType.Opening);
    }

    public void SetCurrentPageInteractable(bool value)
    {
        ConnectionPage currentPage = GetCurrentPage();

        if (currentPage != null)
        {
            currentPage.SetInteractable(value);
        }
    }

    protected ConnectionPage GetCurrentPage()
    {
        ConnectionPage currentPage = null;

        if (_connectionPageStack.Count > 0)
        {
            currentPage = _connectionPageStack.Peek();
        }
        else
        {
            Debug.LogError("Trying to get current page when page stack is empty!");
        }

        return currentPage;
    }

    public static ConnectionPageManager Singleton()
    {
        return _singleton;
    }
}
