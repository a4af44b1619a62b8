/*
 * Numeric codes for the two mail categories, system and friend.
 */
using BrateLix;
using BrateLix.Net.Command;

namespace BrateLix.Scene.Mail
{
	public class MailType
	{
		public const int SYSTEM = 1;

		public const int FRIEND = 2;
	}
}
