/*
 * Builds and parses the byte messages that drive motion-controller devices over an FTDI USB link,
 * and turns per-axis motion parameters into register values. Most methods append frames to the
 * shared fm1.PileUpBuffer at fm1.index. SendUsb then writes the whole buffer through fm1.hFTDI and
 * resets the index, and the read routines call LSI_Read_first with a byte count matching the
 * replies they requested. Replies are decoded into the fm1 arrays MSTS, PORT, SSTS, REGD and
 * COUNTER by walking an offset through the read buffer in the same order the requests were piled.
 * An axis number maps to a device select ds = (axis >> 2) & 3 and a one-hot axis bit jk = 1 <<
 * (axis & 3). CulcRegs converts speeds, times and distance from fm1.PAR into register values and
 * timing estimates in fm1.CULCs, recording an error code in fm1.ParaErr.
 */
using FTD2XX_NET;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using static FTD2XX_NET.FTDI;

namespace Detail_Motion
{
    /// <summary>
    /// Works on one Form1 instance: all device state, buffers and parameter tables it reads or
    /// writes live on fm1, so the class keeps no state of its own besides the fm1 reference and the
    /// lookup tables.
    /// </summary>
    public class clsPCL61x5
    {
        /// <summary>
        /// Set only by the Form1 constructor overload; the parameterless constructor leaves it
        /// null, and most methods dereference it.
        /// </summary>
        private Form1 fm1;

        //---------------------------------------
        // Define of Register index
        //---------------------------------------
        public const int RMV = 0;
        /// <summary>
        /// Indices pair up: each even index names a register and the following odd index its
        /// PR-prefixed partner, from RMV/PRMV up to RDS/PRDS. WriteOrder lists the odd indices 1 to
        /// 17, so OneSet_REG_PileUp writes only the PR side, PRMV through PRIP.
        /// </summary>
        public const int PRMV = 1;
        public const int RFL = 2;
        public const int PRFL = 3;
        public const int RFH = 4;
        public const int PRFH = 5;
        public const int RUR = 6;
        public const int PRUR = 7;
        public const int RDR = 8;
        public const int PRDR = 9;
        public const int RMG = 10;
        public const int PRMG = 11;
        public const int RDP = 12;
        public const int PRDP = 13;
        public const int RMD = 14;
        public const int PRMD = 15;
        /// <summary>
        /// Besides indexing the tables, RIP, PRIP, PRMG and RENV3 are written as raw byte values
        /// (16, 17, 11 and 24) into the frames built by the PileUp methods, and RIP's value 0x10 is
        /// OR'd into the status-read header byte.
        /// </summary>
        public const int RIP = 16;
        public const int PRIP = 17;
        public const int RUS = 18;
        public const int PRUS = 19;
        public const int RDS = 20;
        public const int PRDS = 21;
        /// <summary>
        /// RENV1 to RENV4 are written for every used axis by PCL_initial.
        /// </summary>
        public const int RENV1 = 22;
        public const int RENV2 = 23;
        public const int RENV3 = 24;
        public const int RENV4 = 25;
        public const int RCUN1 = 26;
        public const int RLTC1 = 27;
        public const int REST = 28;
        /// <summary>
        /// RLTC1, RSTS, RPLS and SPD have write code 0x00 in RegW; this class only uses the RegR
        /// read codes of RSTS and REST when polling status.
        /// </summary>
        public const int RSTS = 29;
        public const int RPLS = 30;
        /// <summary>
        /// SPD = 31 is the last index; RegName, RegR and RegW each hold 32 entries indexed by these
        /// constants, while ReadF holds 26 and so covers only RMV to RENV4. For indices 0 to 26 and
        /// for REST, each RegW write code is the RegR read code minus 0x40, e.g. RMV reads with
        /// 0xD0 and writes with 0x90. RegName gives the text RSPD for index SPD.
        /// </summary>
        public const int SPD = 31;
        //---------------------------------------
        public int[] ReadF = new int[] {0,1,0,1,0,1,0,1,0,1,0,1,0,1,0,1,1,1,1,1,2,2,3,3,2,2};
        //---------------------------------------
        public string[] RegName = new string[] {"RMV","PRMV","RFL","PRFL","RFH","PRFH","RUR","PRUR","RDR","PRDR","RMG","PRMG","RDP","PRDP","RMD","PRMD","RIP","PRIP","RUS","PRUS","RDS","PRDS","RENV1","RENV2","RENV3","RENV4","RCUN1","RLTC1","REST","RSTS","RPLS","RSPD"};
        //---------------------------------------
        public byte[] RegR = new byte[] {0xD0,0xC0,0xD1,0xC1,0xD2,0xC2,0xD3,0xC3,0xD4,0xC4,0xD5,0xC5,0xD6,0xC6,0xD7,0xC7,0xD8,0xC8,0xD9,0xC9,0xDA,0xCA,0xDC,0xDD,0xDE,0xDF,0xE3,0xED,0xF2,0xF1,0xF4,0xF5};
        //---------------------------------------
        public byte[] RegW = new byte[] {0x90,0x80,0x91,0x81,0x92,0x82,0x93,0x83,0x94,0x84,0x95,0x85,0x96,0x86,0x97,0x87,0x98,0x88,0x99,0x89,0x9A,0x8A,0x9C,0x9D,0x9E,0x9F,0xA3,0x00,0xB2,0x00,0x00,0x00};
        //---------------------------------------
        public int[] WriteOrder = new int[] {1,3,5,7,9,11,13,15,17};
        //---------------------------------------
        public clsPCL61x5()
        {
        }

        /// <summary>
        /// Binds the instance to the form whose state most methods read and write.
        /// </summary>
        public clsPCL61x5(Form1 f)
        {
            //---------------------------------------
            fm1 = f;
        }  // constructure

        //---------------------------------------
        // Convert path information to regist datas
        //---------------------------------------
        public uint CulcRegs(clsPCL fmx, int SelAxisNumber, int ParametorNumber)
        {
            // Computes register values for one axis and parameter slot. It starts from the values
            // clsPCL.GetREGs returns, overwrites them as each check passes, and ends by calling
            // SetREGs exactly once with whatever was reached, so a failed check still stores
            // partial values. The error code replaces the low byte of fm1.ParaErr[axis, slot] and
            // the combined word is returned; a zero low byte means every check passed.
            uint XX, YY, ZZ;
            long s;
            double x, y;
            uint err, fh, fl, AccT, DecT;
            uint DFL = 0, cAccT = 0, cDecT = 0;
            uint r_rmd = 0, s_fl = 0, s_ri = 0;
            uint r_rdp = 0, push, p_rmd = 0;
            int mod;
            bool rev;
            // regs_set becomes true only after every check passes and SetREGs runs on the main
            // path; otherwise the fallback after the checks fills timing estimates and calls
            // SetREGs. ML_Key is a sign factor for the distance, set to -1 only in mode 0 with cw
            // false.
            bool regs_set = false;
            // in 1-axis Interpolation data
            int ML_Key = 1;

            // GetREGs fills these locals by reference; any that the checks below do not reach are
            // handed unchanged to SetREGs.
            fmx.GetREGs(fm1, SelAxisNumber, ParametorNumber, ref r_rmd, ref DFL, ref s_fl
                , ref s_ri, ref cAccT, ref cDecT, ref r_rdp, ref p_rmd);

            err = 0;
            // fh and fl are used as top and low speeds: fh must exceed fl, and both are divided by
            // the step YY further down to give s_ri and s_fl.
            fh = fm1.PAR[SelAxisNumber, ParametorNumber].fh;
            fl = fm1.PAR[SelAxisNumber, ParametorNumber].fl;
            AccT = fm1.PAR[SelAxisNumber, ParametorNumber].AccT;
            DecT = fm1.PAR[SelAxisNumber, ParametorNumber].DecT;
            push = fm1.PAR[SelAxisNumber, ParametorNumber].push;
            mod = fm1.PAR[SelAxisNumber, ParametorNumber].mod;
            rev = fm1.PAR[SelAxisNumber, ParametorNumber].cw;

            // Distances above 0x7fffffff stop with error 12 before any register work, so only the
            // fallback path runs.
            if (r_rmd > 0x7fffffff)
            {
                err = 12;
            }
            else
            {
                // Starts the mode word from the stored RMD setting with its low 7 bits cleared, so
                // the mode bits OR'd in below replace the old ones instead of merging with them.
                XX = fm1.RENV[SelAxisNumber].rmd & 0xFFFFFF80;
                // 位置決めモードの場合は絶対位置から減算が可能に
                if ((XX & 0x2000) == 0)
                {
                    // Bit 0x2000 is forced on both in the working copy and in the stored fm1.RENV
                    // rmd, so the change persists across calls.
                    XX = XX | 0x2000;
                    fm1.RENV[SelAxisNumber].rmd |= (0x2000);                    // RMD
                }
                // When cw is false, every mode except 0 and 3 gets bit 0x08, while mode 0 instead
                // sets ML_Key to -1 so the distance passed to SetREGs is negated; JOG (3) gets
                // neither.
                if (rev == false)
                {
                    if ((mod != 0) && (mod != 3))
                        XX = XX | 0x08;
                    if (mod == 0)
                    {
                        ML_Key = -1;
                    }
                }
                // Picks the mode word: mode 0 and unknown modes get 0x41, modes 1 and 2 get 0x10,
                // mode 4 gets 0x63, all OR'd onto XX. Modes 1 and 2 also set bit 6 of the stored
                // renv3 and zero DecT, so no deceleration is computed for them.
                switch (mod)
                {
                    case 0:                         // 定速移動 ctu  byte
                        p_rmd = XX | 0x41;
                        break;
                    case 1:                         // 台形移動 ptp byte
                    case 2:
                        p_rmd = XX | 0x10;
                        fm1.RENV[SelAxisNumber].renv3 = fm1.RENV[SelAxisNumber].renv3 | (1 << 6);		// renv3 常時減速レジスタ設定
                        DecT = 0;
                        break;
                    case 3:                         // JOG
                        // JOG ignores XX entirely, so neither bit 0x2000 nor the direction bit
                        // reaches p_rmd. Its speed is fixed at 1000 with no ramps, which also
                        // means fl must be below 1000 to pass the fh <= fl check.
                        p_rmd = 0x47;
                        fh = 1000;
                        AccT = 0;
                        DecT = 0;
                        break;
                    case 4:                       // S-Curve
                        p_rmd = XX | 0x63;
                        break;
                    default:                        // default = 定速
                        p_rmd = XX | 0x41;
                        break;
                }

                // line = 1 sets bit 10 of the mode word and, further down, halves the time
                // constants (4915.2 and 8192 instead of 9830.4 and 16384).
                if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 1)
                {
                    p_rmd |= (0x1 << 10);
                }

                // A zero speed is error 1 unless the matching no_dat bit excuses it: bit 0x2 for
                // fh, bit 0x4 for fl. Either way no register values are computed and both step
                // speeds are zeroed.
                if ((fh == 0) || (fl == 0))
                {
                    if ((fm1.PAR[SelAxisNumber, ParametorNumber].no_dat & 0x2) == 0)
                    {
                        if (fh == 0)
                        {
                            err = 1;
                        }
                    }
                    if ((fm1.PAR[SelAxisNumber, ParametorNumber].no_dat & 0x4) == 0)
                    {
                        if (fl == 0)
                        {
                            err = 1;
                        }
                    }
                    s_ri = s_fl = 0;
                }
                else
                {
                    // 9829800 is the upper bound of the speed table below. JOG (mode 3) is exempt
                    // from this bound and from the LPsel limits (error 9 for fh, 10 for fl), but
                    // not from the fh > fl rule (error 3).
                    ZZ = 9829800;     // target speed value limit

                    if ((fh > ZZ) && (mod != 3))
                    {
                        err = 2;
                    }
                    else if ((fl > ZZ) && (mod != 3))
                    {
                        err = 2;
                    }
                    else if (fh <= fl)
                    {
                        err = 3;
                    }
                    else if ((fh > fm1.LPsel[SelAxisNumber]) && (mod != 3))
                    {
                        err = 9;
                    }
                    else if ((fl > fm1.LPsel[SelAxisNumber]) && (mod != 3))
                    {
                        err = 10;
                    }
                    else
                    {
                        if (fh > fl)
                        {
                            ZZ = fh;
                        }
                        else
                        {
                            ZZ = fl;
                        }

                        // Each row picks a step YY and a divider DFL with (DFL + 1) * YY = 1200,
                        // and each upper bound is 16383 * YY, so s_ri = fh / YY always stays below
                        // 16383. Example: fh = 50000 falls in the row below 81915, giving DFL =
                        // 239 and YY = 5, so s_ri = 10000.
                        if (ZZ < 16383)
                        {
                            DFL = 1199;     // 1200 / 1ms
                            YY = 1;
                        }
                        else if (ZZ < 32766)
                        {
                            DFL = 599;      // 600 / 1ms
                            YY = 2;
                        }
                        else if (ZZ < 81915)
                        {
                            DFL = 239;      // 240 / 1ms
                            YY = 5;
                        }
                        else if (ZZ < 163830)
                        {
                            DFL = 119;      // 120 / 1ms
                            YY = 10;
                        }
                        else if (ZZ < 327660)
                        {
                            DFL = 59;       // 60 / 1ms
                            YY = 20;
                        }
                        else if (ZZ < 819150)
                        {
                            DFL = 23;       // 24 / 1ms
                            YY = 50;
                        }
                        else if (ZZ < 1638300)
                        {
                            DFL = 11;       // 12 / 1ms
                            YY = 100;
                        }
                        else if (ZZ < 3276600)
                        {
                            DFL = 5;        // 6 / 1ms
                            YY = 200;
                        }
                        else if (ZZ < 6553200)
                        {
                            DFL = 2;        // 3 / 1ms
                            YY = 400;
                        }
                        else if (ZZ < 9829800)
                        {
                            DFL = 1;        // 2 / 1ms
                            YY = 600;
                        }
                        else
                        {
                            // Only fh equal to exactly 9829800 lands here, since larger values
                            // were rejected; it shares the last row.
                            DFL = 1;        // 2 / 1ms
                            YY = 600;
                        }
                        // fl must be at least one step YY, or s_fl would be 0; mode 1 accepts
                        // that, every other mode gets error 4.
                        if ((fl < YY) && (mod != 1))
                        {
                            err = 4;
                        }
                        else
                        {
                            // Integer division drops the remainder, so the programmed speeds are
                            // multiples of YY: fl = 1000 with YY = 5 gives s_fl = 200.
                            s_fl = fl / YY;
                            s_ri = fh / YY;
                            // The acceleration constant is AccT * 9830.4 / (s_ri - s_fl) - 1.
                            // Example: AccT = 100, s_ri = 10000, s_fl = 200 gives 983040 / 9800 -
                            // 1 = 99.31, so cAccT = 99. With AccT = 0 it becomes 1, not 0.
                            if (AccT != 0)
                            {
                                if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                { x = (AccT * 9830.4) / (s_ri - s_fl) - 1; }
                                else
                                { x = (AccT * 4915.2) / (s_ri - s_fl) - 1; }
                            }
                            else
                            {
                                x = 1;
                            }
                            // A zero DecT gives cDecT = 0; this includes modes 1, 2 and JOG, where
                            // DecT was zeroed above.
                            if (DecT != 0)
                            {
                                if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                { y = (DecT * 9830.4) / (s_ri - s_fl) - 1; }
                                else
                                { y = (DecT * 4915.2) / (s_ri - s_fl) - 1; }
                            }
                            else
                            {
                                y = 0;
                            }
                            // The casts truncate toward zero; values above 65535 give error 5 for
                            // acceleration or 6 for deceleration.
                            cAccT = (uint)x;
                            cDecT = (uint)y;
                            if (cAccT > 65535)
                            {
                                err = 5;  // calculate error for acceration and deceleration timing
                            }
                            else if (cDecT > 65535)
                            {
                                err = 6;
                            }
                            else
                            {
                                // s_ri is below 16383, so its square stays under 2^28 and this
                                // uint product cannot overflow; 10000^2 - 200^2 = 99960000 in the
                                // running example.
                                ZZ = (s_ri * s_ri) - (s_fl * s_fl);
                                // Ramp length in pulses is ZZ * (constant + 1) / ((DFL + 1) *
                                // 16384). Running example: 99960000 * 100 / (240 * 16384) =
                                // 2542.1, so c_AccP = 2542.
                                if (AccT != 0)
                                {
                                    if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                    { x = (ZZ * (cAccT + 1.0)) / ((DFL + 1.0) * 16384); }
                                    else
                                    { x = (ZZ * (cAccT + 1.0)) / ((DFL + 1.0) * 8192); }
                                }
                                else
                                {
                                    x = 0;
                                }
                                if (DecT != 0)
                                {
                                    if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                    { y = (ZZ * (cDecT + 1.0)) / ((DFL + 1.0) * 16384); }
                                    else
                                    { y = (ZZ * (cDecT + 1.0)) / ((DFL + 1.0) * 8192); }
                                }
                                else
                                {
                                    y = 0;
                                }
                                ZZ = (uint)x;
                                YY = (uint)y;
                                // The pulse counts are stored before the distance check, so they
                                // are kept even when error 7 follows, and the fallback below then
                                // sees them.
                                fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP = ZZ;
                                fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP = YY;

                                // The deceleration pulse count becomes the RDP value passed to
                                // SetREGs.
                                r_rdp = YY;
                                // uint subtraction: if the ramps are longer than the distance the
                                // result wraps, which the (int) cast below exposes as negative.
                                // Example: 100000 - 2542 - 0 = 97458 pulses at constant speed.
                                YY = r_rmd - ZZ - YY;   // calculate distance of const speed area

                                // Only modes other than 1 and 2 reject a too-short distance with
                                // error 7.
                                if ((mod != 1) && (mod != 2))
                                {
                                    if ((int)YY < 0)   // distance of const speed area
                                    {
                                        err = 7;
                                    }
                                }

                                if (err == 0)
                                {
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstP = YY;    // distance of const speed area
                                    // The start command depends only on which ramps exist: 0x53
                                    // whenever there is an acceleration pulse count, 0x52 for
                                    // deceleration only, 0x51 for neither.
                                    if ((ZZ > 0) && (r_rdp != 0))
                                    {
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x53;  // START command
                                    }
                                    else if ((ZZ > 0) && (r_rdp == 0))
                                    {
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x53;  // START command
                                    }
                                    else if ((ZZ == 0) && (r_rdp != 0))
                                    {
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x52;  // START command
                                    }
                                    else
                                    {
                                        fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x51;  // START command
                                    }
                                    // s_ri * 1200 / (DFL + 1) equals s_ri * YY, the top speed
                                    // actually reached: 10000 * 1200 / 240 = 50000 in the example.
                                    // The constant-speed time is then distance / speed * 1000,
                                    // e.g. 97458 / 50000 * 1000 = 1949.
                                    x = (s_ri * 1200.0) / (DFL + 1);
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_TopSpeed = (uint)x;  // maximum speed per 1ms

                                    s = (long)((YY * 1.0) / x * 1000);
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstT = (uint)s;       // length of const area [ms]
                                    x = (s_fl * 1200.0) / (DFL + 1);
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_LowSpeed = (uint)x;  // minimum speed per 1ms
                                    // Ramp times are recovered by reversing the constant formula:
                                    // (s_ri - s_fl) * (cAccT + 1) / 9830.4 = 9800 * 100 / 9830.4 =
                                    // 99.69, stored as 99.
                                    ZZ = s_ri - s_fl;
                                    if ((AccT > 0) && (fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP != 0))
                                    {
                                        if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                        { x = (ZZ * (cAccT + 1.0)) / 9830.4; }
                                        else
                                        { x = (ZZ * (cAccT + 1.0)) / 4915.2; }
                                    }
                                    else
                                    {
                                        x = 0;
                                    }
                                    if ((DecT > 0) && (fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP != 0))
                                    {
                                        // With a deceleration pulse count but cDecT = 0, the
                                        // deceleration time copies the acceleration time.
                                        if (cDecT != 0)
                                        {
                                            if (fm1.PAR[SelAxisNumber, ParametorNumber].line == 0)
                                            { y = (ZZ * (cDecT + 1.0)) / 9830.4; }
                                            else
                                            { y = (ZZ * (cDecT + 1.0)) / 4915.2; }
                                        }
                                        else
                                        {
                                            y = x;
                                        }
                                    }
                                    else
                                    {
                                        y = 0;
                                    }
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccT = (uint)x; // Calculated length of Acceration area [ms]
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecT = (uint)y;// Calculated length of Deceleration area [ms]
                                    // Total time is the sum of the truncated parts: 99 + 0 + 1949
                                    // = 2048 in the example.
                                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT = (uint)x + (uint)y + (uint)s; // Calculated total time
                                    // Modes 1 and 2 hand push to SetREGs in place of the distance;
                                    // their c_ConstP and timings above were still computed from
                                    // the original distance.
                                    if ((mod == 1) || (mod == 2))
                                    {
                                        r_rmd = fm1.PAR[SelAxisNumber, ParametorNumber].push;
                                    }
                                    // When ML_Key is -1, (uint)ML_Key is 0xFFFFFFFF, and in an
                                    // unchecked context the product wraps to the two's-complement
                                    // negation: a distance of 1000 becomes 0xFFFFFC18. With ML_Key
                                    // = 1 the distance passes unchanged.
                                    fmx.SetREGs(fm1, SelAxisNumber, ParametorNumber, r_rmd * (uint)ML_Key, DFL, s_fl, s_ri, cAccT, cDecT, r_rdp, p_rmd);
                                    regs_set = true;
                                }
                            }
                        }
                    }
                }
            }

            // Reached on any error. If pulse counts in fm1.CULCs are nonzero, whether from this
            // call or an earlier one, the requested AccT and DecT are reported directly as times;
            // otherwise a constant-speed time of distance * 1000 / fh ms is estimated.
            if (!regs_set)
            {
                if (fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP > 0 || fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP != 0)
                {
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccT = AccT;
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecT = DecT;
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT = AccT + DecT;
                }
                else
                {
                    // fh = 0 gives g = 0 and so h = 0, which the floor below raises to 100.
                    // Example: r_rmd = 5000 with fh = 1000 gives h = 5000.
                    double g = (fh == 0) ? 0 : 1000.00 / fh;
                    uint h = (uint)(g * r_rmd);

                    // Estimated times never go below 100.
                    if (h < 100)
                    {
                        h = 100;
                    }
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstT = h;
                    fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT = h;
                }
                // Registers are still stored on failure, using the GetREGs values for whatever was
                // not recomputed.
                fmx.SetREGs(fm1, SelAxisNumber, ParametorNumber, r_rmd * (uint)ML_Key, DFL, s_fl, s_ri, cAccT, cDecT, r_rdp, p_rmd);
            }

            uint e;
            // Only the low byte belongs to this method: the upper 24 bits of ParaErr are kept and
            // err replaces the low byte, so err = 0 clears an earlier code from here.
            e = fm1.ParaErr[SelAxisNumber, ParametorNumber] & 0xFFFFFF00;
            e |= err & 0xFF;
            fm1.ParaErr[SelAxisNumber, ParametorNumber] = e;

            return e;
            // end of function 
        }


        //****************************************
        // add output port
        //****************************************
        public void PortAttribute_check(int SelAx)
        {
            // Walks the 13 low bits of renv2 as eight port fields: ports 0 to 4 use 2-bit fields
            // at bits 0-1, 2-3, 4-5, 6-7 and 8-9, ports 5 to 7 single bits 10, 11 and 12.
            // OutPort[SelAx, j] is true only when a 2-bit field equals exactly 01 or a 1-bit field
            // is set; values 10 and 11 in a 2-bit field count as false.
            uint x = fm1.RENV[SelAx].renv2;
            int f = (int)(x & 0x1fff);
            int s = 0x03;
            for (int j = 0; j < 8; j++)
            {
                bool b = false;
                if ((f & s) == 1)
                {
                    b = true;
                }
                fm1.OutPort[SelAx, j] = b;
                // After port 4 the shift is still 2, which moves past bits 8-9, and the mask
                // narrows to one bit; from port 5 on each step shifts by one.
                if (j < 5)
                {
                    f >>= 2;
                    if (j == 4)
                    {
                        s = 0x01;
                    }
                }
                else
                {
                    f >>= 1;
                }
            }
        }

        //****************************************
        // SetPoditionPortComboBox
        //****************************************
        public void SetPoditionPortComboBox(int SelAx, ComboBox cb)
        {
        }

        //****************************************
        // SetStartPortComboBox
        //****************************************
        public void SetStartPortComboBox(ComboBox cb)
        {
            // Refills cb with one entry per port whose renv2 field is zero, for each of the four
            // NowSelAxis slots holding an axis (negative slots are skipped). The field walk
            // matches PortAttribute_check but covers DevicePorts[DeviceType] ports.
            int e = 0;
            int r = 0;
            int x = 0;
            cb.Items.Clear();
            for (int i = 0; i < 4; i++)
            {
                int a = fm1.NowSelAxis[i];
                if (a >= 0)
                {
                    uint d = fm1.RENV[a].renv2;
                    int s = 0x03;
                    for (int j = 0; j < fm1.hPCL.DevicePorts[fm1.DeviceType]; j++)
                    {
                        if ((d & s) == 0)
                        {
                            e = (a >> 2) & 0x03;
                            r = (a & 0x03);
                            // The item value packs axis and port as (axis << 3) | port, e.g. axis
                            // 5, port 2 gives 42; e and r are the device select and the axis
                            // within the device, passed to MakeStartSignal for the displayed text.
                            x = (a << 3) | j;
                            Form1.CmbObject obj = new Form1.CmbObject(x, fm1.hEP.MakeStartSignal(e, r, j));
                            cb.Items.Add(obj);
                        }
                        if (j < 5)
                        {
                            d >>= 2;
                            if (j == 4)
                            {
                                s = 0x01;
                            }
                        }
                        else
                        {
                            d >>= 1;
                        }
                    }
                }
            }
        }

        //****************************************
        // 即時実行コマンドを送信ファイルに追加します
        //****************************************
        public void SendImmediate_PileUp()
        {
            // Appended after all read requests in both Read_STATUS routines, right before SendUsb.
            fm1.PileUpBuffer[fm1.index++] = 0x87;	/* IMT */
        }

        //---------------------------------------
        // ステータス要求メッセージ
        // ステータス要求メッセージ数を返します
        //---------------------------------------
        public uint Read_Status_PileUp(int ds, int jk, int dsc)
        {
            // Returns the number of reply bytes this request adds: 1 plus 2 per axis bit set in
            // jk, or 0 with nothing appended when jk is not positive. Example: jk = 0b0101 counts
            // a = 2, returns 5 and writes length byte 4.
            var a = 0;
            uint x = 0;

            if (jk > 0)
            {
                // Counts only the low MaxDsAxis bits of jk.
                for (int i = 0, j = 1; i < fm1.MaxDsAxis; i++)
                {
                    if ((jk & j) == j)
                    {
                        a++;
                    }
                    j <<= 1;
                }
                x = 1;

                // Frame shape shared by the read requests: a three-byte prefix (0x80, RIP, PRMG),
                // a three-byte reply spec, the request with two zero bytes per axis, and two
                // closing 0x80, RENV3, PRMG triplets.
                fm1.PileUpBuffer[fm1.index++] = 0x80;      // Repeat
                fm1.PileUpBuffer[fm1.index++] = RIP;       // send to RIP
                fm1.PileUpBuffer[fm1.index++] = PRMG;      // put on PRMG

                fm1.PileUpBuffer[fm1.index++] = 0x35;          // get Repeat response
                fm1.PileUpBuffer[fm1.index++] = (byte)(a * 2); // get length
                fm1.PileUpBuffer[fm1.index++] = 0x00;          // don't get ID response

                // Header byte layout: ds in bits 6-7, the axis bits of jk in the low bits, and
                // 0x10 (RIP's value) marking a status request; the port read uses 0x30 and the
                // register read leaves bits 4-5 clear.
                fm1.PileUpBuffer[fm1.index++] = (byte)(RIP | (ds << 6) | jk);      // CMD for status
                for (int i = 0; i < a; i++)
                {
                    fm1.PileUpBuffer[fm1.index++] = 0x00; ;
                    fm1.PileUpBuffer[fm1.index++] = 0x00; ;
                    x += 2;
                }

                fm1.PileUpBuffer[fm1.index++] = 0x80; ;        // Repeat
                fm1.PileUpBuffer[fm1.index++] = RENV3; ;         // send to RENV3
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;          // put at PRMG
                fm1.PileUpBuffer[fm1.index++] = 0x80; ;        // Repeat
                fm1.PileUpBuffer[fm1.index++] = RENV3; ;         // send to RENV3
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;          // put at PRMG
            }
            return x;
        }

        //---------------------------------------
        // Port情報の読み取り
        //---------------------------------------
        public uint Read_Port_PileUp(int ds, int jk, int dsc)
        {
            // Same frame and reply count as Read_Status_PileUp (1 plus 2 per axis), differing only
            // in the 0x30 header bits.
            var a = 0;
            uint x = 0;

            if (jk > 0)
            {
                for (int i = 0, j = 1; i < fm1.MaxDsAxis; i++)
                {
                    if ((jk & j) == j)
                    {
                        a++;
                    }
                    j <<= 1;
                }
                x = 1;

                fm1.PileUpBuffer[fm1.index++] = 0x80; ;        // Repeat
                fm1.PileUpBuffer[fm1.index++] = RIP; ;         // send to RIP
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;            // put at PRMG

                fm1.PileUpBuffer[fm1.index++] = 0x35; ;            // get Repeat response
                fm1.PileUpBuffer[fm1.index++] = (byte)(a * 2);     // get length 
                fm1.PileUpBuffer[fm1.index++] = 0x00; ;            // don't get ID response

                fm1.PileUpBuffer[fm1.index++] = (byte)(0x30 | (ds << 6) | jk); ;   // CMD for status
                for (int i = 0; i < a; i++)
                {
                    fm1.PileUpBuffer[fm1.index++] = 0x00; ;
                    fm1.PileUpBuffer[fm1.index++] = 0x00; ;
                    x += 2;
                }

                fm1.PileUpBuffer[fm1.index++] = 0x80; ;        // Repeat
                fm1.PileUpBuffer[fm1.index++] = RENV3; ;         // send to RENV3
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;          // put at PRMG
                fm1.PileUpBuffer[fm1.index++] = 0x80; ;        // Repeat
                fm1.PileUpBuffer[fm1.index++] = RENV3; ;         // send to RENV3
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;          // put at PRMG
            }
            return x;
        }

        //---------------------------------------
        // REGデータの読み取り
        // 要求したリードメッセージの文字数を返します
        //---------------------------------------

        public uint Read_REG_PileUp(int ds, int jk, int comm)
        {
            // Reply count here is 2 plus 4 per selected axis, and the length byte is 4 per axis
            // plus 1 for the register code byte; callers pass a RegR read code as comm. One axis
            // gives 6 bytes, so status, port and two register reads total 3 + 3 + 6 + 6 = 18, the
            // figure Read_STATUS_PORT_TimerAll adds per axis.
            var a = 0;
            uint x = 0;

            if (jk > 0)
            {
                for (int i = 0, j = 1; i < fm1.MaxDsAxis; i++)
                {
                    if ((jk & j) == j)
                    {
                        a++;
                    }
                    j <<= 1;
                }
                x = 2;

                fm1.PileUpBuffer[fm1.index++] = 0x80; ;          // format of Repeat
                fm1.PileUpBuffer[fm1.index++] = RIP; ;          // Send by RIP
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;             // put it on PRMG

                fm1.PileUpBuffer[fm1.index++] = 0x35; ;             // get repeat response
                fm1.PileUpBuffer[fm1.index++] = (byte)(a * 4 + 1); ; // get length
                fm1.PileUpBuffer[fm1.index++] = 0x00; ;             // not get ID

                // Header byte with bits 4-5 clear, followed by the register read code.
                fm1.PileUpBuffer[fm1.index++] = (byte)(jk | (ds << 6)); ;
                fm1.PileUpBuffer[fm1.index++] = (byte)comm; ;       // CMD for REGMAP
                for (int i = 0; i < a; i++)
                {
                    fm1.PileUpBuffer[fm1.index++] = 0x00; ;
                    fm1.PileUpBuffer[fm1.index++] = 0x00; ;
                    fm1.PileUpBuffer[fm1.index++] = 0x00; ;
                    fm1.PileUpBuffer[fm1.index++] = 0x00; ;
                    x += 4;
                }

                fm1.PileUpBuffer[fm1.index++] = 0x80; ;          // Repeat format
                fm1.PileUpBuffer[fm1.index++] = RENV3; ;           // send by   RENV3
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;            // put it on PRMG
                fm1.PileUpBuffer[fm1.index++] = 0x80; ;          // Repeat format
                fm1.PileUpBuffer[fm1.index++] = RENV3; ;           // send by   RENV3
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;            // put it on PRMG
            }
            return x;
        }

        //---------------------------------------
        // ステータスデータの取り込み
        //---------------------------------------
        public void PickUpStatus_port(int Selax, int ofset, ref byte[] ReadBuffer)
        {
            // Decodes one axis's status and port replies starting at ofset, which points one byte
            // past the first byte of that axis's block. MSTS takes two bytes, low first; the next
            // byte is skipped, then PORT and SSTS take one byte each. ofset is passed by value, so
            // the caller advances its own offset (by 7 to reach the RSTS data).
            TBytes x;
            x = new TBytes();

            x.Byte2 = 0;
            x.Byte3 = 0;
            x.Byte0 = ReadBuffer[ofset++];
            x.Byte1 = ReadBuffer[ofset++];
            fm1.MSTS[Selax] = x.Word;
            ofset++;
            fm1.PORT[Selax] = ReadBuffer[ofset++];
            fm1.SSTS[Selax] = ReadBuffer[ofset];
        }

        public bool PickUpStatus_port_rsts_all(int ds, int ax, ref int ofset, ref byte[] ReadBuffer)
        {
            // Decodes one group's combined reply for the axes set in ax, bits 0 to 3 (j < RIP =
            // 16), in ascending axis order. After ofset come 2 MSTS bytes per axis, 1 skipped, a
            // PORT and an SSTS byte per axis, 2 skipped, 4 RSTS bytes per axis, 2 skipped, 4 REST
            // bytes per axis. That consumes 12a + 5 bytes for a axes and leaves ofset just past
            // the block. Returns true when any REST word is nonzero.
            TBytes x = new TBytes();
            int r = 0;
            int[] cy = new int[4];

            bool error = false;

            // Byte2 and Byte3 are zeroed so the two-byte MSTS reads yield a 16-bit value; the
            // later four-byte reads overwrite them, and no two-byte read follows those.
            x.Byte2 = 0;
            x.Byte3 = 0;

            int j = 1; // Axis number = 1
            int ax_1;
            for (ax_1 = 0; j < RIP; j <<= 1, ax_1++) // j = Axis filter
            {
                if ((ax & j) != 0)
                {
                    // Global axis index from device select and bit position: ds = 1 with bit 2
                    // gives axis 6. cy keeps these indices in reply order for the later sections
                    // and has room for four.
                    int X = ((ds << 2) | ax_1);
                    x.Byte0 = ReadBuffer[ofset++];
                    x.Byte1 = ReadBuffer[ofset++];
                    fm1.MSTS[X] = x.Word;
                    cy[r++] = X;
                }
            }
            ofset++;
            for (int i = 0; i < r; i++)
            {
                fm1.PORT[cy[i]] = ReadBuffer[ofset++];
                fm1.SSTS[cy[i]] = ReadBuffer[ofset++];
            }
            ofset += 2;

            int XX = 0;
            while (XX < r)
            {
                x.Byte0 = ReadBuffer[ofset++];
                x.Byte1 = ReadBuffer[ofset++];
                x.Byte2 = ReadBuffer[ofset++];
                x.Byte3 = ReadBuffer[ofset++];
                fm1.REGD[cy[XX], RSTS] = x.Word;
                XX++;
            }
            ofset += 2;
            for (int i = 0; i < r; i++)
            {
                x.Byte0 = ReadBuffer[ofset++];
                x.Byte1 = ReadBuffer[ofset++];
                x.Byte2 = ReadBuffer[ofset++];
                x.Byte3 = ReadBuffer[ofset++];
                fm1.REGD[cy[i], REST] = x.Word;

                if (x.Word != 0)
                    error = true;
            }
            return error;

        }

        //---------------------------------------
        // レジスタデータの取り込み
        //---------------------------------------
        public void PickUpRegdat(int SelAx, int TargetReg, ref int ofset, ref byte[] ReadBuffer)
        {
            // Reads one 32-bit little-endian register value and advances the caller's offset by 4,
            // unlike PickUpStatus_port, whose offset is passed by value.
            TBytes x;
            x = new TBytes();

            x.Byte0 = ReadBuffer[ofset++];
            x.Byte1 = ReadBuffer[ofset++];
            x.Byte2 = ReadBuffer[ofset++];
            x.Byte3 = ReadBuffer[ofset++];
            fm1.REGD[SelAx, TargetReg] = x.Word;
        }

        //---------------------------------------
        // ステータスデータの読み込み
        //---------------------------------------
        public FT_STATUS Read_STATUS_PORT_ControllAll(ref byte[] ReadBuffer, ref bool error)
        {
            // Queues status, port, RSTS and REST reads for each of the fm1.ControlCnt groups,
            // sends them with the immediate command, then reads c bytes back. c is the sum of the
            // PileUp return values, 6 + 12a per group for a selected axes (30 for two axes). error
            // is only ever OR'd, so it keeps a true value the caller passed in.
            FT_STATUS s = new FT_STATUS();
            uint c = 0;

            int j;
            for (j = 0; j < fm1.ControlCnt; j++)
            {
                uint s1 = Read_Status_PileUp(fm1.ControlDs[j], fm1.ControlAx[j], fm1.ControlAc[j]);
                uint s2 = Read_Port_PileUp(fm1.ControlDs[j], fm1.ControlAx[j], fm1.ControlAc[j]);
                uint s3 = Read_REG_PileUp(fm1.ControlDs[j], fm1.ControlAx[j], RegR[RSTS]);
                uint s4 = Read_REG_PileUp(fm1.ControlDs[j], fm1.ControlAx[j], RegR[REST]);

                c = c + s1 + s2 + s3 + s4;
            }
            // append immediate command
            SendImmediate_PileUp();

            s = SendUsb();
            // The reply is decoded only when both the write and the read report FT_OK; otherwise s
            // carries that status back and the fm1 arrays are left untouched.
            if (s == FT_STATUS.FT_OK)
            {
                s = fm1.hFTDI.LSI_Read_first(ref ReadBuffer, ref c);
                if (s == FT_STATUS.FT_OK)
                {
                    int r = 0;
                    int ofset = 1;
                    // ofset starts at 1 and the loop's ofset++ skips the first byte of each
                    // following block; with 12a + 5 bytes consumed by the decoder, each block
                    // spans 6 + 12a bytes, matching the requested count.
                    for (; r < fm1.ControlCnt; r++, ofset++)   // 次のブロックの先頭バイトを飛ばす
                    {
                        error |= PickUpStatus_port_rsts_all(fm1.ControlDs[r], fm1.ControlAx[r], ref ofset, ref ReadBuffer);
                    }
                }
            }
            return s;
        }

        public FT_STATUS Read_STATUS_PORT_TimerAll(ref byte[] ReadBuffer)
        {
            // Same as the group version but per axis: every axis with UseDevNo set gets its own
            // one-axis requests, 18 reply bytes each. The buffer index is reset first, so anything
            // piled earlier is discarded.
            FT_STATUS s = new FT_STATUS();
            uint c = 0;
            int ix;

            //----------------
            fm1.index = 0;
            for (int i = 0; i < Form1.MaxAxis; i++)
            {
                if (fm1.UseDevNo[i])
                {
                    ix = i;
                    int ds = (ix >> 2) & 0x3;
                    int ax = 1 << (ix & 0x3);

                    Read_Status_PileUp(ds, ax, 1);
                    Read_Port_PileUp(ds, ax, 1);
                    Read_REG_PileUp(ds, ax, RegR[RSTS]);
                    Read_REG_PileUp(ds, ax, RegR[REST]);
                    c += 18;
                }
            }

            // append immediate command
            SendImmediate_PileUp();

            s = SendUsb();
            if (s == FT_STATUS.FT_OK)
            {
                s = fm1.hFTDI.LSI_Read_first(ref ReadBuffer, ref c);
                int i = 0;
                int ofset = 1;
                // Decoding stops at the first non-OK read; ofset walks 18 bytes per used axis, in
                // the same UseDevNo order used for the requests.
                for (; i < Form1.MaxAxis && s == FT_STATUS.FT_OK; i++)
                {
                    if (fm1.UseDevNo[i])
                    {
                        ix = i;
                        // With ofset = 1 for the first axis, MSTS is at 1-2, PORT at 4 and SSTS at
                        // 5; +7 lands on RSTS at 8-11, +2 skips to REST at 14-17, and +1 gives 19,
                        // the next axis's start.
                        PickUpStatus_port(ix, ofset, ref ReadBuffer);
                        ofset += 7;
                        PickUpRegdat(ix, RSTS, ref ofset, ref ReadBuffer);
                        ofset += 2;
                        PickUpRegdat(ix, REST, ref ofset, ref ReadBuffer);
                        ofset += 1;
                    }
                }
            }
            return s;
        }

        // comm:	putting address
        public void Write_REG_PileUp(uint RegD, int ds, int jk, byte comm)
        {
            // Appends an 18-byte frame at fm1.index; nothing is sent until SendUsb. The value goes
            // out low byte first through the TBytes overlay, and comm is a RegW write code.
            TBytes dtemp;
            dtemp = new TBytes();

            dtemp.Word = RegD;				/* <16bit REG set message> */
            fm1.PileUpBuffer[fm1.index++] = 0x80;					/* ReadBack parameter set */
            fm1.PileUpBuffer[fm1.index++] = RIP;						/* ReadBack address */
            fm1.PileUpBuffer[fm1.index++] = PRMG;						/* Datas send to PRMG */
            fm1.PileUpBuffer[fm1.index++] = PRIP;					/* it's write command */
            fm1.PileUpBuffer[fm1.index++] = 0x05;					/* Length of 'Command + REG data' */
            fm1.PileUpBuffer[fm1.index++] = 0x00;					/* don't response ID */
            fm1.PileUpBuffer[fm1.index++] = (byte)(jk | (ds << 6));			/* target control single device */
            fm1.PileUpBuffer[fm1.index++] = comm;					/* target register */
            fm1.PileUpBuffer[fm1.index++] = dtemp.Byte0;			/* REG data are datas of 32 bits as code */
            fm1.PileUpBuffer[fm1.index++] = dtemp.Byte1;			/* little endian */
            fm1.PileUpBuffer[fm1.index++] = dtemp.Byte2;
            fm1.PileUpBuffer[fm1.index++] = dtemp.Byte3;
            fm1.PileUpBuffer[fm1.index++] = 0x80;					/* Repeat */
            fm1.PileUpBuffer[fm1.index++] = RENV3;					/* Send to RENV3 */
            fm1.PileUpBuffer[fm1.index++] = PRMG;						/* put on PRMG */
            fm1.PileUpBuffer[fm1.index++] = 0x80;					/* repeat */
            fm1.PileUpBuffer[fm1.index++] = RENV3;					/* send to RENV3 */
            fm1.PileUpBuffer[fm1.index++] = PRMG;						/* put on PRMG */
        }

        // comm:	putting address
        public void Write_COM_PileUp(int ds, int jk, byte comm)
        {
            // Same frame as Write_REG_PileUp without the four data bytes, so the length byte is 1
            // and the frame is 14 bytes; comm here is a command code such as 0x51.
            fm1.PileUpBuffer[fm1.index++] = 0x80; ;					/* ReadBack parameter set */
            fm1.PileUpBuffer[fm1.index++] = RIP; ;					/* ReadBack address */
            fm1.PileUpBuffer[fm1.index++] = PRMG; ;					/* Datas send to PRMG */
            fm1.PileUpBuffer[fm1.index++] = PRIP; ;				/* it's write command */
            fm1.PileUpBuffer[fm1.index++] = 0x01; ;				/* Length of 'Command + REG data' */
            fm1.PileUpBuffer[fm1.index++] = 0x00; ;				/* don't response ID */
            fm1.PileUpBuffer[fm1.index++] = (byte)(jk | (ds << 6)); ;			/* target control single device */
            fm1.PileUpBuffer[fm1.index++] = comm; ;				/* target register  */
            fm1.PileUpBuffer[fm1.index++] = 0x80; ;					/* Repeat */
            fm1.PileUpBuffer[fm1.index++] = RENV3; ;					/* Send to RENV3 */
            fm1.PileUpBuffer[fm1.index++] = PRMG; ;					/* put on PRMG */
            fm1.PileUpBuffer[fm1.index++] = 0x80; ;					/* repeat */
            fm1.PileUpBuffer[fm1.index++] = RENV3; ;					/* send to RENV3 */
            fm1.PileUpBuffer[fm1.index++] = PRMG; ;					/* put on PRMG */
        }


        //---------------------------------------
        // コマンドを出力する
        //---------------------------------------
        public FT_STATUS Write_COM(int SelAx, byte comm)
        {
            // Resets fm1.index first, so any frames piled but not yet sent are dropped, then sends
            // this single command at once. SelAx = 6 gives ds = 1 and jk = 4.
            FT_STATUS x = new FT_STATUS();
            int ds;
            int jk;
            x = FT_STATUS.FT_OK;
            fm1.index = 0;
            ds = (SelAx >> 2) & 0x03;
            jk = 1 << (SelAx & 0x03);
            Write_COM_PileUp(ds, jk, comm);
            x = SendUsb();
            return x;
        }


        //---------------------------------------
        // Port変更（Write）コマンドの送信
        //---------------------------------------
        public void Write_PORT_PileUp(int ds, int jks, byte[] port)
        {
            // Counts the set bits among the low four bits of jks; that count is both the length
            // byte and the number of bytes taken from port, so port must hold at least that many.
            // A jks that is not positive appends nothing.
            int c;
            c = 0;
            if (jks > 0)
            {
                for (int i = 0, j = 1; i < 4; i++)
                {
                    if ((jks & j) == j)
                    {
                        c++;
                    }
                    j <<= 1;
                }
                fm1.PileUpBuffer[fm1.index++] = 0x80; ;				/* データリードバッグ設定 */
                fm1.PileUpBuffer[fm1.index++] = RIP; ;				/* リードバッグ先 */
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;				/* PRMGに置く */
                fm1.PileUpBuffer[fm1.index++] = PRIP; ;			/* 書き込みコマンド */
                fm1.PileUpBuffer[fm1.index++] = (byte)c; ;			/* データ長 */
                fm1.PileUpBuffer[fm1.index++] = 0x00; ;			/* IDは返さない */
                // 0x20 in bits 4-5 marks a port write, beside ds in bits 6-7 and the axis bits.
                fm1.PileUpBuffer[fm1.index++] = (byte)(0x20 | jks | (ds << 6)); ;	/* ターゲットデバイスとコントロール */
                for (int i = 0; i < c; i++)
                {
                    fm1.PileUpBuffer[fm1.index++] = port[i];		    /* 送りポート */
                }
                fm1.PileUpBuffer[fm1.index++] = 0x80; ;				/* リピート */
                fm1.PileUpBuffer[fm1.index++] = RENV3; ;				/* RENV3に送る */
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;				/* PRMGに置く */
                fm1.PileUpBuffer[fm1.index++] = 0x80; ;				/* リピート */
                fm1.PileUpBuffer[fm1.index++] = RENV3; ;				/* RENV3に送る */
                fm1.PileUpBuffer[fm1.index++] = PRMG; ;				/* PRMGに置く */
            }
        }

        //---------------------------------------
        // USBのデータを送信する
        //---------------------------------------
        public FT_STATUS SendUsb()
        {
            // Writes PileUpBuffer[0..index) in one LSI_Write call and resets index to 0 whatever
            // the write returned. An empty buffer sends nothing and reports FT_OTHER_ERROR.
            FT_STATUS x = new FT_STATUS();
            x = FT_STATUS.FT_OK;
            if (fm1.index > 0)
            {
                x = fm1.hFTDI.LSI_Write(fm1.PileUpBuffer, fm1.index);
                fm1.index = 0;
            }
            else
            {
                x = FT_STATUS.FT_OTHER_ERROR;
            }
            return x;
        }

        //---------------------------------------
        // カウンタ読み取り
        //---------------------------------------
        public void PicUpCounter(int SelAx, int ofset, ref byte[] ReadBuffer)
        {
            // Reads a 32-bit counter value, low byte first, from ofset; the offset is passed by
            // value and not advanced for the caller.
            TBytes x;
            x = new TBytes();

            x.Byte0 = ReadBuffer[ofset++];
            x.Byte1 = ReadBuffer[ofset++];
            x.Byte2 = ReadBuffer[ofset++];
            x.Byte3 = ReadBuffer[ofset];
            fm1.COUNTER[SelAx] = x.Word;
        }

        //---------------------------------------
        // パス1ステップ分を実行する
        //---------------------------------------
        public int OneSetExecute(Form1 f, int NowFlag, int SelTag, ref int WaitCom)
        {
            int x;
            x = 0;

            return x;
        }

        //---------------------------------------
        // ステータスの、DRV=0 、END=0 を確認
        //---------------------------------------
        public bool StopCheck(int SelAx)
        {
            // Uses MSTS as last decoded by a status read, so the answer is only as current as that
            // read.
            bool b;
            b = false;
            if ((fm1.MSTS[SelAx] & 3) == 0)
            {
                b = true;
            }
            return b;
        }

        //--------------------
        // パスコマンドの生成
        // Make Path
        //--------------------
        public void OneSet_REG_PileUp(ref int dp, int ds, int jk, int SelAx)
        {
            // A nonzero REST value read back earlier is written to REST first, with code 0xB2,
            // before the path registers.
            if (fm1.REGD[SelAx, REST] != 0)
            {
                Write_REG_PileUp(fm1.REGD[SelAx, REST], ds, jk, RegW[REST]);
            }
            // Writes nine consecutive REG_D values from dp to PRMV, PRFL, PRFH, PRUR, PRDR, PRMG,
            // PRDP, PRMD and PRIP, in that order; dp is advanced by 9 for the caller, so repeated
            // calls step through REG_D one set at a time.
            for (int r = 0; r < 9; r++)
            {
                Write_REG_PileUp(fm1.hEP.REG_D[dp++], ds, jk, RegW[WriteOrder[r]]);
            }
        }

        //--------------------
        // ポート属性を取得する
        // ax : SelAx
        // ps : ポート番号
        //--------------------
        public string GetPortAttribute(int SelAx, int ps)
        {
            // Reads the same renv2 fields as PortAttribute_check: ports 0 to 4 take a 2-bit field
            // at bit 2 * ps, ports above 4 a single bit at 5 + ps (port 5 at bit 10, port 7 at bit
            // 12). A zero field means IN; any nonzero value, including 10 and 11, reports OUT.
            string s = "OUT";
            int x = ps * 2;
            int y = 0x3;
            if (ps > 4)
            {
                x = 5 + ps;
                y = 0x01;
            }
            uint z = fm1.RENV[SelAx].renv2 >> x;
            if ((z & y) == 0)
            {
                s = "IN";
            }
            return s;
        }

        //--------------------
        // change only ex port
        // cause to faster
        //--------------------
        public void ChangeEx(int SelAx, int SelPort, bool init)
        {
            // Builds a port output byte from the last read PORT value, or from the stored RENV
            // port setting when init is true, changes two bits and queues a port write; it does
            // not send.
            int r = fm1.PORT[SelAx];
            if (init == true)
            {
                r = (int)fm1.RENV[SelAx].port;
            }

            int b0, b1;
            // Index 0 of ExPort and CdPort gives the bit position and index 1 chooses the level.
            // When index 2 is 0 the mask becomes 0, so neither setting nor clearing changes the
            // byte for that signal.
            b0 = 1 << fm1.ExPort[SelAx, 0];
            b1 = 1 << fm1.CdPort[SelAx, 0];

            if (fm1.ExPort[SelAx, 2] == 0)
            {
                b0 = 0;
            }
            if (fm1.CdPort[SelAx, 2] == 0)
            {
                b1 = 0;
            }

            //JudgingPort:
            if (SelPort == 0)
            {
                //AL:
                if (fm1.ExPort[SelAx, 1] == 0)
                    r |= b0;
                else
                    r &= (b0 ^ 0xFF);

                // For SelPort 0 and 1 the Cd bit follows the same rule, cleared when CdPort[SelAx,
                // 1] is 0 and set otherwise; only the Ex bit differs between them, set for SelPort
                // 0 and cleared for 1 when ExPort[SelAx, 1] is 0.
                if (fm1.CdPort[SelAx, 1] == 0)
                    r &= (b1 ^ 0xFF);
                else
                    r |= b1;
            }
            else if (SelPort == 1)
            {
                //HL:
                if (fm1.ExPort[SelAx, 1] == 0)
                    r &= (b0 ^ 0xFF);
                else
                    r |= b0;

                if (fm1.CdPort[SelAx, 1] == 0)
                    r &= (b1 ^ 0xFF);
                else
                    r |= b1;
            }
            else
            {
                //Force Break:
                if (fm1.ExPort[SelAx, 1] == 0)
                    r &= (b0 ^ 0xFF);
                else
                    r |= b0;
                // Any SelPort other than 0 or 1 drives Ex as SelPort 1 does but inverts the Cd
                // rule: set when CdPort[SelAx, 1] is 0.
                if (fm1.CdPort[SelAx, 1] == 0)
                    r |= b1;
                else
                    r &= (b1 ^ 0xFF);
            }

            int ds = (SelAx >> 2) & 0x03;
            int jk = (1 << (SelAx & 0x03));
            // Only one axis bit is set in jk, so Write_PORT_PileUp takes exactly this one byte.
            byte[] port = new byte[] { (byte)r };

            Write_PORT_PileUp(ds, jk, port);
        }

        public void Inching(int SelAx, int SelPort)
        {
            // Queues, without sending, a four-frame sequence: mode 0x41 into PRMD, SelPort as the
            // value for RegW[1] (PRMV's write code 0x80), 100 into RegW[5] (PRFH, 0x82), then
            // command 0x51.
            uint x;

            x = 0x041;
            int ds = (SelAx >> 2) & 0x03;
            int jk = (1 << (SelAx & 0x03));
            Write_REG_PileUp(x, ds, jk, RegW[PRMD]);

            x = (uint)SelPort;
            Write_REG_PileUp(x, ds, jk, RegW[1]);

            x = 100;
            Write_REG_PileUp(x, ds, jk, RegW[5]);

            Write_COM_PileUp(ds, jk, 0x51);
        }

        public string GetStatusMessage(int SelAx)
        {
            // Composes a multi-line text from the last decoded status: a state line chosen by the
            // low four bits of RSTS, a drive line from bit 14 of MSTS, at most one line for SSTS
            // bits 3 to 7 (lowest set bit wins), and at most one error line for REST bits 0 to 10,
            // again lowest bit first. All strings come from Tun_str for the language fm1.Lng.
            string s;
            s = "";

            uint sts = fm1.SSTS[SelAx];
            uint sel = fm1.REGD[SelAx, RSTS] & 15;
            uint drv = (fm1.MSTS[SelAx] >> 14) & 0x1;
            uint err = fm1.REGD[SelAx, REST] & 0x7FF;

            //for tool tip message
            fm1.hTU.ToolTipType = 0;

            // Values 7, 9 and 15 have no case and show the unknown text.
            switch (sel)
            {
                case 0:
                    //Stop:
                    s = fm1.Tun_str[fm1.Lng, 1];
                    break;
                case 1:
                    s = fm1.Tun_str[fm1.Lng, 12];
                    break;
                case 2:
                    //ST:
                    s = fm1.Tun_str[fm1.Lng, 2];
                    break;
                case 3:
                    s = fm1.Tun_str[fm1.Lng, 13];
                    break;
                case 4:
                    s = fm1.Tun_str[fm1.Lng, 14];
                    break;
                case 5:
                    s = fm1.Tun_str[fm1.Lng, 15];
                    break;
                case 6:
                    //RIP:
                    s = fm1.Tun_str[fm1.Lng, 16];
                    break;
                case 8:
                    //PIRP:
                    s = fm1.Tun_str[fm1.Lng, 17];
                    break;
                case 10:
                    s = fm1.Tun_str[fm1.Lng, 4];
                    break;
                case 11:
                    s = fm1.Tun_str[fm1.Lng, 5];
                    break;
                case 12:
                    s = fm1.Tun_str[fm1.Lng, 6];
                    break;
                case 13:
                    s = fm1.Tun_str[fm1.Lng, 7];
                    break;
                case 14:
                    //UnSel:
                    s = fm1.Tun_str[fm1.Lng, 18];
                    break;
                default:
                    //Unknown:
                    s = fm1.Tun_str[fm1.Lng, 8];
                    break;
            }

            //Driving:
            if (drv == 0)
            {
                s += "\n" + fm1.Tun_str[fm1.Lng, 9];
            }
            else
            {
                s += "\n" + fm1.Tun_str[fm1.Lng, 10];
            }

            if ((sts & 0x08) != 0)
            {
                s += "\n" + fm1.Tun_str[fm1.Lng, 35];
            }
            else if ((sts & 0x10) != 0)
            {
                s += "\n" + fm1.Tun_str[fm1.Lng, 36];
            }
            else if ((sts & 0x20) != 0)
            {
                s += "\n" + fm1.Tun_str[fm1.Lng, 37];
            }
            else if ((sts & 0x40) != 0)
            {
                s += "\n" + fm1.Tun_str[fm1.Lng, 38];
            }
            else if ((sts & 0x80) != 0)
            {
                s += "\n" + fm1.Tun_str[fm1.Lng, 39];
            }

            //ErrorDetail:
            string keep = "\n" + fm1.Tun_str[fm1.Lng, 40] + "\n";
            // keep holds the error header; it is emitted only with the error line and then
            // emptied, so an empty keep afterwards means an error was shown, which switches
            // hTU.ToolTipType from 0 to 1.
            if ((err & 0x01) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 19];
                keep = "";
            }
            else if ((err & 0x02) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 20];
                keep = "";
            }
            else if ((err & 0x04) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 21];
                keep = "";
            }
            else if ((err & 0x08) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 22];
                keep = "";
            }
            else if ((err & 0x10) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 23];
                keep = "";
            }
            else if ((err & 0x20) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 24];
                keep = "";
            }
            else if ((err & 0x40) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 25];
                keep = "";
            }
            else if ((err & 0x80) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 26];
                keep = "";
            }
            else if ((err & 0x100) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 27];
                keep = "";
            }
            else if ((err & 0x200) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 28];
                keep = "";
            }
            else if ((err & 0x400) != 0)
            {
                s += "\n" + keep + fm1.Tun_str[fm1.Lng, 29];
                keep = "";
            }

            if (keep == "")
            {
                fm1.hTU.ToolTipType = 1;
            }
            return s;
        }

        //------------------------------
        // initial PCL module
        //------------------------------
        public void PCL_initial()
        {
            // Queues, without sending, RENV1 to RENV4 and the rmg setting (written through PRMG's
            // code) for every axis with UseDevNo set; that is five 18-byte frames per axis, and
            // the caller still has to call SendUsb.
            int ds, ax;

            //DeviceAll:
            for (int i = 0; i < Form1.MaxAxis; i++)
            {
                if (fm1.UseDevNo[i])
                {
                    ax = i;
                    ds = (ax >> 2) & 0x3;
                    int jk = 1 << (ax & 0x3);
                    //common parameter set:
                    Write_REG_PileUp(fm1.RENV[ax].renv1, ds, jk, RegW[RENV1]);
                    Write_REG_PileUp(fm1.RENV[ax].renv2, ds, jk, RegW[RENV2]);
                    Write_REG_PileUp(fm1.RENV[ax].renv3, ds, jk, RegW[RENV3]);
                    Write_REG_PileUp(fm1.RENV[ax].renv4, ds, jk, RegW[RENV4]);
                    Write_REG_PileUp(fm1.RENV[ax].rmg, ds, jk, RegW[PRMG]);
                }
            }
        }

        //--------------------
        //カウンタの読み取りメッセージ
        // (Reads the counter values)
        //--------------------
        public uint CounterReadPileUp(int num, int[] CrDs, int[] CrAx)
        {
            // Queues an RCUN1 read for entry num of the parallel CrDs and CrAx arrays and returns
            // its reply count, 2 plus 4 per axis.
            return Read_REG_PileUp(CrDs[num], CrAx[num], RegR[RCUN1]);
        }

        // byte convert
        [StructLayout(LayoutKind.Explicit)]
        public struct TBytes
        {
            /// <summary>
            /// All four bytes overlay Word, so writing Word and reading Byte0 to Byte3, or the
            /// reverse, converts without shifts; on a little-endian machine Byte0 is the low-order
            /// byte, matching the low-first order of the device data.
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
            /// Word shares offset 0 with Byte0, so Byte2 and Byte3 must be zeroed before filling
            /// only the low two bytes.
            /// </summary>
            [FieldOffset(0)]
            public uint Word;
        }
    }
}
