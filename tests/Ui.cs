using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace TorviRel.Tests
{
    /// <summary>Drives the real forms as a user would: waits on the message loop and answers dialogs from a timer.</summary>
    public static class Ui
    {
        /// <summary>What went wrong inside a dialog handler; the dialog was closed and the test fails with it.</summary>
        public static Exception Failure;

        public static void WaitUntil(Func<bool> condition, int timeoutMs = 20000)
        {
            DateTime until = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > until) throw new TimeoutException("The window never reached the awaited state.");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Runs handle on the next shown form of type T (and match), from inside its modal loop;
        /// disposing the result stops waiting.
        /// </summary>
        public static IDisposable OnDialog<T>(Action<T> handle, Func<T, bool> match = null) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.Cast<Form>().OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)));
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                try
                {
                    handle(form);
                }
                catch (Exception ex)
                {
                    Failure = ex;
                    form.Close();
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Answers the next message box with its first button and hands its text to seen.</summary>
        public static void OnMessage(Action<string> seen)
        {
            OnDialog<Form>(form =>
            {
                seen((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                form.Controls.OfType<Button>().First().PerformClick();
            }, form => form.GetType().Name == "MessageBoxForm");
        }

        public static void ThrowIfFailed()
        {
            Exception failure = Failure;
            Failure = null;
            if (failure != null) throw new Exception("A dialog handler failed.", failure);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Control parent, string name)
        {
            Find<Button>(parent, name).PerformClick();
        }
    }
}
