/*
 * Tests the year-text picture, the update check and download, and the licence prompt and
 * ten-minute limit. Each test starts a fresh Viewer inside Ui.Run, so the program runs on the
 * shared UI thread, and waits on the text of the dialogs it opens. Tests that need settings write
 * config.ini first and build the Viewer with keepConfig: true so the file survives. The update
 * tests point UpdateUrl at an HttpListener on a free loopback port that serves a version string
 * and a zip.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace GrabMeViewer.Tests
{
    public class YearUpdateLicenceTests
    {
        /// <summary>
        /// Replaces the config directory with one holding only config.ini made of the given lines.
        /// With no lines, config.ini is empty. It must run before the Viewer is built, and that
        /// Viewer needs keepConfig: true, because the default Viewer deletes the directory.
        /// </summary>
        private static void FreshConfig(params string[] lines)
        {
            if (Directory.Exists(Viewer.ConfigDir)) Directory.Delete(Viewer.ConfigDir, true);
            Directory.CreateDirectory(Viewer.ConfigDir);
            File.WriteAllLines(Path.Combine(Viewer.ConfigDir, "config.ini"), lines);
        }

        [Fact]
        public void YearText_ShowsWhileIdleAndClearsWhenTurnedOff()
        {
            FreshConfig();
            string year = Path.Combine(Viewer.ConfigDir, "yeartext.jpg");
            using (var bitmap = new Bitmap(64, 36))
            {
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.Gold);
                bitmap.Save(year, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            Ui.Run(() =>
            {
                using (var v = new Viewer(keepConfig: true))
                {
                    // Each click toggles the year text: the first shows the picture as an image,
                    // the second clears it. The third click, after the file is gone, is only
                    // checked to leave the file type NULL without throwing.
                    Ui.Click(v.Main, "btnYear_Click");
                    Assert.True(v.Main.bYearText);
                    Assert.Equal(FileType.Image, v.Main.curFileType);
                    Assert.True(v.Content.pnlImage.Visible);
                    Assert.EndsWith("yeartext.jpg", v.Button.PlayingStatus.Text);

                    Ui.Click(v.Main, "btnYear_Click");
                    Assert.False(v.Main.bYearText);
                    Assert.Equal(FileType.NULL, v.Main.curFileType);
                    Assert.False(v.Content.pnlImage.Visible);

                    // Without the picture nothing shows and nothing breaks.
                    File.Delete(year);
                    Ui.Click(v.Main, "btnYear_Click");
                    Assert.Equal(FileType.NULL, v.Main.curFileType);
                }
            });
        }

        /// <summary>Serves version.txt and GrabMeViewer.zip on this machine.</summary>
        private sealed class UpdateServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Url;

            public UpdateServer(string version, byte[] zip)
            {
                // The port comes from a probe that has already stopped, so the listener binds it
                // here. The Url ends with a slash, as HttpListener prefixes require.
                int port = FreePort();
                Url = "http://127.0.0.1:" + port + "/update/";
                listener.Prefixes.Add(Url);
                listener.Start();
                new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        // GetContext throws once Dispose closes the listener, and returning then
                        // ends this background thread.
                        try { context = listener.GetContext(); } catch (Exception) { return; }
                        // A path ending in version.txt gets the version and a newline. Every other
                        // request under the prefix gets the zip bytes, so the program may fetch
                        // the archive under any name.
                        byte[] body = context.Request.Url.AbsolutePath.EndsWith("version.txt") ? Encoding.ASCII.GetBytes(version + "\n") : zip;
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() => listener.Close();
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose an unused loopback port, which LocalEndpoint then
            // reports.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static byte[] UpdateZip(string name, string text)
        {
            using (var memory = new MemoryStream())
            {
                // leaveOpen keeps the memory stream usable after the archive is disposed. The
                // writer closes first and the archive second, which writes the zip's directory
                // before ToArray reads the bytes.
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                {
                    writer.Write(text);
                }
                return memory.ToArray();
            }
        }

        [Fact]
        public void Update_DownloadsANewerVersionAndExtractsItOverTheProgram()
        {
            // The zip carries this same file name with "new" in it. Deleting any leftover .old
            // file first makes sure the final check sees the copy this run's update made.
            string probe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update-probe.txt");
            File.WriteAllText(probe, "old");
            File.Delete(probe + ".old");
            using (var server = new UpdateServer("99.0.0.0", UpdateZip("update-probe.txt", "new")))
            {
                FreshConfig("UpdateUrl=" + server.Url);
                Ui.Run(() =>
                {
                    using (var v = new Viewer(keepConfig: true))
                    {
                        // The queued Yes goes to the first dialog opened after the click. The test
                        // expects that dialog to be the question about installing 99.0.0.0.
                        v.Dialogs.Answer("Yes");
                        Ui.Click(v.Main, "btnUpdate_Click");
                        Ui.PumpUntil(() => v.Dialogs.SawText("Updated to version 99.0.0.0"), 20000, "the update");
                        Assert.False(v.Main.isUpdateInProgress);
                    }
                });
            }
            // These checks run after the Viewer and the server are disposed, outside the UI
            // thread.
            Assert.Equal("new", File.ReadAllText(probe));
            Assert.Equal("old", File.ReadAllText(probe + ".old"));
            File.Delete(probe);
            File.Delete(probe + ".old");
        }

        [Fact]
        public void Update_SaysSoWhenNothingIsNewerAndReportsAnAddressThatDoesNotAnswer()
        {
            using (var server = new UpdateServer("1.0.0.0", new byte[0]))
            {
                FreshConfig("UpdateUrl=" + server.Url);
                Ui.Run(() =>
                {
                    using (var v = new Viewer(keepConfig: true))
                    {
                        Ui.Click(v.Main, "btnUpdate_Click");
                        Ui.PumpUntil(() => v.Dialogs.SawText("LATEST version"), 20000, "the version check");
                    }
                });
            }

            // A port found free a moment ago has no listener, so the request fails and the program
            // shows msgError.
            FreshConfig("UpdateUrl=http://127.0.0.1:" + FreePort() + "/");
            Ui.Run(() =>
            {
                using (var v = new Viewer(keepConfig: true))
                {
                    Ui.Click(v.Main, "btnUpdate_Click");
                    Ui.PumpUntil(() => v.Dialogs.SawText(v.Main.msgError), 20000, "the error");
                    Assert.False(v.Main.isUpdateInProgress);
                }
            });
        }

        [Fact]
        public void Licence_AWrongKeyIsRefusedAndTheProgramRunsUnactivated()
        {
            Ui.Run(() =>
            {
                // The key is queued as the OK answer with input for the activation prompt. Viewer
                // returns only once the closing message has been seen.
                using (var v = new Viewer(key: "not a key"))
                {
                    Assert.True(v.Dialogs.SawText(v.Main.msgActivationInput));
                    Assert.True(v.Dialogs.SawText(v.Main.msgActivationKey));
                    Assert.True(v.Dialogs.SawText(v.Main.msgClosingMessage));
                    Assert.False(v.Main.bActivated);
                }
            });
        }

        [Fact]
        public void Licence_UnactivatedClosesWithoutAskingAfterTenMinutes()
        {
            Ui.Run(() =>
            {
                // With no key queued, Dialogs cancels the input box, so the program stays
                // unactivated.
                using (var v = new Viewer())
                {
                    Assert.False(v.Main.bActivated);
                    Assert.False(v.Dialogs.SawText(v.Main.msgActivationKey));
                    // Nine direct calls stand for minutes one to nine, and the program must still
                    // be open after them.
                    for (int minute = 1; minute < 10; minute++) Ui.Call(v.Main, "timeLimitTimer_Tick", v.Main, EventArgs.Empty);
                    Assert.False(v.Main.IsDisposed);

                    // The tenth tick comes while a message box is open (Save with an empty list).
                    bool dialogOpen = false;
                    // The posted tick waits in the message queue and runs inside the modal loop of
                    // the box btnSave_Click opens. Click returns only after Dialogs answers that
                    // box, so both flags are set before the asserts.
                    v.Main.BeginInvoke(new Action(() =>
                    {
                        dialogOpen = Application.OpenForms.Cast<Form>().Any(f => f.Modal && f.Visible);
                        Ui.Call(v.Main, "timeLimitTimer_Tick", v.Main, EventArgs.Empty);
                    }));
                    Ui.Click(v.Main, "btnSave_Click");
                    Assert.True(dialogOpen);
                    Assert.True(v.Main.bTimeLimit);

                    // Once the box is gone, the timer's next tick closes the program.
                    Ui.Get<Timer>(v.Main, "timeLimitTimer").Interval = 100;
                    Ui.PumpUntil(() => v.Main.IsDisposed, 5000, "the close at a later tick");
                    Assert.False(v.Dialogs.SawText(v.Main.msgQuit));
                }
            });
        }
    }
}
