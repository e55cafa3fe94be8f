using UnityEngine;
using AndroidRuntimePermissionsNamespace;

/// <summary>
/// Shows the front camera's feed in a RawImage, matches the feed's rotation and mirroring on
/// screen, and builds upright Texture2D snapshots from it.
/// </summary>
public class CameraImage : UnityEngine.UI.RawImage
{
    public RectTransform container;

    protected WebCamTexture _webcamTexture = null;

    private bool _cameraInitialized = false;
    public bool cameraInitialized { get { return _cameraInitialized; } }

    private float _cameraRotationAngle;
    private bool _cameraMirroredVertically;

    private Vector2 _cameraResolution = Vector2.zero;

    public TMPro.TextMeshProUGUI cameraDebugText;

    public bool resizeToFillContainer = true;

    protected override void Start()
    {
        base.Start();

        Init();
    }

    /// <summary>
    /// Checks if the Android camera permission is granted.
    /// </summary>
    /// <returns>True if the permission is granted, false if not.</returns>
    private bool CheckAndroidCameraRuntimePermission()
    {
        AndroidRuntimePermissions.Permission permission = AndroidRuntimePermissions.CheckPermission("android.permission.CAMERA");
        if (permission == AndroidRuntimePermissions.Permission.Granted)
        {
            return true;
        }

        return false;
    }

    protected void Init()
    {
        // On Android without the camera permission, _webcamTexture stays null, so Update never
        // finishes initialization and GenerateTextureFromCamera returns a 2x2 placeholder.
        if (Application.platform == RuntimePlatform.Android && !CheckAndroidCameraRuntimePermission()) {
            Debug.LogWarning("Android camera access denied. Can't finish CameraImage initialization");
            return;
        }

        string webcamName = string.Empty;

        WebCamDevice[] devices = WebCamTexture.devices;

        // The last front-facing device wins; with none, the name stays empty and WebCamTexture is
        // created with that empty name.
        for (int i = 0; i < devices.Length; i++)
        {
            if (devices[i].isFrontFacing)
            {
                webcamName = devices[i].name;
            }
        }

        _webcamTexture = new WebCamTexture(webcamName);

        // The larger screen side is requested for both width and height, e.g. 1080x1920 asks for
        // 1920x1920, and the device picks its nearest supported size.
        int requestedSize = 0;
        if (Screen.height >= Screen.width)
        {
            requestedSize = Screen.height;
        }
        else
        {
            requestedSize = Screen.width;
        }

        _webcamTexture.requestedHeight = requestedSize;
        _webcamTexture.requestedWidth = requestedSize;

        _webcamTexture.Play();
        texture = _webcamTexture;

        // The size read here may not be the real feed size yet, so Update reads it again once the
        // texture reports more than 16 pixels on each side.
        _cameraResolution = new Vector2(texture.width, texture.height);
    }

    /// <summary>
    /// Does nothing before Init has created the texture, or when permission was refused.
    /// </summary>
    public void TogglePauseState(bool paused)
    {
        if (_webcamTexture != null)
        {
            if (paused)
            {
                _webcamTexture.Pause();
            }
            else
            {
                _webcamTexture.Play();
            }
        }
    }

    /// <summary>
    /// Returns an RGB24 snapshot cropped to a centred square when filling the container, mirrored
    /// and rotated to match what is shown on screen.
    /// </summary>
    public Texture2D GenerateTextureFromCamera()
    {
        if (_webcamTexture == null)
        {
            return new Texture2D(2, 2, TextureFormat.RGB24, false);
        }

        Texture2D tex;
        Color[] pixels;

        //Determine the texture width and height
        int textureWidth = _webcamTexture.width;
        int textureHeight = _webcamTexture.height;

        //If we're resizing to fill the container, crop some extra pixels so the output matches the container's aspect ratio
        if (resizeToFillContainer && container != null)
        {
            // Passes the feed's rotation so that a feed turned 90 degrees is compared with the
            // container's sides swapped.
            Vector2 croppedSize = ResizeVector2ToFit(new Vector2(container.rect.width, container.rect.height), new Vector2(_webcamTexture.width, _webcamTexture.height), false, 0, _cameraRotationAngle);

            if (_cameraRotationAngle % 180 != 0)
            {
                croppedSize = new Vector2(croppedSize.y, croppedSize.x);
            }

            //Determine the texture width and height
            textureWidth = Mathf.FloorToInt(croppedSize.x);
            textureHeight = Mathf.FloorToInt(croppedSize.y);

            //Convert to a square output by shaving off extra pixels until the output is the same aspect ratio
            if (textureWidth > textureHeight)
            {
                textureWidth = textureHeight;
            }
            else if (textureHeight > textureWidth)
            {
                textureHeight = textureWidth;
            }

            // Centre offsets: a 640x480 feed cropped to 480x480 starts reading at (80, 0).
            pixels = _webcamTexture.GetPixels((_webcamTexture.width - textureWidth) / 2, (_webcamTexture.height - textureHeight) / 2, textureWidth, textureHeight);
        }
        else
        {
            pixels = _webcamTexture.GetPixels();
        }

        //If a correction to the webcam's mirroring is needed, do it first
        pixels = MirrorTexture2DPixels(pixels, textureWidth, textureHeight, true, _cameraMirroredVertically);

        //Do the rotation after the cropping because then we can lose data that would have been cut off anyway and not worry about offcuts
        pixels = RotateTexture2DPixels(pixels, textureWidth, textureHeight, _cameraRotationAngle);

        //If the output is rotated 90 degrees, make sure we adjust the width and height of the generated texture
        if (_cameraRotationAngle % 180 != 0)
        {
            int tempSwap = textureWidth;
            textureWidth = textureHeight;
            textureHeight = tempSwap;
        }

        //Create the final output
        tex = new Texture2D(textureWidth, textureHeight, TextureFormat.RGB24, false);
        tex.SetPixels(pixels);
        tex.Apply();

        return tex;
    }

    /// <summary>
    /// Rotate an array of color pixels in 90 degree increments
    /// </summary>
    /// <param name="pixels">an array of color pixels</param>
    private Color[] RotateTexture2DPixels(Color[] pixels, int width, int height, float rotationAngle)
    {
        Color[] outputPixels = new Color[width * height];
        // Angles are snapped to 90 degree steps first, so 85 is treated as 90 and 0 or 360 both
        // map to case 0.
        rotationAngle = Mathf.Round(rotationAngle / 90f) * 90; //Round to nearest multiple of 90
        // A negative angle gives a negative remainder here, which fails the check below and leaves
        // the pixels unrotated.
        int wrappedRotation = (Mathf.RoundToInt(rotationAngle / 90) % 4); //Convert to an int between 0 and 3

        //Even a slight deviation from a multiple of 90 in the original angle will cause a
        //glitch by obscuring a part of the image
        if (wrappedRotation > 0 && wrappedRotation <= 3)
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    switch (wrappedRotation)
                    {
                        //Rotate 90
                        case 1:
                            outputPixels[(width - x - 1) * height + y] = pixels[y * width + x];
                            break;
                        //Rotate 180
                        case 2:
                            outputPixels[x * height + y] = pixels[(width - x) * height - y - 1];
                            break;
                        //Rotate 270
                        case 3:
                            outputPixels[x * height + y] = pixels[(height - y - 1) * width + x];
                            break;
                    }
                }
            }
        }
        else {
            //No rotation
            return pixels;
        }

        return outputPixels;
    }

    /// <summary>
    /// Mirror an array of color pixels horizontally and/or vertically (No effect if both bools are false)
    /// </summary>
    /// <param name="pixels">an array of color pixels</param>
    private Color[] MirrorTexture2DPixels(Color[] pixels, int width, int height, bool mirrorHorizontal, bool mirrorVertical)
    {
        Color[] outputPixels = new Color[width * height];

        // Returns the input array itself rather than a copy when no mirroring is requested.
        if (!mirrorHorizontal && !mirrorVertical)
            return pixels;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (mirrorHorizontal && !mirrorVertical)
                {
                    outputPixels[y * width + x] = pixels[width * (y + 1) - x - 1];
                }
                else if (!mirrorHorizontal && mirrorVertical)
                {
                    outputPixels[y * width + x] = pixels[(height - y - 1) * width + x];
                }
                else if (mirrorHorizontal && mirrorVertical)
                {
                    outputPixels[y * width + x] = pixels[(height - y) * width - x - 1];
                }
            }
        }

        return outputPixels;
    }

    /// <summary>
    /// Called once from Update, after the feed reports a real size; container must be assigned by
    /// then.
    /// </summary>
    protected void OnWebcamInitializationComplete()
    {
        MatchCameraRotation();
        MatchCameraMirroring();

        // Sizes the image to cover the container, allowing it to grow past the container, with the
        // sides swapped when the feed is turned 90 degrees.
        rectTransform.sizeDelta = ResizeVector2ToFit(_cameraResolution, new Vector2(container.rect.width, container.rect.height), true, _cameraRotationAngle);

        //Render debug text
        RenderDebugText();
    }

    /// <summary>
    /// Match the rotation of the camera to match that of the texture
    /// </summary>
    protected void MatchCameraRotation()
    {
        // The feed angle is negated to undo the rotation, then wrapped into 0..360, e.g. 90
        // becomes -90 and then 270.
        float rotationAngle = -1 * _webcamTexture.videoRotationAngle;

        //Ensure rotation is between 0 and 360
        if (rotationAngle < 0 || rotationAngle >= 360)
        {
            rotationAngle -= Mathf.Floor(rotationAngle / 360) * 360;
        }
        _cameraRotationAngle = Mathf.Round(rotationAngle / 90) * 90; //Snap to nearest 90 degrees

        // Multiplies onto the current rotation, so each extra call adds the angle again.
        transform.rotation = transform.rotation * Quaternion.AngleAxis(_cameraRotationAngle, Vector3.forward);
    }

    /// <summary>
    /// Match the mirror setting to match that of the camera's texture
    /// </summary>
    protected void MatchCameraMirroring()
    {
        _cameraMirroredVertically = _webcamTexture.videoVerticallyMirrored;

        float scaleMod = 1;
        if (!_cameraMirroredVertically)
        {
            scaleMod = -1;
        }
        // At 0 or 180 degrees the flip is applied on x, otherwise on y, because the image has been
        // turned on screen.
        bool rotatedAcross = (_webcamTexture.videoRotationAngle % 180 == 0);

        transform.localScale = rotatedAcross ? new Vector3(scaleMod, 1, 1) : new Vector3(1, scaleMod, 1);
    }

    /// <summary>
    /// Returns innerVector scaled uniformly. With allowGrowBigger it covers outerVector, e.g. inner
    /// 640x480 with outer 100x100 gives about 133x100; without it, it fits inside. Rotation offsets
    /// that are not multiples of 180 swap the sides before comparing.
    /// </summary>
    protected Vector2 ResizeVector2ToFit(Vector2 innerVector, Vector2 outerVector, bool allowGrowBigger = true, float innerRotationOffset = 0, float outerRotationOffset = 0)
    {
        Vector2 rotatedInnerVector = innerVector;
        bool aRotated = false;
        //If neccessary, account for rotation of the first vector when comparing
        if (innerRotationOffset % 180 != 0)
        {
            rotatedInnerVector = new Vector2(innerVector.y, innerVector.x);
            aRotated = true;
        }

        Vector2 rotatedOuterVector = outerVector;
        if (outerRotationOffset % 180 != 0)
        {
            rotatedOuterVector = new Vector2(outerVector.y, outerVector.x);

            // Rotating only the outer vector inverts which side is matched, so fit and fill trade
            // places.
            if (!aRotated)
            {
                allowGrowBigger = !allowGrowBigger;
            }
        }

        float scaleRequired = 1;
        bool heightIsSmallest = false;
        if (allowGrowBigger)
        {
            heightIsSmallest = rotatedInnerVector.y < rotatedInnerVector.x;
        }
        else
        {
            heightIsSmallest = rotatedInnerVector.y >= rotatedInnerVector.x;
        }

        if (heightIsSmallest)
        {
            scaleRequired = rotatedOuterVector.y / rotatedInnerVector.y;
        }
        else
        {
            scaleRequired = rotatedOuterVector.x / rotatedInnerVector.x;
        }

        return new Vector2(innerVector.x * scaleRequired, innerVector.y * scaleRequired);
    }

    void Update()
    {
        // Before the first frame the texture reports a placeholder size of 16 or less, so
        // initialization waits until it is larger.
        if (!_cameraInitialized && _webcamTexture != null && _webcamTexture.width > 16 && _webcamTexture.height > 16)
        {
            _cameraInitialized = true;
            _cameraResolution = new Vector2(texture.width, texture.height);
            OnWebcamInitializationComplete();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        //Stop all framework libraries from thinking we're still using our web camera feed
        if (_webcamTexture != null)
        {
            // Stopping the feed before destroying the texture releases the device camera.
            _webcamTexture.Stop();
            DestroyImmediate(_webcamTexture, true);
            _webcamTexture = null;
        }
    }

    /// <summary>
    /// Render the camera's resolution, rotation,
    /// and other debug settings to a text element
    /// only if one is assigned
    /// </summary>
    protected void RenderDebugText()
    {
        if (cameraDebugText != null && cameraDebugText.isActiveAndEnabled)
        {
            Debug.Log("Camera Debug Info Updated");
            string debugStr = "Debug Info" +
                "\nCamera Texture Resolution: " + _webcamTexture.width + " x " + _webcamTexture.height +
                "\nRequested Resolution: " + _webcamTexture.requestedWidth + " x " + _webcamTexture.requestedHeight +
                "\nRotation: " + _webcamTexture.videoRotationAngle +
                "\nVertically Mirrored: " + _webcamTexture.videoVerticallyMirrored +
                "\nFilter Mode: " + _webcamTexture.filterMode;

            cameraDebugText.text = debugStr;
        }
    }
}
