using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GrabMeViewer.Tests
{
    /// <summary>
    /// The program as Program.Main starts it (new GrabMeViewer()), unactivated: the licence check
    /// is answered by cancelling the key prompt. Closes every window when disposed.
    /// </summary>
    internal sealed class Viewer : IDisposable
    {
        // As the program names it (configDir).
        public static string ConfigDir => AppDomain.CurrentDomain.BaseDirectory + "config";

        public readonly Dialogs Dialogs = new Dialogs();
        public readonly GrabMeViewer Main;

        /// <param name="key">What the user types into the activation prompt; null cancels it.</param>
        public Viewer(bool keepConfig = false, string key = null)
        {
            if (!keepConfig && Directory.Exists(ConfigDir)) Directory.Delete(ConfigDir, true);
            if (key != null) Dialogs.Answer("OK", key);
            Main = new GrabMeViewer();
            Ui.PumpUntil(() => Dialogs.SawText(Main.msgClosingMessage), what: "the licence check");
        }

        public GrabMe Content => Ui.Get<GrabMe>(Main, "sContent");
        public GrabMeButton Button => Ui.Get<GrabMeButton>(Main, "sButton");
        public GrabMeTaskbar Taskbar => Ui.Get<GrabMeTaskbar>(Main, "sTaskbar");
        public GrabMeSub Sub => Ui.Get<GrabMeSub>(Main, "sSub");
        public ListView SavedList => Ui.Get<ListView>(Main, "savedList");

        /// <summary>Drops files on the content list, as the shell's drag and drop does.</summary>
        public void Drop(params string[] paths)
        {
            var data = new DataObject(DataFormats.FileDrop, paths);
            var args = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
            Ui.Call(Main, "contentList_DragDrop", Main.contentList, args);
            WaitIdle();
        }

        /// <summary>Waits until no add pipeline runs.</summary>
        public void WaitIdle()
        {
            Ui.Pump(50);
            Ui.PumpUntil(() => !Ui.Get<bool>(Main, "isPipelineRunning"), 60000, "the add pipeline");
            Ui.Pump(50);
        }

        public void Dispose()
        {
            Ui.Get<Timer>(Main, "timeLimitTimer")?.Stop();
            if (!Main.IsDisposed)
            {
                Ui.Set(Main, "forceClose", true);
                Main.Close();
            }
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            Ui.Pump(50);
            Dialogs.Dispose();
        }
    }
}
