/*
 * Clickable photo that reports its player's ID through OnPressed and remembers a default anchored
 * position that callers restore after moving it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class PlayerPhotoDisplayButton : PlayerPhotoDisplay
{
    public Action<int> OnPressed = delegate (int a) { };

    [SerializeField]
    [HideInInspector]
    protected Button _button;

    protected Vector2 _defaultAnchoredPosition;

    protected override void Awake()
    {
        base.Awake();
        CacheButton();

        // The listener is wired only in play mode because ExecuteInEditMode also runs Awake in the
        // editor; OnDestroy removes it under the same check.
        if( Application.isPlaying )
        {
            _button.onClick.AddListener( HandlePressed );
        }    
    }

    protected override void OnDestroy()
    {
        if( Application.isPlaying )
        {
            _button.onClick.RemoveListener( HandlePressed );
        }

        base.OnDestroy();
    }

    protected void CacheButton()
    {
        if( _button == null )
        {
            _button = gameObject.GetComponent<Button>();
        }
    }

    protected void HandlePressed()
    {
        OnPressed( _playerData.playerID );
    }

    /// <summary>
    /// Called once the button sits at its grid spot; GoToDefaultAnchoredPosition returns it there
    /// after bounces or moves.
    /// </summary>
    public void CacheDefaultAnchoredPosition()
    {
        _defaultAnchoredPosition = rectTransform.anchoredPosition;
    }

    public void GoToDefaultAnchoredPosition()
    {
        rectTransform.anchoredPosition = _defaultAnchoredPosition;
    }
}
