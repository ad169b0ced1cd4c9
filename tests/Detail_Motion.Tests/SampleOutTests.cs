/*
 * Checks source export from the editor's menus. A two-axis pattern is built, each menu handler is
 * invoked, and the written C# file and sketch are searched for the register values of both axes.
 * Two refusals are also covered: a parameter error, and a run in progress. ClickMenu arms a timer
 * before calling a handler, so any message box that blocks the handler is closed and its title and
 * text are returned for matching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Detail_Motion.Tests
{
    public class SampleOutTests
    {
        // Runs the editor's menu handler; a timer closes the message boxes it shows and records their text.
        static List<string> ClickMenu(EditPattern ep, string handler)
        {
            // Each tick closes at most one form other than Form1 and the editor, then returns.
            // Several boxes are handled over successive ticks, and the timer is stopped once the
            // handler returns.
            var shown = new List<string>();
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form fm in Application.OpenForms)
                {
                    if (fm is Form1 || fm is EditPattern) continue;
                    // The entry is title, "|", then text, so tests can match a title such as
                    // "Information" or "Error" with StartsWith and the message with Contains.
                    shown.Add(fm.Text + "|" + ReadText(fm));
                    fm.Close();
                    return;
                }
            };
            t.Start();
            Ui.Call(ep, handler, ep, EventArgs.Empty);
            t.Stop();
            return shown;
        }

        /// <summary>
        /// Returns the control's Text followed by every non-public instance string field of its
        /// runtime type, so message text held in fields is searchable too.
        /// </summary>
        static string ReadText(Control c)
        {
            string s = c.Text;
            foreach (var fi in c.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
            {
                if (fi.FieldType == typeof(string)) s += " " + fi.GetValue(c);
            }
            return s;
        }

        static Form1 TwoAxisPattern(out EditPattern ep, int model = 1)
        {
            var f = Ui.NewForm1();
            // The model is chosen through the combo box without connecting a board.
            f.cb_DeviceSelect.SelectedIndex = model;
            f.NowSelAxis = new[] { 0, 1, -1, -1 };
            f.SetSelectedDevices();
            // 両軸とも位置決め (mod 0)、パルス数だけ違う
            f.PAR[0, 0].mod = 0;
            f.PAR[1, 0].mod = 0;
            // Only axis 1's pulse count is set. The assertion after the editor opens ensures the
            // two RMV values differ, so the file checks can tell the axes apart.
            f.PAR[1, 0].rmv = 2345;
            ep = Ui.OpenEditor(f);
            Assert.NotEqual(f.REGs[0, 0].r_rmv, f.REGs[1, 0].r_rmv);
            return f;
        }

        [Theory]
        [InlineData(1)]
        [InlineData(0)]
        public void TwoAxisPatternExportsToDownloadsWithItsRegisterValues(int model)
        {
            Ui.Run(() =>
            {
                // HOME (Personal) is a temp folder for the tests (test.runsettings)
                string down = clsSampleOut.DownloadsDir();
                Assert.StartsWith(Path.GetTempPath(), down);
                string csFile = Path.Combine(down, "SamplePattern.cs");
                string inoDir = Path.Combine(down, "SamplePattern");
                // The finally block removes the generated file and folder even when an assertion
                // fails, so a later run starts clean.
                try
                {
                    var f = TwoAxisPattern(out var ep, model);
                    var cs = ClickMenu(ep, "Menu_cs_Click");
                    var ino = ClickMenu(ep, "Menu_cpp_Click");

                    Assert.Contains(cs, m => m.StartsWith("Information") && m.Contains("SamplePattern.cs"));
                    Assert.Contains(ino, m => m.StartsWith("Information") && m.Contains("SamplePattern.ino"));
                    foreach (string fn in new[] { csFile, Path.Combine(inoDir, "SamplePattern.ino") })
                    {
                        string text = File.ReadAllText(fn);
                        // RMV is written as eight uppercase hex digits, while COM is written with
                        // no padding.
                        Assert.Contains("RMV=0x" + f.REGs[0, 0].r_rmv.ToString("X8"), text);
                        Assert.Contains("RMV=0x" + f.REGs[1, 0].r_rmv.ToString("X8"), text);
                        Assert.Contains("COM=0x" + f.REGs[1, 0].r_com.ToString("X"), text);
                    }
                    ep.Close();
                    f.Close();
                }
                finally
                {
                    File.Delete(csFile);
                    if (Directory.Exists(inoDir)) Directory.Delete(inoDir, true);
                }
            });
        }

        [Fact]
        public void PatternWithAnErrorIsRefused()
        {
            Ui.Run(() =>
            {
                var f = TwoAxisPattern(out var ep);
                // The error is set after the editor opened. Export must show an error box with
                // message 85 (or any text if that entry is null) and create no Sample folder.
                f.ParaErr[1, 0] = 1;
                var shown = ClickMenu(ep, "Menu_cs_Click");
                Assert.Contains(shown, m => m.StartsWith("Error") && m.Contains(f.Mess_str[f.Lng, 85] ?? ""));
                Assert.False(Directory.Exists(Path.Combine(f.CurDir, "Sample")));
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void NoSourceIsGeneratedWhileARunIsGoing()
        {
            Ui.Run(() =>
            {
                var f = TwoAxisPattern(out var ep);
                // While ControlRunning is true, both generators must return false. It is reset
                // before closing so teardown sees no run.
                f.ControlRunning = true;
                Assert.False(f.hSampleOut.Generate_CS_Source());
                Assert.False(f.hSampleOut.Generate_Cpp_Source());
                f.ControlRunning = false;
                ep.Close();
                f.Close();
            });
        }
    }
}
