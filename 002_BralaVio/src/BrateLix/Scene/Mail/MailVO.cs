/*
 * One mailbox entry, keyed by id in MailManager's dictionary.
 */
using BrateLix.Net.Command;

namespace BrateLix.Scene.Mail
{
	public class MailVO
	{
		public int id;

		public int type;

		public string title;

		public string content;

		public string award;

		public int state;

		public int sendtime;
	}
}
