/*
 * Builds byte-level register read and write requests for one or more motion controllers in Form1's
 * shared PileUpBuffer, sends them over an FTDI USB link, and decodes the replies into Form1's
 * cached register, port and status arrays. Requests are appended at fm1.index, and each read
 * builder returns how many reply bytes to expect. SendImmediate_PileUp then adds a closing byte,
 * SendUsb writes the buffer and rewinds index, and LSI_Read_first fills ReadBuffer, which the
 * PickUp methods walk with a running offset. CulcRegs separately turns per-axis speed and time
 * parameters into register values, derived times and an error code. Axis numbers carry the
 * controller number in bits 2-3 and the axis in bits 0-1.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using FTD2XX_NET;

namespace Detail_Motion
{
    public class clsPCD2112
    {
        /// <summary>
        /// Set only by the constructor that takes a Form1; the parameterless constructor leaves it
        /// null, so the methods that read fm1 need an instance built with a form.
        /// </summary>
        Form1 fm1;
        // DEVICE Reset Status registers
        public const int RENV2 = 0;     // ENV2 Device Control Register 
        public const int RENV1 = 1;     // ENV1 Device Control Register 
        // PORT Status registers
        public const int RDS = 2;       // DS   Driving Speed Register 
        public const int RUS = 3;       // US   Unit Move Distance Setting Register 
        public const int RDR = 4;       // DR   Move DOWN SPEED Ratio Register 
        public const int RUR = 5;       // UR   NOT USE 
        public const int RMG = 6;       // MG   
        public const int RDP = 7;       // DP   Setted Output Position Register 
        public const int RFL = 8;       // FL  
        public const int RFH1 = 9;      // FH1 
        public const int RFH2 = 10;     // FH2 
        public const int RMV = 11;      // MV   Move Distance Setting Register 
        public const int RMD = 12;      // MD   Move MODE Setting Register 
        public const int RCOM = 13;     // COM * Immediate Command Setting Register (WRITE ONLY) 
        public const int RSTS = 14;     // STS  Status Register (READ ONLY) 
        public const int RIST = 15;     // IST  Status Register (READ ONLY)  
        public const int RIOP = 16;     // IOP  I/O Control Register and Immediate Output Register
        public const int RCUN = 17;     // CUN  Current Output Position Counter (READ ONLY) 
        public const int RDWC = 18;     // DWC  Counter for Bit3 of IOP.
        public const int RSPD = 19;     // SPD

        /// <summary>
        /// One display name per R* constant, in index order, 20 entries.
        /// </summary>
        public string[] RegName = {
                                 "RENV2","RENV1",
                                 "RDS","RUS","RDR","RUR","RMG","RDP","RFL","RFH1","RFH2",
                                 "RMV","RMD","RCOM","RSTS","RIST","RIOP","RCUN","RDWC","RSPD"};
        /// <summary>
        /// Address byte placed after the direction byte in a read request, indexed by R* constant;
        /// RegW holds the same 20 values and is the table used for writes.
        /// </summary>
        public byte[] RegR = { 0x04, 0x08, 
                                 0x0c,0x0e,0x10,0x12,0x14,0x16,0x19,0x1b,0x1d,0x1f,
                                 0x23,0x25,0x26,0x2a,0x2c,0x2e,0x32,0x36};
        public byte[] RegW = { 0x04,0x08,
                                 0x0c,0x0e,0x10,0x12,0x14,0x16,0x19,0x1b,0x1d,0x1f,
                                 0x23,0x25,0x26,0x2a,0x2c,0x2e,0x32,0x36};

        public int[] WriteOrder = { RMV, RFL, RFH1, RUR, RDR, RMG, RDP, RMD };
        /// <summary>
        /// Width in bytes of each register, indexed by R* constant. It sets how many data bytes a
        /// write carries, how many placeholder bytes a read reserves and how many reply bytes
        /// PickUpRegdat consumes; for example RegByte[RSTS] is 4, RegByte[RIOP] is 2 and
        /// RegByte[RCOM] is 1.
        /// </summary>
        public int[] RegByte = { 4, 4, 2, 2, 2, 2, 2, 3, 2, 2, 2, 4, 2, 1, 4, 2, 2, 4, 4, 2 };

        /// <summary>
        /// Overlays a uint on four bytes so a register value can be split into bytes or rebuilt
        /// from them; on a little-endian host Byte0 is the least significant byte and Byte3 the
        /// most.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct TBytes
        {
            [FieldOffset(0)]
            public byte Byte0;
            [FieldOffset(1)]
            public byte Byte1;
            [FieldOffset(2)]
            public byte Byte2;
            [FieldOffset(3)]
            public byte Byte3;
            /// <summary>
            /// Shares offset 0 with Byte0, so writing Word sets all four bytes and writing a byte
            /// changes Word.
            /// </summary>
            [FieldOffset(0)]
            public uint Word;
        }

        /* constractor */
        public clsPCD2112()
        {
        }
        /// <summary>
        /// Stores the form whose arrays, buffer and index the other methods read and update.
        /// </summary>
        public clsPCD2112(Form1 f)
        {
            fm1 = f;
        }
        /// <summary>
        /// Validates one axis and parameter slot, picks a speed step, converts the speeds to step
        /// multiples and the ramp times to rate values, then derives ramp and constant-speed pulse
        /// counts and times into fm1.CULCs and the register set written by fmx.SetREGs. A failed
        /// check leaves a code in errValue and runs a fallback that still writes registers and
        /// estimates times. The code goes into the low byte of fm1.ParaErr, whose upper 24 bits are
        /// kept, and the packed value is returned.
        /// </summary>
        public uint CulcRegs(clsPCL fmx,int SelAxisNumber, int ParametorNumber)
        {
            uint AccP, DecP, wk;
            long ConstT;
            double ldl, ldl1;

            uint pusR = 0;
            uint mdvR = 0;
            uint fhdR = 0;
            uint flvR = 0;
            uint accpR = 0;
            uint decpR = 0;
            uint mgR = 0;
            uint comR = 0;

            // Multiplier applied to pusR when it is handed to SetREGs; at 1 the pulse count passes
            // unchanged.
            int mgds = 1;
            // Set only after the full calculation reaches SetREGs; while false, the fallback block
            // at the end estimates times and writes the register values gathered by GetREGs.
            bool calculated = false;
            // Loads the current register values for this axis and slot into the locals, so any
            // value not recalculated below is written back as it was.
            fmx.GetREGs(fm1, SelAxisNumber, ParametorNumber, ref pusR, ref mdvR, ref fhdR, ref flvR, ref accpR, ref decpR, ref mgR, ref comR);

            uint errValue = 0;            // 計算エラーの有無を初期化する。有無の値は表示色に影響する。
            uint r_fh = fm1.PAR[SelAxisNumber, ParametorNumber].fh;
            uint r_fl = fm1.PAR[SelAxisNumber, ParametorNumber].fl;
            uint r_AT = fm1.PAR[SelAxisNumber, ParametorNumber].AccT;
            uint r_DT = fm1.PAR[SelAxisNumber, ParametorNumber].DecT;
            uint r_Push = fm1.PAR[SelAxisNumber, ParametorNumber].push;
            int r_Mode = fm1.PAR[SelAxisNumber, ParametorNumber].mod;
            bool r_cw = fm1.PAR[SelAxisNumber, ParametorNumber].cw;

            // （RDの計算に先立ち、不正なデータがないことを確認する）
            if (pusR > 0x0fffffff)
            { // パルス値の上限を16進で７桁としていると見做した場合の上限は 268,435,455。以上の場合には計算エラーとし計算を行わない
                // Code 12 skips the whole calculation, mode bits included, so comR keeps the value
                // loaded by GetREGs.
                errValue = 12;
            }
            else
            {
                // The low five bits are masked off so the mode bits ORed in below replace earlier
                // ones instead of accumulating; fm1.RENV rmd itself keeps its low bits.
                uint r_motionData = fm1.RENV[SelAxisNumber].rmd & 0xffffffe0;
                // 連続動作に対応した設定
                if ((r_motionData & 0x80) == 0)
                {
                    // Sets bit 0x80 both in the local copy and permanently in fm1.RENV, so later
                    // calls find it already set.
                    r_motionData |= 0x80;
                    fm1.RENV[SelAxisNumber].rmd |= 0x80;
                }
                // SlowDown-limitの無効設定
                if (r_cw == false) // "CW->CCW"(If motion direction is inverse, 上限スイッチで停止しない)
                {
                    // Mode 3 skips this because its comR below is a fixed value that ignores
                    // r_motionData.
                    if (!(r_Mode == 3))
                    { // If motion mode is constance, no action
                        r_motionData |= 0x10;
                    }
                }
                /* Motion Mode setting */
                switch (r_Mode)
                {
                    case 0:	// "CONT1" 連続動動
	
                        comR = r_motionData | 0x0005;
                        break;
                    case 1:	// "UP"
                    case 2:	// "DOWN"
	
                        // UP and DOWN get the 0x0001 mode bits and no deceleration time, so decpR
                        // and DecP come out 0.
                        comR = r_motionData | 0x0001;
                        r_DT = 0;
                        break;
                    case 3:	// "INIT"	Constance
	
                        // Mode 3 replaces the parameters: fh becomes 1000 and both ramp times 0,
                        // so the checks below use fh 1000 and any fl of 1000 or more gives error
                        // 3.
                        comR = 0x0006;
                        r_fh = 1000;
                        r_AT = 0;
                        r_DT = 0;
                        break;
                    default:
                        comR = r_motionData | 0x0005;
                        break;

                }

                // ライン設定
                if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 1)
                {
                    // Line mode 1 also selects the halved constants in the time conversions below,
                    // 2457.6 instead of 4915.2 and 4096 instead of 8192.
                    comR |= 0x0020;
                }

                // （RDの計算に先立ち、不正なデータがないことを確認する）
                if (r_fh == 0 || r_fl == 0)
                {// FH,FL が0ならエラー
                    // Bit 2 of no_dat excuses a zero fh and bit 4 a zero fl; when every zero value
                    // is excused errValue stays 0, yet the fallback still runs because calculated
                    // stays false.
                    if ((fm1.PAR[SelAxisNumber, ParametorNumber].no_dat & 2) == 0 && r_fh == 0)
                    {// no_datは近接原点復帰の場合の設定。fhは移動対象の指定が無いのでエラー
                        errValue = 1;
                    }
                    if ((fm1.PAR[SelAxisNumber, ParametorNumber].no_dat & 4) == 0 && r_fl == 0)
                    {
                        errValue = 1;
                    }
                    // Both speed registers are zeroed for the fallback write.
                    flvR = fhdR = 0;
                }
                else
                {
                    // The checks run in this order and the first failing one sets the code: 2 for
                    // fh or fl above FHLimit, 3 for fh not above fl, 9 and 10 for fh or fl above
                    // the axis limit in LPsel; mode 3 only gets the code 3 check.
                    uint FHLimit = 2457300;
                    if (r_fh > FHLimit && r_Mode != 3)
                    {
                        errValue = 2;
                    }
                    else if (r_fl > FHLimit && r_Mode != 3)
                    {
                        errValue = 2;
                    }
                    else if (r_fh <= r_fl)
                    {
                        errValue = 3;
                    }
                    else if (r_fh > fm1.LPsel[SelAxisNumber] && r_Mode != 3)
                    {
                        errValue = 9;
                    }
                    else if (r_fl > fm1.LPsel[SelAxisNumber] && r_Mode != 3)
                    {
                        errValue = 10;
                    }
                    else
                    {
                        uint wP;
                        uint step;
                        // The branch above already rejected fh <= fl, so wP ends as r_fh here.
                        if (r_fh <= r_fl)
                            wP = r_fl;
                        else
                            wP = r_fh;

                        /* 要求精度を検討する(パルスの刻み幅) */
                        if (wP < 8191)
                        {
                            // Every row keeps (mdvR + 1) × step = 1200, and the first eight
                            // thresholds equal 8191 × step, so r_fh / step stays below 8191 in
                            // those rows. Example: fh 20000 falls under 40955, giving mdvR 239 and
                            // step 5; the last two rows both use step 300 with mdvR 3.
                            mdvR = (1200-1);
                            step = 1;
                        }
                        else if (wP < 16382)
                        {
                            mdvR = (600-1);
                            step = 2;
                        }
                        else if (wP < 40955)
                        {
                            mdvR = (240-1);
                            step = 5;
                        }
                        else if (wP < 81910)
                        {
                            mdvR = (120-1);
                            step = 10;
                        }
                        else if (wP < 163820)
                        {
                            mdvR = (60-1);
                            step = 20;
                        }
                        else if (wP < 409550)
                        {
                            mdvR = (24-1);
                            step = 50;
                        }
                        else if (wP < 819100)
                        {
                            mdvR = (12-1);
                            step = 100;
                        }
                        else if (wP < 1638200)
                        {
                            mdvR = (6-1);
                            step = 200;
                        }
                        else if (wP < 4914600)
                        {
                            mdvR = (4-1);
                            step = 300;
                        }
                        else
                        {
                            mdvR = (4-1);
                            step = 300;
                        }
                        // fl must be at least one step except in mode 1. Example: fl 3 with fh
                        // 20000, step 5, gives error 4.
                        if (r_fl < step && r_Mode != 1)
                        {
                            errValue = 4;
                        }
                        else
                        {
                            // Integer division truncates: fh 20000 and fl 100 at step 5 give flvR
                            // 4000 and fhdR 20, and fl 102 would also give 20.
                            fhdR = r_fl / step; // 低速スピードを刻み幅で何倍にするか（整数化しているので誤差が含まれる）
                            flvR = r_fh / step; // 高速スピードを刻み幅で何倍にするか（整数化しているので誤差が含まれる）

                            // 以下はms単位をステップ数に変換する
                            if (r_AT != 0)
                            {
                                if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                {
                                    // Converts the acceleration time into a rate value using the
                                    // speed span in steps. Example: AT 100, flvR 4000, fhdR 20
                                    // gives 100 × 4915.2 / 3980 − 1, about 122.5, which truncates
                                    // to accpR 122.
                                    ldl = r_AT * 4915.2 / ((double)flvR - fhdR) - 1;
                                }
                                else
                                {
                                    ldl = r_AT * 2457.6 / ((double)flvR - fhdR) - 1;
                                }
                            }
                            else
                            {
                                // With no acceleration time the rate is set to 1, while
                                // deceleration falls to 0; AccP is still forced to 0 further down
                                // because r_AT is 0.
                                ldl = 1;
                            }
                            if (r_DT != 0)
                            {
                                if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                {
                                    ldl1 = r_DT * 4915.2 / ((double)flvR - fhdR) - 1;
                                }
                                else
                                {
                                    ldl1 = r_DT * 2457.6 / ((double)flvR - fhdR) - 1;
                                }
                            }
                            else
                            {
                                ldl1 = 0;
                            }
                            // The casts truncate toward zero; both values must fit in 16 bits or
                            // codes 5 and 6 are set below.
                            accpR = (uint)ldl;
                            decpR = (uint)ldl1;

                            if (accpR > 65535)
                            {	// There is too high acceleration
                                errValue = 5;
                            }
                            else if (decpR > 65535)
                            {	// There is too high deacceleration
                                errValue = 6;
                            }
                            else
                            {
                                // The uint cast applies only to the first factor, so (flvR + fhdR
                                // − 0.5) truncates to flvR + fhdR − 1. Example: 4020 − 0.5 becomes
                                // 4019, and times 3980 makes wk 15,995,620.
                                wk = (uint)(flvR + fhdR - 0.5) * (flvR - fhdR);
                                if (r_AT != 0)
                                {
                                    if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                    {
                                        // Pulses spent accelerating. Continuing the example,
                                        // 15,995,620 × 123 / (240 × 8192) is about 1000.7, so AccP
                                        // is 1000.
                                        ldl = wk * (accpR + 1.0) / ((mdvR + 1.0) * 8192.0);
                                    }
                                    else
                                    {
                                        ldl = wk * (accpR + 1.0) / ((mdvR + 1.0) * 4096.0);
                                    }
                                }
                                else
                                {
                                    ldl = 0;
                                }
                                if (r_DT != 0)
                                {
                                    if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                    {
                                        ldl1 = wk * (decpR + 1.0) / ((mdvR + 1.0) * 8192.0);
                                    }
                                    else
                                    {
                                        ldl1 = wk * (decpR + 1.0) / ((mdvR + 1.0) * 4096.0);
                                    }
                                }
                                else
                                {
                                    ldl1 = 0;
                                }
                                // c_AccP and c_DecP are stored before the ConstP check, so a later
                                // error 7 still leaves them set, and that steers the fallback
                                // times at the end.
                                AccP = (uint)ldl;
                                DecP = (uint)ldl1;

                                // アプリ側で持つ「軸設定値」に、上記での計算結果を格納する
                                fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP = AccP;
                                fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP = DecP;
                                // mgR receives the deceleration pulse count.
                                mgR = (uint)ldl1;
                                // Pulses left at top speed. The subtraction is unsigned, so a
                                // shortfall wraps and is caught by the int cast below. Example:
                                // pusR 1500 with AccP 1000 and DecP 0 leaves 500.
                                uint ConstP = pusR - AccP - DecP;
                                // UP and DOWN moves skip the shortfall check and store ConstP as
                                // computed.
                                if (r_Mode != 1 && r_Mode != 2)
                                {
                                    if ((int)ConstP < 0)
                                    {
                                        errValue = 7;
                                    }
                                }

                                if (errValue == 0)
                                {
                                    // アプリ側で持つ「軸設定値」に、上記での計算結果を格納する
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstP = ConstP;

                                    // r_com2 is cleared first, and only the branch with
                                    // deceleration but no acceleration sets it.
                                    fm1.REGs[SelAxisNumber, ParametorNumber].r_com2 = 0;
                                    // Both accelerating branches choose 0x43, so r_com depends
                                    // only on whether AccP is above 0.
                                    if (AccP > 0 && DecP != 0)
                                    {                                // 加速する && 減速する
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x43;
                                    }
                                    else if (AccP > 0 && DecP == 0)
                                    {                             // 加速する && 減速しない
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x43;
                                    }
                                    else if (AccP == 0 && DecP != 0)
                                    {                             // 加速しない && 減速する
                                        // Error 13 is raised inside the success path, so the
                                        // registers are still written and calculated still becomes
                                        // true; the code only reaches ParaErr.
                                        if (ConstP != 0)
                                        {
                                            errValue = 13;
                                        }
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x41;
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com2 = 0x63;
                                    }
                                    else
                                    {                                // 加速しない && 減速しない
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x41;
                                    }

                                    // Because (mdvR + 1) × step is 1200, this equals flvR × step,
                                    // the top speed after truncation. Example: 4000 × 1200 / 240 =
                                    // 20000.
                                    ldl = flvR * 1200.0 / (mdvR + 1.0);

                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_TopSpeed = (uint)ldl;

                                    // Milliseconds at top speed. Example: 500 pulses at 20000
                                    // gives 25.
                                    ConstT = (long)(ConstP * 1.0 / ldl * 1000.0);
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstT = (uint)ConstT;

                                    // Same scaling for the low speed. Example: 20 × 1200 / 240 =
                                    // 100.
                                    ldl = fhdR * 1200.0 / (mdvR + 1.0);
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_LowSpeed = (uint)ldl;

                                    // wk is reused here for the speed span in steps.
                                    wk = flvR - fhdR;
                                    if (r_AT > 0 && fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP != 0)
                                    {
                                        if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                        {
                                            // Reverses the rate conversion to get the acceleration
                                            // time the register actually produces. Example: 3980 ×
                                            // 123 / 4915.2 is about 99.6, stored as 99 against the
                                            // 100 requested.
                                            ldl = wk * (accpR + 1.0) / 4915.2;
                                        }
                                        else
                                        {
                                            ldl = wk * (accpR + 1.0) / 2457.6;
                                        }
                                    }
                                    else
                                    {
                                        ldl = 0;
                                    }
                                    // Reads back the c_DecP stored above, so this follows DecP
                                    // from this call.
                                    if (r_DT > 0 && fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP != 0)
                                    {
                                        if (decpR != 0)
                                        {
                                            if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                            {
                                                ldl1 = wk * (decpR + 1.0) / 4915.2;
                                            }
                                            else
                                            {
                                                ldl1 = wk * (decpR + 1.0) / 2457.6;
                                            }
                                        }
                                        else
                                        {
                                            // When the rate truncated to 0 but a deceleration
                                            // distance exists, the deceleration time is taken
                                            // equal to the acceleration time.
                                            ldl1 = ldl;
                                        }
                                    }
                                    else
                                    {
                                        ldl1 = 0;
                                    }

                                    // アプリ側で持つ「軸設定値」に、上記での計算結果を格納する
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccT = (uint)ldl;
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecT = (uint)ldl1;
                                    // Each part is truncated before summing. Example: 99 + 0 + 25
                                    // = 124.
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT = (uint)ldl + (uint)ldl1 + (uint)ConstT;

                                    if (r_Mode == 1 || r_Mode == 2)
                                    {	// UP,DOWN movement
                                        // UP and DOWN moves write the pulse count from the
                                        // parameters instead of the value GetREGs returned.
                                        pusR = fm1.PAR[SelAxisNumber, ParametorNumber].push;
                                    }

                                    fmx.SetREGs(fm1, SelAxisNumber, ParametorNumber, pusR*(uint)mgds, mdvR, fhdR, flvR, accpR, decpR, mgR, comR);
                                    calculated = true;
                                }
                            }
                        }
                    }
                }
            }

            if (!calculated)
            {
                // Nonzero ramp pulses, left from an earlier result or stored by this call before
                // error 7, make the requested times be shown unchanged.
                if (fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP > 0 || fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP != 0)
                {
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccT = r_AT;
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecT = r_DT;
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT = r_AT + r_DT;
                }
                else
                {
                    // Otherwise the move is treated as constant speed: pusR × 1000 / fh
                    // milliseconds, with a floor of 100. Example: 500 pulses at fh 1000 gives 500;
                    // 50 pulses gives 50, raised to 100; fh 0 gives 0, raised to 100.
                    double ld= (r_fh == 0) ? 0 : (double)(1000.0 / r_fh);

                    uint li = (uint)(ld * pusR);
                    if (li < 100)
                        li = 100;
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstT  = li;
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT = li;

                }

                // Writes the locals as they stand, mixing values from GetREGs with any set before
                // the failing check; for example error 4 has already replaced mdvR.
                fmx.SetREGs(fm1, SelAxisNumber, ParametorNumber, pusR*(uint)mgds, mdvR, fhdR, flvR, accpR, decpR, mgR, comR);	// pusRは変わらない
            }

            // Keeps the upper 24 bits of ParaErr and replaces only the low byte, so a caller can
            // test the low byte of the return value for a nonzero code.
            uint pack_err =fm1.ParaErr[SelAxisNumber, ParametorNumber] & 0xffffff00;

            pack_err |= (errValue&0xff);

            fm1.ParaErr[SelAxisNumber, ParametorNumber] = pack_err;

            return pack_err;
        }
        //
        // I/Oレジスタの状態を統一する
        public void PortAttribute_check(int SelAx)
        {
            // Copies bits 8 and 9 of renv5 into OutPort[SelAx, 0] and OutPort[SelAx, 1], true
            // where the bit is set; entries 2 and 3 are always set true.
            int loop;
            uint int_val = (fm1.RENV[SelAx].renv5>>8);
            int bit_val = (int)int_val & 3;

            int bit1 = 1;
	
            for (loop = 0; loop < 2; loop++)
            {
                bool bit_val1 = false;
                // bit_val is shifted right after each pass, so this always tests its current
                // lowest bit.
                if ((bit_val & bit1) == 1)
                {
                    bit_val1 = true;	// IN
                }
                else
                {
                    bit_val1 = false;	// OUT
                }
                fm1.OutPort[SelAx,loop] = bit_val1;
                bit_val = bit_val >> 1;
            }
            fm1.OutPort[SelAx,2] = true;	// fm1.EXPORT
            fm1.OutPort[SelAx, 3] = true;	// fm1.COMPORT
        }
        // ポート設定のコンボボックスに内容を格納する
        public void SetPoditionPortComboBox(int SelAx, ComboBox cb)
        {
        }

        // ポートコンボボックスに内容を格納する
        public void SetStartPortComboBox(ComboBox cb)
        {
            // Lists, for each of the four selected axes, every port among renv5 bits 8 and 9 whose
            // bit is clear. Each entry's key packs axis and port: axis 5, port 1 gives (5 << 3) |
            // 1 = 41, with ds 1 and ax 1.
            int ds,ax;
            int bitOfst;

            // ポート設定ステータスを決める変数
            int AddOfst;

            cb.Items.Clear();       // コンボボックスに値を格納する前に、いったん、空にする

            for (int i = 0; i < 4; i++)
            {
                int SelAx = fm1.NowSelAxis[i];
                // A negative NowSelAxis entry marks an empty slot and is skipped.
                if (SelAx >= 0)
                {
                    byte ps = (byte)(fm1.RENV[SelAx].renv5 >> 8);
                    bitOfst = 1;
                    for (int port = 0; port < 2; port++)
                    {
                        if ((ps & bitOfst) == 0)
                        {
                            ds  = (SelAx >> 2) & 3;
                            ax  = (SelAx     ) & 3;
                            AddOfst = (SelAx << 3) | port;
                            Form1.CmbObject cxx = new Form1.CmbObject(AddOfst, fm1.hEP.MakeStartSignal(ds, ax, port));
                            cb.Items.Add(cxx);
                        }
                        ps >>= 1;
                    }
                }
            }
        }

        // STARTポート情報の取込み
        public void SendImmediate_PileUp()
        {
            // Appends one byte after the piled requests; the status read routines add it after
            // their requests and before SendUsb.
            fm1.PileUpBuffer[fm1.index++] = 0x87;
        }

        // 1レジスタを読み取る要求を積み上げ、読み出しサイズを返す
        public uint Read_REG_PileUp(int ds, int RegNum)
        {
            // Appends one read request for register RegNum on controller ds and returns the number
            // of reply bytes it produces, RegByte plus 2. The request is 8 header bytes, RegByte
            // zero placeholders and two 3-byte trailers. Example: RSTS piles 18 bytes and returns
            // 6; RIOP returns 4.
            uint size = 0;
            int ax07;

            ax07 = 1;

            size = 2;   // ポート情報をパディング

            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x00;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
            fm1.PileUpBuffer[fm1.index++] = 0x35;	// Read Register　シーケンスコード

            // The count byte is the register width plus 1, the same rule Write_REG_PileUp uses.
            fm1.PileUpBuffer[fm1.index++] = (byte)(((ax07) * RegByte[RegNum]) + 1);
            fm1.PileUpBuffer[fm1.index++] = 0x00;
            // ds goes into the high nibble with low bits 3; writes use low bits 2 instead.
            fm1.PileUpBuffer[fm1.index++] = (byte)((ds << 4) | 3);
            fm1.PileUpBuffer[fm1.index++] = RegR[RegNum];

            for (int i = 0; i < ax07; i++)
            {
                for (int j = 0; j < RegByte[RegNum]; j++)
                {
                    fm1.PileUpBuffer[fm1.index++] = 0;
                    size++;
                }
            }
            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
	    
            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;

            return size;
        }

        // 受信バッファのポート情報をPortStatus領域に格納する。
        public void PickUpStatus_port(int Selax, int ofset, ref byte[] ReadBuffer)
        {
            // Skipped while fm1.renvset is true. ofset is passed by value, so the caller must
            // advance its own offset.
            if (fm1.renvset==false)
            {
                // The first byte becomes bits 8-15 of renv5 and every other bit of renv5 is
                // cleared; the next byte becomes PORT.
                uint ldl = ReadBuffer[ofset++];
                ldl <<= 8;
                fm1.RENV[Selax].renv5 = ldl;
                fm1.PORT[Selax]       = ReadBuffer[ofset];
            }
        }

        // ポート情報及びSTSレジスタ情報をユーザーの記載データ格納領域に格納する
        public void PickUpStatus_port_ds(int ds, int ax, ref int ofset, ref byte[] ReadBuffer)
        {
            // Decodes one controller's IOP and STS replies, ten bytes in all, and advances ofset
            // past them so calls can be chained.
            TBytes dt = new TBytes();	// 受信バッファに格納されたレジスタ情報を操作するのに用いる
            int loop = 1;				// サイズが２以上の要素を連続的に読み込むためのループ回数
            int AxOfst = 0;				// ds,ax値をアプリケーションInner用に変換したもの

            dt.Byte2 = 0;
            dt.Byte3 = 0;

            // ２ビットを１軸へ表現方法の変換
            if (ax == 2)
            {	// for FTSW_EXT
                AxOfst = 1;
            }
            else if (ax == 4)
            {	// for FTSW_CONT0
                AxOfst = 2;
            }
            else if (ax == 8)
            {	// for FTSW_CONT1
                AxOfst = 3;
            }
            // ax is a one-hot mask: 2, 4 and 8 map to slots 1, 2 and 3, and any other value maps
            // to slot 0; ds then fills bits 2-3. Example: ds 1 with ax 4 gives AxOfst 6.
            AxOfst |= ds << 2;	// コントローラー番号分ずらす

            // ポートに関する情報を格納する
            uint ldl = ReadBuffer[ofset++];
            ldl <<= 8;
            fm1.RENV[AxOfst].renv5 = ldl;	// portのレジスタの状態に関する情報
            fm1.PORT[AxOfst] = ReadBuffer[ofset++];	// portの状態に関する情報
            // Skips the remaining two bytes of the 4-byte IOP reply.
            ofset = ofset + 2;

            for (int i = 0; i < loop; i++)
            {
                // STS arrives most significant byte first.
                dt.Byte3 = ReadBuffer[ofset++];
                dt.Byte2 = ReadBuffer[ofset++];
                dt.Byte1 = ReadBuffer[ofset++];
                dt.Byte0 = ReadBuffer[ofset++];
                fm1.REGD[AxOfst, RSTS] = dt.Word;
            }
            // Skips the last two bytes of the 6-byte STS reply.
            ofset = ofset + 2;
        }

        // 対象レジスタを先頭の４バイト幅に揃えて、ユーザーの記載データ格納領域に格納する
        public void PickUpRegdat(int SelAx, int TargetReg, ref int ofset, ref byte[] ReadBuffer)
        {
            // Reads RegByte bytes, most significant first, into the low bytes of a zeroed value
            // and advances ofset by that width. Example: a 2-byte register with bytes 0x12 and
            // 0x34 stores 0x1234.
            TBytes dt = new TBytes();

            if (RegByte[TargetReg] == 4)
            {
                dt.Byte3 = ReadBuffer[ofset++];
            }
            if (RegByte[TargetReg] >= 3)
            {
                dt.Byte2 = ReadBuffer[ofset++];
            }
            if (RegByte[TargetReg] >= 2)
            {
                dt.Byte1 = ReadBuffer[ofset++];
            }
            dt.Byte0 = ReadBuffer[ofset++];
            fm1.REGD[SelAx,TargetReg] = dt.Word;
        }

        // 全てのコントローラーのポート情報とSTSレジスタを読み取る
        public FTDI.FT_STATUS Read_STATUS_PORT_ControllAll(ref byte[] ReadBuffer,ref bool error)
        {
            // Piles an IOP and an STS read for each controller in ControlDs, sends them and
            // decodes the replies. fm1.index is not reset first, so anything already piled is sent
            // in the same write.
            FTDI.FT_STATUS ftStatus = new FTDI.FT_STATUS();
            uint size = 0;

            for (int i = 0; i < fm1.ControlCnt; i++)
            {
                uint ldl = Read_REG_PileUp(fm1.ControlDs[i], RIOP);	// RIOP registers
                uint ldl1 = Read_REG_PileUp(fm1.ControlDs[i], RSTS);	// STS Read
                // Each controller adds 4 + 6 = 10 reply bytes, matching the 10 bytes
                // PickUpStatus_port_ds consumes.
                size = size + ldl + ldl1;
            }

            SendImmediate_PileUp();	                          // Do the prepared PileUp
            ftStatus = SendUsb();	// Send PileUpbuffer to Bottom layer
	
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {	
                ftStatus = fm1.hFTDI.LSI_Read_first(ref ReadBuffer, ref size);

                if (ftStatus == FTDI.FT_STATUS.FT_OK)
                {
                    // ポート情報をポートステータス領域に格納する
                    int i = 0;
                    // Decoding starts after the first two reply bytes.
                    int ofset = 2;
                    for (; i < fm1.ControlCnt; i++)
                    {
                        PickUpStatus_port_ds(fm1.ControlDs[i], fm1.ControlAx[i], ref ofset, ref ReadBuffer);
                    }
                }
            }
            return ftStatus;
        }

        // 使用中の軸のポート情報とSTSレジスタを読み取る（ReadTimer毎に呼ばれる）
        public FTDI.FT_STATUS Read_STATUS_PORT_TimerAll(ref byte[] ReadBuffer)
        {
            // Polls IOP and STS for every axis flagged in UseDevNo and caches them per axis.
            FTDI.FT_STATUS ftStatus = new FTDI.FT_STATUS();
            uint size = 0;

            // Discards anything still piled so the reply layout matches only these requests.
            fm1.index = 0;

            // IOPとSTSを読む。
            for (int i = 0; i < Form1.MaxAxis; i++)
            {
                if (fm1.UseDevNo[i] == true)
                {
                    int addi = i;
                    // Axes on the same controller each get their own pair of requests.
                    int ds = (addi >>2) & 3;
                    uint ldl   = Read_REG_PileUp(ds,RIOP);
                    uint ldl1  = Read_REG_PileUp(ds,RSTS);

                    size = size + ldl + ldl1;
                }
            }

            SendImmediate_PileUp();
            ftStatus = SendUsb();
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                ftStatus = fm1.hFTDI.LSI_Read_first(ref ReadBuffer, ref size);
                int i = 0;
                // Starts after the first two reply bytes, as in Read_STATUS_PORT_ControllAll.
                int ofset = 2;

                // Decoding stops as soon as the read reports a status other than FT_OK.
                for (; i < Form1.MaxAxis && ftStatus == FTDI.FT_STATUS.FT_OK; i++)
                {
                    if (fm1.UseDevNo[i] == true)
                    {	 
                        int addi = i;
                        PickUpStatus_port(addi, ofset, ref ReadBuffer);
                        // Moves past the 4-byte IOP reply; PickUpRegdat then consumes 4 STS bytes
                        // and the final +2 skips the rest, 10 bytes per axis.
                        ofset = ofset + 4;
                        PickUpRegdat(addi, RSTS, ref ofset, ref ReadBuffer);
                        ofset = ofset + 2;
                    }
                }

            }
            return ftStatus;
        }
        // write register
        public void Write_REG_PileUp(uint RegD, int ds, byte RegNum)
        {
            // Appends one write of RegD to register RegNum on controller ds: 8 header bytes,
            // RegByte data bytes most significant first, and two 3-byte trailers.
            TBytes dt;

            // Assigning every byte makes the local struct definitely assigned, as C# requires
            // before it is read; Word then overwrites all four.
            dt.Byte0 = 0;
            dt.Byte1 = 0;
            dt.Byte2 = 0;
            dt.Byte3 = 0;

            dt.Word = RegD;		// PILEUP format in

            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x00;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
            // Only RCUN's numeric value 17 is used here, as a header byte, not as a register
            // index.
            fm1.PileUpBuffer[fm1.index++] = RCUN; // 0x11; 
            fm1.PileUpBuffer[fm1.index++] = (byte)(1 + RegByte[RegNum]);
            fm1.PileUpBuffer[fm1.index++] = 0x00;
            fm1.PileUpBuffer[fm1.index++] = (byte)((ds << 4) | 2);	// Diretion = Write
            fm1.PileUpBuffer[fm1.index++] = RegW[RegNum];

            // Only the low RegByte bytes are sent and higher bits are dropped: 0x12345 written to
            // a 2-byte register sends 0x23 then 0x45.
            if (RegByte[RegNum] == 4)
            {
                fm1.PileUpBuffer[fm1.index++] = dt.Byte3;
            }
            if (RegByte[RegNum] >= 3)
            {
                fm1.PileUpBuffer[fm1.index++] = dt.Byte2;
            }
            if (RegByte[RegNum] >= 2)
            {
                fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            }
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;

            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
        }

        // 指令コードを書き出す
        public void Write_COM_PileUp(int ds,byte comm)
        {
            // Piles a one-byte write of comm to address 0x25, the same bytes
            // Write_REG_PileUp(comm, ds, RCOM) would produce, since RegW[RCOM] is 0x25 and
            // RegByte[RCOM] is 1.
            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x00;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
            fm1.PileUpBuffer[fm1.index++] = RCUN;	// 0x11
            fm1.PileUpBuffer[fm1.index++] = 0x02;
            fm1.PileUpBuffer[fm1.index++] = 0x00;
            fm1.PileUpBuffer[fm1.index++] = (byte)((ds << 4) | 2);
            fm1.PileUpBuffer[fm1.index++] = 0x25;
            fm1.PileUpBuffer[fm1.index++] = comm;

            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
        }
        // 直接，コントローラーにコマンド発行
        public FTDI.FT_STATUS Write_COM(int SelAx, byte comm)
        {
            // Sends a single command at once, discarding anything already piled; the controller
            // comes from bits 2-3 of SelAx.
            FTDI.FT_STATUS ftStatus = new FTDI.FT_STATUS();

            fm1.index = 0;
            int ds = (SelAx >> 2) & 0x3;
            int ax = (1 << (SelAx & 0x03));
            Write_COM_PileUp(ds, comm);
            ftStatus = SendUsb();

            return ftStatus;
        }
        // write port control data to driver
        public void Write_PORT_PileUp(int ds, int jks, byte[] port)
        {
            uint ps;
            int axofst;

            // jks is a one-hot mask mapped as in PickUpStatus_port_ds: 2, 4 and 8 give slots 1, 2
            // and 3, with ds in bits 2-3.
            axofst = ds << 2;
            if (jks == 2)
            {	// Tag for Exp_port
                axofst |= 0x01;
            }
            else if (jks == 4)
            {	// Tag for Con_port0
                axofst |= 0x02;
            }
            else if (jks == 8)
            {	// Tag for Con_port1
                axofst |= 0x03;
            }
            // Only port[0] is used; it fills the low byte and renv5 supplies bits 8 and up before
            // the IOP write is piled.
            ps = port[0];
            ps |= fm1.RENV[axofst].renv5;

            Write_REG_PileUp(ps,ds,RIOP);
        }

        /// <summary>
        /// Writes fm1.index bytes of the pile-up buffer and rewinds index to 0 whatever the write
        /// returns. An empty buffer is not sent and yields FT_OTHER_ERROR.
        /// </summary>
        public FTDI.FT_STATUS SendUsb()
        {
            FTDI.FT_STATUS ftStatus = new FTDI.FT_STATUS();
            if (fm1.index > 0)
            {
                ftStatus = fm1.hFTDI.LSI_Write(fm1.PileUpBuffer,fm1.index);
                fm1.index = 0;
            }
            else
            {
                ftStatus = FTDI.FT_STATUS.FT_OTHER_ERROR;
            }
            return ftStatus;
        }

        // CUNレジスタの値を把握する
        public void PicUpCounter(int SelAx, int ofset, ref byte[] ReadBuffer)
        {
            // Reads four bytes least significant first, the reverse of PickUpRegdat's order; ofset
            // is passed by value.
            TBytes dt = new TBytes();

            dt.Byte0 = ReadBuffer[ofset++];
            dt.Byte1 = ReadBuffer[ofset++];
            dt.Byte2 = ReadBuffer[ofset++];
            dt.Byte3 = ReadBuffer[ofset];
            fm1.COUNTER[SelAx] = dt.Word;
        }

        public int OneSetExecute(Form1 f,int NowFlag, int SelTag, ref int WaitCom)
        {
            return 0;
        }


        /// <summary>
        /// True when bits 24-27 of the cached STS value are 0, the field GetStatusMessage maps to
        /// its stop text; it reflects the last poll, not the live register.
        /// </summary>
        public bool StopCheck(int SelAx)
        {
            bool st = false;
            if ((fm1.REGD[SelAx, RSTS] & 0x0f000000) == 0) // bit24-27
                st = true;
            return st;
        }

        // 個別の軸のレジスタ群をまとめて書き込む
        public void OneSet_REG_PileUp(ref int dp,int ds, int SelAx)
        {
            // Piles one write of 21 data bytes, hence count byte 0x16 = 22, starting at address
            // byte 16 taken from RIOP's value. It consumes eight consecutive fm1.hEP.REG_D entries
            // from dp and advances dp by eight, so successive calls walk the array; widths are 2,
            // 2, 2, 3, 2, 2, a 2-byte zero, 4 and 2.
            TBytes dt = new TBytes();

            uint axh = 0;

            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x00;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
            fm1.PileUpBuffer[fm1.index++] = RCUN; // 0x11;
            fm1.PileUpBuffer[fm1.index++] = 0x16;
            fm1.PileUpBuffer[fm1.index++] = 0x00;
            fm1.PileUpBuffer[fm1.index++] = (byte)((ds << 4) | 2);	// Write bit
            fm1.PileUpBuffer[fm1.index++] = RIOP; // 0x10;
            dt.Word = fm1.hEP.REG_D[dp++];
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;
            dt.Word = fm1.hEP.REG_D[dp++];
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;
            dt.Word = fm1.hEP.REG_D[dp++];
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;
            dt.Word = fm1.hEP.REG_D[dp++];
            fm1.PileUpBuffer[fm1.index++] = dt.Byte2;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;
            dt.Word = fm1.hEP.REG_D[dp++];
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;
            dt.Word = fm1.hEP.REG_D[dp++];
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;
            // axh stays 0, so this slot always sends two zero bytes.
            dt.Word = axh;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;
            dt.Word = fm1.hEP.REG_D[dp++];
            fm1.PileUpBuffer[fm1.index++] = dt.Byte3;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte2;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;
            dt.Word = fm1.hEP.REG_D[dp++];
            fm1.PileUpBuffer[fm1.index++] = dt.Byte1;
            fm1.PileUpBuffer[fm1.index++] = dt.Byte0;

            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x1b;
        }

        /// <summary>
        /// For ports 0 and 1, returns "IN" when bit 8 + ps of renv5 is clear and "OUT" when set; ps
        /// of 2 or more gives "OUT".
        /// </summary>
        public string GetPortAttribute(int SelAx, int ps)
        {
            string s = "OUT";
            if (ps < 2)
            {
                int bitOfst = (1 << ps);

                uint int0 = (fm1.RENV[SelAx].renv5 >> 8);
                if ((int0 & bitOfst)==0)
                {
                    s = "IN";
                }
            }
            return s;
        }

        /// <summary>
        /// Rebuilds the port output byte from the live PORT value, or from RENV port when init is
        /// true, then piles an IOP write of that byte ORed with renv5 without sending it. ExPort
        /// and CdPort hold a bit number in [,0], a polarity in [,1] and an enable flag in [,2].
        /// </summary>
        public void ChangeEx(int SelAx, int SelPort, bool init)
        {
            int val = fm1.PORT[SelAx];
            if (init)
                val = (int)fm1.RENV[SelAx].port;
            int ExBit = 1 << fm1.ExPort[SelAx, 0];
            int CdBit = 1 << fm1.CdPort[SelAx, 0];

            // A disabled port gets a zero mask, so the |= and &= ~ steps below leave its bit
            // unchanged.
            if (fm1.ExPort[SelAx, 2] == 0)
                ExBit = 0;
            if (fm1.CdPort[SelAx, 2] == 0)
                CdBit = 0;

            // SelPort 0 sets the Ex bit when its polarity is 0 and the Cd bit when its polarity is
            // nonzero; SelPort 1 sets each bit when its polarity is nonzero; any other SelPort
            // sets Ex when nonzero and Cd when zero. Example: ExPort[a,0] 0 and CdPort[a,0] 1 give
            // masks 1 and 2.
            if (SelPort== 0)
            {
                if (fm1.ExPort[SelAx, 1] == 0)
                    val |= ExBit;
                else
                    val &= ~ExBit;
                if (fm1.CdPort[SelAx, 1] == 0)
                    val &= ~CdBit;
                else
                    val |= CdBit;
            }
            else if (SelPort == 1)
            {
                if (fm1.ExPort[SelAx, 1] == 0)
                    val &= ~ExBit;
                else
                    val |= ExBit;
                if (fm1.CdPort[SelAx, 1] == 0)
                    val &= ~CdBit;
                else
                    val |= CdBit;
            }
            else
            {
                if (fm1.ExPort[SelAx, 1] == 0)
                    val &= ~ExBit;
                else
                    val |= ExBit;
                if (fm1.CdPort[SelAx, 1] == 0)
                    val |= CdBit;
                else
                    val &= ~CdBit;
            }
            int ds = (SelAx >> 2) & 3;

            Write_REG_PileUp((uint)val | fm1.RENV[SelAx].renv5, ds, RIOP);
        }

        /// <summary>
        /// Piles a mode, a distance of |SelPort| pulses, FH1 of 100 and a start command for SelAx's
        /// controller, registers before command; SendUsb must follow. A negative SelPort selects
        /// 0x15, which adds the 0x10 bit to mode 5.
        /// </summary>
        public void Inching(int SelAx, int SelPort)
        {
            uint iRMD = 5;		// Lmove
            if (SelPort < 0)
            {
                SelPort = 0 - SelPort;
                iRMD = 0X0015;		// Lmove-inv
            }
            int ds = (SelAx >> 2) & 3;

            Write_REG_PileUp(iRMD, ds, RMD);
            Write_REG_PileUp((uint)SelPort, ds, RMV);
            Write_REG_PileUp(100, ds, RFH1);
            Write_COM_PileUp(ds, 0x51);	// CSTMV
        }

        public string GetStatusMessage(int SelAx)
        {
            string s = "";
            // Bits 24-27 of the cached STS choose the main text; 9 and 10 share an entry, and 13
            // and 14 fall to the default, whose position among the cases does not affect matching.
            byte b = (byte)((fm1.REGD[SelAx, RSTS] >> 24) & 0x0f);
            fm1.hTU.ToolTipType = 0;
            switch (b)
            {
                case 0:	// Stop
                    s = fm1.Tun_str[fm1.Lng, 1];
                    break;
                case 1:
                    s = fm1.Tun_str[fm1.Lng, 12];
                    break;
                case 2:
                    s = fm1.Tun_str[fm1.Lng, 2];
                    break;
                case 3:
                    s = fm1.Tun_str[fm1.Lng, 41];
                    break;
                case 4:
                    s = fm1.Tun_str[fm1.Lng, 16];
                    break;
                case 5:
                    s = fm1.Tun_str[fm1.Lng, 15];
                    break;
                case 6:
                    s = fm1.Tun_str[fm1.Lng, 3];
                    break;
                case 7:
                    s = fm1.Tun_str[fm1.Lng, 4];
                    break;
                case 8:
                    s = fm1.Tun_str[fm1.Lng, 5];
                    break;
                case 9:
                    s = fm1.Tun_str[fm1.Lng, 6];
                    break;
                case 10:
                    s = fm1.Tun_str[fm1.Lng, 6];
                    break;
                case 11:
                    s = fm1.Tun_str[fm1.Lng, 7];
                    break;
                case 12:
                    s = fm1.Tun_str[fm1.Lng, 43];
                    break;
                default:
                    s = fm1.Tun_str[fm1.Lng, 8];
                    break;
                case 15:
                    s = fm1.Tun_str[fm1.Lng, 44];
                    break;
            }

            // Bits 17 to 21 each append one more line. Example: STS 0x01020000 gives entry 12,
            // then a newline and entry 0x25.
            uint sts = fm1.REGD[SelAx, RSTS];
            if ((sts & 0x20000) != 0)
            {
                s = s + "\n" + fm1.Tun_str[fm1.Lng, 0x25];
            }
            if ((sts & 0x40000) != 0)
            {
                s = s + "\n" + fm1.Tun_str[fm1.Lng, 0x24];
            }
            if ((sts & 0x80000) != 0)
            {
                s = s + "\n" + fm1.Tun_str[fm1.Lng, 0x2d];
            }
            if ((sts & 0x100000) != 0)
            {
                s = s + "\n" + fm1.Tun_str[fm1.Lng, 0x27];
            }
            if ((sts & 0x200000) != 0)
            {
                s = s + "\n" + fm1.Tun_str[fm1.Lng,0x26];
            }

            return s;
        }

        /// <summary>
        /// Piles ENV1, ENV2, IOP and MG writes from fm1.RENV for each axis in UseDevNo; nothing is
        /// sent here, and axes on the same controller each write to that controller's ds.
        /// </summary>
        public void PCL_initial()
        {
            for (int i = 0; i < Form1.MaxAxis; i++)
            {
                if (fm1.UseDevNo[i] == true)
                {
                    int ds = (i >>2) & 3;
                    Write_REG_PileUp(fm1.RENV[i].renv1, ds, RENV1);
                    Write_REG_PileUp(fm1.RENV[i].renv2, ds, RENV2);
                    Write_REG_PileUp(fm1.RENV[i].renv5, ds, RIOP);
                    Write_REG_PileUp(fm1.RENV[i].rmg, ds, RMG);
                }
            }
        }

        /// <summary>
        /// Piles a CUN read for controller CrDs[num] and returns its reply size, 6 bytes.
        /// </summary>
        public uint CounterReadPileUp(int num, int[] CrDs, int[] CrAx)
        {
            return Read_REG_PileUp(CrDs[num], RCUN);
        }
    }
}
