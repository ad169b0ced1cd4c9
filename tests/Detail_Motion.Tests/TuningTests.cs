/*
 * Exercises the axis-selection dialog and the tuning window against the simulated board.
 * ChooseAxes and WithTuning open them through Form1's own button handlers and then act from a
 * timer or a callback. Requests are left in Form1 fields such as SetPort, TogglePort and SetInch,
 * and Tick runs Timer1_Tick once by hand so they reach the board. The board's ports, registers and
 * command log in SimBoard are then checked, along with each field being reset to -1 or 0.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FTD2XX_NET.Sim;
using Xunit;

namespace Detail_Motion.Tests
{
    public class TuningTests
    {
        // Opens the axis selection from the main window and works its buttons once it is shown.
        static void ChooseAxes(Form1 f, Action<SelectTarget> work)
        {
            // The timer ticks every 50 ms inside the dialog's modal loop. The call at the end
            // returns only after work closes the dialog, so work must end with a closing button.
            var t = new Timer { Interval = 50 };
            int seen = 0;
            t.Tick += (s, e) =>
            {
                var st = Application.OpenForms.OfType<SelectTarget>().FirstOrDefault(x => !x.IsDisposed && x.Visible);
                if (st == null || ++seen < 3) return;   // act once the dialog's own loop runs
                t.Stop();
                work(st);
            };
            t.Start();
            Ui.Call(f, "Bt_SelectTarget_Click", f, EventArgs.Empty);
        }

        [Fact]
        public void AxisChoiceChangesTheEditorsAxesAndCancelKeepsThem()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                f.NowSelAxis = new[] { 0, -1, -1, -1 };
                f.SetSelectedDevices();
                var where = System.Drawing.Rectangle.Empty;
                ChooseAxes(f, st =>
                {
                    where = st.Bounds;
                    Ui.Field<ListBox>(st, "listBox1").SelectedIndex = 2;   // axis 3 of unit 0
                    // Set adds list entry 2, axis 3, after axis 0. Selecting that new second entry
                    // and pressing up moves it ahead, which gives { 3, 0, -1, -1 }.
                    Ui.Call(st, "Bt_set_Click", st, EventArgs.Empty);
                    Ui.Field<ListBox>(st, "listBox2").SelectedIndex = 1;
                    Ui.Call(st, "Bt_up_Click", st, EventArgs.Empty);
                    Ui.Call(st, "Bt_end_Click", st, EventArgs.Empty);
                });
                Assert.Equal(new[] { 3, 0, -1, -1 }, f.NowSelAxis);
                Assert.Equal(2, f.UseAxis);
                Assert.True(Screen.PrimaryScreen.Bounds.Contains(where), where.ToString());   // wholly on the screen

                ChooseAxes(f, st =>
                {
                    Ui.Field<ListBox>(st, "listBox2").SelectedIndex = 0;
                    // Reset then cancel must leave the selection and UseAxis exactly as the first
                    // dialog left them.
                    Ui.Call(st, "Bt_reset_Click", st, EventArgs.Empty);
                    Ui.Call(st, "Bt_cancel_Click", st, EventArgs.Empty);
                });
                Assert.Equal(new[] { 3, 0, -1, -1 }, f.NowSelAxis);
                Assert.Equal(2, f.UseAxis);

                var ep = Ui.OpenEditor(f);
                var tate = Ui.Field<PictureBox[]>(ep, "P_Tate");
                // The editor opened afterwards shows rows for the two chosen axes only.
                Assert.True(tate[1].Visible);
                Assert.False(tate[2].Visible);
                ep.Close();
                f.Close();
            });
        }
    
        // Connects to a one-unit PCL6240 (or `board`) stand-in board and opens the tuning window from the main window.
        static void WithTuning(Action<Form1, Tuning> body, string board = "4")
        {
            // The variable is set before connecting and cleared in finally, so the board choice
            // does not reach tests that run later.
            Environment.SetEnvironmentVariable(SimBoard.Variable, board);
            try
            {
                Ui.Run(() =>
                {
                    var f = Ui.NewForm1();
                    Ui.Call(f, "Bt_connect_Click", f, EventArgs.Empty);
                    Ui.Call(f, "Bt_tuning_Click", f, EventArgs.Empty);
                    // DoEvents lets the tuning window show before body works on f.hTU.
                    Application.DoEvents();
                    body(f, f.hTU);
                    f.Close();
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable(SimBoard.Variable, null);
            }
        }

        static void Tick(Form1 f)
        {
            Ui.Call(f, "Timer1_Tick", f, EventArgs.Empty);
        }

        [Fact]
        public void ExcitationAndPortTogglesReachTheBoardAndClosingPutsThePortsBack()
        {
            WithTuning((f, tu) =>
            {
                f.ExPort[1, 0] = 2; f.ExPort[1, 1] = 0; f.ExPort[1, 2] = 1;   // EX on port 2, high = on
                f.CdPort[1, 0] = 3; f.CdPort[1, 1] = 0; f.CdPort[1, 2] = 1;   // CD on port 3
                // port is the simulated board's own array. before keeps the original byte so the
                // final close can be checked for restoring it.
                var port = SimBoard.Units[0].Port;
                byte before = port[1];

                // With EX on port 2 and CD on port 3, strong sets bit 2 (1 << 2 = 0x04) and weak
                // sets bit 3 (0x08). Bits 2 and 3 are masked so nothing else on the byte affects
                // the check.
                f.SetPort[1] = 2;                    // strong
                Tick(f);
                Assert.Equal(0x04, port[1] & 0x0C);
                f.SetPort[1] = 1;                    // weak
                Tick(f);
                Assert.Equal(0x08, port[1] & 0x0C);
                Ui.Field<int[]>(tu, "ExState")[1] = 1;   // as the combo box leaves it
                // OnDialog closes the box that the refused close shows. Without it, tu.Close would
                // block on the box.
                EnvironmentTests.OnDialog(d => d.Close());
                tu.Close();                          // refused: excitation still on
                Assert.True(tu.Visible);
                Assert.Equal(0x08, port[1] & 0x0C);
                Ui.Field<int[]>(tu, "ExState")[1] = 0;
                f.SetPort[1] = 0;                    // off
                Tick(f);
                Assert.Equal(0, port[1] & 0x0C);
                // Once served, the request is reset to -1.
                Assert.Equal(-1, f.SetPort[1]);

                var grid = Ui.Field<DataGridView>(tu, "DataGridView1");
                grid.Update();
                var painted = new System.Collections.Generic.List<int>();
                grid.CellPainting += (s, e) => painted.Add(e.ColumnIndex * 100 + e.RowIndex);
                // The axis goes in the upper 16 bits and the port number in the lower ones. (1 <<
                // 16) | 1 toggles P1 of axis 1, which is bit 0x02 of port[1], and repaints the
                // grid cell at column 9, row 1, recorded as 901.
                f.TogglePort = (1 << 16) | 1;
                Tick(f);
                grid.Update();
                Assert.Contains(9 * 100 + 1, painted);   // P1 of axis 1 repainted
                Assert.Equal(0x02, port[1] & 0x02);
                Assert.Equal(port[1], f.PORT[1]);    // read back by the monitor
                Assert.Equal(-1, f.TogglePort);

                tu.Close();
                // Closing the tuning window restores the port byte captured before the test
                // changed it.
                Assert.Equal(before, port[1]);
            });
        }

        [Fact]
        public void ReopenedExcitationListClosedWithoutChoiceKeepsTheLevel()
        {
            WithTuning((f, tu) =>
            {
                f.ExPort[1, 0] = 2; f.ExPort[1, 1] = 0; f.ExPort[1, 2] = 1;   // strong offered
                f.CdPort[1, 2] = 0;                                           // weak not
                var grid = Ui.Field<DataGridView>(tu, "DataGridView1");
                // Column 2, row 1 is axis 1's excitation cell. The click goes just inside that
                // cell's corner.
                var at = grid.GetCellDisplayRectangle(2, 1, false);
                Ui.Call(tu, "DataGridView1_MouseClick", grid, new MouseEventArgs(MouseButtons.Left, 1, at.X + 2, at.Y + 2, 0));
                grid.CurrentCell = grid[2, 1];
                grid.BeginEdit(true);
                var box = (DataGridViewComboBoxEditingControl)grid.EditingControl;
                Ui.Call(tu, "dataGridViewComboBox_DropDown", box, EventArgs.Empty);
                // Item 1 of the list is "strong", which is offered because ExPort is set. Closing
                // the list applies it as SetPort 2.
                box.SelectedIndex = 1;                                        // strong
                Ui.Call(tu, "dataGridViewComboBox_DropDownClosed", box, EventArgs.Empty);
                grid.EndEdit();
                Assert.Equal("strong", grid[2, 1].Value);
                Assert.Equal(2, f.SetPort[1]);

                // Opening the list again and closing it without a choice must keep "strong" both
                // in the box and in SetPort.
                grid.BeginEdit(true);                                         // opened again, closed unchosen
                box = (DataGridViewComboBoxEditingControl)grid.EditingControl;
                Ui.Call(tu, "dataGridViewComboBox_DropDown", box, EventArgs.Empty);
                Ui.Call(tu, "dataGridViewComboBox_DropDownClosed", box, EventArgs.Empty);
                Assert.Equal("strong", box.SelectedItem);
                Assert.Equal(2, f.SetPort[1]);
                grid.EndEdit();
                Assert.Equal("strong", grid[2, 1].Value);
            });
        }

        [Fact]
        public void InchingBothWaysAndStopReachTheBoard()
        {
            WithTuning((f, tu) =>
            {
                var tx = Ui.Field<TextBox>(tu, "tx_pps");
                var press = new KeyPressEventArgs('2');
                // Delete raises KeyDown with no KeyPress. The digit typed next must still be
                // accepted, while Shift+1 gives '!', which must be refused.
                Ui.Call(tu, "Tx_pps_KeyDown", tx, new KeyEventArgs(Keys.Delete));   // no KeyPress follows
                Ui.Call(tu, "Tx_pps_KeyDown", tx, new KeyEventArgs(Keys.D2));
                Ui.Call(tu, "Tx_pps_KeyPress", tx, press);
                Assert.False(press.Handled);
                var bang = new KeyPressEventArgs('!');                        // Shift+1 types a symbol
                Ui.Call(tu, "Tx_pps_KeyDown", tx, new KeyEventArgs(Keys.D1 | Keys.Shift));
                Ui.Call(tu, "Tx_pps_KeyPress", tx, bang);
                Assert.True(bang.Handled);
                tx.Text = "25";
                var grid = Ui.Field<DataGridView>(tu, "DataGridView1");
                // Marking row 2 selects axis 2 for the inching buttons. The button's Tag picks the
                // direction, and the second call uses Tag 1.
                grid.Rows[2].Cells["chk"].Value = "V";
                SimBoard.Log.Clear();
                Ui.Call(tu, "Bt_ccw_Click", new Button { Tag = 0 }, EventArgs.Empty);
                Tick(f);
                Ui.Call(tu, "Bt_ccw_Click", new Button { Tag = 1 }, EventArgs.Empty);
                Tick(f);
                Assert.False(f.hPCL.StopCheck(2));                        // 25 pulses at 100 pps run 0.25 s
                Ui.Call(tu, "Button1_Click", tu, EventArgs.Empty);
                Tick(f);
                Assert.True(f.hPCL.StopCheck(2));                         // stopped at once
                var log = SimBoard.Log.Where(w => w.Kind == 'C').Select(w => w.Axis + ":" + w.Code.ToString("X2")).ToArray();
                // Each inching sends code 51 to axis 2, and the stop sends 49 to all four axes of
                // the unit.
                Assert.Equal(new[] { "2:51", "2:51", "0:49", "1:49", "2:49", "3:49" }, log);
                Assert.Equal(25u, SimBoard.Units[0].Reg[2, 0]);           // PRMV of the last inching
                Assert.Equal(10u, SimBoard.Units[0].Reg[2, 7]);           // PRMD: CCW
                // After the stop, both the inching request and the command request are back at 0.
                Assert.Equal(0, f.SetInch[2]);
                Assert.Equal(0, f.SetComm);
            });
        }

        [Fact]
        public void PortToggleOfTheThirdAxisOfAPCD46x1MergesThatAxisOwnBits()
        {
            WithTuning((f, tu) =>
            {
                f.RENV[1].renv5 = 0x80;              // bits of axis 1 only
                // The request packs axis 2 and port 0. The port byte of axis 2 must come out as
                // exactly 0x01, without the 0x80 set for axis 1.
                f.TogglePort = (2 << 16) | 0;        // P0 of axis 2
                Tick(f);
                Assert.Equal(0x01, SimBoard.Units[0].Port[2]);
            }, "3:4");
        }
    }
}
