using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Detail_Motion;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Detail_Motion.Tests
{
    /// <summary>
    /// Runs every test body on one STA thread, as the program's own UI thread would, and builds
    /// Form1 the way Program.Main does, inside a fresh working folder.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static Ui()
        {
            var t = new Thread(() => { foreach (var a in queue.GetConsumingEnumerable()) a(); });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        public static void Run(Action body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>New Form1 in an empty working folder (Program.Main creates it the same way).</summary>
        public static Form1 NewForm1()
        {
            // windows left open by an earlier test are closed first
            foreach (Form old in new System.Collections.Generic.List<Form>(Application.OpenForms.Cast<Form>()))
            {
                old.Dispose();
            }
            // as does the earlier program's Bluetooth scan (a watcher left ticking would race the new one's)
            StopBleScan();
            string dir = Path.Combine(Path.GetTempPath(), "dm_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            var f = new Form1();
            f.Show();
            Application.DoEvents();
            return f;
        }

        /// <summary>Opens the pattern editor the way the main window's button does.</summary>
        public static EditPattern OpenEditor(Form1 f)
        {
            f.bt_editWave.PerformClick();
            Application.DoEvents();
            return f.hEP;
        }

        /// <summary>Stops the Bluetooth scan that clsBLE keeps in a static watcher.</summary>
        public static void StopBleScan()
        {
            var scan = typeof(clsBLE).GetField("watcher", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ((Windows.Devices.Bluetooth.Advertisement.BluetoothLEAdvertisementWatcher)scan)?.Stop();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }
    }
}
