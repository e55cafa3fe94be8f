/*
 * Timer contract: Tick returns an IEnumerator, so it can run as a coroutine, and a float delay is
 * exposed with it.
 */
using System.Collections;

public interface ITimer
{
	IEnumerator Tick();

	float delay { get; }
}
