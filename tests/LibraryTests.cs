/*
 * Tests the LibCloud Drive and Drive2 clients against a TestServer, and against bare TcpListeners
 * when a case needs raw HTTP such as a chunked reply or a proxy. Most tests build their own
 * TestServer in a using block, seed it with server.Put, call the client, and check HTTP status
 * codes. They also check how refusals surface: as WebException carrying the response, or as the
 * library's PathException, PasswordException, ExpireDateException and MaxDownloadException with
 * details in Data. The last tests drive DriveTreeView on a shown form and pump the message loop
 * until its status text reports ready.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorviRel.LibCloud;
using TorviRel.LibCommon;
using Xunit;

namespace TorviRel.Tests
{
    public class LibraryTests
    {
        private static string TempFile(string text)
        {
            // A GUID-based name keeps files from different tests apart. The helper does not delete
            // the file afterwards.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, text);
            return path;
        }

        private static int Status(Action action)
        {
            // Failing requests are expected to throw a WebException whose Response is the server's
            // HttpWebResponse. The numeric status code is read from it, so tests can compare
            // against 403, 404 and so on.
            var ex = Assert.Throws<WebException>(action);
            return (int)((HttpWebResponse)ex.Response).StatusCode;
        }

        /// <summary>Answers the first HTTP request on the listener with reply; gives its request line.</summary>
        private static Task<string> AnswerOnce(TcpListener listener, string reply)
        {
            // Runs on a thread-pool task so the test thread is free to send the request the
            // listener waits for.
            return Task.Run(() =>
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        string requestLine = reader.ReadLine();
                        // A client that connects and closes without sending a line yields null;
                        // the loop then accepts the next connection instead of ending.
                        if (requestLine == null) continue; // a connect probe
                        // Header lines are skipped up to the blank line that ends them. Any
                        // request body is never read, and the reply is sent whatever the headers
                        // said.
                        while (reader.ReadLine().Length > 0) { }
                        byte[] bytes = Encoding.ASCII.GetBytes(reply);
                        stream.Write(bytes, 0, bytes.Length);
                        return requestLine;
                    }
                }
            });
        }

        [Fact]
        public void ListsCreatesFolderAndDeletes()
        {
            using (var server = new TestServer())
            {
                Drive drive = server.Drive();
                // Login succeeds with 200, and CreateDir answers 201 Created for a new folder.
                Assert.Equal(200, drive.Login().StatusCode);
                Assert.Equal(201, drive.CreateDir("/Reports").StatusCode);
                // Put writes the file on the server side directly, not through the client under
                // test.
                server.Put("Reports/q1.docx", "report");

                // List with no argument lists the root; Data holds a List<HBFileInfo>.
                var root = (List<HBFileInfo>)drive.List().Data;
                var folder = Assert.Single(root);
                Assert.True(folder.IsFolder);
                Assert.Equal("Reports", folder.Name);
                var file = Assert.Single((List<HBFileInfo>)drive.List(folder.FullPath).Data);
                Assert.Equal("q1.docx", file.Name);
                // The length is 6 because "report" is six bytes.
                Assert.Equal(6, file.Length);
                // The content type is the Office MIME type for the .docx extension.
                Assert.Equal("application/vnd.openxmlformats-officedocument.wordprocessingml.document", file.ContentType);

                // Delete answers 204 No Content. A second delete of the same file throws, and
                // Status reads 404 from it.
                Assert.Equal(204, drive.Delete("Reports/q1.docx").StatusCode);
                Assert.Empty((List<HBFileInfo>)drive.List(folder.FullPath).Data);
                Assert.Equal(404, Status(() => drive.Delete("Reports/q1.docx")));
            }
        }

        [Fact]
        public void UploadsAndDownloadsWithProgress()
        {
            using (var server = new TestServer())
            {
                Drive drive = server.Drive();
                string local = TempFile(new string('x', 10000));
                var progress = new List<float>();
                // A new file is created with 201. For this 10000-byte file the progress callback
                // gets exactly 0 and then 1, with no values in between.
                Assert.Equal(201, drive.Upload(local, "big file.txt", p => progress.Add(p)).StatusCode);
                Assert.Equal(new float[] { 0, 1 }, progress);
                // Uploading to the same name again overwrites and answers 204.
                Assert.Equal(204, drive.Upload(local, "big file.txt").StatusCode);

                string copy = local + ".down";
                progress.Clear();
                Assert.Equal(200, drive.Download("/big file.txt", copy, p => progress.Add(p)).StatusCode);
                Assert.Equal(File.ReadAllText(local), File.ReadAllText(copy));
                // Only the final report is pinned to 1; the values before it are not checked.
                Assert.Equal(1f, progress.Last());
            }
            // Port 0 lets the system pick a free port; LocalEndpoint then gives the one chosen.
            var chunked = new TcpListener(IPAddress.Loopback, 0);
            chunked.Start();
            try
            {
                // The reply has no Content-Length and a single 8-byte chunk ("8" is the hex length
                // of "streamed"), so Download must cope with a body of unknown length. The task is
                // not awaited; Stop in finally ends a listener still waiting.
                AnswerOnce(chunked, "HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\nConnection: close\r\n\r\n8\r\nstreamed\r\n0\r\n\r\n");
                string local = Path.GetTempFileName();
                // The arguments are user, password, host with port, and scheme.
                var drive = new Drive(TestServer.User, TestServer.Password, "127.0.0.1:" + ((IPEndPoint)chunked.LocalEndpoint).Port, "http");
                Assert.Equal(200, drive.Download("streamed.txt", local).StatusCode);
                Assert.Equal("streamed", File.ReadAllText(local));
            }
            finally
            {
                chunked.Stop();
            }
        }

        [Fact]
        public void RequestsGoThroughTheProxyWithoutReachingTheServerDirectly()
        {
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            try
            {
                Task<string> request = AnswerOnce(proxy, "HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                // The .invalid top-level domain never resolves, so a successful login proves that
                // the request went through the proxy.
                var drive = new Drive(TestServer.User, TestServer.Password, "cloud.invalid", "http");
                // SetProxy points the client at the listener, which plays the proxy.
                drive.SetProxy("127.0.0.1", ((IPEndPoint)proxy.LocalEndpoint).Port);
                Assert.Equal(200, drive.Login().StatusCode);
                // A client talking to a proxy puts the absolute URI in the request line. Login is
                // expected to send HEAD on the WebDAV root. Result blocks until the listener has
                // answered.
                Assert.StartsWith("HEAD http://cloud.invalid/remote.php/webdav/ ", request.Result);
            }
            finally
            {
                proxy.Stop();
            }
        }

        [Fact]
        public void CancelledTransfersLeaveNoFile()
        {
            using (var server = new TestServer())
            {
                Drive drive = server.Drive();
                string local = TempFile("some content");
                // The callback sets CancellationPending on the first progress report, which aborts
                // the upload. ThrowsAny also accepts a subclass of WebException.
                Assert.ThrowsAny<WebException>(() => drive.Upload(local, "a.txt", p => drive.CancellationPending = true));
                // The server must hold no partial file after the aborted upload.
                Assert.False(File.Exists(server.Server.LocalPath(TestServer.User, "a.txt")));

                server.Put("b.txt", "remote content");
                string copy = local + ".down";
                var ex = Assert.Throws<WebException>(() => drive.Download("b.txt", copy, p => drive.CancellationPending = true));
                // A cancelled download reports RequestCanceled as its status.
                Assert.Equal(WebExceptionStatus.RequestCanceled, ex.Status);
                // The local copy is removed, not left truncated.
                Assert.False(File.Exists(copy));
                // The flag is cleared again after the cancellation, so the next transfer is not
                // cancelled as well.
                Assert.False(drive.CancellationPending);
            }
        }

        [Fact]
        public void UploadRefusalsCarryTheServerStatus()
        {
            // The quota is cut to 100 bytes so that the 200-byte upload below goes over it.
            using (var server = new TestServer(s => s.QuotaBytes = 100))
            {
                Drive drive = server.Drive();
                drive.CreateDir("Forbidden");
                // The server answers 403 for an upload into the Forbidden folder.
                Assert.Equal(403, Status(() => drive.Upload(TempFile("x"), "Forbidden/x.txt")));
                // 200 bytes against a 100-byte quota gives 507 Insufficient Storage.
                Assert.Equal(507, Status(() => drive.Upload(TempFile(new string('x', 200)), "x.txt")));
                // Creating a folder that already exists gives 405, and creating one whose parent
                // is missing gives 409, as WebDAV's MKCOL rules set out.
                Assert.Equal(405, Status(() => drive.CreateDir("Forbidden")));
                Assert.Equal(409, Status(() => drive.CreateDir("Missing/Child")));
            }
        }

        [Fact]
        public void SystemInfoGivesQuotaVersionAndFilter()
        {
            using (var server = new TestServer())
            {
                server.Put("a.txt", "12345");
                var info = (HBSystemInfo)server.Drive().SystemInfo().Data;
                Assert.Equal(5, info.QuotaUsedbytes);
                // With 5 bytes used, 1048576 - 5 = 1048571 are left, so the test server's default
                // quota is 1 MiB.
                Assert.Equal(1024 * 1024 - 5, info.QuotaAvailablebytes);
                Assert.Equal("2.5.0", info.Version);
                // The server's default filename filter holds only "*.exe".
                Assert.Equal(new[] { "*.exe" }, info.FilenameFilter);
            }
            using (var server = new TestServer(s => s.Version = ""))
            {
                // A server reporting an empty version string yields a null Version.
                Assert.Null(((HBSystemInfo)server.Drive().SystemInfo().Data).Version);
            }
        }

        [Fact]
        public void ShareIsCreatedReadUpdatedAndDeleted()
        {
            using (var server = new TestServer(s => { s.ExpirationMaxDays = 7; s.MaxDownload = 5; }))
            {
                server.Put("doc.docx", "text");
                Drive2 drive = server.Drive2();
                // The share settings come from the server, so they reflect the configure lambda
                // above.
                var settings = (HBShareSetting)drive.SharesSetting().Data;
                Assert.Equal(7, settings.ExpirationMaxDays);
                Assert.Equal(5, settings.maxDownload);
                Assert.True(settings.GlobalSharable);

                var share = (HBShareDetail)drive.CreateShares("/doc.docx", Access.All).Data;
                Assert.Contains(share.Token, share.Url);
                // A new share expires at today's UTC date plus ExpirationMaxDays (7), and its
                // download limit defaults to the server's MaxDownload (5).
                Assert.Equal(DateTime.UtcNow.Date.AddDays(7), share.ExpirationDate);
                Assert.Equal(5, share.downloadNumber);
                // The listing then marks the shared file with IsSharedItem.
                Assert.True(((HBFileInfo)((List<HBFileInfo>)server.Drive().List().Data).Single()).IsSharedItem);

                drive.UpdatePassword(share, "abcd1234");
                drive.UpdateExpireDate(share, DateTimeOffset.UtcNow.AddDays(3));
                // The download limit is passed as a string.
                drive.UpdateMaxDownload(share, "2");
                drive.UpdateIsPublicUpload(share, true);
                // GetShares finds the same share by the path without a leading slash, and shows
                // every update made above.
                var read = (HBShareDetail)drive.GetShares("doc.docx", Access.All).Data;
                Assert.Equal(share.Id, read.Id);
                Assert.Equal("abcd1234", read.Password);
                Assert.Equal(DateTime.UtcNow.Date.AddDays(3), read.ExpirationDate);
                Assert.Equal(2, read.downloadNumber);
                Assert.True(read.PublicUpload);

                drive.DeleteShares(share);
                // After deletion GetShares gives a detail with a null Id rather than throwing.
                Assert.Null(((HBShareDetail)drive.GetShares("doc.docx", Access.All).Data).Id);
            }
        }

        [Fact]
        public void ShareRefusalsBecomeTheirExceptions()
        {
            // With PasswordRequired set, CreateShares must come back with a password already set,
            // as checked below.
            using (var server = new TestServer(s => { s.ExpirationMaxDays = 7; s.MaxDownload = 5; s.PasswordRequired = true; }))
            {
                server.Put("doc.docx", "text");
                Drive2 drive = server.Drive2();
                Assert.Throws<PathException>(() => drive.CreateShares("missing.docx", Access.All));
                var share = (HBShareDetail)drive.CreateShares("doc.docx", Access.All).Data;
                Assert.NotNull(share.Password);

                // Clearing the password is refused while the server requires one.
                Assert.Throws<PasswordException>(() => drive.UpdatePassword(share, null));
                var past = Assert.Throws<ExpireDateException>(() => drive.UpdateExpireDate(share, DateTimeOffset.UtcNow.AddDays(-2)));
                // The errorCode entry tells the expiry refusals apart: 402 for a past date, 401
                // for no date while a maximum applies, 400 for a date past the maximum. The last
                // two also carry maxDays.
                Assert.Equal(402, past.Data["errorCode"]);
                var never = Assert.Throws<ExpireDateException>(() => drive.UpdateExpireDate(share, null));
                Assert.Equal(401, never.Data["errorCode"]);
                Assert.Equal(7, never.Data["maxDays"]);
                var tooLate = Assert.Throws<ExpireDateException>(() => drive.UpdateExpireDate(share, DateTimeOffset.UtcNow.AddDays(30)));
                Assert.Equal(400, tooLate.Data["errorCode"]);
                Assert.Equal(7, tooLate.Data["maxDays"]);
                // A limit of 9 above the server maximum of 5 is refused, and the maximum travels
                // in Data.
                var limit = Assert.Throws<MaxDownloadException>(() => drive.UpdateMaxDownload(share, "9"));
                Assert.Equal(5, limit.Data["maxDownload"]);
                // Creating a multi-share without a password is refused when one is required.
                Assert.Throws<PasswordException>(() => drive.CreateMultiShare("doc.docx", 999, 0, null));
            }
            using (var server = new TestServer(s => s.UserSharable = false))
            {
                server.Put("doc.docx", "text");
                // Assert.Throws needs the exact Exception type, so this refusal must not be one of
                // the library's subclasses; the server's message is carried through.
                var ex = Assert.Throws<Exception>(() => server.Drive2().CreateShares("doc.docx", Access.All));
                Assert.Contains("You are not allowed to share", ex.Message);
            }
        }

        [Theory]
        [InlineData("2.5.0")]
        [InlineData("")]
        public void MultiShareLinkOnBothServerVersions(string version)
        {
            // The empty version makes SystemInfo report a null Version, so both values cover a
            // server with and without a version.
            using (var server = new TestServer(s => { s.Version = version; s.ExpirationMaxDays = 7; }))
            {
                server.Put("Docs/a b.pdf", "pdf");
                Drive2 drive = server.Drive2();
                // The path holds a space and the password a quote and a backslash, so both must be
                // escaped correctly in the request.
                var share = (HBShare)drive.CreateMultiShare("Docs/a b.pdf", 999, 1, DateTimeOffset.UtcNow.AddDays(2), "pa\"ss\\1234").Data;
                Assert.NotNull(share.Id);
                // The link ends with the share token as its t parameter.
                Assert.EndsWith("t=" + share.Token, share.Url);
                // A missing path is reported as PathException even though no expiry date is given.
                Assert.Throws<PathException>(() => drive.CreateMultiShare("Docs/none.pdf", 999, 1, null));
                var ex = Assert.Throws<ExpireDateException>(() => drive.CreateMultiShare("Docs/a b.pdf", 998, 0, null));
                Assert.Equal(401, ex.Data["errorCode"]);
                // The setting changes on the running server and applies to the next request.
                server.Settings.UserSharable = false;
                var refused = Assert.Throws<Exception>(() => drive.CreateMultiShare("Docs/a b.pdf", 999, 1, DateTimeOffset.UtcNow.AddDays(2)));
                Assert.Contains("You are not allowed to share", refused.Message);
            }
        }

        [Fact]
        public void CheckSchemeFallsBackFromHttpsToHttp()
        {
            using (var server = new TestServer())
            {
                // The client starts with https against a server that speaks plain HTTP.
                Drive drive = server.Drive("https");
                drive.CheckScheme();
                // CheckScheme rewrites Server to the http form, after which login works.
                Assert.StartsWith("http://127.0.0.1:" + server.Settings.Port, drive.Server);
                Assert.Equal(200, drive.Login().StatusCode);
            }
        }

        private static TreeNode ListRoot(TestServer server, Action<DriveTreeView> configure)
        {
            // The tree has to sit on a shown form for its listing to complete and report back
            // through the message loop.
            using (var form = new Form())
            {
                var tree = new DriveTreeView();
                tree.GetDriveInstance = () => server.Drive();
                tree.StatusLabelTextDel = text => form.Text = text;
                configure(tree);
                form.Controls.Add(tree);
                form.Show();
                tree.ListRootDir();
                // The root node is taken right after ListRootDir starts; its children are filled
                // in during the wait below.
                TreeNode root = tree.Nodes["/"];
                // The loop pumps messages at most 200 times 25 ms, about 5 seconds, until the
                // status text equals ReadyMessage. A timeout does not fail here; the caller's
                // assertion on the children then fails.
                for (int i = 0; i < 200 && form.Text != TextResource.ReadyMessage; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(25);
                }
                return root;
            }
        }

        [Fact]
        public void AddingAFolderOnAnUnreachableServerShowsTheError()
        {
            using (var form = new Form())
            {
                var tree = new DriveTreeView();
                // FreePort gives a port with nothing listening, so every connection is refused.
                tree.GetDriveInstance = () => new Drive(TestServer.User, TestServer.Password, "127.0.0.1:" + TestServer.FreePort(), "http");
                form.Controls.Add(tree);
                form.Show();
                // The root node is added by hand because no listing can fill it.
                tree.Nodes.Add("/", TextResource.RootTreeNodeName);
                string message = null;
                Ui.OnMessage(text => message = text);
                tree.AddFolder("New");
                Ui.WaitUntil(() => message != null);
                // The message box shows the connection error text.
                Assert.StartsWith("Unable to connect", message);
            }
        }

        [Fact]
        public void TreeViewListsRootWithFilters()
        {
            using (var server = new TestServer())
            {
                server.Put("Docs/inner.docx", "d");
                server.Put("memo.docx", "d");
                server.Put("sheet.xlsx", "x");
                string[] Names(TreeNode node) => node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

                // The unfiltered root lists the folder first, then the files in name order.
                Assert.Equal(new[] { "Docs", "memo.docx", "sheet.xlsx" }, Names(ListRoot(server, t => { })));
                Assert.Equal(new[] { "Docs" }, Names(ListRoot(server, t => t.ShowFolderOnly = true)));
                // The Excel filter keeps folders as well as .xlsx files.
                Assert.Equal(new[] { "Docs", "sheet.xlsx" }, Names(ListRoot(server, t => t.ShowFileType = DriveTreeView.FileType.Excel)));
            }
        }
    }
}
