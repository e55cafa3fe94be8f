/*
 * Interface that draws one list item, given whether its row is odd and whether it is selected.
 */
namespace Ixverix.DeviceConsole
{
	public interface ItemDrawer
	{
		void Draw(object item, bool isOddRow, bool isSelected);
	}
}
