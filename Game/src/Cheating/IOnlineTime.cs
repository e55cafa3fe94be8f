/*
 * Interface that pairs a url with a method turning a response string into a timestamp string.
 */
namespace Cheating
{
	public interface IOnlineTime
	{
		string url { get; }

		string Timestamp(string response);
	}
}
