// Stand-in for Outlook's MailItem: an RFC 822 message read and written with MimeKit.
using System;
using System.IO;
using System.Linq;
using AngleSharp.Html.Parser;
using MimeKit;

namespace Microsoft.Office.Interop.Outlook
{
    public class MailItem
    {
        private readonly MimeMessage message;

        internal MailItem(MimeMessage message)
        {
            this.message = message;
            Recipients = new Recipients(message.To);
        }

        public Recipients Recipients { get; private set; }

        public string SenderName
        {
            get { return message.From.Mailboxes.Select(m => m.Name).FirstOrDefault(); }
        }

        public string SenderEmailAddress
        {
            get { return message.From.Mailboxes.Select(m => m.Address).FirstOrDefault(); }
        }

        public string Subject
        {
            get { return message.Subject; }
            set { message.Subject = value; }
        }

        public DateTime ReceivedTime
        {
            get { return message.Date.LocalDateTime; }
        }

        /// <summary>
        /// Unread unless a Status header holds R, the mbox mark for read mail.
        /// </summary>
        public bool UnRead
        {
            get { return !(message.Headers[HeaderId.Status] ?? "").Contains("R"); }
        }

        /// <summary>
        /// The plain text part, else the text of the HTML part, as Outlook gives it.
        /// </summary>
        public string Body
        {
            get { return message.TextBody ?? (message.HtmlBody == null ? null : new HtmlParser().ParseDocument(message.HtmlBody).Body.TextContent); }
            set { message.Body = new TextPart("plain") { Text = value }; }
        }

        public string HTMLBody
        {
            get { return message.HtmlBody ?? message.TextBody; }
            set { message.Body = new TextPart("html") { Text = value }; }
        }

        public string CC
        {
            set { Recipients.AddAll(message.Cc, value); }
        }

        public string BCC
        {
            set { Recipients.AddAll(message.Bcc, value); }
        }

        /// <summary>
        /// Writes the message as a new .eml file into Outbox/, from where SendAndReceive sends it.
        /// </summary>
        public void Send()
        {
            message.Date = DateTimeOffset.Now;
            string name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfffffff") + "-" + Guid.NewGuid().ToString("N") + ".eml";
            message.WriteTo(Path.Combine(NameSpace.Folder("Outbox"), name));
        }
    }

    public class Recipients
    {
        private readonly InternetAddressList to;

        internal Recipients(InternetAddressList to)
        {
            this.to = to;
        }

        public void Add(string Name)
        {
            to.Add(MailboxAddress.Parse(Name.Trim()));
        }

        internal static void AddAll(InternetAddressList list, string addresses)
        {
            foreach (string address in addresses.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add(MailboxAddress.Parse(address.Trim()));
            }
        }
    }
}
