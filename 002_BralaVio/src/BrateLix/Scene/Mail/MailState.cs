/*
 * Numeric mail states; MailManager drops a held mail in AWARD state.
 */
namespace BrateLix.Scene.Mail
{
	public class MailState
	{
		public const int NEW = 1;

		public const int AWARD = 2;
	}
}
