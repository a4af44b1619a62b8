namespace Welrinex.GameBase.SDK
{
	// Callback of a TimerManager timer, raised each time its interval has passed.
	public delegate void TimerEvent();
}
