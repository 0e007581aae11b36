// Stand-in for Outlook's Application: Outlook is a host program that cannot run here, so this
// works on the mail folder that the environment variable OUTLOOK_STORE names.
using MimeKit;

namespace Microsoft.Office.Interop.Outlook
{
    public interface Application
    {
        NameSpace GetNamespace(string Type);

        object CreateItem(OlItemType ItemType);
    }

    public class ApplicationClass : Application
    {
        public NameSpace GetNamespace(string Type)
        {
            return new NameSpace();
        }

        public object CreateItem(OlItemType ItemType)
        {
            return new MailItem(new MimeMessage());
        }
    }

    public enum OlItemType
    {
        olMailItem
    }

    public enum OlDefaultFolders
    {
        olFolderInbox
    }
}
