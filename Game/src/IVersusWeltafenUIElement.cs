/// <summary>
/// UI element contract with Init, RefreshAppearance and a SetActive toggle.
/// </summary>
public interface IVersusWeltafenUIElement
{
	void Init();

	void RefreshAppearance();

	void SetActive(bool bIsActive);
}
