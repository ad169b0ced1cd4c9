/*
 * Runs Form1's connect path against the SimBoard units named by an environment variable, then
 * checks the model, axis count and axis selection that connect reports, and the status and port
 * reads that follow it. WithBoard sets the variable before the form and editor are built, presses
 * Connect, runs the test body, and always clears the variable afterwards. Later tests write
 * SimBoard registers or memory directly and read them back through Form1's timer handler or
 * through hPCL's run-time read of the controlled axes, which maps each unit's axes onto global
 * axis numbers four per unit.
 */
using System;
using System.Windows.Forms;
using FTD2XX_NET.Sim;
using Xunit;

namespace Detail_Motion.Tests
{
    public class ConnectTests
    {
        // Connects with the stand-in board set to `board` (DM_BOARD), by the main window's Connect button.
        static void WithBoard(string board, Action<Form1, EditPattern> body)
        {
            // The variable is set before Ui.Run so the board exists when Form1 is built and
            // Bt_connect_Click queries it.
            Environment.SetEnvironmentVariable(SimBoard.Variable, board);
            try
            {
                Ui.Run(() =>
                {
                    var f = Ui.NewForm1();
                    var ep = Ui.OpenEditor(f);
                    // Invoking the private handler runs the same code as a click on Connect, so
                    // body sees a form that has already connected or failed.
                    Ui.Call(f, "Bt_connect_Click", f, EventArgs.Empty);
                    body(f, ep);
                    ep.Close();
                    f.Close();
                });
            }
            finally
            {
                // Clearing in finally keeps a failed assertion from leaving this board choice set
                // for the next test.
                Environment.SetEnvironmentVariable(SimBoard.Variable, null);
            }
        }

        /// <summary>
        /// Each row gives the board description, then the DeviceType and MaxDsAxis expected after
        /// connect; for example "1:2,1:2" expects type 1 with 2 axes, and "0" expects type 0 with
        /// 4.
        /// </summary>
        [Theory]
        [InlineData("0", 0, 4)]
        [InlineData("1:2,1:2", 1, 2)]
        [InlineData("2", 2, 1)]
        [InlineData("3:4", 3, 4)]
        [InlineData("4", 4, 4)]
        public void ConnectDetectsTheModelAndAxesOfTheBoard(string board, int type, int axes)
        {
            WithBoard(board, (f, ep) =>
            {
                Assert.Equal(1, f.Connect);
                Assert.Equal(type, f.DeviceType);
                Assert.Equal(axes, f.MaxDsAxis);
                Assert.Equal(type, f.cb_DeviceSelect.SelectedIndex);
                Assert.True(ep.bt_start.Enabled);
                // UseDevNo is checked on both sides of the boundary: with 4 axes, UseDevNo[3] must
                // be true and UseDevNo[4] false.
                Assert.True(f.UseDevNo[axes - 1]);
                Assert.False(f.UseDevNo[axes]);
            });
        }

        [Theory]
        [InlineData("empty")]
        [InlineData("1:4,3:4")]
        public void NoBoardOrMixedChipsStaysNotConnectedAndSaysSo(string board)
        {
            // closer is created in one Ui.Run call and disposed in WithBoard's body, so both it
            // and told live outside the lambdas.
            bool told = false;
            Timer closer = null;
            Ui.Run(() =>
            {
                // closes the message box the failed connect shows
                closer = new Timer { Interval = 50 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form w in Application.OpenForms)
                    {
                        // Any open form that is neither Form1 nor EditPattern is taken to be the
                        // message box; closing it also records that the user was told.
                        if (!(w is Form1) && !(w is EditPattern))
                        {
                            told = true;
                            w.Close();
                            return;
                        }
                    }
                };
                closer.Start();
            });
            WithBoard(board, (f, ep) =>
            {
                // By the time body runs the connect has returned, so the timer is no longer
                // needed.
                closer.Dispose();
                Assert.True(told);
                Assert.Equal(0, f.Connect);
                Assert.False(ep.bt_start.Enabled);
            });
        }

        [Fact]
        public void ConnectKeepsOnlyTheSelectedAxesTheBoardHasInTheirOrder()
        {
            WithBoard("3:2,3:2", (f, ep) =>
            {
                // Unused selection slots hold -1 after connect.
                Assert.Equal(new[] { 0, 1, -1, -1 }, f.NowSelAxis);

                // 編集画面のアイコンから: ユニット 1 の無いボード
                Environment.SetEnvironmentVariable(SimBoard.Variable, "1:4");
                // Of the axes 6, 3, 4 and 0, reconnecting to the "1:4" board keeps only 3 and 0,
                // in that order, and fills the rest with -1.
                f.NowSelAxis = new[] { 6, 3, 4, 0 };
                Ui.Call(ep, "Pc_connect_Click", ep, EventArgs.Empty);
                Assert.Equal(new[] { 3, 0, -1, -1 }, f.NowSelAxis);
                // The selected-axis text joins the list_str names of the kept axes with ", ".
                Assert.Equal(f.list_str[3] + ", " + f.list_str[0], Ui.Field<TextBox>(f, "tx_SelAxis").Text);
                // After two axes remain, the editor's P_Tate entry 1 shows and entry 2 is hidden.
                var tate = Ui.Field<PictureBox[]>(ep, "P_Tate");
                Assert.True(tate[1].Visible);
                Assert.False(tate[2].Visible);
            });
        }

        [Fact]
        public void TimerReadsStatusAndPortsOfTheConnectedAxes()
        {
            // Passing null leaves the variable unset, so connect uses the default board.
            WithBoard(null, (f, ep) =>
            {
                SimBoard.Units[0].Port[2] = 0x5A;
                SimBoard.Units[0].Msts[2] = 0x0123;
                Ui.Call(f, "Timer1_Tick", f, EventArgs.Empty);
                Assert.Equal(0x5A, f.PORT[2]);
                Assert.Equal(0x0123u, f.MSTS[2]);
            });
        }

        [Fact]
        public void RunStatusReadKeepsEachPCD2112UnitOnItsOwnAxis()
        {
            WithBoard("2,2", (f, ep) =>
            {
                // The cast is needed because Mem belongs to SimPcd2112 and not to the common unit
                // type.
                var unit1 = (SimPcd2112)SimBoard.Units[1];
                unit1.Mem[0x2D] = 0x5A;                 // port of unit 1
                unit1.Mem[0x26] = 0x09;                 // moving
                // as CollectData sets them for a run of axes 0 and 4
                f.ControlCnt = 2;
                // ControlDs names the units and ControlAx holds a bit mask of axes within each
                // unit; mask 1 is axis 0, so unit 1's axis 0 is global axis 4.
                f.ControlDs = new[] { 0, 1, -1, -1 };
                f.ControlAx = new[] { 1, 1, 0, 0 };
                bool error = false;
                Assert.Equal(FTD2XX_NET.FTDI.FT_STATUS.FT_OK, f.hPCL.Read_STATUS_PORT_ControllAll(ref f.hPCL.ReadBuffer, ref error));
                // Unit 1's port and moving state land on axis 4, while axis 0 of unit 0 stays at
                // port 0 and reads as stopped.
                Assert.Equal(0x5A, f.PORT[4]);
                Assert.False(f.hPCL.StopCheck(4));
                Assert.Equal(0, f.PORT[0]);
                Assert.True(f.hPCL.StopCheck(0));
            });
        }

        [Fact]
        public void ControlReadOfTwoUnitsReadsEachUnitAndKeepsAnEarlierUnitsError()
        {
            WithBoard("1:4,1:4", (f, ep) =>
            {
                // 実行中の読み出し (clsTHREAD と同じ): ユニット0 の軸1、ユニット1 の軸0 と軸2
                f.ControlCnt = 2;
                // Mask 2 is bit 1, axis 1 of unit 0; mask 5 is bits 0 and 2, axes 0 and 2 of unit
                // 1, which are global axes 4 and 6.
                f.ControlDs[0] = 0; f.ControlAx[0] = 2; f.ControlAc[0] = 1;
                f.ControlDs[1] = 1; f.ControlAx[1] = 5; f.ControlAc[1] = 2;
                SimBoard.Units[0].Reg[1, 0x32] = 0x10;      // REST: ユニット0 の軸1 にエラー
                SimBoard.Units[1].Msts[2] = 0x0123;
                SimBoard.Units[1].Port[2] = 0x5A;
                bool error = false;
                Assert.Equal(FTD2XX_NET.FTDI.FT_STATUS.FT_OK, f.hPCL.Read_STATUS_PORT_ControllAll(ref f.hPCL.ReadBuffer, ref error));
                // Unit 1's axis 2 reads into slot 6 of MSTS and PORT.
                Assert.Equal(0x0123u, f.MSTS[6]);
                Assert.Equal(0x5A, f.PORT[6]);
                // The error seen on unit 0 must still be reported after unit 1 has been read
                // without one.
                Assert.True(error);
            });
        }
    }
}
