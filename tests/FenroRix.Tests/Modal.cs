using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FenroRix.Tests
{
    /// <summary>
    /// Answers the modal dialogs that the code under test shows on this thread: each one takes
    /// the next answer, a button's text to click or an action on the form. The texts that each
    /// dialog showed are kept in Seen.
    /// </summary>
    internal sealed class Modal : IDisposable
    {
        private readonly Timer timer = new Timer();
        private readonly Queue<object> answers;
        public readonly List<string> Seen = new List<string>();
        private bool answerWaiting;

        public Modal(params object[] answers)
        {
            this.answers = new Queue<object>(answers);
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialog == null || answerWaiting)
            {
                return;
            }
            // Mono's message box paints its text itself, so it is read from the form's field.
            FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            IEnumerable<string> texts = AllControls(dialog).Where(c => c is Label || c is TextBox).Select(c => c.Text);
            Seen.Add(string.Join("|", texts.Concat(new[] { dialog.Text, message == null ? "" : (string)message.GetValue(dialog) })));
            object answer = answers.Count > 0 ? answers.Dequeue() : "OK";
            Action<Form> action = answer as Action<Form>;
            if (action == null)
            {
                Button button = AllControls(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == (string)answer);
                if (button == null)
                {
                    // Thrown here, the error would stop Mono's timer and leave the dialog open.
                    Seen.Add("No button " + answer);
                    action = f => f.Close();
                }
                else
                {
                    action = f => button.PerformClick();
                }
            }
            // Answers are posted: Mono fires no tick while one runs, so a dialog that an answer
            // opens could not be answered from inside this tick. Until the answer runs, later
            // ticks leave the dialog alone.
            answerWaiting = true;
            dialog.BeginInvoke((MethodInvoker)(() =>
            {
                answerWaiting = false;
                action(dialog);
            }));
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                {
                    yield return grandChild;
                }
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)AllControls(parent).First(c => c.Name == name);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
