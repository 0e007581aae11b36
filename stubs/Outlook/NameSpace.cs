// Stand-in for Outlook's NameSpace: its folders are the subfolders of OUTLOOK_STORE, which is
// read afresh on every call.
using System;
using System.IO;
using MimeKit;

namespace Microsoft.Office.Interop.Outlook
{
    public class NameSpace
    {
        internal static string Folder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("OUTLOOK_STORE"), name)).FullName;
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return new MAPIFolder(Folder("Inbox"));
        }

        /// <summary>
        /// Sends what lies in Outbox/ by moving it to Sent/, and receives by moving the mail
        /// server's drop, Incoming/, into Inbox/.
        /// </summary>
        public void SendAndReceive(bool showProgressDialog)
        {
            Move(Folder("Outbox"), Folder("Sent"));
            Move(Folder("Incoming"), Folder("Inbox"));
        }

        private static void Move(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from))
            {
                File.Move(file, Path.Combine(to, Path.GetFileName(file)));
            }
        }
    }

    public class MAPIFolder
    {
        private readonly string path;

        internal MAPIFolder(string path)
        {
            this.path = path;
        }

        public Items Items
        {
            get { return new Items(path); }
        }
    }

    /// <summary>
    /// One item a file, ordered by file name: Items[1] is the first. A .eml file is a MailItem;
    /// any other file stands for an item of another kind, such as a meeting request.
    /// </summary>
    public class Items
    {
        private readonly string[] files;

        internal Items(string path)
        {
            files = Directory.GetFiles(path);
            Array.Sort(files, StringComparer.Ordinal);
        }

        public int Count
        {
            get { return files.Length; }
        }

        public object this[int Index]
        {
            get
            {
                if (Index < 1 || Index > files.Length)
                {
                    return null;
                }
                string file = files[Index - 1];
                if (Path.GetExtension(file) == ".eml")
                {
                    return new MailItem(MimeMessage.Load(file));
                }
                return new FileInfo(file);
            }
        }
    }
}
