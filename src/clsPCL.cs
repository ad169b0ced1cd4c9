/*
 * Routes motion-board operations to one of five chip-specific handlers chosen by fm1.DeviceType 0
 * to 4, and moves bytes over the FTDI link held by the form. Callers append command bytes to
 * fm1.PileUpBuffer at fm1.index, and USB_SendUsb writes that many bytes and resets the index.
 * CheckHardWare probes four slots of four axes each, marks answering axes in fm1.UseDevNo and
 * fm1.ConnectedDS, and returns one model code. Process_PreStart and Process_AfterEnd combine each
 * running axis's RENV port value with EX and CD bits prepared earlier by MakeDefaultPort, then
 * flush once.
 */
using FTD2XX_NET;
using System;
using System.Runtime.InteropServices;

namespace Detail_Motion
{
    /// <summary>
    /// Holds one handler per supported chip family plus a shared receive buffer. The handlers are
    /// created only by the constructor that takes a Form1, so an instance made with the
    /// parameterless constructor has null handlers and a null fm1.
    /// </summary>
    public class clsPCL
    {
        /// <summary>
        /// Handler for DeviceType 0; Rfl_REG_PileUp forwards only to this handler and does nothing
        /// for the other four types.
        /// </summary>
        public clsPSPC4 hPSPC4E;
        public clsPCL61x5 hPCL61x5E;
        /// <summary>
        /// Handler for DeviceType 2; its Write_COM_PileUp and OneSet_REG_PileUp take no axis-bit
        /// argument, so the jk value is dropped when forwarding to it.
        /// </summary>
        public clsPCD2112 hPCD2112E;
        public clsPCD46x1 hPCD46x1E;
        /// <summary>
        /// Handler for DeviceType 4, also used as the fallback by Write_CounterClear_PileUp and
        /// StopCheck when DeviceType matches none of 0 to 4.
        /// </summary>
        public clsPCL6240 hPCL6240E;

        /// <summary>
        /// Form that owns the FTDI handle, the pile-up buffer and its index, the register tables
        /// and DeviceType. Most methods read or write its state directly; several also take a Form1
        /// parameter of the same name, which hides this field inside them.
        /// </summary>
        public Form1 fm1;

        /// <summary>
        /// Total axis numbers probed by CheckHardWare, walked as MaxDevices / 4 = 4 slots of four
        /// axes, matching the four ConnectedDS entries it clears.
        /// </summary>
        const int MaxDevices = 16;
        /// <summary>
        /// Size of ReadBuffer in bytes; the largest reply requested in this class is 14 bytes.
        /// </summary>
        const int MAX_BUFF = 4096;
        /// <summary>
        /// Second dimension of REGD: the number of register kinds kept per axis.
        /// </summary>
        public const int NumberOfRegTypes = 40;

        public int Ds = 0;
        /// <summary>
        /// SendUsb only compares this with 100, which selects the UART path; every other value,
        /// including 0 to 4, uses the USB path.
        /// </summary>
        public int BusType = 0;        // Bus Type (0=unknown, 1=ISA, 2=PCI, 3=USB, 4=LAN)

        /// <summary>
        /// Shared receive buffer that CheckHardWare and PickUpCounter pass by reference to ReadUsb
        /// and PickUpRegdat, so each probe's reply is examined through this field.
        /// </summary>
        public byte[] ReadBuffer = new byte[MAX_BUFF];          //受信用バッファー

        /// <summary>
        /// Per-axis register snapshot of MaxAxis rows by NumberOfRegTypes columns; note that
        /// GetCounter reads the form's REGD table, not this one.
        /// </summary>
        public uint[,] REGD = new uint[Form1.MaxAxis, NumberOfRegTypes];     //レジスタ読み込みデータ
        //モデルにあるポート数
        public int[] DevicePorts = { 4, 8,4,4,4,0,0,0,0,0,8,8,8};
        //センサー赤点灯時に指令値地が+増加するモデル
        public bool[] ChangeSensor = { true,false,false, false, true, false, false, false, false, false, false, false,false };   
        //CW/CCW指令出力信号逆転
        public bool[] PulseReverse = { true, false,false, false, true, false, false, false, false, false, false, false,false };   
        //PULSER 原点復帰+方向/-方向
        public bool[] ChangeOrgLevel = { false, true, true,false, false, false, false, false, false, false, false, false,false,false };   
        //原点復帰動作中に終端が+方向/-方向の逆転時 次動作継続機能自動で リミットスロー Exon出力
        public bool[] ExSequence = { false, false, false, true, false, false, false, false, false, false, false, false,false,false };

        //----------------------------------------------------------------------------
        //
        // TBytes 構造体
        //
        // 内容 ： 8/16/32bit共有体                             
        // 備考 ：  Byte0～Byte3：下位から順に各８ビット
        //          Word ：３２ビット
        //
        //----------------------------------------------------------------------------
        [StructLayout(LayoutKind.Explicit)]
        public struct TBytes
        {
            /// <summary>
            /// Byte0 shares offset 0 with Word, so on a little-endian machine it is Word's lowest
            /// byte: Word = 0x12345678 gives Byte0 = 0x78 and Byte3 = 0x12.
            /// </summary>
            [FieldOffset(0)]
            public byte Byte0;
            [FieldOffset(1)]
            public byte Byte1;
            [FieldOffset(2)]
            public byte Byte2;
            [FieldOffset(3)]
            public byte Byte3;
            /// <summary>
            /// Overlays all four bytes above, so writing Word changes every ByteN and writing any
            /// ByteN changes the matching part of Word, with no conversion step.
            /// </summary>
            [FieldOffset(0)]
            public uint Word;
        }        

        /// <summary>
        /// Leaves every handler and fm1 null; any method that dereferences them throws
        /// NullReferenceException unless the public fields are assigned afterwards.
        /// </summary>
        public clsPCL()
        {

        }
        /// <summary>
        /// Stores the form first because each handler is constructed with it; all five handlers are
        /// created regardless of which DeviceType is later selected.
        /// </summary>
        public clsPCL(Form1 f)
        {
            fm1 = f;
            hPSPC4E = new clsPSPC4(fm1);
            hPCL61x5E = new clsPCL61x5(fm1);
            hPCD2112E = new clsPCD2112(fm1);
            hPCD46x1E = new clsPCD46x1(fm1);
            hPCL6240E = new clsPCL6240(fm1);
        }
        /// <summary>
        /// Forwards to the handler for fm1.DeviceType and passes this object along; any type
        /// outside 0 to 4 returns 0. The Form1 parameter hides the field of the same name, so the
        /// parameter's DeviceType decides the branch.
        /// </summary>
        public UInt32 CulcRegs(Form1 fm1, int SelAxisNumber, int ParametorNumber)
        {
            UInt32 fg = 0;
            if (fm1.DeviceType == 0)
            {
                fg = hPSPC4E.CulcRegs(this, SelAxisNumber, ParametorNumber);
            }
            else if (fm1.DeviceType == 1)
            {
                fg = hPCL61x5E.CulcRegs(this, SelAxisNumber, ParametorNumber);
            }
            else if (fm1.DeviceType == 2)
            {
                fg = hPCD2112E.CulcRegs(this, SelAxisNumber, ParametorNumber);
            }
            else if (fm1.DeviceType == 3)
            {
                fg = hPCD46x1E.CulcRegs(this, SelAxisNumber, ParametorNumber);
            }
            else if (fm1.DeviceType == 4)
            {
                fg = hPCL6240E.CulcRegs(this, SelAxisNumber, ParametorNumber);
            }
            else
            {
            }
                return fg;
        }
        /// <summary>
        /// Copies eight values into fm1.REGs[SelAxisNumber, ParametorNumber]; both indexes must lie
        /// within that array or an IndexOutOfRangeException is thrown. The argument order differs
        /// from the store order, so the second argument lands in r_rmg.
        /// </summary>
        public void SetREGs(Form1 fm1, int SelAxisNumber, int ParametorNumber,UInt32 reg_prmv,UInt32 reg_rmg,UInt32 reg_rfl,UInt32 reg_prfh,UInt32 reg_prur,UInt32 reg_prdr,UInt32 reg_prdp,UInt32 reg_prmd)
        {
            fm1.REGs[SelAxisNumber, ParametorNumber].r_rmv = reg_prmv;
            fm1.REGs[SelAxisNumber, ParametorNumber].r_rfl = reg_rfl;
            fm1.REGs[SelAxisNumber, ParametorNumber].r_rfh = reg_prfh;
            fm1.REGs[SelAxisNumber, ParametorNumber].r_rur = reg_prur;
            fm1.REGs[SelAxisNumber, ParametorNumber].r_rdr = reg_prdr;
            fm1.REGs[SelAxisNumber, ParametorNumber].r_rmg = reg_rmg;
            fm1.REGs[SelAxisNumber, ParametorNumber].r_rdp = reg_prdp;
            fm1.REGs[SelAxisNumber, ParametorNumber].r_rmd = reg_prmd;
        }
        /// <summary>
        /// Returns the stored register values for one axis and parameter set through ref arguments;
        /// seven come from fm1.REGs and one from fm1.PAR.
        /// </summary>
        public void GetREGs(Form1 fm1, int SelAxisNumber, int ParametorNumber, ref UInt32 reg_prmv, ref UInt32 reg_rmg, ref UInt32 reg_rfl, ref UInt32 reg_prfh, ref UInt32 reg_prur, ref UInt32 reg_prdr, ref UInt32 reg_prdp, ref UInt32 reg_prmd)
        {
            // The first output is taken from fm1.PAR's rmv, not from REGs, so it is not the r_rmv
            // value that SetREGs stored unless PAR holds the same number.
            reg_prmv = fm1.PAR[SelAxisNumber, ParametorNumber].rmv;
            reg_rfl = fm1.REGs[SelAxisNumber, ParametorNumber].r_rfl;
            reg_prfh = fm1.REGs[SelAxisNumber, ParametorNumber].r_rfh;
            reg_prur = fm1.REGs[SelAxisNumber, ParametorNumber].r_rur;
            reg_prdr = fm1.REGs[SelAxisNumber, ParametorNumber].r_rdr;
            reg_rmg = fm1.REGs[SelAxisNumber, ParametorNumber].r_rmg;
            reg_prdp = fm1.REGs[SelAxisNumber, ParametorNumber].r_rdp;
            reg_prmd = fm1.REGs[SelAxisNumber, ParametorNumber].r_rmd;
        }
        /// <summary>
        /// Forwards the port-attribute check for one axis to the active handler; an unknown
        /// DeviceType does nothing.
        /// </summary>
        public void PortAttribute_check(Form1 fm1,int SelAx)
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.PortAttribute_check(SelAx);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.PortAttribute_check(SelAx);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.PortAttribute_check(SelAx);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.PortAttribute_check(SelAx);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.PortAttribute_check(SelAx);
            }
            else
            {
            }
        }
        /// <summary>
        /// Lets the active handler fill the combo box for the selected axis; with an unknown
        /// DeviceType the box is left untouched.
        /// </summary>
        public void SetPoditionPortComboBox(Form1 fm1,int SelAx, System.Windows.Forms.ComboBox cb)
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.SetPoditionPortComboBox(SelAx, cb);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.SetPoditionPortComboBox(SelAx, cb);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.SetPoditionPortComboBox(SelAx, cb);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.SetPoditionPortComboBox(SelAx, cb);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.SetPoditionPortComboBox(SelAx, cb);
            }
            else
            {
            }
        }
        /// <summary>
        /// Same dispatch without an axis: the active handler fills the start-port combo box, and an
        /// unknown DeviceType leaves it untouched.
        /// </summary>
        public void SetStartPortComboBox( Form1 fm1, System.Windows.Forms.ComboBox cb)
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.SetStartPortComboBox(cb);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.SetStartPortComboBox(cb);
            }
            else if (fm1.DeviceType == 2)            
            {
                hPCD2112E.SetStartPortComboBox(cb);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.SetStartPortComboBox(cb);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.SetStartPortComboBox(cb);
            }
            else
            {
            }
        }
        //--------------------------------------------------------------------
        // LSIチップ送信用バイナリイメージの送信              
        //--------------------------------------------------------------------
        public FTDI.FT_STATUS USB_SendUsb()
        {
            // Starts at 0, which is FT_OK in FTD2XX_NET, so an empty buffer reports success
            // without any transfer.
            FTDI.FT_STATUS ftStatus = 0;

            // fm1.index is both the next write position and the byte count, so a positive value
            // means commands are pending.
            if (fm1.index > 0)
            {
                // Writes exactly fm1.index bytes from the start of PileUpBuffer; after the first
                // probe in CheckHardWare that count is 14.
                ftStatus = fm1.hFTDI.LSI_Write(fm1.PileUpBuffer, fm1.index);
                // Resets the position even when the write fails, so a failed batch is dropped
                // rather than resent ahead of the next one.
                fm1.index = 0;
            }

            return ftStatus;
        }
        //--------------------------------------------------------------------
        //
        // UARTへのLSIイメージ送信
        //
        //--------------------------------------------------------------------
        public FTDI.FT_STATUS UART_SendUsb()
        {
            // Reports FT_OK and sends nothing; fm1.index is not reset, so bytes queued while
            // BusType is 100 remain in PileUpBuffer.
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;

            return ftStatus;
        }
        public FTDI.FT_STATUS SendUsb()
        {
            FTDI.FT_STATUS ftStatus = 0;
            // Only BusType exactly 100 takes the UART path; any other value sends over USB.
            if (!(BusType == 100))
            {
                ftStatus = USB_SendUsb();
            }
            else
            {
                ftStatus = UART_SendUsb();
            }
            return ftStatus;
        }
        /// <summary>
        /// Repeatedly reads into a 256-byte scratch array until LSI_CheckRead returns 0; the bytes
        /// read are discarded and nothing is returned.
        /// </summary>
        public void AllReadUsb()
        {
            byte[] nb = new byte[0x100];
            UInt32 dAllr;

            do
            {
                dAllr = fm1.hFTDI.LSI_CheckRead(ref nb);
            }
            while (dAllr != 0);
        }
        // -------------------------------------------------------------------
        //
        //  ReadUsb：ＵＳＢ機器端点バイナリイメージ読み込み
        //
        //  ReadBuffer    ：受信データ
        //  numBytesRead  ：読み込みデータ数
        // -------------------------------------------------------------------
        public FTDI.FT_STATUS ReadUsb(ref byte[] ReadBuffer, ref UInt32 numBytesRead)
        {
            FTDI.FT_STATUS ftStatus = 0;

            // numBytesRead holds the requested count on entry (CheckHardWare sets 5, 14, 4 or 3)
            // and is passed by ref to LSI_Read_first together with the buffer.
            ftStatus = fm1.hFTDI.LSI_Read_first(ref ReadBuffer, ref numBytesRead);
            // Clears the pile-up position after the read, so the next packet is built from the
            // start of PileUpBuffer.
            fm1.index = 0;

            return ftStatus;
        }
    
        /// <summary>
        /// Registers a detected chip: merges its model code into type, sets fm1.Connect, and marks
        /// axes top to top + axs - 1 usable. For top = 8 and axs = 2 it marks UseDevNo[8] and [9]
        /// and ConnectedDS[2].
        /// </summary>
        private void SetDeviceValid(int top, int axs, ref int type, int set)
        {
            // The merge happens first, and the flags below are set even when the merge yields -2.
            SetHardWareType(ref type, set);
            fm1.Connect = 1;
            for (int i = 0; i < axs; i++)
            {
                fm1.UseDevNo[top + i] = true;
            }
            // top is always cnt * 4 in CheckHardWare, so top >> 2 is the slot number itself.
            fm1.ConnectedDS[top >> 2] = true;
        }
        /// <summary>
        /// Folds each detection into one code: the first sets it, a matching one keeps it, a
        /// different one sets -2. Every code passed in is positive, so -2 is never undone. Example:
        /// 0x41 then 0x41 stays 0x41; 0x41 then 0x21 gives -2.
        /// </summary>
        private void SetHardWareType(ref int type, int set)
        {
            if (type == -1)
            {
                type = set;
            }
            else if (type != set)
            {
                type = -2;
            }
        }
        //--------------------------------------------------------------------
        //
        //  CheckHardWare：搭載モジュールチェック
        //
        //  すべてのモジュールを認識してから接続の成否を決める
        //--------------------------------------------------------------------
        public int CheckHardWare()
        {
            FTDI.FT_STATUS ftStatus;
            uint numBytesRead;
            // -1 means nothing found yet; it stays -1 if no slot answers and becomes -2 if slots
            // report different models.
            int Hard = -1;

            // Clears all connection flags and usable-axis marks before probing, so only axes that
            // answer in this pass are reported.
            fm1.ConnectedDS[0] = fm1.ConnectedDS[1] = fm1.ConnectedDS[2] = fm1.ConnectedDS[3] = false;
            numBytesRead = 0;

            fm1.Connect = 0;
            for (int i = 0; i < MaxDevices; i++)
            {
                fm1.UseDevNo[i] = false;
            }

            //----------------------------
            //ＰＣＬ機器探索
            //----------------------------
            for (int cnt = 0; cnt < (MaxDevices / 4); cnt++)
            {
                // Slot cnt runs 0 to 3 and owns axis numbers cnt*4 to cnt*4+3. The selector bytes
                // below put cnt into the top two bits, e.g. cnt = 2 gives (2 << 6) + 0x11 = 0x91.
                int TopIndex = cnt * 4;


                //----------------------------
                //114/5用のチェック
                //----------------------------
                //ＣＭＤ１のみストップ
                fm1.index = 0;
                // First probe packet, 14 bytes long; bytes 1 and 2 of its reply decide which of
                // the tests below this slot takes.
                fm1.PileUpBuffer[fm1.index++] = 0X80;
                fm1.PileUpBuffer[fm1.index++] = 0X00;
                fm1.PileUpBuffer[fm1.index++] = 0X0b;
                fm1.PileUpBuffer[fm1.index++] = 0X35;
                fm1.PileUpBuffer[fm1.index++] = 0X04;
                fm1.PileUpBuffer[fm1.index++] = 0X00;
                fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 6) + 0X11);
                fm1.PileUpBuffer[fm1.index++] = 0X87;
                fm1.PileUpBuffer[fm1.index++] = 0X00;
                fm1.PileUpBuffer[fm1.index++] = 0X00;
                fm1.PileUpBuffer[fm1.index++] = 0X00;
                fm1.PileUpBuffer[fm1.index++] = 0X80;
                fm1.PileUpBuffer[fm1.index++] = 0X08;
                fm1.PileUpBuffer[fm1.index++] = 0X0b;
                // When BusType is 100 SendUsb transmits nothing and still reports FT_OK, so the
                // read below still runs.
                ftStatus = SendUsb();
                if (ftStatus == FTDI.FT_STATUS.FT_OK)
                {
                    // Asks for a 5-byte reply; only bytes 1, 2 and 4 of it are examined.
                    numBytesRead = 5;
                    ftStatus = ReadUsb(ref ReadBuffer, ref numBytesRead);
                }
                // Reply byte 2 equal to 0xFF skips both register tests and goes to the other probe
                // below for this slot.
                if (!(ReadBuffer[2] == 0XFF))
                {
                    // If byte 1 is 0xFF the slot is identified from the axis bits in byte 4 in the
                    // else branch; otherwise the write-then-read pattern test runs.
                    if (!(ReadBuffer[1] == 0XFF))
                    {
                        //ＣＭＤ２をメモリリセット＝ドライバに対して何も送っていない状態
                        fm1.index = 0; //書き込んでいるパケット長として使用
                        // Queues a 23-byte write carrying six fixed data bytes; the read after it
                        // compares reply bytes with fixed values to tell how many axes answered.
                        fm1.PileUpBuffer[fm1.index++] = 0X80;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0X0b;
                        fm1.PileUpBuffer[fm1.index++] = 0X11;
                        fm1.PileUpBuffer[fm1.index++] = 0X0d;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        // Selector for this write: (cnt << 6) + 0x07, e.g. 0x47 for cnt = 1.
                        fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 6) + 0X07);
                        fm1.PileUpBuffer[fm1.index++] = 0X8a;
                        fm1.PileUpBuffer[fm1.index++] = 0X34;
                        fm1.PileUpBuffer[fm1.index++] = 0X12;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0X78;
                        fm1.PileUpBuffer[fm1.index++] = 0X56;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0XBC;
                        fm1.PileUpBuffer[fm1.index++] = 0X9A;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0X80;
                        fm1.PileUpBuffer[fm1.index++] = 0X08;
                        fm1.PileUpBuffer[fm1.index++] = 0X0b;
                        // Status of this write is not checked; the read request below is built and
                        // sent either way.
                        ftStatus = SendUsb();
                        fm1.index = 0;//Readで増える次の送信の準備

                        fm1.PileUpBuffer[fm1.index++] = 0X80;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0X0b;
                        fm1.PileUpBuffer[fm1.index++] = 0X35;
                        fm1.PileUpBuffer[fm1.index++] = 0X0d;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 6) + 0X07);
                        fm1.PileUpBuffer[fm1.index++] = 0XCA;
                        // Twelve zero bytes make this read request 23 bytes long, the same length
                        // as the write before it.
                        for (int lpx = 0; lpx < 12; lpx++)
                        {
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                        }
                        fm1.PileUpBuffer[fm1.index++] = 0X80;
                        fm1.PileUpBuffer[fm1.index++] = 0X08;
                        fm1.PileUpBuffer[fm1.index++] = 0X0b;
                        ftStatus = SendUsb();

                        if (ftStatus == FTDI.FT_STATUS.FT_OK)
                        {
                            // Requests 14 reply bytes; the pairs at offsets 2-3, 6-7 and 10-11 are
                            // compared below.
                            numBytesRead = 14;
                            ftStatus = ReadUsb(ref ReadBuffer, ref numBytesRead);
                        }

                        // The three matching patterns mark the slot as 4-, 2- or 1-axis with codes
                        // 0x41, 0x21 and 0x11. Each "differs" test requires both bytes of a pair
                        // to differ, so a pair where only one byte matches satisfies none of the
                        // three and falls into the register tests of the else branch.
                        if (ReadBuffer[2] == 0X34 &&
                            ReadBuffer[3] == 0X12 &&
                            ReadBuffer[6] == 0X78 &&
                            ReadBuffer[7] == 0X16 &&
                            ReadBuffer[10] == 0XBC &&
                            ReadBuffer[11] == 0X1A)
                        {
                            //4軸品
                            SetDeviceValid(TopIndex, 4, ref Hard, 0x41);
                        }
                        else if (ReadBuffer[2] == 0X34 &&
                                 ReadBuffer[3] == 0X12 &&
                                 ReadBuffer[6] == 0X78 &&
                                 ReadBuffer[7] == 0X16 &&
                                 ReadBuffer[10] != 0XBC &&
                                 ReadBuffer[11] != 0X1A)
                        {
                            //2軸品
                            SetDeviceValid(TopIndex, 2, ref Hard, 0x21);
                        }
                        else if (ReadBuffer[2] == 0X34 &&
                                 ReadBuffer[3] == 0X12 &&
                                 ReadBuffer[6] != 0X78 &&
                                 ReadBuffer[7] != 0X16 &&
                                 ReadBuffer[10] != 0XBC &&
                                 ReadBuffer[11] != 0X1A)
                        {
                            //1軸品
                            SetDeviceValid(TopIndex, 1, ref Hard, 0X11);
                        }
                        else
                        {
                            //レジスタ読み出しによるチェック
                            fm1.index = 0;
                            // First fallback test: a 13-byte register read with selector (cnt <<
                            // 6) + 0x01, e.g. 0xC1 for cnt = 3.
                            fm1.PileUpBuffer[fm1.index++] = 0X80;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = 0X0b;
                            fm1.PileUpBuffer[fm1.index++] = 0X35;
                            fm1.PileUpBuffer[fm1.index++] = 0X03;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 6) + 0X01);
                            fm1.PileUpBuffer[fm1.index++] = 0XCF;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = 0X80;
                            fm1.PileUpBuffer[fm1.index++] = 0X08;
                            fm1.PileUpBuffer[fm1.index++] = 0X0b;
                            ftStatus = SendUsb();

                            if (ftStatus == FTDI.FT_STATUS.FT_OK)
                            {
                                // Requests 4 reply bytes; only bytes 2 and 3 are compared.
                                numBytesRead = 4;
                                ftStatus = ReadUsb(ref ReadBuffer, ref numBytesRead);
                            }

                            // A match registers a 4-axis part with code 0x44; continue skips the
                            // write-read test, the other probe and the reset at the end of this
                            // iteration.
                            if (ReadBuffer[2] == 0X70 && ReadBuffer[3] == 0X04)
                            {
                                SetDeviceValid(TopIndex, 4, ref Hard, 0x44);
                                continue;
                            }

                            //書き込み・読み出しによるチェック
                            fm1.index = 0;
                            // Second fallback test: queues a write of two fixed bytes to a
                            // register, then reads it back and checks for the same two bytes.
                            fm1.PileUpBuffer[fm1.index++] = 0X80;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = 0X0b;
                            fm1.PileUpBuffer[fm1.index++] = 0X11;
                            fm1.PileUpBuffer[fm1.index++] = 0X03;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 6) + 0X01);
                            fm1.PileUpBuffer[fm1.index++] = 0X80;
                            fm1.PileUpBuffer[fm1.index++] = 0X34;
                            fm1.PileUpBuffer[fm1.index++] = 0X12;
                            fm1.PileUpBuffer[fm1.index++] = 0X80;
                            fm1.PileUpBuffer[fm1.index++] = 0X08;
                            fm1.PileUpBuffer[fm1.index++] = 0X0b;
                            // Status of this write is not checked; the read-back packet is queued
                            // and sent either way.
                            ftStatus = SendUsb();

                            fm1.index = 0;
                            fm1.PileUpBuffer[fm1.index++] = 0X80;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = 0X0b;
                            fm1.PileUpBuffer[fm1.index++] = 0X35;
                            fm1.PileUpBuffer[fm1.index++] = 0X03;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 6) + 0X01);
                            fm1.PileUpBuffer[fm1.index++] = 0XC0;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = 0X00;
                            fm1.PileUpBuffer[fm1.index++] = 0X80;
                            fm1.PileUpBuffer[fm1.index++] = 0X08;
                            fm1.PileUpBuffer[fm1.index++] = 0X0b;
                            ftStatus = SendUsb();

                            if (ftStatus == FTDI.FT_STATUS.FT_OK)
                            {
                                numBytesRead = 4;
                                ftStatus = ReadUsb(ref ReadBuffer, ref numBytesRead);
                            }

                            // Read-back equal to the written 0x34, 0x12 registers a 4-axis part
                            // with code 0x40; no match leaves the slot unregistered and moves on
                            // to the probe below.
                            if (ReadBuffer[2] == 0X34 && ReadBuffer[3] == 0X12)
                            {
                                SetDeviceValid(TopIndex, 4, ref Hard, 0x40);
                                continue;
                            }
                        }
                    }   // ifは１区切り
                    else
                    {
                        //検索見つけたら返してマルチ対応する
                        byte axisBits = (byte)(ReadBuffer[4] & 0x70);
                        // Bits 4 to 6 of reply byte 4 give the axis count; only a single set bit
                        // (0x10, 0x20 or 0x40) is accepted, and any other value leaves the slot
                        // unregistered.
                        if ((axisBits == 0x10) ||
                             (axisBits == 0x20) ||
                             (axisBits == 0x40))

                        {
                            // Turns the bit into an axis count: 0x20 >> 4 = 2, 0x40 >> 4 = 4.
                            int num = (axisBits >> 4) & 0x0f;

                            // The model code is the axis bits with 3 in the low nibble, e.g. 0x23
                            // for two axes, so DevicePorts later reads entry 3 for every code from
                            // this branch.
                            SetDeviceValid(TopIndex, num, ref Hard, (axisBits | 3));
                            // continue skips the other probe and the reset packet for this slot.
                            continue;
                        }
                    }
                }

                //----------------------------
                //ＰＣＬ230用のチェック
                //----------------------------
                //一回もチェックOKのチップが無い場合
                if (fm1.Connect == 0)
                {
                    // Runs only while no slot in this or an earlier iteration has been recognised;
                    // once fm1.Connect is 1, later slots never get this probe.
                    fm1.index = 0;
                    fm1.PileUpBuffer[fm1.index++] = 0X80;
                    fm1.PileUpBuffer[fm1.index++] = 0X08;
                    fm1.PileUpBuffer[fm1.index++] = 0X0b;
                    fm1.PileUpBuffer[fm1.index++] = 0X11;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;

                    fm1.PileUpBuffer[fm1.index++] = 0X80;
                    fm1.PileUpBuffer[fm1.index++] = 0X08;
                    fm1.PileUpBuffer[fm1.index++] = 0X0b;

                    ftStatus = SendUsb();

                    fm1.index = 0;
                    fm1.PileUpBuffer[fm1.index++] = 0X80;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;
                    fm1.PileUpBuffer[fm1.index++] = 0X1b;
                    fm1.PileUpBuffer[fm1.index++] = 0X11;
                    fm1.PileUpBuffer[fm1.index++] = 0X02;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;
                    // This probe shifts the slot by 4 instead of 6: (cnt << 4) + 0x02 gives 0x02,
                    // 0x12, 0x22 or 0x32, and the read packet below uses + 0x03.
                    fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 4) + 0X02);

                    fm1.PileUpBuffer[fm1.index++] = 0X1E;
                    fm1.PileUpBuffer[fm1.index++] = 0X12;
                    fm1.PileUpBuffer[fm1.index++] = 0X80;
                    fm1.PileUpBuffer[fm1.index++] = 0X18;
                    fm1.PileUpBuffer[fm1.index++] = 0X1B;

                    ftStatus = SendUsb();

                    fm1.index = 0;
                    fm1.PileUpBuffer[fm1.index++] = 0X80;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;
                    fm1.PileUpBuffer[fm1.index++] = 0X1b;
                    fm1.PileUpBuffer[fm1.index++] = 0X35;
                    fm1.PileUpBuffer[fm1.index++] = 0X02;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;
                    fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 4) + 0X03);

                    fm1.PileUpBuffer[fm1.index++] = 0X1E;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;

                    fm1.PileUpBuffer[fm1.index++] = 0X80;
                    fm1.PileUpBuffer[fm1.index++] = 0X18;
                    fm1.PileUpBuffer[fm1.index++] = 0X1B;

                    ftStatus = SendUsb();

                    if (ftStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        // Requests 3 reply bytes; only byte 2 is tested.
                        numBytesRead = 3;
                        ftStatus = ReadUsb(ref ReadBuffer, ref numBytesRead);
                    }
                    // Reply byte 2 equal to the 0x12 written just above identifies this slot as a
                    // single-axis part with code 0x12.
                    if (ReadBuffer[2] == 0X12)
                    {
                        //ダミー書き込みで復元
                        fm1.index = 0;
                        // Writes the same register again with 0x00 in place of the test value
                        // before the slot is registered.
                        fm1.PileUpBuffer[fm1.index++] = 0X80;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = 0X1b;
                        fm1.PileUpBuffer[fm1.index++] = 0X11;
                        fm1.PileUpBuffer[fm1.index++] = 0X02;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                        fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 4) + 0X02);

                        fm1.PileUpBuffer[fm1.index++] = 0X1E;
                        fm1.PileUpBuffer[fm1.index++] = 0X00;

                        fm1.PileUpBuffer[fm1.index++] = 0X80;
                        fm1.PileUpBuffer[fm1.index++] = 0X18;
                        fm1.PileUpBuffer[fm1.index++] = 0X1B;

                        ftStatus = SendUsb();

                        //230と判明
                        SetDeviceValid(TopIndex, 1, ref Hard, 0X12);
                        // continue skips the reset packet below, so a slot found by this probe
                        // never receives it.
                        continue;
                    }
                }

            //----------------------------
            //114/5用チェックまでチェック
            //----------------------------
            //設定のためにリセット（MOTION無し）
                if ((Hard & 0x0F) == 1)
                {
                    // Runs whenever the combined code so far has low nibble 1 (0x41, 0x21 or
                    // 0x11), even if that code came from an earlier slot; -1 and -2 have low
                    // nibbles 15 and 14 and never match. Slots identified by a branch ending in
                    // continue skip it.
                    fm1.index = 0; //書き込んでいるパケット長として使用
                    fm1.PileUpBuffer[fm1.index++] = 0X80;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;
                    fm1.PileUpBuffer[fm1.index++] = 0X0b;
                    fm1.PileUpBuffer[fm1.index++] = 0X11;
                    fm1.PileUpBuffer[fm1.index++] = 0X0d;
                    fm1.PileUpBuffer[fm1.index++] = 0X00;
                    // Same selector as the pattern write above, (cnt << 6) + 0x07, but followed by
                    // twelve zero bytes instead of the test pattern.
                    fm1.PileUpBuffer[fm1.index++] = (byte)((cnt << 6) + 0X07);
                    fm1.PileUpBuffer[fm1.index++] = 0X8a;
                    for (int lpx = 0; lpx < 12; lpx++)
                    {
                        fm1.PileUpBuffer[fm1.index++] = 0X00;
                    }
                    fm1.PileUpBuffer[fm1.index++] = 0X80;
                    fm1.PileUpBuffer[fm1.index++] = 0X08;
                    fm1.PileUpBuffer[fm1.index++] = 0X0b;

                    // Status is ignored; the next iteration starts its first packet at index 0.
                    ftStatus = SendUsb();
                
                }

            }//Max devise /4    マルチ対応 
            // MaxPort is updated only when one consistent model was found; on -1 or -2 it keeps
            // its previous value.
            if (Hard >= 0)
            {
                // The low nibble picks the port count: 0x41, 0x21 and 0x11 give DevicePorts[1] =
                // 8; 0x44, 0x40, 0x12 and the axis-bit codes give entries 4, 0, 2 and 3, each 4.
                // All are inside the table.
                fm1.MaxPort = DevicePorts[Hard & 0x0f];
            }
            // Returns the combined model code, -1 when no slot answered, or -2 when slots reported
            // different codes.
            return (Hard);
        }
        /// <summary>
        /// Forwards register extraction for one axis to the active handler, passing ofset and
        /// ReadBuffer by ref; an unknown DeviceType leaves both unchanged.
        /// </summary>
        public void PickUpRegdat(int SelAx, int TargetReg, ref int ofset, ref byte[] ReadBuffer)
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.PickUpRegdat(SelAx, TargetReg, ref ofset, ref ReadBuffer);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.PickUpRegdat(SelAx, TargetReg, ref ofset, ref ReadBuffer);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.PickUpRegdat(SelAx, TargetReg, ref ofset, ref ReadBuffer);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.PickUpRegdat(SelAx, TargetReg, ref ofset, ref ReadBuffer);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.PickUpRegdat(SelAx, TargetReg, ref ofset, ref ReadBuffer);
            }
            else
            {
            }
        }
        //--------------------------------------------------------------------
        //
        //  Read_STATUS_PORT_Controll：制御モードステータス/入出力ポート値一括
        // 引数 1-2 byte[];
        //
        //--------------------------------------------------------------------
        public FTDI.FT_STATUS Read_STATUS_PORT_ControllAll(ref byte[] ReadBuffer,ref bool error)
        {
            // Starts as FT_IO_ERROR so an unknown DeviceType reports failure rather than success.
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_IO_ERROR;

            if (fm1.DeviceType == 0)
            {
                // Types 0 and 4 are called without the error flag, so for them it keeps whatever
                // value the caller passed in.
                ftStatus = hPSPC4E.Read_STATUS_PORT_ControllAll(ref ReadBuffer);
            }
            else if (fm1.DeviceType == 1)
            {
                ftStatus = hPCL61x5E.Read_STATUS_PORT_ControllAll(ref ReadBuffer,ref error);
            }
            else if (fm1.DeviceType == 2)
            {
                ftStatus = hPCD2112E.Read_STATUS_PORT_ControllAll(ref ReadBuffer,ref error);
            }
            else if (fm1.DeviceType == 3)
            {
                ftStatus = hPCD46x1E.Read_STATUS_PORT_ControllAll(ref ReadBuffer,ref error);
            }
            else if (fm1.DeviceType == 4)
            {
                ftStatus = hPCL6240E.Read_STATUS_PORT_ControllAll(ref ReadBuffer);
            }
            else
            {
            }

            return ftStatus;
        }
        //USB接続で使う
        //--------------------------------------------------------------------
        //
        //  Read_STATUS_PORT_TimerAll：カウンタステータス/入出力ポート値一括
        // 引数 1-1 byte[];
        //
        //--------------------------------------------------------------------
        public FTDI.FT_STATUS Read_STATUS_PORT_TimerAll(ref byte[] ReadBuffer)
        {
            // FT_IO_ERROR is returned unchanged when DeviceType is not 0 to 4.
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_IO_ERROR;

            if (fm1.DeviceType == 0)
            {
                ftStatus = hPSPC4E.Read_STATUS_PORT_TimerAll(ref ReadBuffer);
            }
            else if (fm1.DeviceType == 1)
            {
                ftStatus = hPCL61x5E.Read_STATUS_PORT_TimerAll(ref ReadBuffer);
            }
            else if (fm1.DeviceType == 2)
            {
                ftStatus = hPCD2112E.Read_STATUS_PORT_TimerAll(ref ReadBuffer);
            }
            else if (fm1.DeviceType == 3)
            {
                ftStatus = hPCD46x1E.Read_STATUS_PORT_TimerAll(ref ReadBuffer);
            }
            else if (fm1.DeviceType == 4)
            {
                ftStatus = hPCL6240E.Read_STATUS_PORT_TimerAll(ref ReadBuffer);
            }
            else
            {
            }

            return ftStatus;
        }
        //--------------------------------------------------------------------
        //
        //  Write_COMr_PileUp：コマンド値をバッファに追加
        //
        //--------------------------------------------------------------------
        public void Write_COMr_PileUp(int ds, int jk, byte comm)
        {
            // Hands one command byte for slot ds and axis bits jk to the active handler; type 2
            // receives no jk, and this method itself does not flush the buffer.
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.Write_COM_PileUp(ds, jk, comm);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.Write_COM_PileUp(ds, jk, comm);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.Write_COM_PileUp(ds, comm);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.Write_COM_PileUp(ds, jk, comm);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.Write_COM_PileUp(ds, jk, comm);
            }
            else
            {
            }
        }
        //スタート前
        public void Write_CounterClear_PileUp(int ds, int jk)
        {
            // Type 0 issues two commands, type 3 calls Write_REG_PileUp with 0 and 0x08 instead of
            // a command, and an unknown type falls back to the DeviceType 4 handler.
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.Write_COM_PileUp(ds, jk, 0x20);
                hPSPC4E.Write_COM_PileUp(ds, jk, 0x2b);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.Write_COM_PileUp(ds, jk, 0x20);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.Write_COM_PileUp(ds, 0x13);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.Write_REG_PileUp(0, ds, jk, 0x08);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.Write_COM_PileUp(ds, jk, 0x20);
            }
            else
            {
                hPCL6240E.Write_COM_PileUp(ds, jk, 0x20);
            }
        }
        public void Write_PORT_PileUp(int ds, int jks, byte[] port)
        {
            // jks is the axis bit mask and port the output bytes; only the active handler receives
            // them, and an unknown type ignores the call.
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.Write_PORT_PileUp(ds, jks, port);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.Write_PORT_PileUp(ds, jks, port);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.Write_PORT_PileUp(ds, jks, port);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.Write_PORT_PileUp(ds, jks, port);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.Write_PORT_PileUp(ds, jks, port);
            }
            else
            {
            }

        }
        public bool StopCheck(int SelAx)
        {
            // Unknown DeviceType values are answered by the DeviceType 4 handler, so this never
            // falls back to a fixed default.
            bool fg = false;
            if (fm1.DeviceType == 0)
            {
                fg = hPSPC4E.StopCheck(SelAx);
            }
            else if (fm1.DeviceType == 1)
            {
                fg = hPCL61x5E.StopCheck(SelAx);
            }
            else if (fm1.DeviceType == 2)
            {
                fg = hPCD2112E.StopCheck(SelAx);
            }
            else if (fm1.DeviceType == 3)
            {
                fg = hPCD46x1E.StopCheck(SelAx);
            }
            else if (fm1.DeviceType == 4)
            {
                fg = hPCL6240E.StopCheck(SelAx);
            }
            else
            {
                fg = hPCL6240E.StopCheck(SelAx);
            }

            return fg;
        }
        /// <summary>
        /// 外部での制御を受け取る
        /// プロセスに入る前に単独に設定して待機(プロセス開始を検知)
        /// ※入力開始ポートをチャンネル毎に設定してモニタする
        ///    6245など連動を１チャンネルで行うモデルでは
        ///    その上位のビットをモニタポートにすれば重複時間が効率よく処理できる
        /// </summary>
        public void MakeDefaultPort(int SelAx, int ExeSel)
        {
            // An enabled EX port (column 2 non-zero) stores its bit mask and a mode: 1 when column
            // 1 is non-zero, 2 when it is 0. A disabled port gets mode 0, which makes SetPort2Ex
            // return the port value untouched. Example: ExPort[SelAx,0] = 3 gives mask 1 << 3 = 8.
            if (fm1.ExPort[SelAx, 2] != 0)
            {
                fm1.PortSetEX[ExeSel, 0] = 1 << fm1.ExPort[SelAx, 0];
                if (fm1.ExPort[SelAx, 1] == 0)
                {
                    fm1.PortSetEX[ExeSel, 1] = 2;
                }
                else
                {
                    fm1.PortSetEX[ExeSel, 1] = 1;
                }
            }
            else
            {
                // Only the mode is cleared; the old mask stays in column 0 but is ignored while
                // the mode is 0.
                fm1.PortSetEX[ExeSel, 1] = 0;
            }
            // Same rule for the CD port, stored in PortSetCD under the same execution slot.
            if (fm1.CdPort[SelAx, 2] != 0)
            {
                fm1.PortSetCD[ExeSel, 0] = 1 << fm1.CdPort[SelAx, 0];
                if (fm1.CdPort[SelAx, 1] == 0)
                {
                    fm1.PortSetCD[ExeSel, 1] = 2;
                }
                else
                {
                    fm1.PortSetCD[ExeSel, 1] = 1;
                }
            }
            else
            {
                fm1.PortSetCD[ExeSel, 1] = 0;
            }
        }
        /// <summary>
        /// Sets or clears the configured EX bit in port: mode 1 makes the bit follow on, mode 2
        /// inverts it, mode 0 returns port unchanged. Example: port 0x0F, mask 0x08, mode 2: on =
        /// true gives 0x07, on = false gives 0x0F.
        /// </summary>
        public int SetPort2Ex(int ExeAx, bool on, int port)
        {
            if (fm1.PortSetEX[ExeAx, 1] > 0)
            {
                int porton = 0;

                // Clears the bit first so the result depends only on on and the mode, not on the
                // bit's previous state.
                port &= ~fm1.PortSetEX[ExeAx, 0];
                if (on == true)
                {
                    if (fm1.PortSetEX[ExeAx, 1] == 1)
                    {
                        porton = fm1.PortSetEX[ExeAx, 0];
                    }
                }
                else
                {
                    if (fm1.PortSetEX[ExeAx, 1] == 2)
                    {
                        porton = fm1.PortSetEX[ExeAx, 0];
                    }
                }
                port |= porton;
            }
            return (port);
        }
        /// <summary>
        /// Same rule as SetPort2Ex using PortSetCD; ExeAx indexes execution slots, as
        /// MakeDefaultPort's ExeSel did, not axis numbers.
        /// </summary>
        public int SetPort2Cd(int ExeAx, bool on, int port)
        {
            if (fm1.PortSetCD[ExeAx, 1] > 0)
            {
                int porton = 0;

                port &= ~fm1.PortSetCD[ExeAx, 0];
                if (on == true)
                {
                    if (fm1.PortSetCD[ExeAx, 1] == 1)
                    {
                        porton = fm1.PortSetCD[ExeAx, 0];
                    }
                }
                else
                {
                    if (fm1.PortSetCD[ExeAx, 1] == 2)
                    {
                        porton = fm1.PortSetCD[ExeAx, 0];
                    }
                }
                port |= porton;
            }
            return (port);
        }

        /// <summary>
        /// Calls the active handler's PCL_initial and then flushes whatever is pending with
        /// USB_SendUsb, which bypasses the BusType check in SendUsb.
        /// </summary>
        public void PCL_initial()
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.PCL_initial();
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.PCL_initial();
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.PCL_initial();
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.PCL_initial();
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.PCL_initial();
            }
            else
            {
            }

            //バイナリ値をＵＳＢコントローラに送信
            USB_SendUsb();
        }
        /// <summary>
        /// プロセスの起動前の動的な出力の設定に使う
        /// </summary>
        public void Process_PreStart() 
        {
            // Before a run, drives each running axis's EX output to its on state and CD to its off
            // state on top of its RENV port value. Only byte 0 of this array is filled; bytes 1 to
            // 3 stay 0 and the array is reused for every axis.
            byte[] port = new byte[4];
            if (fm1.DeviceType == 0)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    // jk is the axis number while i is the execution slot; SetPort2Ex and
                    // SetPort2Cd take i because PortSetEX and PortSetCD are filled per slot.
                    int jk = fm1.hEP.ExeSelAxis[i];
                    // Splits the axis number into slot and axis bit: jk = 6 gives ds = 1 and ax =
                    // 1 << 2 = 4.
                    int ds = (jk >> 2) & 0x03;
                    int ax = (1 << (jk & 0x03));

                    int chang = (int)fm1.RENV[jk].port;

                    chang = fm1.hPCL.SetPort2Ex(i, true, chang);
                    chang = fm1.hPCL.SetPort2Cd(i, false, chang);
                    // The cast keeps only the low 8 bits of the combined port value.
                    port[0] = (byte)chang;

                    Write_PORT_PileUp(ds, ax, port);
                }
            }
            else if (fm1.DeviceType == 1)
            {
                // Identical per-axis sequence to DeviceType 0, routed through the same
                // Write_PORT_PileUp dispatch.
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    int jk = fm1.hEP.ExeSelAxis[i];
                    int ds = (jk >> 2) & 0x03;
                    int ax = (1 << (jk & 0x03));

                    int chang = (int)fm1.RENV[jk].port;

                    chang = fm1.hPCL.SetPort2Ex(i, true, chang);
                    chang = fm1.hPCL.SetPort2Cd(i, false, chang);
                    port[0] = (byte)chang;

                    Write_PORT_PileUp(ds, ax, port);
                }
            }
            else if (fm1.DeviceType == 2)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    int jk = fm1.hEP.ExeSelAxis[i];
                    int ds = (jk >> 2) & 0x03;
                    int ax = (1 << (jk & 0x03));

                    int chang = (int)fm1.RENV[jk].port;

                    chang = fm1.hPCL.SetPort2Ex(i, true, chang);
                    chang = fm1.hPCL.SetPort2Cd(i, false, chang);
                    port[0] = (byte)chang;

                    Write_PORT_PileUp(ds, ax, port);
                }
            }
            else if (fm1.DeviceType == 3)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {

                    // Bit 0x800 of the axis's renv1 selects software-controlled output, written as
                    // a port value; without it the axis gets command 0xC0 instead and no port
                    // write.
                    if ((fm1.RENV[fm1.hEP.ExeSelAxis[i]].renv1 & 0x800) == 0x800)
                    {
                        //ソフト制御
                        int jk = fm1.hEP.ExeSelAxis[i];
                        int ds = (jk >> 2) & 0x03;
                        int ax = (1 << (jk & 0x03));

                        //ソフト出力の場合条件設定
                        int chang = (int)fm1.RENV[jk].port;

                        chang = fm1.hPCL.SetPort2Ex(i, true, chang);
                        chang = fm1.hPCL.SetPort2Cd(i, false, chang);

                        port[0] = (byte)chang;
                        //ポート出力 ステート1
                        Write_PORT_PileUp(ds, ax, port);
                    }
                    else
                    {
                        //ハード制御4461
                        int jk = fm1.hEP.ExeSelAxis[i];
                        int ds = (jk >> 2) & 0x03;
                        int ax = (1 << (jk & 0x03));

                        //開始ステート開始
                        fm1.hPCL.Write_COMr_PileUp(ds, ax, 0xC0);
                    }
                }
            }
            else if (fm1.DeviceType == 4)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    int jk = fm1.hEP.ExeSelAxis[i];
                    int ds = (jk >> 2) & 0x03;
                    int ax = (1 << (jk & 0x03));

                    int chang = (int)fm1.RENV[jk].port;

                    chang = fm1.hPCL.SetPort2Ex(i, true, chang);
                    chang = fm1.hPCL.SetPort2Cd(i, false, chang);
                    port[0] = (byte)chang;

                    Write_PORT_PileUp(ds, ax, port);
                }
            }
            else
            {
            }
            //バイナリ値をＵＳＢコントローラに送信
            USB_SendUsb();

        }
        /// <summary>
        /// Mirror of Process_PreStart after a run: EX goes to its off state and CD to its on state,
        /// and everything queued is flushed once at the end.
        /// </summary>
        public void Process_AfterEnd() 
        {
            byte[] port = new byte[4];
            if (fm1.DeviceType == 0)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    int jk = fm1.hEP.ExeSelAxis[i];
                    int ds = (jk >> 2) & 0x03;
                    int ax = (1 << (jk & 0x03));

                    int chang = (int)fm1.RENV[jk].port;

                    // Arguments are the reverse of Process_PreStart, so an EX in mode 1 has its
                    // bit cleared and a CD in mode 1 has its bit set.
                    chang = fm1.hPCL.SetPort2Ex(i, false, chang);
                    chang = fm1.hPCL.SetPort2Cd(i, true, chang);

                    port[0] = (byte)chang;

                    Write_PORT_PileUp(ds, ax, port);
                }
            }
            else if (fm1.DeviceType == 1)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    int jk = fm1.hEP.ExeSelAxis[i];
                    int ds = (jk >> 2) & 0x03;
                    int ax = (1 << (jk & 0x03));

                    int chang = (int)fm1.RENV[jk].port;

                    chang = fm1.hPCL.SetPort2Ex(i, false, chang);
                    chang = fm1.hPCL.SetPort2Cd(i, true, chang);

                    port[0] = (byte)chang;
                    Write_PORT_PileUp(ds, ax, port);
                }
            }
            else if (fm1.DeviceType == 2)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    int jk = fm1.hEP.ExeSelAxis[i];
                    int ds = (jk >> 2) & 0x03;
                    int ax = (1 << (jk & 0x03));

                    int chang = (int)fm1.RENV[jk].port;

                    chang = fm1.hPCL.SetPort2Ex(i, false, chang);
                    chang = fm1.hPCL.SetPort2Cd(i, true, chang);

                    port[0] = (byte)chang;

                    Write_PORT_PileUp(ds, ax, port);
                }
            }
            else if (fm1.DeviceType == 3)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    // As before the run, renv1 bit 0x800 picks the software port path;
                    // hardware-controlled axes get command 0x50 instead.
                    if ((fm1.RENV[fm1.hEP.ExeSelAxis[i]].renv1 & 0x800) == 0x800)
                    {
                        //ソフト制御
                        int jk = fm1.hEP.ExeSelAxis[i];
                        int ds = (jk >> 2) & 0x03;
                        int ax = (1 << (jk & 0x03));

                        //ソフト出力の場合条件設定
                        int chang = (int)fm1.RENV[jk].port;

                        chang = fm1.hPCL.SetPort2Ex(i, false, chang);
                        chang = fm1.hPCL.SetPort2Cd(i, true, chang);

                        port[0] = (byte)chang;
                        //ポート出力 ステート1
                        Write_PORT_PileUp(ds, ax, port);
                    }
                    else
                    {
                        //ハード制御4461
                        int jk = fm1.hEP.ExeSelAxis[i];
                        int ds = (jk >> 2) & 0x03;
                        int ax = (1 << (jk & 0x03));

                        //一次ソフト停止指令設定
                        if ((fm1.AutoExOn & 0x8000) == 0x8000)
                        {
                            // Issued before 0x50 and only when bit 0x8000 of fm1.AutoExOn is set.
                            fm1.hPCL.Write_COMr_PileUp(ds, ax, 0xC4);
                        }

                        //開始ステート開始
                        fm1.hPCL.Write_COMr_PileUp(ds, ax, 0x50);
                    }
                }
            }
            else if (fm1.DeviceType == 4)
            {
                for (int i = 0; i < fm1.hEP.ExeAxisCnt; i++)
                {
                    int jk = fm1.hEP.ExeSelAxis[i];
                    int ds = (jk >> 2) & 0x03;
                    int ax = (1 << (jk & 0x03));

                    int chang = (int)fm1.RENV[jk].port;

                    chang = fm1.hPCL.SetPort2Ex(i, false, chang);
                    chang = fm1.hPCL.SetPort2Cd(i, true, chang);

                    port[0] = (byte)chang;
                    Write_PORT_PileUp(ds, ax, port);
                }
            }
            else
            {
            }
            //バイナリ値をＵＳＢコントローラに送信
            USB_SendUsb();

        }
        /// <summary>
        /// Hands one register set for SelAx to the active handler with dp passed by ref; DeviceType
        /// 2 receives no jk.
        /// </summary>
        public void OneSet_REG_PileUp(ref int dp, int ds, int jk, int SelAx)
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.OneSet_REG_PileUp(ref dp, ds, jk, SelAx);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.OneSet_REG_PileUp(ref dp, ds, jk, SelAx);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.OneSet_REG_PileUp(ref dp, ds, SelAx);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.OneSet_REG_PileUp(ref dp, ds, jk, SelAx);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.OneSet_REG_PileUp(ref dp, ds, jk, SelAx);
            }
            else
            {
            }

        }
        /// <summary>
        /// Only DeviceType 0 has this operation; for every other type the StGo flags are ignored.
        /// </summary>
        public void Rfl_REG_PileUp(bool[] StGo)
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.Rfl_REG_PileUp(StGo);
            }
        }
        /// <summary>
        /// Returns the active handler's attribute text for port ps of SelAx; an unknown DeviceType
        /// returns the default "IN".
        /// </summary>
        public string GetPortAttribute(int SelAx, int ps)
        {
            //下位は０１、上位なら２のアドレスで設定を取る
            string attr = "IN";
            if (fm1.DeviceType == 0)
            {
                attr = hPSPC4E.GetPortAttribute(SelAx, ps);
            }
            else if (fm1.DeviceType == 1)
            {
                attr = hPCL61x5E.GetPortAttribute(SelAx, ps);
            }
            else if (fm1.DeviceType == 2)
            {
                attr = hPCD2112E.GetPortAttribute(SelAx, ps);
            }
            else if (fm1.DeviceType == 3)
            {
                attr = hPCD46x1E.GetPortAttribute(SelAx, ps);
            }
            else if (fm1.DeviceType == 4)
            {
                attr = hPCL6240E.GetPortAttribute(SelAx, ps);
            }
            else
            {
            }
            return (attr);
        }

        /// <summary>
        /// Forwards the EX change for one axis and port to the active handler, passing init through
        /// unchanged.
        /// </summary>
        public void ChangeEx(int SelAx, int SelPort, bool init)
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.ChangeEx(SelAx, SelPort, init);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.ChangeEx(SelAx, SelPort, init);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.ChangeEx(SelAx, SelPort, init);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.ChangeEx(SelAx, SelPort, init);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.ChangeEx(SelAx, SelPort, init);
            }
            else
            {
            }
        }
        /// <summary>
        /// Forwards an inching request to the active handler; this method does not flush the
        /// pile-up buffer itself.
        /// </summary>
        public void Inching(int SelAx, int SelPort)
        {
            if (fm1.DeviceType == 0)
            {
                hPSPC4E.Inching(SelAx, SelPort);
            }
            else if (fm1.DeviceType == 1)
            {
                hPCL61x5E.Inching(SelAx, SelPort);
            }
            else if (fm1.DeviceType == 2)
            {
                hPCD2112E.Inching(SelAx, SelPort);
            }
            else if (fm1.DeviceType == 3)
            {
                hPCD46x1E.Inching(SelAx, SelPort);
            }
            else if (fm1.DeviceType == 4)
            {
                hPCL6240E.Inching(SelAx, SelPort);
            }
            else
            {
            }
        }
        /// <summary>
        /// Returns the active handler's status text, or an empty string for an unknown DeviceType.
        /// </summary>
        public string GetStatusMessage(int SelAx)
        {
            string msg = "";
            if (fm1.DeviceType == 0)
            {
                msg = hPSPC4E.GetStatusMessage(SelAx);
            }
            else if (fm1.DeviceType == 1)
            {
                msg = hPCL61x5E.GetStatusMessage(SelAx);
            }
            else if (fm1.DeviceType == 2)
            {
                msg = hPCD2112E.GetStatusMessage(SelAx);
            }
            else if (fm1.DeviceType == 3)
            {
                msg = hPCD46x1E.GetStatusMessage(SelAx);
            }
            else if (fm1.DeviceType == 4)
            {
                msg = hPCL6240E.GetStatusMessage(SelAx);
            }
            else
            {
            }
            return (msg);
        }
        /// <summary>
        /// Only DeviceType 0 can report an inverted direction, taken from bit 0x08 of the axis's
        /// renv1; every other type returns false.
        /// </summary>
        public bool CheckDirInvert(int SelAx)
        {
            bool rv = false;
            if (fm1.DeviceType == 0)
            {
                UInt32 regfg = fm1.RENV[SelAx].renv1;
                if ((regfg & 0x08) == 0x08)
                {
                    rv = true;
                }
            }
            return (rv);
        }
        /// <summary>
        /// Passes num together with the CrDs and CrAx arrays to the active handler and returns its
        /// value; an unknown type returns 0.
        /// </summary>
        public UInt32 CounterReadPileUp(int num,int[] CrDs,int[] CrAx)
        {
            UInt32 rv = 0;
            if (fm1.DeviceType == 0)
            {
               rv= hPSPC4E.CounterReadPileUp(num,CrDs,CrAx);
            }
            else if (fm1.DeviceType == 1)
            {
                rv=hPCL61x5E.CounterReadPileUp(num, CrDs, CrAx);
            }
            else if (fm1.DeviceType == 2)
            {
                rv=hPCD2112E.CounterReadPileUp(num, CrDs, CrAx);
            }
            else if (fm1.DeviceType == 3)
            {
                rv=hPCD46x1E.CounterReadPileUp(num, CrDs, CrAx);
            }
            else if (fm1.DeviceType == 4)
            {
                rv = hPCL6240E.CounterReadPileUp(num, CrDs, CrAx);
            }
            else
            {
            }

            return rv;
        }
        /// <summary>
        /// カウンター置き場指定
        /// </summary>
        /// <param name="SelAx"></param>
        public void PickUpCounter(int SelAx,ref int offset)
        {
            // rgn is the register-kind index of the counter for the active chip; it stays 0 for an
            // unknown type, where PickUpRegdat does nothing anyway.
            int rgn = 0;
            if (fm1.DeviceType == 0) 
            {
                rgn = clsPSPC4.RCUN;
            }
            else if (fm1.DeviceType == 1) 
            {
                rgn = clsPCL61x5.RCUN1;
            }
            else if (fm1.DeviceType == 2)
            {
                rgn = clsPCD2112.RCUN;
            }
            else if (fm1.DeviceType == 3)
            {
                rgn =clsPCD46x1.RCUN;
            }
            else if (fm1.DeviceType == 4)
            {
                rgn = clsPCL6240.SRCUNL;
            }
            else 
            {
            }
            // Always reads from this object's ReadBuffer, so the counter is taken from whatever
            // reply was last stored there.
            PickUpRegdat(SelAx, rgn, ref offset, ref ReadBuffer);
        }
        /// <summary>
        /// カウンタ置き場指定
        /// </summary>
        /// <param name="SelAx"></param>
        /// <returns></returns>
        public int GetCounter(int SelAx)
        {
            // Reads the stored counter for SelAx from the form's REGD table using the same
            // per-chip index as PickUpCounter. The unsigned value is cast to int, so 0xFFFFFFFF
            // becomes -1; an unknown type returns 0.
            int rgn = 0;
            if (fm1.DeviceType == 0) { rgn = (int)fm1.REGD[SelAx, clsPSPC4.RCUN]; }
            else if (fm1.DeviceType == 1) { rgn = (int)fm1.REGD[SelAx, clsPCL61x5.RCUN1]; }
            else if (fm1.DeviceType == 2) { rgn = (int)fm1.REGD[SelAx, clsPCD2112.RCUN]; }
            else if (fm1.DeviceType == 3) { rgn = (int)fm1.REGD[SelAx, clsPCD46x1.RCUN]; }
            else if (fm1.DeviceType == 4) { rgn=(int)fm1.REGD[SelAx, clsPCL6240.SRCUNL]; }
            else { }
            return (rgn);
        }
    }
}
