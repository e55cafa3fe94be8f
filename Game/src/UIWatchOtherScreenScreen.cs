/// <summary>
/// Screen with no behaviour beyond what UIScreen provides.
/// </summary>
public class UIWatchOtherScreenScreen : UIScreen
{
	
}
