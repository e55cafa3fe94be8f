/*
 * Picks the Unity camera for each display and lets a developer swap between the main and guesser
 * views with the T key. The main camera is looked up once and cached, while the secondary camera
 * is fetched on each call from the Airplay or Cast manager that matches the active connection.
 */
using UnityEngine;

public static class CameraHelper
{
    private static Camera _mainCamera;

    /// <summary>
    /// Input.GetKeyDown is true only in the frame the key goes down, so this must be called every
    /// frame to catch presses; it does nothing without a local secondary display.
    /// </summary>
    public static void UpdateCameraToggler()
    {
        if (SOLBEZO.HasLocalSecondaryDisplay() && Input.GetKeyDown(KeyCode.T))
        {
            ToggleCameraShownInEditor();
        }
    }

    public static void ToggleCameraShownInEditor()
    {
        if (GetMainCamera().gameObject.activeSelf)
        {
            // Switch to Guesser Camera
            if (GetGuesserCamera().targetTexture != null)
            {
                // Clearing the target texture makes the guesser camera draw to the screen instead
                // of into a texture.
                GetGuesserCamera().targetTexture = null;
            }

            GetMainCamera().gameObject.SetActive(false);
            GetGuesserCamera().gameObject.SetActive(true);

            if (GetGuesserCamera().GetComponent<AudioListener>() == null)
            {
                GetGuesserCamera().gameObject.AddComponent<AudioListener>();
            }
        }
        else
        {
            // Switch to Main Camera
            GetMainCamera().gameObject.SetActive(true);
        }
    }

    private static Camera GetMainCamera()
    {
        // Unity's null check also treats a destroyed camera as null, so the cache is refilled from
        // Camera.main once the old camera is gone; a failed lookup logs and is retried on the next
        // call.
        if (_mainCamera == null)
        {
            _mainCamera = Camera.main;

            if (_mainCamera == null)
            {
                Debug.LogError("Can't find main camera!");
            }
        }

        return _mainCamera;
    }

    public static Camera GetCameraFromDisplayType(SOLBEZODisplayType displayType)
    {
        Camera camera = null;

        if (displayType == SOLBEZODisplayType.Primary)
        {
            camera = GetMainCamera();
        }
        else
        {
            camera = GetSecondaryDisplayCamera();
        }

        return camera;
    }

    public static Camera GetSecondaryDisplayCamera()
    {
        if (SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.Airplay)
        {
            return SOLBEZOAirplayHelper.Singleton().airplayCamera;
        }
        else if (SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.Cast)
        {
            return SOLBEZOCastRemoteDisplayManager.Singleton().RemoteDisplayCamera;
        }
        else
        {
            // Any connection other than Airplay or Cast logs an error and falls back to
            // Camera.main.
            Debug.LogErrorFormat("Not implemented: getting guesser camera for connection type {0}.",
                SOLBEZO.GetActiveConnectionType().ToString());

            return Camera.main;
        }
    }

    public static Camera GetGuesserCamera()
    {
        Camera camera = null;

        if (SOLBEZO.HasLocalSecondaryDisplay())
        {
            camera = GetSecondaryDisplayCamera();
        }
        else
        {
            camera = Camera.main;
        }

        return camera;
    }
}
