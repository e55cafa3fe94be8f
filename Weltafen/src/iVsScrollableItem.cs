/*
 * Contract for scrollable items of type T: Init, Show with an item, Hide and IsVisible.
 */
namespace Weltafen {
public interface iVsScrollableItem<T> {
	void Init();
	bool IsVisible();
	void Show (T item);
	void Hide ();
}
}
