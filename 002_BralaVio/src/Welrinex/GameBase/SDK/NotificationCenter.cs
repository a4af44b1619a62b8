// The shared notification hub that MainManager keeps a reference to.
namespace Welrinex.GameBase.SDK
{
	public class NotificationCenter
	{
		public static readonly NotificationCenter Instance = new NotificationCenter();
	}
}
