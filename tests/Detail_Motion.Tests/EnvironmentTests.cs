/*
 * Exercises Renv_management, the list dialog for environment (.rnv) and parts (.pts) files,
 * through saving, overwriting, selecting, refusing damaged or locked files, and registering and
 * inserting parts, plus the editor's settings dialog. Tests open the dialog without blocking
 * through Open and call its private handlers by name; in these tests mode 0 is the select list, 1
 * the save list and 2 the delete list. Where a handler opens a modal dialog, OnDialog must be
 * armed first, because the call that shows the dialog does not return until the dialog closes.
 * Form1 supplies the directories and the live values that saving and loading move.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Detail_Motion.Tests
{
    public class EnvironmentTests
    {
        /// <summary>Runs act on the next modal dialog (a message box or a ShowDialog form) once it is open.</summary>
        internal static void OnDialog(Action<Form> act)
        {
            // The timer must be started before the call that shows the dialog; its ticks keep
            // running inside the dialog's modal message loop, and it keeps polling every 50 ms
            // until a dialog appears.
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // The first open form that is both Modal and Visible is taken as the dialog.
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal && x.Visible);
                if (d == null) return;
                // The timer is stopped and disposed before act runs, so one OnDialog acts on
                // exactly one dialog and cannot fire again while act is still running.
                t.Stop();
                t.Dispose();
                act(d);
            };
            t.Start();
        }

        /// <summary>Opens Renv_management non-modally in the given mode, as Launch_Renv_SaveLoad sets it up.</summary>
        static Renv_management Open(Form1 f, int type, string ext = ".rnv")
        {
            var rm = new Renv_management(f) { type = type, Extension = ext };
            rm.Show();
            // DoEvents lets the shown form handle its pending messages before the test reads or
            // sets its controls.
            Application.DoEvents();
            return rm;
        }

        static ListBox List(Renv_management rm) => Ui.Field<ListBox>(rm, "lb_renvList");

        /// <summary>
        /// Loading a file into f goes through the select list (mode 0) and its select button, as a
        /// user would.
        /// </summary>
        static void Select(Form1 f, string name)
        {
            var rm = Open(f, 0);
            List(rm).SelectedItem = name;
            Ui.Call(rm, "bt_select_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void SaveNewAndOverwriteThenSelectBringsValuesAndRegistersBack()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                // This value in slot 3 is what envA.rnv first records.
                f.LPsel[3] = 7000;
                var rm = Open(f, 1);
                Ui.Field<TextBox>(rm, "tx_fname").Text = "envA";
                Ui.Call(rm, "bt_s_saveas_Click", null, EventArgs.Empty);
                Assert.True(File.Exists(Path.Combine(f.RenvDir, "envA.rnv")));

                f.LPsel[3] = 8000;
                // Double-clicking envA in the delete list leaves it in place; in the save list it
                // overwrites envA with the current 8000, which the later select proves.
                foreach (int type in new[] { 2, 1 })       // 削除一覧では何もせず、保存一覧では上書き保存
                {
                    rm = Open(f, type);
                    List(rm).SelectedItem = "envA";
                    Ui.Call(rm, "lb_renvList_DoubleClick", null, EventArgs.Empty);
                }
                // The overwrite must not create a file called envA without the extension in the
                // current directory.
                Assert.False(File.Exists("envA"));

                f.LPsel[3] = 500;           // 既定の fh=1000 を下回る → エラー9
                // RenvInitial rechecks the live parameters, so the 500 now shows error 9 in the
                // low byte of ParaErr.
                f.RenvInitial();
                Assert.Equal(9u, f.ParaErr[3, 0] & 0xFF);

                // Selecting envA restores 8000 and the recheck clears the error back to 0.
                Select(f, "envA");
                Assert.Equal(8000, f.LPsel[3]);
                Assert.Equal(0u, f.ParaErr[3, 0] & 0xFF);
                Assert.Equal("envA", f.tx_renvName.Text);

                // 他の機種のファイルは一覧に出ない
                string other = File.ReadAllText(Path.Combine(f.RenvDir, "envA.rnv")).Replace("= PCL61x5", "= PCD2112");
                File.WriteAllText(Path.Combine(f.RenvDir, "envB.rnv"), other);
                Assert.DoesNotContain("envB", List(Open(f, 0)).Items.Cast<object>().Select(o => o.ToString()));
                f.Close();
            });
        }

        [Fact]
        public void DamagedFileIsRefusedAndLiveValuesStay()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                var rm = Open(f, 1);
                Ui.Field<TextBox>(rm, "tx_fname").Text = "bad";
                Ui.Call(rm, "bt_s_saveas_Click", null, EventArgs.Empty);
                string fn = Path.Combine(f.RenvDir, "bad.rnv");
                // The text of a valid save is kept as the base from which each damaged variant is
                // made.
                string good = File.ReadAllText(fn);

                // These live values must survive every refused load below.
                f.LPsel[2] = 4321;
                f.tx_renvName.Text = "keep";
                f.DeepRenvName = "keep";
                // 値の誤り、範囲外のデバイス番号、途中で切れたデバイス行
                foreach (var (from, to) in new[] { ("# Speed Limit -------------------------------------------\n10000", "# Speed Limit\n9x"),
                                                   ("Device info = 15", "Device info = 16"), ("Device info = 15", "Device info =") })
                {
                    // Each pass rewrites bad.rnv with one damage; the refusal shows a message box,
                    // so OnDialog answers it with OK before Select blocks on it.
                    File.WriteAllText(fn, good.Replace(from, to));
                    OnDialog(d => d.DialogResult = DialogResult.OK);
                    Select(f, "bad");
                    Assert.Equal(4321, f.LPsel[2]);
                    Assert.Equal("keep", f.tx_renvName.Text);
                }
                f.Close();
            });
        }

        [Fact]
        public void LockedFileIsNeitherOverwrittenNorLoaded()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                var rm = Open(f, 1);
                Ui.Field<TextBox>(rm, "tx_fname").Text = "envL";
                Ui.Call(rm, "bt_s_saveas_Click", null, EventArgs.Empty);
                f.LPsel[2] = 4321;
                f.DeepRenvName = f.tx_renvName.Text = "keep";
                // The flag starts false so the test can show that a failed overwrite does not set
                // it.
                f.SetRenvs_save = false;
                var save = Open(f, 1);                          // 一覧を作った後で他のプログラムがファイルを開いている
                var sel = Open(f, 0);
                List(save).SelectedItem = List(sel).SelectedItem = "envL";
                // FileShare.None holds the file exclusively for the block, so the dialog can
                // neither write nor read it.
                using (new FileStream(Path.Combine(f.RenvDir, "envL.rnv"), FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    Ui.Call(save, "bt_s_save_Click", null, EventArgs.Empty);
                    Assert.Equal("keep", f.DeepRenvName);      // 書けなかった上書きは保存済みにしない
                    Assert.False(f.SetRenvs_save);

                    OnDialog(d => d.DialogResult = DialogResult.OK);
                    Ui.Call(sel, "bt_select_Click", null, EventArgs.Empty);
                    Assert.Equal("keep", f.tx_renvName.Text);  // 読めないファイルは選ばれない
                }
                // After the lock is released the file still lacks 4321, showing the overwrite
                // wrote nothing.
                Assert.DoesNotContain("4321", File.ReadAllText(Path.Combine(f.RenvDir, "envL.rnv")));
                f.Close();
            });
        }

        [Fact]
        public void PartsRegisteredFromOneAxisAreInsertedIntoAnother()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                f.NowSelAxis = new[] { 0, 1, -1, -1 };
                // The two selected axes are applied before the parameters are filled.
                f.SetSelectedDevices();
                for (int j = 1; j < 3; j++)
                {
                    f.FreeOrder[0, j] = true;
                    f.Clear_parameter(0, j, 2, 0);
                }
                f.Par_Count[0] = 3;
                // Axis 0 gets three parameters with rmv 111, 222 and 333 and a comment on the
                // third, so the insert can be checked for content and order.
                for (int j = 0; j < 3; j++) f.PAR[0, j].rmv = (uint)(111 * (j + 1));
                f.PAR[0, 2].comm = "テスト";
                f.DeepRenvName = "envX";
                var ep = Ui.OpenEditor(f);

                ep.SelAx_move = 0;
                ep.DelOrder = 0;
                ep.SelectNum = 3;
                // The first registration has no partA yet, so the dialog is answered with save-as
                // under that name.
                OnDialog(d =>
                {
                    Ui.Field<TextBox>(d, "tx_fname").Text = "partA";
                    Ui.Call(d, "bt_s_saveas_Click", null, EventArgs.Empty);
                });
                Ui.Call(ep, "SpritMenu_RegisterParts_Click", Ui.Field<ToolStripMenuItem>(ep, "SpritMenu_RegisterParts"), EventArgs.Empty);
                Assert.True(File.Exists(Path.Combine(f.PartsDir, "partA.pts")));
                // The second registration overwrites the existing partA through the save button.
                OnDialog(d =>
                {
                    Ui.Field<ListBox>(d, "lb_renvList").SelectedItem = "partA";
                    Ui.Call(d, "bt_s_save_Click", null, EventArgs.Empty);
                });
                Ui.Call(ep, "SpritMenu_RegisterParts_Click", Ui.Field<ToolStripMenuItem>(ep, "SpritMenu_RegisterParts"), EventArgs.Empty);
                Assert.Equal("envX", f.DeepRenvName);     // 部品の登録は環境名を変えない

                // Axis 1 becomes the target of the insert.
                f.NowSelAxis_num = 1;
                OnDialog(d =>
                {
                    Ui.Field<ListBox>(d, "lb_renvList").SelectedItem = "partA";
                    Ui.Call(d, "bt_select_Click", null, EventArgs.Empty);
                });
                // The same handler is called with the InsertPart_Behind item as sender, which
                // selects the insert path instead of registration.
                Ui.Call(ep, "SpritMenu_RegisterParts_Click", Ui.Field<ToolStripMenuItem>(ep, "SpritMenu_InsertPart_Behind"), EventArgs.Empty);
                // Axis 1 held one parameter; inserting the three from partA gives 1 + 3 = 4.
                Assert.Equal(4, f.Par_Count[1]);
                // Order entries 1 to 3 of axis 1 hold the inserted parts in their saved order,
                // comment included.
                Assert.Equal(new uint[] { 111, 222, 333 }, Enumerable.Range(1, 3).Select(j => f.PAR[1, f.Order[1, j]].rmv).ToArray());
                Assert.Equal("テスト", f.PAR[1, f.Order[1, 3]].comm);

                // Cancelling the part list must leave axis 1 at four parameters.
                OnDialog(d => Ui.Call(d, "bt_cancel_Click", null, EventArgs.Empty));
                Ui.Call(ep, "SpritMenu_RegisterParts_Click", Ui.Field<ToolStripMenuItem>(ep, "SpritMenu_InsertPart_Behind"), EventArgs.Empty);
                Assert.Equal(4, f.Par_Count[1]);
                ep.Close();
                f.Close();
            });
        }

        /// <summary>Opens the settings dialog from the editor's menu, sets fields and presses OK or Cancel.</summary>
        static void Setting(EditPattern ep, string button, params (string, string)[] fields)
        {
            OnDialog(d =>
            {
                // Each name is prefixed with "tx_" and searched through nested controls; the first
                // match takes the value before the button is pressed.
                foreach (var (n, v) in fields) d.Controls.Find("tx_" + n, true)[0].Text = v;
                ((Button)d.Controls.Find(button, true)[0]).PerformClick();
            });
            // OnDialog is armed first because this call blocks until the settings dialog closes.
            Ui.Call(ep, "SpritMenu_Setting_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void SettingsDialogOkChangesPortRowsAndRegistersAndCancelLeavesThem()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                f.RENV[0].renv2 = 0x5;      // PCL61x5: P0, P1 を汎用出力
                f.RenvInitial();
                var ep = Ui.OpenEditor(f);
                var tx_reg = Ui.Field<TextBox>(ep, "tx_reg");
                var exc = Ui.Field<int[]>(ep, "ExcMode");
                string reg = tx_reg.Text;

                // After Cancel the speed limit stays at 10000, the port rows at 2, and the
                // register text and ExcMode[0] are unchanged.
                Setting(ep, "bt_cancel", ("LPsel", "500"), ("EX_port", "1"), ("EX_use", "1"));
                Assert.Equal(10000, f.LPsel[0]);
                Assert.Equal(2, f.OutPortCnt[0]);
                Assert.Equal(reg, tx_reg.Text);
                Assert.Equal(0, exc[0]);

                // The flag is set true so the OK path can be seen clearing it.
                f.SetRenvs_save = true;
                // After OK the new values reach Form1: OutPortCnt becomes 2 | 0x80 = 130,
                // ExcMode[0] becomes 1, and the register preview now reports an error.
                Setting(ep, "bt_ok", ("LPsel", "500"), ("EX_port", "1"), ("EX_use", "1"));
                Assert.Equal(500, f.LPsel[0]);
                Assert.Equal(3, f.UsePort[0, 1]);
                Assert.Equal(2 | 0x80, f.OutPortCnt[0]);   // PORT0 + EX行
                Assert.Equal(1, exc[0]);
                Assert.Contains("error", tx_reg.Text);
                Assert.False(f.SetRenvs_save);
                ep.Close();
                f.Close();
            });
        }
    }
}
