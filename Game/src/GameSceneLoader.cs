/*
 * Caps the frame rate at 60 and loads the "Game" scene once Unity's splash screen has finished.
 * Start checks this first, and Update then polls each frame.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class GameSceneLoader : MonoBehaviour
{
	protected bool _waitingOnSplashScreen;

    void Start()
    {
		Application.targetFrameRate = 60;
		_waitingOnSplashScreen = !SplashScreen.isFinished;

		if(!_waitingOnSplashScreen)
		{
			LoadGameScene();
		}
    }

	void Update()
	{
		if(_waitingOnSplashScreen && SplashScreen.isFinished)
		{
			_waitingOnSplashScreen = false;
			LoadGameScene();
		}
	}

	protected void LoadGameScene()
	{
        SceneManager.LoadScene("Game");
    }
}
