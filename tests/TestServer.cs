using System;
using System.IO;
using System.Windows.Forms;
using TALVEREL.Stubs;
using Xunit;

// Every test points TALVEREL_SERVER_DIR at a folder of its own, so none may run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TALVEREL.Tests
{
    /// <summary>
    /// A fresh, empty server directory for one test, with TALVEREL_SERVER_DIR pointing at it.
    /// </summary>
    public class TestServer : IDisposable
    {
        public readonly string Dir;

        public TestServer()
        {
            Dir = Path.Combine(Path.GetTempPath(), "talverel-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("TALVEREL_SERVER_DIR", Dir);
        }

        public void Sql(string sql, params object[] values)
        {
            StandInDatabase.Execute(sql, values);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TALVEREL_SERVER_DIR", null);
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Runs the action, closing each MessageBox it shows; returns the captions of the boxes closed.
        /// </summary>
        public static string CloseMessageBoxes(Action action)
        {
            string shown = "";
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    shown += form.Text + "\n";
                    form.Close();
                    return;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }
    }
}
