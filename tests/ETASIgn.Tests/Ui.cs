using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ETASIgn.Tests
{
    // Runs a piece of the program on a UI thread of its own and answers its modal dialogs the way a
    // user would: each answer is tried on every dialog that shows, in order, and is used once.
    // Every dialog's text is recorded in Seen; a message box nobody answers is closed with its
    // default button, any other unanswered dialog is closed after a while and fails the run.
    static class Ui
    {
        public static readonly List<string> Seen = new List<string>();

        public static void Run(Action action, params Func<Form, bool>[] answers)
        {
            Exception error = null;
            var unanswered = new List<string>();
            var thread = new Thread(() =>
            {
                var pending = new List<Func<Form, bool>>(answers);
                var firstSeen = new Dictionary<Form, DateTime>();
                var answered = new HashSet<Form>();
                var timer = new System.Windows.Forms.Timer { Interval = 150 };
                timer.Tick += (s, e) =>
                {
                    // Only this run's own dialogs: those of a run that timed out belong to another thread.
                    var open = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !f.InvokeRequired).ToList();
                    // A dialog that closed may be shown again later: it is then a new dialog.
                    answered.RemoveWhere(f => !open.Contains(f));
                    foreach (Form gone in firstSeen.Keys.Where(f => !open.Contains(f)).ToList()) firstSeen.Remove(gone);
                    foreach (Form f in open)
                    {
                        if (!firstSeen.ContainsKey(f))
                        {
                            firstSeen[f] = DateTime.Now;
                            lock (Seen) Seen.Add(f.GetType().Name + ": " + Text(f));
                        }
                        if (answered.Contains(f)) continue;
                        var answer = pending.FirstOrDefault(a => a(f));
                        if (answer != null) { pending.Remove(answer); answered.Add(f); continue; }
                        string type = f.GetType().Name;
                        if (type == "frmMsgBox" || type == "frmErrHandle")
                        {
                            answered.Add(f);
                            if (!Click(f, "btnOK")) f.Close();
                        }
                        // Only the newest dialog can be waiting for a user; the others wait for it.
                        else if (f == open.Where(firstSeen.ContainsKey).OrderBy(o => firstSeen[o]).Last() && DateTime.Now - firstSeen[f] > TimeSpan.FromSeconds(20))
                        {
                            unanswered.Add(type + ": " + Text(f));
                            f.Close();
                        }
                    }
                };
                timer.Start();
                try { action(); }
                catch (ThreadAbortException ex) { error = ex; Thread.ResetAbort(); }
                catch (Exception ex) { error = ex; }
                finally { timer.Stop(); timer.Dispose(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(3)))
            {
                // Ended, so that its windows close and leave the next run alone; where it stood is reported.
                thread.Abort();
                thread.Join(TimeSpan.FromSeconds(10));
                lock (Seen) throw new TimeoutException("the UI did not finish; dialogs: " + string.Join(" | ", Seen) + "; it stood at: " + (error == null ? "?" : error.StackTrace));
            }
            if (error != null) throw new Exception("UI action failed", error);
            if (unanswered.Count > 0) throw new Exception("unanswered dialogs: " + string.Join(" | ", unanswered));
        }

        // All the texts a form shows (its caption and the text of its controls).
        public static string Text(Control c)
        {
            var parts = new List<string> { c.Text };
            foreach (Control child in c.Controls)
                if (!(child is Button)) parts.Add(Text(child));
            return string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        public static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).FirstOrDefault();
        }

        public static bool Click(Form f, string button)
        {
            var b = Find(f, button) as Button;
            if (b == null) return false;
            b.PerformClick();
            return true;
        }

        // An answer for a dialog of the given type: does what `act` does with it.
        public static Func<Form, bool> On(string formType, Action<Form> act)
        {
            return f =>
            {
                if (f.GetType().Name != formType) return false;
                act(f);
                return true;
            };
        }

        // The message box that says `text`: its button.
        public static Func<Form, bool> Answer(string text, string button)
        {
            return f => f.GetType().Name == "frmMsgBox" && Text(f).Contains(text) && Click(f, button);
        }

        // The account prompt: the test account with the given password.
        public static Func<Form, bool> Account(string password)
        {
            return On("frmNhapTaiKhoan", f =>
            {
                Find(f, "txtTaiKhoan").Text = Stands.User;
                Find(f, "txtMatKhau").Text = password;
                Click(f, "btnOK");
            });
        }

        // The certificate picker: the MST's signing certificate, as Stands.Certificate gives it (the rows follow the list it shows).
        public static Func<Form, bool> Certificate(string mst)
        {
            return On("CertificatePicker", f =>
            {
                string token = Stands.Certificate(mst).Thumbprint;
                var listed = (System.Security.Cryptography.X509Certificates.X509Certificate2Collection)f.GetType()
                    .GetField("certificates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                foreach (ListViewItem i in ((ListView)Find(f, "lvCertificates")).Items)
                    i.Selected = listed[i.Index].Thumbprint == token;
                Click(f, "btnOK");
            });
        }

        // Mono's file dialog is a Form (CommonDialog.DialogForm): type the files' folder into its file-name box and press
        // Open, which goes there (the dialog refuses the files while it stands in a folder that is gone, such as the last
        // folder it remembers, or a Desktop that HOME lacks), then type the names and press Open.
        public static Func<Form, bool> Files(params string[] files)
        {
            return On("DialogForm", f =>
            {
                object dialog = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                var box = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                var open = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                box.Text = System.IO.Path.GetDirectoryName(files[0]);
                open.PerformClick();
                box.Text = files.Length == 1 ? files[0] : string.Join(" ", files.Select(p => "\"" + p + "\""));
                open.PerformClick();
            });
        }

        public static void ClearSeen() { lock (Seen) Seen.Clear(); }

        public static bool SawText(string part)
        {
            lock (Seen) return Seen.Any(s => s.Contains(part));
        }
    }
}
