/*
 * Delegate for an engage reply that carries the response text, an integer status code and an error
 * string.
 */
namespace DeltaDNA
{
	public delegate void EngageResponse(string response, int statusCode, string error);
}
