/*
 * Drives the pattern editor and main form through pattern files, copy and paste, unsaved-change
 * prompts and mouse selection. Each test runs inside Ui.Run with a fresh Form1, often with an
 * EditPattern opened on it, and reaches private handlers and fields through Ui.Call and Ui.Field.
 * MakePattern fills a shared fixture on axes 0 and 5. Cmds reads an axis back in display order,
 * and tests compare those arrays before and after the action. A message box that blocks a call is
 * answered by a timer that Answer arms, so Answer must run before the call that shows the box.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Detail_Motion.Tests
{
    public class PatternFileTests
    {
        // as a Shift+click leaves `count` commands selected (Mono's ModifierKeys can't be faked)
        static void ShiftSelect(EditPattern ep, int count)
        {
            // MultSel is non-public, so it is set by reflection. With it true and SelectNum at
            // count, the editor's handlers read a multi-command selection that begins at whichever
            // command the preceding left click picked.
            typeof(EditPattern).GetField("MultSel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ep, true);
            ep.SelectNum = count;
        }

        // 軸0に3命令 (並びと格納位置を変える)、軸5に2命令
        static void MakePattern(Form1 f)
        {
            // Display position j uses storage slot slots[j]. Position 0 is PAR[0,2], position 1 is
            // PAR[0,0] and position 2 is PAR[0,1], so a save or load that ignored Order would
            // return the commands in a different sequence from Cmds.
            int[] slots = { 2, 0, 1 };
            // Par_Count decides how many entries of Order each axis exposes. Here that is three on
            // axis 0, two on axis 5, and whatever the fresh form holds elsewhere.
            f.Par_Count[0] = 3;
            f.Par_Count[5] = 2;
            for (int j = 0; j < 3; j++)
            {
                f.Order[0, j] = slots[j];
                f.FreeOrder[0, slots[j]] = true;
                // Clear_parameter runs before the field writes so it cannot overwrite them. Its
                // last two arguments differ between the axes: 2, 0 here and 3, 1 on axis 5.
                f.Clear_parameter(0, slots[j], 2, 0);
                // Each command gets its own values: labels ラベル0 to ラベル2, fh 2000 to 2002, and cw
                // false only for j = 1. A swapped or dropped command therefore makes the array
                // comparison fail.
                f.PAR[0, slots[j]].label = "ラベル" + j;
                f.PAR[0, slots[j]].fh = 2000 + (uint)j;
                f.PAR[0, slots[j]].cw = j != 1;
            }
            for (int j = 0; j < 2; j++)
            {
                f.Order[5, j] = j;
                f.FreeOrder[5, j] = true;
                f.Clear_parameter(5, j, 3, 1);
                f.PAR[5, j].jump = true;
                // Both axis-5 commands jump to the label of axis 0's first command, so the round
                // trip also has to keep a jump target that names a label on another axis.
                f.PAR[5, j].jumpTo = "ラベル0";
                f.PAR[5, j].rmv = 500 + (uint)j;
            }
            // This state lives outside PAR: a timer value, an LLsel entry and the axis selection.
            // The drop test expects all three back from the file.
            f.TimeUp[5].sig = 321;
            f.LLsel[5] = 7;
            f.NowSelAxis = new[] { 0, 5, -1, -1 };
        }

        static Form1.PARAMs[] Cmds(Form1 f, int ax)
        {
            // Walks positions 0 to Par_Count[ax] - 1, maps each through Order to its storage slot
            // and returns the PARAMs in display order. The tests compare these arrays with
            // Assert.Equal, so both content and order count.
            return Enumerable.Range(0, f.Par_Count[ax]).Select(j => f.PAR[ax, f.Order[ax, j]]).ToArray();
        }

        // 次に開くメッセージボックスを指定のボタンで閉じる
        static void Answer(string button)
        {
            // A modal message box runs its own message loop, so this timer keeps ticking while the
            // call under test is blocked in the box. It polls every 200 ms.
            var t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                // ToList takes a snapshot because clicking the button closes the form and changes
                // Application.OpenForms during the loop.
                foreach (Form m in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList())
                {
                    // Stopping on the first modal form found means each Answer call answers
                    // exactly one box. First throws if no button's text, with the & mnemonic
                    // marker removed, equals button.
                    t.Stop();
                    m.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                }
            };
            t.Start();
        }

        [Fact]
        public void SavedPatternComesBackWhenDroppedOnTheEditor()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                MakePattern(f);
                var a = Cmds(f, 0);
                var b = Cmds(f, 5);
                var ep = Ui.OpenEditor(f);
                string path = Path.Combine(f.CurDir, "pat1.ptn");
                // SavePattern is private. Its return value is cast to bool and must be true before
                // the file is used.
                Assert.True((bool)Ui.Call(f, "SavePattern", path));

                // 新規にしてから、ファイルを編集画面に落とす
                f.NowSelAxis[1] = 3;
                f.TimeUp[5].sig = 0;
                f.InitialOrder();
                // A FileDrop DataObject carrying the saved path, with Copy as both the allowed and
                // the chosen effect, is what the editor's drop handler receives from a file
                // dragged in.
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                Ui.Call(ep, "EditPattern_DragDrop", ep, drop);

                Assert.Equal(a, Cmds(f, 0));
                Assert.Equal(b, Cmds(f, 5));
                Assert.Equal(new[] { 0, 5, -1, -1 }, f.NowSelAxis);
                // UseAxis is not set by the test itself. The loaded selection of two real axes (0
                // and 5, then -1 markers) must produce 2.
                Assert.Equal(2, f.UseAxis);
                Assert.Equal(321, f.TimeUp[5].sig);
                Assert.Equal(7, f.LLsel[5]);
                Assert.Equal("pat1", f.tx_filename.Text);
                Assert.Contains("pat1", ep.Text);
                // 読み込んだ状態が変更なしの基準
                Assert.Equal(Ui.Call(f, "PatternText"), Ui.Field<string>(f, "PatternSaved"));
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void BrokenFileLeavesTheCurrentPatternAsItWas()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                MakePattern(f);
                string path = Path.Combine(f.CurDir, "pat1.ptn");
                Ui.Call(f, "SavePattern", path);
                // The pattern file is read and written as Shift_JIS so the Japanese labels survive
                // the rewrite of the damaged copies.
                var sjis = Encoding.GetEncoding("shift_jis");
                var lines = File.ReadAllLines(path, sjis);
                string cut = Path.Combine(f.CurDir, "cut.ptn");
                // Dropping the last 30 lines produces a file that ends early. LoadPattern must
                // reject it with code 3.
                File.WriteAllLines(cut, lines.Take(lines.Length - 30), sjis);

                // After InitialOrder, axis 5 holds one command and the timer value is 0. The final
                // assertions check that neither failed load disturbs this.
                f.InitialOrder();
                f.TimeUp[5].sig = 0;
                // A marker label in slot 0 lets a partial load that wrote into PAR[0,0] show up in
                // the comparison with now.
                f.PAR[0, 0].label = "今";
                var now = Cmds(f, 0);
                Assert.Equal(3, Ui.Call(f, "LoadPattern", cut));
                // 環境ファイルは読まない
                File.WriteAllLines(cut, lines.Select(s => s.Replace("Pattern Information", "Environmental Information")), sjis);
                Assert.Equal(2, Ui.Call(f, "LoadPattern", cut));

                Assert.Equal(now, Cmds(f, 0));
                Assert.Equal(1, f.Par_Count[5]);
                Assert.Equal(0, f.TimeUp[5].sig);
                // DeepFileName still holds the path from SavePattern, so neither refused file
                // becomes the current file name.
                Assert.Equal(path, f.DeepFileName);
                f.Close();
            });
        }

        [Fact]
        public void CopiedCommandIsPastedByTheEditor()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                MakePattern(f);
                var ep = Ui.OpenEditor(f);
                var a = Cmds(f, 0);
                // The selection is axis 0, starting at display position 1, two commands long,
                // which means a[1] and a[2] are copied.
                ep.SelAx_move = 0;
                ep.DelOrder = 1;
                ep.SelectNum = 2;
                Ui.Call(ep, "SpritMenu_Copy_Click", null, EventArgs.Empty);
                // The insert point is moved to position 0. Pasting before it gives a[1], a[2],
                // a[0], a[1], a[2], which raises the count from 3 to 5.
                f.OrderPoint[0] = 0;
                Ui.Call(ep, "SpritMenu_Past_Pre_Click", Ui.Field<ToolStripMenuItem>(ep, "SpritMenu_Past_Pre"), EventArgs.Empty);

                // 選んだ2命令が先頭の前に入る
                Assert.Equal(new[] { a[1], a[2], a[0], a[1], a[2] }, Cmds(f, 0));
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void ChangedPatternAsksBeforeItIsReplaced()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                // The form is fresh and unchanged, so no box is expected and the call returns
                // true. No Answer is armed, and a box here would block the test.
                Assert.True(f.CheckSourceChange());
                // Changing fh makes the pattern differ from the saved state, so each later call
                // prompts. Cancel returns false and No returns true without saving.
                f.PAR[0, 0].fh += 1;
                Answer("Cancel");
                Assert.False(f.CheckSourceChange());
                Answer("No");
                Assert.True(f.CheckSourceChange());

                // はい: 上書き保存してから続ける
                string path = Path.Combine(f.CurDir, "pat1.ptn");
                // Giving the form a file name lets Yes overwrite it. After that save, the second
                // call returns true with no Answer armed, which shows the saved state became the
                // new baseline.
                f.DeepFileName = path;
                Answer("Yes");
                Assert.True(f.CheckSourceChange());
                Assert.True(File.Exists(path));
                Assert.True(f.CheckSourceChange());
                f.Close();
            });
        }

        [Fact]
        public void DigitTypedAfterAKeyWithoutCharacterIsKept()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                var ep = Ui.OpenEditor(f);
                var tb = Ui.Field<TextBox>(ep, "t_pulses");
                // 矢印キー (文字にならない) の後の数字
                Ui.Call(ep, "T_pulses_KeyDown", tb, new KeyEventArgs(Keys.Left));
                Ui.Call(ep, "T_pulses_KeyDown", tb, new KeyEventArgs(Keys.D5));
                var press = new KeyPressEventArgs('5');
                Ui.Call(ep, "T_pulses_KeyPress", tb, press);
                Assert.False(press.Handled);
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void ClicksOnAnAxisWithoutCommandsSelectNothing()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                // Axis 1 is selected, and its count is forced to zero after SetSelectedDevices, so
                // the editor opens with an empty second row.
                f.NowSelAxis = new[] { 0, 1, -1, -1 };
                f.SetSelectedDevices();
                f.Par_Count[1] = 0;
                var ep = Ui.OpenEditor(f);
                // The first index of P_Pulse is the position in NowSelAxis, so row 1 is axis 1 and
                // row 0 is axis 0.
                var pb = Ui.Field<PictureBox[,]>(ep, "P_Pulse")[1, 6];
                var left = new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0);
                // 軸0の命令を選んで入力欄を開いてから、右クリックでメニューを開き、左クリック
                Ui.Call(ep, "PB_Top_MouseUp", Ui.Field<PictureBox[,]>(ep, "P_Pulse")[0, 6], left);
                Ui.Call(ep, "PB_Top_MouseDown", pb, new MouseEventArgs(MouseButtons.Right, 1, 10, 5, 0));
                Ui.Call(ep, "contextMenuStrip1_Opened", null, EventArgs.Empty);
                // 入力欄が開いたままだと、打った値が命令 -1 を引く
                Assert.False(Ui.Field<TextBox>(ep, "t_pulses").Parent.Enabled);
                Ui.Call(ep, "PB_Top_MouseUp", pb, left);
                // The left click on the empty axis must leave OrderPoint[1] at -1, meaning no
                // command there is selected.
                Assert.Equal(-1, f.OrderPoint[1]);
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void ShiftSelectingEveryCommandOfAnAxisCannotDeleteThemAll()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                MakePattern(f);
                var ep = Ui.OpenEditor(f);
                var pb = Ui.Field<PictureBox[,]>(ep, "P_Pulse")[1, 6];
                var dell = Ui.Field<ToolStripMenuItem>(ep, "SpritMenu_Dell");
                var right = new MouseEventArgs(MouseButtons.Right, 1, 10, 5, 0);
                // Row 1 is axis 5 in the fixture. The left click picks one of its two commands, so
                // the right click can offer delete.
                Ui.Call(ep, "PB_Top_MouseUp", pb, new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                Ui.Call(ep, "PB_Top_MouseDown", pb, right);
                Assert.True(dell.Enabled);
                // Shift+クリックで軸5の2命令とも選んだところ
                ShiftSelect(ep, 2);
                Ui.Call(ep, "PB_Top_MouseDown", pb, right);
                // 空の軸では前に追加などが命令 -1 を引く
                Assert.False(dell.Enabled);
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void RightClickOnAnotherAxisActsOnItsOwnCommandNotTheShiftSelection()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                MakePattern(f);
                var ep = Ui.OpenEditor(f);
                var pbs = Ui.Field<PictureBox[,]>(ep, "P_Pulse");
                // The left click and ShiftSelect build a two-command selection on axis 0 before
                // the right click lands on row 1, which is axis 5.
                Ui.Call(ep, "PB_Top_MouseUp", pbs[0, 6], new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                // Shift+クリックで軸0の2命令を選んだところ
                ShiftSelect(ep, 2);
                // 軸5で右クリックして削除: 軸5の1命令だけが消える
                Ui.Call(ep, "PB_Top_MouseDown", pbs[1, 6], new MouseEventArgs(MouseButtons.Right, 1, 10, 5, 0));
                Ui.Call(ep, "contextMenuStrip1_Opened", null, EventArgs.Empty);
                Assert.True(Ui.Field<ToolStripMenuItem>(ep, "SpritMenu_Dell").Enabled);
                Ui.Call(ep, "SpritMenu_Dell_Click", null, EventArgs.Empty);
                // Axis 0 keeps all three commands and axis 5 drops from two to one. The delete
                // acted on the command under the right click, not on the Shift selection.
                Assert.Equal(3, f.Par_Count[0]);
                Assert.Equal(1, f.Par_Count[5]);
                ep.Close();
                f.Close();
            });
        }
    }
}
