/*
 * Drives one pack tile on the pack-select screen: given a trivia pack, a lock flag and whether the
 * player holds an active pass, it shows either the pack's small art or a title-and-background
 * fallback, then fills in a difficulty label. An active pass overrides the lock. The unlocked path
 * destroys the visuals it does not use, so a later call on the same tile cannot bring them back.
 * The difficulty label takes its color and name from the shared difficulty config, reads Random
 * for the database's random-pack template, and can reposition itself on the input-role device.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PackSelectButton : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected RectTransform _packButtonContainer = null;
    [SerializeField] protected TextMeshProUGUI _packTitleText = null;
    [SerializeField] protected Button _packUIButton = null;
    [SerializeField] protected Image _defaultBackground = null;
    [SerializeField] protected Image _packButtonArt = null;
    [SerializeField] protected GameObject _placeholderArtText = null;
    [SerializeField] protected GameObject _packSelectNotificationObject = null;
    [SerializeField] protected RectTransform _lockGraphicsContainer = null;
    
    
    [Header("Difficulty References")]
    [SerializeField] protected RectTransform _difficultySnipeObject;
    [SerializeField] protected Image _difficultyBackground;
    [SerializeField] protected TextMeshProUGUI _difficultyText;
    [SerializeField] protected bool _useTyperSnipeSettings = false;
    [SerializeField] protected Vector3 _typerSnipeLocalScale;
    [SerializeField] protected Vector2 _typerSnipeAnchoredPos;

    [Header("Settings")]
    [SerializeField] protected float _parallaxDepth = 0;


    public Button packUIButton { get { return _packUIButton; } }

    [HideInInspector] public TriviaPack triviaPack;
    /// <summary>
    /// Set on every visuals setup; it makes the difficulty label read Random instead of the pack's
    /// own difficulty.
    /// </summary>
    protected bool _isRandomPackButton = false;

    //Setup
    public void SetPackButtonVisuals(TriviaPack pack, bool isLocked, Vector2 anchoredPosOffset, bool hasActivePass) {
        // Moves the inner container first, then applies the same visuals as the three-argument
        // overload.
        SetAnchoredPosOffset(anchoredPosOffset);
        SetPackButtonVisuals(pack, isLocked, hasActivePass);
    }

    public void SetAnchoredPosOffset(Vector2 anchoredPosOffset) {
        // With no container assigned, the offset is ignored.
        if (_packButtonContainer != null)
        {
            _packButtonContainer.anchoredPosition = anchoredPosOffset;
        }
    }

    public void SetPackButtonVisuals(TriviaPack pack, bool isLocked, bool hasActivePass)
    {
        // Compared by reference, so only that exact template object counts as the random pack.
        bool isRandomPack = pack == TriviaPackDatabase.Singleton().randomPackArtTemplate;
        _isRandomPackButton = isRandomPack;
        triviaPack = pack;

        //Check for a pass
        if (isLocked && hasActivePass)
        {
            // With the lock cleared here, the pack takes the unlocked branch below and the locked
            // branch is skipped.
            isLocked = false;
        }

        //Unlocked packs
        if (!isLocked)
        {
            //Check pack for art
            if (pack.packArtSmall != null)
            {
                //Disable text and background
                _packTitleText.gameObject.SetActive(false);
                _placeholderArtText.gameObject.SetActive(false);
                _defaultBackground.gameObject.SetActive(false);

                //Destroy text and background
                Destroy(_packTitleText);
                // _packTitleText is a component, so only its text component is removed and its
                // inactive object stays; _placeholderArtText is a GameObject and is removed whole.
                // Both removals happen at the end of the frame.
                Destroy(_placeholderArtText);

                //Set pack art
                _packButtonArt.sprite = pack.packArtSmall;
            }
            //No art
            else
            {
                //Set pack title
                _packTitleText.text = pack.packName;

                //Enable title and background
                _packTitleText.gameObject.SetActive(true);
                _placeholderArtText.gameObject.SetActive(true);
                _defaultBackground.gameObject.SetActive(true);

                //Destroy art
                Destroy(_packButtonArt);
            }
        }
        //Locked packs with art
        else if(pack.packArtSmall != null)
        {
            if(pack != null)
            {
                //Show the pack art
                _packButtonArt.sprite = pack.packArtSmall;
                // A white tint shows the sprite in its own colors.
                _packButtonArt.color = Color.white;
                _packButtonArt.gameObject.SetActive(true);
            }
            //Hide the pack art
            else
            {
                _packButtonArt.gameObject.SetActive(false);
            }
        }

        // Runs on every path, including a locked pack without art, which otherwise leaves the
        // prefab's default visuals unchanged.
        SetupDifficulty(pack);
    }

    /// <summary>
    /// Shows the difficulty snipe for a non-null pack and hides it for null, and does nothing when
    /// no snipe object is assigned. It reads _isRandomPackButton, so it must run after that flag is
    /// set.
    /// </summary>
    protected void SetupDifficulty(TriviaPack pack)
    {
        if (_difficultySnipeObject != null)
        {
            if (pack != null)
            {
                if (_useTyperSnipeSettings)
                {
                    // The typer scale and position apply only on the device whose screen-flow role
                    // is Input; other roles keep the prefab's layout.
                    if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
                    {
                        _difficultySnipeObject.transform.localScale = _typerSnipeLocalScale;
                        _difficultySnipeObject.anchoredPosition = _typerSnipeAnchoredPos;
                    }
                }

                PackDifficulty difficulty = pack.packDifficulty;

                if (_isRandomPackButton)
                {
                    difficulty = PackDifficulty.Random;
                }

                _difficultySnipeObject.gameObject.SetActive(true);
                _difficultyBackground.color = PackDifficultyConfig.Singleton().GetPackDifficultyColor(difficulty);
                _difficultyText.text = PackDifficultyConfig.Singleton().GetPackDifficultyName(difficulty);
                ContentSizeFitter sizingTool = _difficultyText.GetComponent<ContentSizeFitter>();
                if (sizingTool != null)
                {
                    // Forces a layout pass so the fitter sizes the label to its new text, then
                    // disables the fitter so that measured size is kept.
                    Canvas.ForceUpdateCanvases();
                    sizingTool.enabled = false;
                }
            }
            else
            {
                _difficultySnipeObject.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shortcut for an unlocked pack; subclasses may override it.
    /// </summary>
    public virtual void SetPackButtonVisuals(TriviaPack pack, bool hasActivePass)
    {
        SetPackButtonVisuals(pack, false, hasActivePass);
    }

    public void SetPackSelectNotificationActive(bool value)
    {
        // A tile without a notification object ignores the call.
        if (_packSelectNotificationObject != null)
        {
            _packSelectNotificationObject.SetActive(value);
        }
    }

}
