/// <summary>
/// Base for intro containers, declaring the four intro stage hooks that each display's intro
/// implements.
/// </summary>
public abstract class IntroContainer : RectTransformBehaviour {
	public abstract void CategoryCallout();
	public abstract void EnterCountdown();
	public abstract void GameplayCallout();
	public abstract void EnterGameplay();
}
