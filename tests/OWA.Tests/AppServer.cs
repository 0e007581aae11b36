/*
 * Runs the web app as a child process for the xunit tests and drives it over HTTP. AppServer finds
 * start.sh by walking up from the test binaries and picks a port. It starts the script with an
 * environment that points the Outlook folders at a temporary store, then polls Login.aspx until it
 * answers. Tests write .eml files into that store and read back the folders the app fills. Each
 * LoggedInTests class shares one AppServer through IClassFixture, and Browser replays each loaded
 * page's hidden fields, so a Post must follow a Get or Post that loaded a form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OWA.Tests
{
    /// <summary>
    /// Starts the app through the README's start command on a free loopback port, with a
    /// temporary mail folder for the Outlook stand-in and a temporary HOME for Mono's registry.
    /// </summary>
    public sealed class AppServer : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();
        private readonly string root = Directory.CreateTempSubdirectory("owa-test-").FullName;

        public string Store => Path.Combine(root, "store");
        public Uri Address { get; }

        public AppServer()
        {
            string repo = AppContext.BaseDirectory;
            // Climbs one directory at a time; if no ancestor holds start.sh, GetDirectoryName ends
            // at null and Path.Combine throws.
            while (!File.Exists(Path.Combine(repo, "start.sh")))
            {
                repo = Path.GetDirectoryName(repo);
            }
            // Port 0 makes the OS choose a free port, and stopping the listener at once leaves
            // that port for the app to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Address = new Uri($"http://127.0.0.1:{port}/");

            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            var start = new ProcessStartInfo("bash", Path.Combine(repo, "start.sh"))
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["PORT"] = port.ToString();
            start.Environment["OUTLOOK_STORE"] = Store;
            // HOME moves into the temporary root, so NUGET_PACKAGES and DOTNET_CLI_HOME are set
            // from the real profile, which HOME no longer reaches.
            start.Environment["HOME"] = Directory.CreateDirectory(Path.Combine(root, "home")).FullName;
            start.Environment["NUGET_PACKAGES"] = Environment.GetEnvironmentVariable("NUGET_PACKAGES") ?? Path.Combine(home, ".nuget", "packages");
            start.Environment["DOTNET_CLI_HOME"] = home;
            // The child runs in the C locale, whatever the locale of the test machine.
            start.Environment["LC_ALL"] = "C";
            process = Process.Start(start);
            // Both streams append to one buffer from different threads, hence the lock; the text
            // is shown only if startup fails.
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            using var probe = new HttpClient();
            var until = DateTime.UtcNow.AddMinutes(3);
            while (true)
            {
                // On exit or after three minutes, Dispose kills the script and deletes the
                // temporary root before the throw reports the captured output.
                if (process.HasExited || DateTime.UtcNow > until)
                {
                    Dispose();
                    throw new InvalidOperationException("The app did not start:\n" + output);
                }
                try
                {
                    // A refused connection surfaces through Result as an AggregateException and
                    // counts as not started yet, so the loop retries every 500 ms.
                    if (probe.GetAsync(new Uri(Address, "Login.aspx")).Result.StatusCode == HttpStatusCode.OK) break;
                }
                catch (AggregateException) { }
                Thread.Sleep(500);
            }
        }

        /// <summary>Empties the mail folder, so that a test sees only the mail it writes.</summary>
        public void ClearStore()
        {
            // Deleting the whole tree is enough, since the app's NameSpace.Folder and WriteMail
            // recreate folders on demand.
            if (Directory.Exists(Store)) Directory.Delete(Store, true);
        }

        /// <summary>
        /// Writes an RFC 822 message into a folder of the store, as the mail server would; the
        /// sender's name holds markup. A null subject leaves the Subject header out.
        /// </summary>
        public void WriteMail(string folder, string fileName, string subject, DateTime date,
            string body = "Text body", string html = "<p>HTML body</p>", bool read = false)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Store, folder)).FullName;
            // The date is written in UTC with +0000, and MailItem.ReceivedTime turns it back into
            // local time. Status: RO contains R, so such a mail reads as not UnRead.
            File.WriteAllText(Path.Combine(dir, fileName),
                "From: \"Alice <i>Sender</i>\" <alice@example.org>\r\nTo: user@example.org\r\n" +
                (subject == null ? "" : $"Subject: {subject}\r\n") + $"Date: {date.ToUniversalTime():ddd, dd MMM yyyy HH:mm:ss} +0000\r\n" +
                (read ? "Status: RO\r\n" : "") +
                "MIME-Version: 1.0\r\nContent-Type: multipart/alternative; boundary=b\r\n\r\n" +
                $"--b\r\nContent-Type: text/plain\r\n\r\n{body}\r\n--b\r\nContent-Type: text/html\r\n\r\n{html}\r\n--b--\r\n");
        }

        /// <summary>Twelve mails at inbox positions 1..13, a meeting request at 8; mail 12 is read.</summary>
        public void WriteTwelveMailsAndAMeeting(Func<int, string> subject, DateTime day)
        {
            for (int n = 1; n <= 12; n++)
            {
                // Names 01.eml to 12.eml sort ordinally. 07a.ics lands between 07.eml and 08.eml,
                // so it becomes item 8, mails 8 to 12 move to items 9 to 13, and the read mail 12
                // is item 13.
                WriteMail("Inbox", $"{n:00}.eml", subject(n), day.AddMinutes(n), read: n == 12);
            }
            WriteMeeting("07a.ics");
        }

        /// <summary>Writes an inbox item that is not a mail, such as a meeting request.</summary>
        public void WriteMeeting(string fileName)
        {
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Store, "Inbox")).FullName, fileName), "BEGIN:VCALENDAR");
        }

        public string[] Files(string folder)
        {
            string dir = Path.Combine(Store, folder);
            // A folder the app has not yet created yields an empty array instead of an exception.
            return Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
        }

        public Browser NewBrowser() => new Browser(Address);

        public void Dispose()
        {
            if (!process.HasExited)
            {
                // kill without a signal sends SIGTERM to the bash process, then up to 20 seconds
                // are allowed for it to end before the temporary root is removed.
                Process.Start("kill", process.Id.ToString()).WaitForExit();
                process.WaitForExit(20000);
            }
            Directory.Delete(root, true);
        }
    }

    /// <summary>Each test starts logged in as user/user, on an empty mail folder.</summary>
    public abstract class LoggedInTests : IClassFixture<AppServer>
    {
        /// <summary>
        /// The base time for generated mail; WriteTwelveMailsAndAMeeting adds one minute per mail.
        /// </summary>
        protected static readonly DateTime Day = new DateTime(2026, 12, 1, 8, 0, 0, DateTimeKind.Local);
        protected readonly AppServer server;
        protected readonly Browser browser;

        protected LoggedInTests(AppServer server)
        {
            this.server = server;
            // xunit builds a new instance for each test, so each test clears the store and logs in
            // with a fresh cookie jar while the server lives on for the whole class.
            server.ClearStore();
            browser = server.NewBrowser();
            browser.Login("user", "user");
        }
    }

    /// <summary>
    /// Keeps cookies like a browser and posts each page's own hidden fields (__VIEWSTATE,
    /// __EVENTVALIDATION, ...) back with the fields that a test fills in.
    /// </summary>
    public sealed class Browser
    {
        /// <summary>
        /// Matches only inputs whose attributes come in the order type, name, id, value; hidden
        /// inputs written any other way are not posted back.
        /// </summary>
        private static readonly Regex Hidden = new Regex("<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"");
        private readonly HttpClient client;

        public string Page { get; private set; }
        public string Path { get; private set; }

        public Browser(Uri address)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = address };
        }

        public string Get(string url) => Load(client.GetAsync(url).Result);

        /// <summary>Posts the current page's form back to its own address.</summary>
        public string Post(params (string Name, string Value)[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (Match hidden in Hidden.Matches(Page))
            {
                // Values are HTML-decoded, because the page encodes them in attributes and the
                // form encoder encodes them again.
                form.Add(new(hidden.Groups[1].Value, WebUtility.HtmlDecode(hidden.Groups[2].Value)));
            }
            foreach (var (name, value) in fields)
            {
                // A field the test supplies replaces a hidden field of the same name instead of
                // posting it twice.
                form.RemoveAll(f => f.Key == name);
                form.Add(new(name, value));
            }
            // Posts to the address of the last response, which comes after any redirect, resolved
            // against BaseAddress.
            return Load(client.PostAsync(Path.TrimStart('/'), new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>Clicks an image button, which posts the spot clicked.</summary>
        public string Click(string imageButton, params (string Name, string Value)[] fields)
        {
            // An image button posts its click coordinates as name.x and name.y; here the click is
            // at 1,1.
            var all = new List<(string, string)>(fields) { (imageButton + ".x", "1"), (imageButton + ".y", "1") };
            return Post(all.ToArray());
        }

        public string Login(string username, string password)
        {
            Get("Login.aspx");
            return Post(("textbox_username", username), ("textbox_password", password), ("button_login", "Login"));
        }

        private string Load(HttpResponseMessage response)
        {
            Page = response.Content.ReadAsStringAsync().Result;
            // RequestUri reflects the final request after redirects, so Path is the page actually
            // shown.
            Path = response.RequestMessage.RequestUri.PathAndQuery;
            // A failed status fails the test and shows the path, the status code and the page
            // body.
            Assert.True(response.IsSuccessStatusCode, $"{Path}: {(int)response.StatusCode}\n{Page}");
            return Page;
        }
    }
}
