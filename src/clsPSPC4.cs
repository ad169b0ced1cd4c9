using System;
using System.Runtime.InteropServices;

namespace Detail_Motion
{
    // PSPC4 (DeviceType 0) 用の制御クラス
    public class clsPSPC4
    {
        private Form1 fm1;

        public clsPSPC4(Form1 f) {
            fm1 = f;
        }
        public UInt32 CulcRegs(clsPCL fmx, int SelAxisNumber, int ParametorNumber) { return 0; }
        public void PortAttribute_check(int SelAx) { }
        public void SetPoditionPortComboBox(int SelAx, System.Windows.Forms.ComboBox cb) { }
        public void SetStartPortComboBox(System.Windows.Forms.ComboBox cb) { }
        public void PickUpRegdat(int SelAx, int TargetReg, ref int ofset, ref byte[] ReadBuffer) { }
        public FTD2XX_NET.FTDI.FT_STATUS Read_STATUS_PORT_ControllAll(ref byte[] ReadBuffer) { return 0; }
        public FTD2XX_NET.FTDI.FT_STATUS Read_STATUS_PORT_TimerAll(ref byte[] ReadBuffer) { return 0; }
        public void Write_COM_PileUp(int ds, int jk, byte comm) { }
        public void Write_PORT_PileUp(int ds, int jks, byte[] port) { }
        public bool StopCheck(int SelAx) { return true; }
        public void PCL_initial() { }
        public void OneSet_REG_PileUp(ref int dp, int ds, int jk, int SelAx) { }
        public void Rfl_REG_PileUp(bool[] StGo) { }
        public string GetPortAttribute(int SelAx, int ps) { return ""; }
        public void ChangeEx(int SelAx, int SelPort, bool init) { }
        public void Inching(int SelAx, int SelPort) { }
        public string GetStatusMessage(int SelAx) { return ""; }
        public UInt32 CounterReadPuleUp(int num, int[] CrDs, int[] CrAx) { return 0; }
    }
}
