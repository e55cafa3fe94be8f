/*
 * Shows a stream of small player photos that drift across the screen while photos are being
 * accepted, and acknowledges every incoming image over the SOLBEZO network layer. Images arrive
 * either as whole textures or as chunks that ImageCompressionHelper reassembles. Each one becomes
 * a PhotoStreamPhotoDisplay placed at a random x inside the padded container, animated from the
 * start y to the end y, and destroyed when its animation finishes. Enter and Exit open and close
 * acceptance. AnimatePhotostreamOut shrinks every tracked photo and fades the current label, then
 * clears the photos and raises OnAnimatePhotostreamOutComplete.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;


public class GuesserTakePhotoContainer : RectTransformBehaviour
{
    #region References
    [Header("References")]
    [SerializeField]
    protected TextMeshProUGUI _newPlayerTakePhotoLabel = null;
    [SerializeField]
    protected TextMeshProUGUI _retakePhotoLabel = null;
    [SerializeField]
    protected RectTransform _photoStreamContainer = null;
    [SerializeField]
    protected PhotoStreamPhotoDisplay _photoDisplayPrefab = null;
    [SerializeField]
    protected RectTransform _verticalStartPos = null;
    [SerializeField]
    protected RectTransform _verticalEndPos = null;
    #endregion // References


    #region Config
    [Header("Config")]
    [SerializeField]
    protected float _horizontalPadding;
    #endregion // Config


    #region Animation
    [Header("Animations")]
    [SerializeField]
    protected float _travelAcrossScreenTime;
    [SerializeField]
    protected float _animateOutTime;
    [SerializeField]
    protected float _textFadeTime;
    #endregion // Animation


    #region Private Variables
    private LargeFileChunker _largeFileChunker = null;
    /// <summary>
    /// Photos currently on screen; the completion handler and ClearAllPhotoDisplays destroy only
    /// displays that are in this list.
    /// </summary>
    protected List<PhotoStreamPhotoDisplay> _photoDisplays = new List<PhotoStreamPhotoDisplay>();
    /// <summary>
    /// Label faded in by the last AnimateIn call and faded out by AnimatePhotostreamOut, which
    /// needs one of those calls to have run first.
    /// </summary>
    protected TextMeshProUGUI _currentLabel = null;
    /// <summary>
    /// While false, incoming images are still acknowledged but are not shown.
    /// </summary>
    protected bool _acceptingPhotos = false;
    #endregion // Private Variables


    #region Events
    public UnityEvent OnAnimatePhotostreamOutComplete = null;
    #endregion // Events


    public void EnterNewPlayerTakePhoto()
    {
        PrimaryGradientController.Singleton().StartGradientTransition("coolGradient");

        Enter();
    }
    public void ExitNewPlayerTakePhoto()
    {
        Exit();
    }
    public void EnterRetakePhoto()
    {
        Enter();
    }
    public void ExitRetakePhoto()
    {
        Exit();
    }
    protected void Enter()
    {
        _photoDisplays.Clear();

        _acceptingPhotos = true;
    }
    protected void Exit()
    {
        ClearAllPhotoDisplays();

        _acceptingPhotos = false;
    }

    public void GetSmallImageTexture(Texture texture)
    {
        // The receipt is sent in both branches, so an image is acknowledged even when it is
        // dropped.
        if (_acceptingPhotos)
        {
            InstantiatePhotoDisplay(texture);

            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendReceiptOfImage();
        }
        else
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendReceiptOfImage();
        }
    }
    public void GetSmallImageChunk(int position, int length, byte[] chunk)
    {
		if (_acceptingPhotos)
        {
            Texture2D playerPhoto = ImageCompressionHelper.Singleton().GetImageChunk(position, length, chunk);

            // No receipt is sent while GetImageChunk returns null; a receipt follows only a call
            // that yields a texture.
            if (playerPhoto != null)
            {
                InstantiatePhotoDisplay(playerPhoto);

                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendReceiptOfImage();
            }
        }
        else
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSendReceiptOfImage();
        }
    }

    protected void InstantiatePhotoDisplay(Texture texture)
    {
        PhotoStreamPhotoDisplay newPhoto = Instantiate(_photoDisplayPrefab, _photoStreamContainer, false);

        newPhoto.SetImage(texture);

        // Turning the object off and on reruns its OnDisable and OnEnable before it is positioned.
        newPhoto.gameObject.SetActive(false);
        newPhoto.gameObject.SetActive(true);

        // Half the photo width, so the range keeps the whole photo inside the padded container.
        // Example: a 1000 wide container, padding 50 and a 200 wide photo give x between -350 and
        // 350.
        float photoWidth = newPhoto.rectTransform.rect.width / 2;

        float photoStreamWidth = _photoStreamContainer.rect.width;

        float randomXPos = Random.Range(
            -photoStreamWidth / 2f + _horizontalPadding + photoWidth,
            photoStreamWidth / 2f - _horizontalPadding - photoWidth);

        // The int overload excludes 2, so this is 0 or 1; on 0 the photo becomes the first sibling
        // and draws behind the others.
        int randomSiblingIndex = Random.Range(0, 2);

        if (randomSiblingIndex == 0)
        {
            newPhoto.transform.SetAsFirstSibling();
        }

        Vector2 startPos = new Vector2(randomXPos, _verticalStartPos.anchoredPosition.y);

        newPhoto.rectTransform.anchoredPosition = startPos;

        newPhoto.OnAnimateComplete += HandlePhotoDisplayAnimateComplete;

        newPhoto.AnimateAcrossScreen(_verticalEndPos.anchoredPosition.y, _travelAcrossScreenTime);

        _photoDisplays.Add(newPhoto);
    }
    protected void HandlePhotoDisplayAnimateComplete(PhotoStreamPhotoDisplay photoDisplay)
    {
        // The check skips displays that are no longer tracked, such as ones already destroyed by
        // ClearAllPhotoDisplays, so none is destroyed twice.
        if (_photoDisplays.Contains(photoDisplay) == true)
        {
            _photoDisplays.Remove(photoDisplay);

            photoDisplay.DestroyPhotoDisplayAndTexture();
        }
    }

    public void RetakePhotoAnimateIn()
    {
        _retakePhotoLabel.DOFade(1f, _textFadeTime);

        _currentLabel = _retakePhotoLabel;
    }
    public void TakeNewPhotoAnimateIn()
    {
        _newPlayerTakePhotoLabel.DOFade(1f, _textFadeTime);

        _currentLabel = _newPlayerTakePhotoLabel;
    }


    public void AnimatePhotostreamOut()
    {
        // Join runs every scale tween and the label fade in parallel, so OnComplete fires after
        // the longer of _animateOutTime and _textFadeTime; with no photos only the fade runs.
        Sequence theseq = DOTween.Sequence();

        for (int i = 0; i < _photoDisplays.Count; i++)
        {
            theseq.Join(
                _photoDisplays[i].rectTransform.DOScale(0f, _animateOutTime));
        }

        theseq.Join(
            _currentLabel.DOFade(0f, _textFadeTime));

        theseq.OnComplete(HandleAnimatePhotostreamOutComplete);
    }

    protected void HandleAnimatePhotostreamOutComplete()
    {
        ClearAllPhotoDisplays();

        OnAnimatePhotostreamOutComplete.Invoke();
    }

    /// <summary>
    /// Destroys each tracked display together with its texture, then empties the list.
    /// </summary>
    protected void ClearAllPhotoDisplays()
    {
        for (int i = 0; i < _photoDisplays.Count; i++)
        {
            _photoDisplays[i].DestroyPhotoDisplayAndTexture();
        }

        _photoDisplays.Clear();
    }
}
