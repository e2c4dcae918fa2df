// Stand-in for Stan's Assets' AndroidSocialGate: the mail composer, recorded in a list a test can read.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Android's share intents. No mail app opens: each mail asked for is logged and kept in SentMails.
/// </summary>
public class AndroidSocialGate
{
	/// <summary>
	/// A mail the game asked to send.
	/// </summary>
	public class Mail
	{
		public string chooserTitle;
		public string body;
		public string subject;
		public string recipients;
		public Texture2D image;
	}

	/// The mails asked for, oldest first.
	public static readonly List<Mail> SentMails = new List<Mail>();

	public static void SendMail(string chooserTitle, string body, string subject, string recipients, Texture2D image)
	{
		Mail mail = new Mail();
		mail.chooserTitle = chooserTitle;
		mail.body = body;
		mail.subject = subject;
		mail.recipients = recipients;
		mail.image = image;
		SentMails.Add(mail);
		Debug.Log("Mail: " + subject);
	}
}
