/*
 * Tests the PSPC4 model (DeviceType 0): register computation for one move command, the direction
 * bit for CCW and the limit on the pulse count, then a connect to board "0" with a register
 * transfer, a start and a status readback on axis 1. NewPSPC4Form selects device 0 in the main
 * window and fills parameter 0 of axis 0. The run test feeds the editor's collected data through
 * hPCL's pile-up calls and SendUsb, then reads the results from SimBoard unit 0's registers and
 * write log.
 */
using System;
using FTD2XX_NET.Sim;
using Xunit;

namespace Detail_Motion.Tests
{
    public class PSPC4Tests
    {
        // Form1 with the PSPC4 (DeviceType 0) chosen in the main window, axis 0 holding one move command
        static Form1 NewPSPC4Form(uint rmv, bool cw)
        {
            var f = Ui.NewForm1();
            // Choosing index 0 in the device box makes DeviceType 0, as the first test asserts.
            f.cb_DeviceSelect.SelectedIndex = 0;
            f.PAR[0, 0].mod = 0;
            f.PAR[0, 0].cw = cw;
            f.PAR[0, 0].rmv = rmv;
            f.PAR[0, 0].fl = 100;
            f.PAR[0, 0].fh = 1000;
            f.PAR[0, 0].AccT = 100;
            f.PAR[0, 0].DecT = 100;
            return f;
        }

        [Fact]
        public void RegistersOfAPatternAreComputedAndPreviewed()
        {
            Ui.Run(() =>
            {
                var f = NewPSPC4Form(1000, true);
                Assert.Equal(0, f.DeviceType);
                Assert.Equal(0u, f.hPCL.CulcRegs(f, 0, 0));
                var r = f.REGs[0, 0];
                // The move of 1000 pulses, fl 100 and fh 1000 appear unchanged as r_rmv, r_rfl and
                // r_rfh; the low nibble of r_rmd is 0x2 for CW.
                Assert.Equal(new uint[] { 1000, 100, 1000, 1091, 1091, 299, 54, 0x2 },
                    new[] { r.r_rmv, r.r_rfl, r.r_rfh, r.r_rur, r.r_rdr, r.r_rmg, r.r_rdp, r.r_rmd & 0xF });
                Assert.Equal(0x53, r.r_com);
                var ep = Ui.OpenEditor(f);
                // The preview formats each register name with its computed value.
                string reg = ep.GetRegInformation(0, 0);
                Assert.Contains("RFL   = 100", reg);
                Assert.Contains("RMG   = 299", reg);
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void CcwSetsTheDirectionBitAndTooManyPulsesIsError12()
        {
            Ui.Run(() =>
            {
                var f = NewPSPC4Form(1000, false);
                f.hPCL.CulcRegs(f, 0, 0);
                // CCW turns the low nibble into 0xA, CW's 0x2 with bit 3 added.
                Assert.Equal(0xAu, f.REGs[0, 0].r_rmd & 0xF);
                f.PAR[0, 0].rmv = 65536;   // PRMV は16bit
                // 65536 is one past the largest 16-bit count, 65535, so the low byte of the result
                // is error 12.
                Assert.Equal(12u, f.hPCL.CulcRegs(f, 0, 0) & 0xFF);
                f.Close();
            });
        }

        [Fact]
        public void ConnectFindsThePSPC4AndAStepRunsOnIt()
        {
            Environment.SetEnvironmentVariable(SimBoard.Variable, "0");
            try
            {
                Ui.Run(() =>
                {
                    var f = Ui.NewForm1();
                    // RENV1 is set before ConectCheck, so the connect's initialisation writes it
                    // to axis 1's register 0x18.
                    f.RENV[1].renv1 = 0x0100;
                    f.ConectCheck();
                    Assert.Equal(0, f.DeviceType);
                    Assert.Equal(1, f.Connect);
                    var chip = SimBoard.Units[0];
                    Assert.Equal(0x0100u, chip.Reg[1, 0x18]);   // PCL_initial: RENV1

                    // axis Y runs one move: registers as the editor collects them, start, RFL at the start
                    f.NowSelAxis = new[] { 1, -1, -1, -1 };
                    f.PAR[1, 0] = f.PAR[0, 0];
                    f.PAR[1, 0].mod = 0;
                    f.hPCL.CulcRegs(f, 1, 0);
                    var ep = Ui.OpenEditor(f);
                    ep.CollectData();
                    // dp starts at the value CollectData stored in COMMr[0, 2] and is moved on
                    // through ref by OneSet_REG_PileUp.
                    int dp = (int)ep.COMMr[0, 2];
                    // index is reset so the pile-up fills the buffer from its start.
                    f.index = 0;
                    f.hPCL.OneSet_REG_PileUp(ref dp, 0, 2, 1);
                    f.hPCL.SendUsb();
                    Assert.Equal(0u, chip.Reg[1, 0x11]);   // RFL waits for the start
                    var go = new[] { true, false, false, false };
                    // With go[0] set, the RFL write is piled up for the start, and go[0] is
                    // cleared afterwards.
                    f.hPCL.Rfl_REG_PileUp(go);
                    f.hPCL.Write_COMr_PileUp(0, 2, (byte)ep.REG_D[dp]);   // OneSet leaves dp on com
                    f.hPCL.SendUsb();
                    Assert.False(go[0]);
                    // Once sent, axis 1's registers hold the computed PRMV, RFL and PRMD values,
                    // and the log shows the command code written to axis 1.
                    Assert.Equal(f.REGs[1, 0].r_rmv, chip.Reg[1, 0x00]);   // PRMV
                    Assert.Equal(f.REGs[1, 0].r_rfl, chip.Reg[1, 0x11]);   // RFL
                    Assert.Equal(f.REGs[1, 0].r_rmd, chip.Reg[1, 0x07]);   // PRMD
                    Assert.Contains(SimBoard.Log, w => w.Axis == 1 && w.Kind == 'C' && w.Code == f.REGs[1, 0].r_com);

                    bool err = false;
                    // A nonzero Msts keeps StopCheck false; after it returns to 0 the next read
                    // reports axis 1 as stopped.
                    chip.Msts[1] = 0x0001;   // 動作中
                    f.hPCL.Read_STATUS_PORT_ControllAll(ref f.hPCL.ReadBuffer, ref err);
                    Assert.False(f.hPCL.StopCheck(1));
                    chip.Msts[1] = 0;
                    f.hPCL.Read_STATUS_PORT_ControllAll(ref f.hPCL.ReadBuffer, ref err);
                    Assert.True(f.hPCL.StopCheck(1));
                    ep.Close();
                    f.Close();
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable(SimBoard.Variable, null);
            }
        }
    }
}
