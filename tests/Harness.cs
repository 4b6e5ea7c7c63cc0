using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solrenia.Core.RDPClient.Tests
{
    /// <summary>
    /// One UI thread for all tests, running a message loop like the RDP client's UI thread; tests
    /// run their UI work on it and wait for what other threads bring about.
    /// </summary>
    public static class Ui
    {
        private static readonly Control marshal;

        static Ui()
        {
            var ready = new ManualResetEventSlim();
            Control created = null;
            var thread = new Thread(() =>
            {
                created = new Control();
                created.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            marshal = created;
        }

        public static void Run(Action action) => marshal.Invoke(action);

        public static T Run<T>(Func<T> func) => (T)marshal.Invoke(func);

        /// <summary>Starts the action on the UI thread without waiting for it (e.g. a modal dialog).</summary>
        public static void Post(Action action) => marshal.BeginInvoke(action);

        public static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < until)
            {
                if (Run(condition))
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        public static Form OpenForm(Func<Form, bool> match) =>
            Application.OpenForms.Cast<Form>().FirstOrDefault(f => !f.IsDisposed && match(f));

        /// <summary>Waits for the visible capture form and gives its ScannerControl.</summary>
        public static Controls.ScannerControl CaptureForm()
        {
            Assert.True(WaitFor(() => OpenForm(f => f is Forms.CameraScannerForm && f.Visible) != null), "no capture form");
            return Run(() => Find<Controls.ScannerControl>(OpenForm(f => f is Forms.CameraScannerForm && f.Visible), "ScannerControl"));
        }

        /// <summary>Waits for the file dialog ("Open"), which runs on a thread of its own.</summary>
        public static Form FileDialog()
        {
            Form dialog = null;
            for (var i = 0; i < 100 && dialog == null; i++, Thread.Sleep(100))
            {
                dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Open");
            }
            Assert.NotNull(dialog);
            return dialog;
        }

        public static T Find<T>(Control parent, string name) where T : Control =>
            (T)parent.Controls.Find(name, true).First();

        /// <summary>
        /// Waits for a visible form with that title (a message box, an alert) and closes it on its
        /// own thread.
        /// </summary>
        public static bool CloseBox(string title, int milliseconds = 15000)
        {
            Form box = null;
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (box == null && DateTime.Now < until)
            {
                box = OpenForm(f => f.Visible && f.Text == title);
                Thread.Sleep(50);
            }
            box?.Invoke(new Action(box.Close));
            return box != null;
        }
    }

    /// <summary>
    /// A fresh data store made from the shipped schema, where the add-in looks for it
    /// (LocalApplicationData), and the add-in loaded in the host stand-in with its replies kept.
    /// </summary>
    public class Session : IDisposable
    {
        public readonly List<string> Replies = new List<string>();
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "rdpclient-tests-" + Guid.NewGuid().ToString("N"));

        public Session(bool withDatabase = true, string server = "srv")
        {
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            if (withDatabase)
            {
                CreateDatabase(Path.Combine(DataFolder, "SolreniaRDPClient.db"));
            }
            RdpHost.Program.MessageWritten += Written;
            Assert.True(RdpHost.Program.Load());
            Ui.Run(() => RdpHost.Program.Connect(server));
        }

        public MainForm Main => MainForm.StaticMainForm;

        public static void CreateDatabase(string path)
        {
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XPO", "Schema.sql"));
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = schema;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Sends one message from the server, as the host does with an input line.</summary>
        public void Receive(string json) => RdpHost.Program.Send(System.Text.Encoding.UTF8.GetBytes(json));

        public static string Message(int type, string extra = "") =>
            $"{{\"ClientName\":\"{System.Net.Dns.GetHostName()}\",\"MessageType\":{type}{extra}}}";

        public string WaitForReply(int milliseconds = 15000)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < until)
            {
                lock (Replies)
                {
                    if (Replies.Count > 0)
                    {
                        return Replies[0];
                    }
                }
                Thread.Sleep(50);
            }
            return null;
        }

        private void Written(string json)
        {
            lock (Replies)
            {
                Replies.Add(json);
            }
        }

        public void Dispose()
        {
            foreach (Form form in Ui.Run(() => Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToList()))
            {
                try
                {
                    form.Invoke(new Action(form.Close));
                }
                catch (InvalidOperationException)
                {
                    // Closed with the form that owned it.
                }
            }
            if (!Ui.Run(() => Main.IsDisposed))
            {
                RdpHost.Program.Disconnect();
            }
            RdpHost.Program.MessageWritten -= Written;
            Serilog.Log.CloseAndFlush();
        }
    }
}
