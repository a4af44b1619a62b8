/*
 * Keeps the player's mailbox as a dictionary keyed by mail id, updated from server command 59002.
 */
using System.Collections.Generic;
using BrateLix;
using BrateLix.Net;
using BrateLix.Net.Command;

namespace BrateLix.Scene.Mail
{
	public class MailManager : BaseManager
	{
		public static MailManager _instance;

		public Dictionary<int, MailVO> mailList = new Dictionary<int, MailVO>();

		/// <summary>
		/// Created on first access.
		/// </summary>
		public static MailManager Instance
		{
			get
			{
				if (MailManager._instance == null)
				{
					MailManager._instance = new MailManager();
				}
				return MailManager._instance;
			}
		}

		/// <summary>
		/// Only command 59002 is handled, and it is merged into the list rather than replacing it.
		/// </summary>
		public override void OnReceiveServerData(int cmd, BaseCommand data)
		{
			int num = cmd;
			if (num == 59002)
			{
				this.UpdateMailList((SCMD59002)data);
			}
		}

		/// <summary>
		/// Replaces the whole mailbox with the mails in the batch.
		/// </summary>
		public void ResetMailList(SCMD59002 data)
		{
			this.mailList.Clear();
			foreach (MailVO current in data.mailList)
			{
				this.mailList.Add(current.id, current);
			}
		}

		/// <summary>
		/// A mail already held is replaced, or removed when its state is 2, matching
		/// MailState.AWARD; an id not yet held is added.
		/// </summary>
		public void UpdateMailList(SCMD59002 data)
		{
			foreach (MailVO current in data.mailList)
			{
				if (this.mailList.ContainsKey(current.id))
				{
					if (current.state == 2)
					{
						this.mailList.Remove(current.id);
					}
					else
					{
						this.mailList[current.id] = current;
					}
				}
				else
				{
					this.mailList.Add(current.id, current);
				}
			}
		}
	}
}
