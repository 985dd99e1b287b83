// Stands in for the WaitWindow component (namespace WaitDialog): runs a worker on a thread behind a small modal
// wait form, returns the worker's Result and rethrows its exception.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace WaitDialog
{
    public class WaitWindowEventArgs : EventArgs
    {
        public WaitWindowEventArgs(IList<object> arguments)
        {
            Arguments = arguments;
        }

        public IList<object> Arguments { get; private set; }
        public object Result { get; set; }
    }

    public static class WaitWindow
    {
        public static object Show(EventHandler<WaitWindowEventArgs> workerMethod, string message, params object[] args)
        {
            WaitWindowEventArgs e = new WaitWindowEventArgs(new List<object>(args ?? new object[0]));
            Exception error = null;
            bool done = false;
            using (Form form = new Form())
            {
                form.Text = Application.ProductName;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.ControlBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new Size(320, 80);
                form.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Bottom, Height = 20 });
                form.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                form.FormClosing += (s, a) => { if (!done) a.Cancel = true; };
                form.Shown += (s, a) =>
                {
                    Thread worker = new Thread(() =>
                    {
                        try { workerMethod(form, e); }
                        catch (Exception ex) { error = ex; }
                        form.BeginInvoke((MethodInvoker)(() => { done = true; form.Close(); }));
                    });
                    worker.IsBackground = true;
                    worker.SetApartmentState(ApartmentState.STA);
                    worker.Start();
                };
                form.ShowDialog();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return e.Result;
        }
    }
}
