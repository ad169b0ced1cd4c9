/*
 * Runs patterns, register calculations and command collection against the simulated board from
 * FTD2XX_NET.Sim, chosen by setting SimBoard.Variable before Form1 connects. Cmd writes one
 * command directly into Form1's parameter arrays, recalculates its registers and asserts that no
 * error results, so every test builds its pattern the same way. Received reduces SimBoard.Log to a
 * short string per axis, which the run tests compare against expected sequences. Tests that start
 * a run time it with a Stopwatch and pump messages afterwards so the end of the run has been
 * processed before they assert.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTD2XX_NET.Sim;
using Xunit;

namespace Detail_Motion.Tests
{
    public class RunTests
    {
        // Form1 connected to a stand-in board with one PCL6240 (or the chip `type` of `board`), editor open on axes 0 and 1
        static EditPattern Connect(out Form1 f, string board = "4", int type = 4)
        {
            // The variable is set before NewForm1 and ConectCheck so both see it. With "4" the
            // connected DeviceType must be 4, with "2" it must be 2, and with "3:4" it must be 3.
            Environment.SetEnvironmentVariable(SimBoard.Variable, board);
            f = Ui.NewForm1();
            f.NowSelAxis = new[] { 0, 1, -1, -1 };
            f.SetSelectedDevices();
            f.ConectCheck();
            Assert.Equal(type, f.DeviceType);
            return Ui.OpenEditor(f);
        }

        // One command at position i of axis ax (parameter number = position)
        static void Cmd(Form1 f, int ax, int i, byte mod, uint rmv, Action<Form1.PARAMs[,]> more = null)
        {
            // Clear_parameter resets the slot before the defaults are written. The defaults are fl
            // 100, fh 10000 and no ramp, so a move of 1000 pulses takes 100 ms.
            f.Clear_parameter(ax, i, 2, 0);
            f.PAR[ax, i].mod = mod;
            f.PAR[ax, i].rmv = rmv;
            f.PAR[ax, i].fl = 100;
            f.PAR[ax, i].fh = 10000;
            f.PAR[ax, i].AccT = f.PAR[ax, i].DecT = 0;
            // more runs after the defaults so it can override them, and before CulcRegs so its
            // changes enter the register calculation.
            more?.Invoke(f.PAR);
            f.FreeOrder[ax, i] = true;
            // Math.Max lets slots be written in any order or rewritten without shrinking the
            // count.
            f.Par_Count[ax] = Math.Max(f.Par_Count[ax], i + 1);
            // The return value of CulcRegs is ignored. Success is judged by ParaErr being 0, and
            // the one test that expects an error calls CulcRegs again itself.
            f.hPCL.CulcRegs(f, ax, i);
            Assert.Equal(0u, f.ParaErr[ax, i]);
        }

        // Start/stop command codes, port bytes and PRMV loads the board received, per axis
        static string Received(int ax)
        {
            // For the axis, this keeps every non-'W' entry and only those 'W' entries with code
            // 0x80. A kept 'W' becomes "M" plus its decimal value, a 'P' becomes "P" plus its hex
            // value, codes 0x51 to 0x53 become "S", and any other code becomes two hex digits. For
            // example, "M1000 S" is a load of 1000 followed by one code in that range.
            return string.Join(" ", SimBoard.Log.Where(w => w.Axis == ax && (w.Kind != 'W' || w.Code == 0x80))
                .Select(w => w.Kind == 'W' ? "M" + w.Value : w.Kind == 'P' ? "P" + w.Value.ToString("X")
                    : w.Code >= 0x51 && w.Code <= 0x53 ? "S" : w.Code.ToString("X2")));
        }

        // 原点復帰 (mod 1, 2) は移動量が加速分に足りなくてもエラー7 にせず、押し当て量をレジスタに入れる
        [Theory]
        [InlineData(1, 1)]
        [InlineData(4, 2)]
        public void OriginReturnShorterThanItsRampIsNoError(int type, byte mod)
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                // Selecting the chip in the combo box is enough for CulcRegs here, so no board is
                // connected.
                f.cb_DeviceSelect.SelectedIndex = type;
                // A 10-pulse move with a 100 ms ramp is shorter than its ramp. Cmd asserts no
                // error, and the register must carry push (300) rather than rmv (10).
                Cmd(f, 0, 0, mod, 10, p => { p[0, 0].AccT = 100; p[0, 0].push = 300; });
                Assert.Equal(300u, f.REGs[0, 0].r_rmv);
                f.Close();
            });
        }

        [Fact]
        public void PatternRunsToItsEndThroughTheEditorsStart()
        {
            Ui.Run(() =>
            {
                var ep = Connect(out Form1 f);
                // 軸0: 移動→通知1, 除外, 原点復帰
                Cmd(f, 0, 0, 0, 1000, p => { p[0, 0].notify = true; p[0, 0].notifyNum = 1; });
                Cmd(f, 0, 1, 0, 9999, p => p[0, 1].ignore = true);
                Cmd(f, 0, 2, 1, 1500, p => p[0, 2].push = 300);
                // 軸1: 軸0の通知1を待って移動, ラベル top (ポート変更), top へ2回ジャンプ
                Cmd(f, 1, 0, 0, 2000, p => { p[1, 0].stim = 2; p[1, 0].stim_sub2 = 0x010001; });
                Cmd(f, 1, 1, 0, 2100, p => { p[1, 1].label = "top"; p[1, 1].port = 0x10; });
                // The first pass plus two jumps gives three passes through the top and jump
                // commands. In the expected log, port 10 hex is written at the label and 0 at the
                // jump command each time.
                Cmd(f, 1, 2, 0, 2200, p => { p[1, 2].jump = true; p[1, 2].jumpTo = "top"; p[1, 2].jump_tims = 2; });
                // Clearing the log drops the setup traffic, so Received sees only this run.
                SimBoard.Log.Clear();

                var sw = Stopwatch.StartNew();
                // Bt_start_Click returns only after the run. Axis 1 moves 2000 + 3 × (2100 + 2200)
                // = 14900 pulses after axis 0's first 1000, so the total is 15900 pulses at 10000
                // pps, which is 1590 ms at least.
                Ui.Call(ep, "Bt_start_Click", null, EventArgs.Empty);
                // 軸1 は軸0 の最初の 1000 パルスの後 14900 パルス (10000pps) 動いている
                Assert.InRange(sw.ElapsedMilliseconds, 1590, 15000);
                sw.Restart();
                while (sw.ElapsedMilliseconds < 500) Application.DoEvents();

                Assert.False(f.ControlRunning);
                // On axis 0 the ignored 9999 move sends nothing. The origin return loads 300, the
                // push value, not its rmv of 1500, and then sends codes 20, one S-range code and
                // 24.
                Assert.Equal("M1000 S M300 20 S 24", Received(0));
                Assert.Equal("M2000 S M2100 P10 S M2200 P0 S M2100 P10 S M2200 P0 S M2100 P10 S M2200 P0 S", Received(1));
                // 軸1 は軸0 の最初の命令が終わってから開始する
                Assert.True(SimBoard.Log.FindIndex(w => w.Axis == 1 && w.Kind == 'C') >
                            SimBoard.Log.FindIndex(w => w.Axis == 0 && w.Kind == 'C'));
                // After the run, DispP[0] is back at -1.
                Assert.Equal(-1, ep.DispP[0]);
                string log = Path.Combine(f.OrgAnaForder, "OriginAnalysis.csv");
                // 原点復帰はスタンドインでは押し当て300 だけ進み、カウンタ 300 - 押し当て = 0
                Assert.Contains("        1500,            0,", File.ReadAllText(log, System.Text.Encoding.GetEncoding("shift_jis")));
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void StopDuringALongTimerEndsTheRunAtOnce()
        {
            Ui.Run(() =>
            {
                var ep = Connect(out Form1 f);
                // Each axis gets a single mode 3 command of 60000. The run cannot end by itself
                // within the 3 s the timer allows.
                Cmd(f, 0, 0, 3, 60000);
                Cmd(f, 1, 0, 3, 60000);
                SimBoard.Units[0].Msts[0] = SimBoard.Units[0].Msts[1] = 1;    // 動作中のまま
                var pulse = Ui.Field<PictureBox[,]>(ep, "P_Pulse");
                bool lit = false;
                string tip = "";
                var sw = Stopwatch.StartNew();
                // This timer fires while Bt_start_Click is still running. It polls every 100 ms
                // and stops the run once both rows are highlighted and a tooltip is shown, or
                // after 3 s so the test cannot hang. It also restarts sw so the check after start
                // measures from Stop to return.
                var t = new Timer { Interval = 100 };
                t.Tick += (s, e) =>
                {
                    // 実行中の命令が強調され、残り時間が出たら Stop
                    lit = pulse[0, 3].Image != null && pulse[1, 3].Image != null;
                    tip = Ui.Field<ToolTip>(ep, "toolTip1").GetToolTip(pulse[0, 6]) ?? "";
                    if ((lit && tip != "") || sw.ElapsedMilliseconds > 3000)
                    {
                        t.Stop();
                        sw.Restart();
                        Ui.Call(ep, "Bt_stop_Click", null, EventArgs.Empty);
                    }
                };
                t.Start();

                Ui.Call(ep, "Bt_start_Click", null, EventArgs.Empty);

                // The run must end less than a second after Stop, well short of the command's own
                // length.
                Assert.True(sw.ElapsedMilliseconds < 1000);
                Assert.True(lit);
                // The tooltip must begin with message 62 in the current language and end with "ms
                // ".
                Assert.StartsWith(f.Mess_str[f.Lng, 62], tip);
                Assert.EndsWith("ms ", tip);
                Assert.False(f.ControlRunning);
                // After the stop, ControlStop is back at 0, and code 49 is the last thing each
                // axis received.
                Assert.Equal(0, f.ControlStop);
                Assert.Equal("49", Received(0).Split(' ').Last());
                Assert.Equal("49", Received(1).Split(' ').Last());
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void LastCommandThatRunsEndsItsAxis()
        {
            Ui.Run(() =>
            {
                var ep = Connect(out Form1 f);
                // 軸0 の最後の命令は除外
                Cmd(f, 0, 0, 0, 1000);
                Cmd(f, 0, 1, 0, 9999, p => p[0, 1].ignore = true);
                Cmd(f, 1, 0, 0, 2000);
                // CollectData returns 0 on success. Only the one command of axis 0 that runs is
                // collected, and bit 0x8000 must be set on that entry because the ignored command
                // after it does not count.
                Assert.Equal(0, ep.CollectData());
                Assert.Equal(1, ep.COMMrCnts[0]);
                Assert.NotEqual(0u, ep.COMMr[ep.ExeAxisPoint[0], 0] & 0x8000);
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void PatternPastTheSendBufferIsRefused()
        {
            Ui.Run(() =>
            {
                var ep = Connect(out Form1 f);
                // 3軸で 1901 命令 (1命令 9 レジスタ、16384 を超える)
                f.NowSelAxis = new[] { 0, 1, 2, -1 };
                for (int i = 0; i < 1000; i++) Cmd(f, 0, i, 0, 1000);
                for (int i = 0; i < 900; i++) Cmd(f, 1, i, 0, 1000);
                Cmd(f, 2, 0, 0, 1000);
                Assert.Equal(99, ep.CollectData());
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void NotifyChecksFlagTheCommandsAtFault()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                f.NowSelAxis = new[] { 0, 1, -1, -1 };
                f.SetSelectedDevices();
                // 軸0: 軸1 の通知5 を待つ, 通知3, 通知3 (重複), 通知4
                Cmd(f, 0, 0, 0, 1000, p => { p[0, 0].stim = 2; p[0, 0].stim_sub2 = 0x050002; });
                Cmd(f, 0, 1, 0, 1000, p => { p[0, 1].notify = true; p[0, 1].notifyNum = 3; });
                Cmd(f, 0, 2, 0, 1000, p => { p[0, 2].notify = true; p[0, 2].notifyNum = 3; });
                Cmd(f, 0, 3, 0, 1000, p => { p[0, 3].notify = true; p[0, 3].notifyNum = 4; });
                // 軸1: 通知5, 後で自軸の通知を待つ (逆行)
                Cmd(f, 1, 0, 0, 1000, p => { p[1, 0].notify = true; p[1, 0].notifyNum = 5; });
                Cmd(f, 1, 1, 0, 1000, p => { p[1, 1].stim = 2; p[1, 1].stim_sub2 = 0x060002; });
                // Cmd asserted ParaErr 0 for every command, so any nonzero value read below was
                // set by opening the editor.
                var ep = Ui.OpenEditor(f);

                // Waiting for axis 1's notify 5 is valid and so are notify 4 and notify 5. Axis 1
                // waiting on itself gets bit 0x80000, the first notify 3 gets exactly 0x40000, and
                // its duplicate gets some nonzero error.
                Assert.Equal(0u, f.ParaErr[0, 0]);
                Assert.Equal(0x80000u, f.ParaErr[1, 1] & 0x80000);
                Assert.Equal(0x40000u, f.ParaErr[0, 1]);
                Assert.NotEqual(0u, f.ParaErr[0, 2]);
                Assert.Equal(0u, f.ParaErr[0, 3]);
                Assert.Equal(0u, f.ParaErr[1, 0]);
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void UpMoveShorterThanItsRampIsComputedOnThePCD2112()
        {
            Ui.Run(() =>
            {
                var ep = Connect(out Form1 f, "2", 2);
                // UP: 移動量 100 パルスより加速 (100ms) のパルスが多くても計算エラーにしない
                Cmd(f, 0, 0, 1, 100, p => { p[0, 0].AccT = 100; p[0, 0].push = 300; });
                // The ramp needs more than 100 pulses while the move is only 100. CulcRegs still
                // reports no error, and the register carries the push value of 300.
                Assert.True(f.CULCs[0, 0].c_AccP > 100);
                Assert.Equal(300u, f.REGs[0, 0].r_rmv);
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void TimeOfAnUncomputedMoveIsItsPulsesAtTopSpeedOnThePCD46x1()
        {
            Ui.Run(() =>
            {
                var ep = Connect(out Form1 f, "3:4", 3);
                // 加減速なしの 10000 パルスで、初速を最高速に揃える: エラー 3
                Cmd(f, 0, 0, 0, 10000, p => p[0, 0].fh = 5000);
                // fl is raised to fh only after Cmd's own check has passed. The direct CulcRegs
                // call then returns error 3 in its low byte.
                f.PAR[0, 0].fl = 5000;
                Assert.Equal(3u, f.hPCL.CulcRegs(f, 0, 0) & 0xFF);
                // 10000 パルスを 5000pps で 2 秒
                Assert.Equal(2000u, f.CULCs[0, 0].c_ConstT);
                // With no ramp the total time equals the constant-speed time: 10000 / 5000 = 2 s,
                // which is 2000 ms.
                Assert.Equal(2000u, f.CULCs[0, 0].c_TortalT);
                ep.Close();
                f.Close();
            });
        }
    }
}
