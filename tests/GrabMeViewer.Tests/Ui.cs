using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

// WinForms under Mono: one form tree at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GrabMeViewer.Tests
{
    /// <summary>Runs a test body on a UI thread of its own, pumps messages, reaches members.</summary>
    internal static class Ui
    {
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // Every test body runs on this one thread: Mono's WindowsFormsSynchronizationContext
        // posts to the thread that made its first instance.
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        private static readonly Thread UiThread = StartUiThread();

        private static Thread StartUiThread()
        {
            var thread = new Thread(() =>
            {
                // The context Application.Run gives the program, so awaits come back here.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action action in Work.GetConsumingEnumerable()) action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        public static void Run(Action body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                try { body(); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            if (!done.Wait(TimeSpan.FromMinutes(3))) throw new TimeoutException("The UI test did not finish.");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void PumpUntil(Func<bool> done, int timeoutMs = 30000, string what = "the condition")
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > timeoutMs) throw new TimeoutException("Timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = type.GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Calls an event handler of the form as its control would.</summary>
        public static void Click(object form, string handler) => Call(form, handler, form, EventArgs.Empty);

        public static T Get<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, All);
                if (field != null) return (T)field.GetValue(target);
                PropertyInfo property = t.GetProperty(name, All);
                if (property != null) return (T)property.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, All).SetValue(target, value);
        }
    }

    /// <summary>
    /// Answers the modal dialogs (message boxes, the input box) the program opens, from a timer
    /// that ticks inside their modal loop. Each dialog takes the next queued answer; without one
    /// an input box is cancelled and a message box gets OK (or No). What each dialog said is kept.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        private readonly Queue<(string button, string input)> answers = new Queue<(string, string)>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public Dialogs()
        {
            timer.Tick += (s, e) => AnswerOpenDialog();
            timer.Start();
        }

        public void Answer(string button, string input = null) => answers.Enqueue((button, input));

        public bool SawText(string text) => Seen.Any(s => s.Contains(text));

        private void AnswerOpenDialog()
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
            if (dialog == null) return;

            Seen.Add(DescribeDialog(dialog));
            (string button, string input) = answers.Count > 0 ? answers.Dequeue() : (null, null);
            List<Control> controls = Flatten(dialog).ToList();
            TextBox box = controls.OfType<TextBox>().FirstOrDefault();
            if (button == null) button = box != null ? "Cancel" : controls.OfType<Button>().Any(b => b.Text == "OK") ? "OK" : "No";
            if (box != null && input != null) box.Text = input;
            // A file dialog takes the name in its (empty) file name combo box.
            ComboBox name = controls.OfType<ComboBox>().FirstOrDefault(c => c.Text.Length == 0 && c.GetType() == typeof(ComboBox));
            if (box == null && name != null && input != null) name.Text = input;
            controls.OfType<Button>().First(b => b.Text == button).PerformClick();
        }

        private static string DescribeDialog(Form dialog)
        {
            // Mono's message box paints its text itself and keeps it in a field.
            var texts = new List<string> { dialog.Text };
            for (Type t = dialog.GetType(); t != null && t != typeof(Form); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                {
                    if (f.FieldType == typeof(string)) texts.Add(f.GetValue(dialog) as string);
                }
            }
            texts.AddRange(Flatten(dialog).OfType<Label>().Select(l => l.Text));
            return string.Join("|", texts.Where(s => !string.IsNullOrEmpty(s)));
        }

        private static IEnumerable<Control> Flatten(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in Flatten(c)) yield return child;
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
