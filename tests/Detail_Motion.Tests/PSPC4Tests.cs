using System.Linq;
using Xunit;

namespace Detail_Motion.Tests
{
    public class PSPC4Tests
    {
        // Form1 with the PSPC4 (DeviceType 0) chosen in the main window, axis 0 holding one move command
        static Form1 NewPSPC4Form(uint rmv, bool cw)
        {
            var f = Ui.NewForm1();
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
                Assert.Equal(new uint[] { 1000, 100, 1000, 1091, 1091, 299, 54, 0x2 },
                    new[] { r.r_rmv, r.r_rfl, r.r_rfh, r.r_rur, r.r_rdr, r.r_rmg, r.r_rdp, r.r_rmd & 0xF });
                Assert.Equal(0x53, r.r_com);
                var ep = Ui.OpenEditor(f);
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
                Assert.Equal(0xAu, f.REGs[0, 0].r_rmd & 0xF);
                f.PAR[0, 0].rmv = 65536;   // PRMV は16bit
                Assert.Equal(12u, f.hPCL.CulcRegs(f, 0, 0) & 0xFF);
                f.Close();
            });
        }

        [Fact]
        public void OneSetTakesSevenWordsAndRflWaitsForTheStart()
        {
            Ui.Run(() =>
            {
                var f = NewPSPC4Form(1000, true);
                var ep = Ui.OpenEditor(f);
                ep.ExeAxisCnt = 1;
                ep.ExeSelAxis[0] = 5;   // unit 1, axis Y
                for (int i = 0; i < 8; i++) ep.REG_D[i] = (uint)(0x1110 * (i + 1));
                f.index = 0;
                int dp = 0;
                f.hPCL.OneSet_REG_PileUp(ref dp, 1, 2, 5);
                Assert.Equal(7, dp);
                Assert.Equal(6 * 16, f.index);   // 6 frames: RFL is held back
                Assert.Equal(new byte[] { 0x80, 0x10, 0x0B, 0x11, 0x03, 0x00, 0x42, 0x80, 0x10, 0x11 },
                    f.PileUpBuffer.Take(10));
                f.index = 0;
                var go = new[] { true, false, false, false };
                f.hPCL.Rfl_REG_PileUp(go);
                Assert.Equal(new byte[] { 0x42, 0x91, 0x20, 0x22 }, f.PileUpBuffer.Skip(6).Take(4));
                Assert.False(go[0]);
                ep.Close();
                f.Close();
            });
        }
    }
}
