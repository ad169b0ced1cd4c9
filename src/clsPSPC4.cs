using System;
using System.Runtime.InteropServices;

namespace Detail_Motion
{
    // PSPC4 (DeviceType 0) 用の制御クラス
    // 4軸/チップ、4ポート、16bitレジスタ (PRMV 書込 0x80 / 読出 0xC0)
    // チップ資料が無い部分は PCL6240 に合わせている
    public class clsPSPC4
    {
        private Form1 fm1;

        [StructLayout(LayoutKind.Explicit)]
        public struct TBytes
        {
            [FieldOffset(0)]
            public Byte Byte0;

            [FieldOffset(1)]
            public Byte Byte1;

            [FieldOffset(2)]
            public Byte Byte2;

            [FieldOffset(3)]
            public Byte Byte3;

            [FieldOffset(0)]
            public UInt32 Word;
        }

        /* REG ADDRESS for Write */
        public const int RMV = 0;  // RW
        public const int PRMV = 1;  // RW
        public const int RFL = 2;  // RW  (プリレジスタなし、スタート直前に書く)
        public const int PRFL = 3;  // なし
        public const int RFH = 4;  // RW
        public const int PRFH = 5;  // RW
        public const int RUD = 6;  // RW
        public const int PRUD = 7;  // RW
        public const int RDR = 8;  // RW
        public const int PRDR = 9;  // RW
        public const int RMG = 10; // RW  (プリレジスタなし)
        public const int PRMG = 11; // なし
        public const int RDP = 12; // RW
        public const int PRDP = 13; // RW
        public const int RMD = 14; // RW
        public const int PRMD = 15; // RW

        /* REG ADDRESS for Read */
        public const int RCUN = 16; // R  (clsPCL.PickUpCounter/GetCounter は REGD[ax,16])

        public const int RENV1 = 17; // RW
        public const int RENV2 = 18; // RW

        public string[] RegName = new string[] { "RMV", "PRMV", "RFL", "PRFL", "RFH", "PRFH", "RUD", "PRUD", "RDR", "PRDR", "RMG", "PRMG", "RDP", "PRDP", "RMD", "PRMD", "RCUN", "RENV1", "RENV2" };
        public byte[] RegR = { 0xD0, 0xC0, 0xD1, 0x00, 0xD2, 0xC2, 0xD3, 0xC3, 0xD4, 0xC4, 0xD5, 0x00, 0xD6, 0xC6, 0xD7, 0xC7, 0xDA, 0xD8, 0xD9 };
        public byte[] RegW = { 0x90, 0x80, 0x91, 0x00, 0x92, 0x82, 0x93, 0x83, 0x94, 0x84, 0x95, 0x00, 0x96, 0x86, 0x97, 0x87, 0x00, 0x98, 0x99 };
        /* REG_D の並び (EditPattern.Start.cs): rmv, rfl, rfh, rur, rdr, rdp, rmd */
        public int[] WriteOrder = { PRMV, RFL, PRFH, PRUD, PRDR, PRDP, PRMD };
        public uint[] PreRFL = new uint[Form1.MaxAxis];  /* RFL 保管 (スタート時に書く) */

        public clsPSPC4() {
            ;
        }
        public clsPSPC4(Form1 f) {
            fm1 = f;
        }

        /* -------------------------------------------------*/
        /*     パルス発生のためのデータを計算                                    	*/
        /* --------------------------------------------------*/
        public UInt32 CulcRegs(clsPCL fmx, int SelAxisNumber, int ParametorNumber)
        {
            UInt32 ans, rx, ry;
            long rd;
            double sx, ax;
            UInt32 pps, hzt, fl, fh, pps1, AccT, DecT;
            UInt32 P_CtSP = 0, P_ACP = 0, P_DCP = 0, L_TortalP = 0, L_LowH = 0, L_PPS1 = 0, L_DP1 = 0, L_DP3 = 0;
            UInt32 rmg;

            pps = 0;
            fmx.GetREGs(fm1, SelAxisNumber, ParametorNumber, ref P_CtSP, ref L_LowH, ref L_DP1, ref L_DP3,
                    ref L_PPS1, ref P_ACP, ref P_DCP, ref L_TortalP);

            fl = fm1.PAR[SelAxisNumber, ParametorNumber].fl;
            fh = fm1.PAR[SelAxisNumber, ParametorNumber].fh;
            AccT = fm1.PAR[SelAxisNumber, ParametorNumber].AccT;
            DecT = fm1.PAR[SelAxisNumber, ParametorNumber].DecT;
            UInt32 BK_RMR = 0;
            int nm = fm1.PAR[SelAxisNumber, ParametorNumber].mod;
            bool cw = fm1.PAR[SelAxisNumber, ParametorNumber].cw;
            /* PRMV は16bit */
            if (P_CtSP > 65535)
            {
                pps = 12;
                goto Exit1;
            }
            BK_RMR = fm1.RENV[SelAxisNumber].rmd & 0xFFFFFFF0U;
            if (!cw && nm != 3)
                BK_RMR |= 0x8;

            switch (nm)
            {
                case 0:
                    L_TortalP = BK_RMR | 0x2;
                    break;
                case 1:
                case 2:
                    /* 原点センサー ポート番号とレベル */
                    UInt32 pp = fm1.PAR[SelAxisNumber, ParametorNumber].mod_sub;
                    UInt32 nt, vc;
                    nt = ((pp & 0x3U) << 4);
                    vc = ((pp & 0x10U) << 2);
                    L_TortalP = BK_RMR | vc | nt | 0x4;
                    fm1.RENV[SelAxisNumber].renv2 |= 0x2000;
                    DecT = 0;
                    break;
                case 3:
                    /* タイマー (ms) */
                    L_TortalP = BK_RMR | 0x3;
                    fh = 1000;
                    AccT = 0;
                    DecT = 0;
                    break;
                default:
                    L_TortalP = BK_RMR | 0x2;
                    break;
            }
            if (fh == 0 || fl == 0)
            {
                if (((fm1.PAR[SelAxisNumber, ParametorNumber].no_dat & 0x2) == 0) && fh == 0) pps = 1;
                if (((fm1.PAR[SelAxisNumber, ParametorNumber].no_dat & 0x4) == 0) && fl == 0) pps = 1;
                L_DP3 = L_DP1 = 0;
            }
            else
            {
                hzt = 3276700;
                if (fh > hzt && nm != 3)
                {
                    pps = 2;
                    goto Exit1;
                }
                if (fl > hzt && nm != 3)
                {
                    pps = 2;
                    goto Exit1;
                }
                if (fl >= fh)
                {
                    pps = 3;
                    goto Exit1;
                }

                if (fh > fm1.LPsel[SelAxisNumber] && nm != 3)
                {
                    pps = 9;
                    goto Exit1;
                }
                if (fl > fm1.LPsel[SelAxisNumber] && nm != 3)
                {
                    pps = 10;
                    goto Exit1;
                }

                if (fl > fh)
                    pps1 = fl;
                else
                    pps1 = fh;

                /* 倍率 (RMG) の選択 */
                if (pps1 < 32767)
                {
                    L_LowH = 299; rmg = 1;
                }
                else if (pps1 < 65534)
                {
                    L_LowH = 149; rmg = 2;
                }
                else if (pps1 < 163835)
                {
                    L_LowH = 59; rmg = 5;
                }
                else if (pps1 < 327670)
                {
                    L_LowH = 29; rmg = 10;
                }
                else if (pps1 < 655340)
                {
                    L_LowH = 14; rmg = 20;
                }
                else if (pps1 < 1638350)
                {
                    L_LowH = 5; rmg = 50;
                }
                else
                {
                    L_LowH = 2; rmg = 100;
                }

                if (fl < rmg && nm != 1)
                {
                    pps = 4;
                    goto Exit1;
                }

                L_DP1 = fl / rmg;
                L_DP3 = fh / rmg;

                /* 加減速レート */
                if (AccT != 0)
                    sx = AccT * 9830.4 / ((double)L_DP3 - L_DP1) - 1;
                else
                    sx = 1;
                if (DecT != 0)
                    ax = DecT * 9830.4 / ((double)L_DP3 - L_DP1) - 1;
                else
                    ax = 0;

                L_PPS1 = (UInt32)sx;
                P_ACP = (UInt32)ax;

                if (L_PPS1 > 65535)
                {
                    pps = 5;
                    goto Exit1;
                }
                else if (P_ACP > 65535)
                {
                    pps = 6;
                    goto Exit1;
                }

                rx = L_DP3 * L_DP3 - L_DP1 * L_DP1;	// (RFH*RFH) -  (RFL*RFL)

                if (AccT != 0)
                    sx = rx * ((double)L_PPS1 + 1) / (((double)L_LowH + 1) * 65536.0);
                else
                    sx = 0;
                if (DecT != 0)
                    ax = rx * ((double)P_ACP + 1) / (((double)L_LowH + 1) * 65536.0);
                else
                    ax = 0;
                rx = (UInt32)sx;
                ry = (UInt32)ax;
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP = rx;
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP = ry;
                P_DCP = (UInt32)ax;     // 減速開始点 (PRDP)

                ans = P_CtSP - rx - ry;
                if (nm != 1 && nm != 2)
                    if ((int)ans < 0)
                    {
                        pps = 7;
                        goto Exit1;
                    }

                fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstP = ans;

                /* スタートコマンド */
                if (rx > 0)
                {
                    fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x53;
                }
                else if (ry != 0)
                {
                    fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x52;
                }
                else
                {
                    fm1.REGs[SelAxisNumber, ParametorNumber].r_com = 0x51;
                }

                sx = L_DP3 * 300.0 / ((double)L_LowH + 1);
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_TopSpeed = (UInt32)sx;

                rd = (long)(ans * 1.0 / sx * 1000.0);
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstT = (UInt32)rd;

                sx = L_DP1 * 300.0 / ((double)L_LowH + 1);
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_LowSpeed = (UInt32)sx;

                rx = L_DP3 - L_DP1;		// 加減速変化分取得

                if ((AccT > 0) && (fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP != 0))
                    sx = rx * ((double)L_PPS1 + 1) / 9830.4;
                else
                    sx = 0;
                if ((DecT > 0) && (fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP != 0))
                {
                    if (P_ACP != 0)
                        ax = rx * ((double)P_ACP + 1) / 9830.4;
                    else
                        ax = sx;
                }
                else
                    ax = 0;

                fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccT = (UInt32)sx;
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecT = (UInt32)ax;

                fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT =
                    (UInt32)sx + (UInt32)ax + (UInt32)rd;

                if (nm == 1 || nm == 2)
                {
                    P_CtSP = fm1.PAR[SelAxisNumber, ParametorNumber].push;
                }

                fmx.SetREGs(fm1, SelAxisNumber, ParametorNumber, P_CtSP, L_LowH, L_DP1, L_DP3,
                                L_PPS1, P_ACP, P_DCP, L_TortalP);
                goto End_Pr;
            }
        Exit1:

            if (fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccP > 0 || fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecP != 0)
            {
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_AccT = AccT;
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_DecT = DecT;
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT = AccT + DecT;
            }
            else
            {
                double btt = (double)(1000.0 / fh);
                UInt32 ctt = (UInt32)btt * P_CtSP;
                if (ctt < 100)
                    ctt = 100;

                fm1.CULCs[SelAxisNumber, ParametorNumber].c_ConstT = ctt;
                fm1.CULCs[SelAxisNumber, ParametorNumber].c_TortalT = ctt;
            }

            fmx.SetREGs(fm1, SelAxisNumber, ParametorNumber, P_CtSP, L_LowH, L_DP1, L_DP3,
                            L_PPS1, P_ACP, P_DCP, L_TortalP);

        End_Pr:;
            UInt32 rw;
            rw = fm1.ParaErr[SelAxisNumber, ParametorNumber] & 0xFFFFFF00U;
            rw |= pps & 0xFFU;
            fm1.ParaErr[SelAxisNumber, ParametorNumber] = rw;
            return (rw);
        }

        /* -------------------------------------------------*/
        /*     ポートの属性をチェック                       */
        /* --------------------------------------------------*/
        public void PortAttribute_check(int SelAx)
        {
            uint ax;
            int rh;
            bool st;

            ax = fm1.RENV[SelAx].renv1;
            rh = (int)(ax & 0xFF00) >> 8;

            for (int n = 0; n < 4; n++)
            {
                st = false;
                if ((rh & 3) == 1) st = true;
                fm1.OutPort[SelAx, n] = st;
                rh >>= 2;
            }
        }

        /* -------------------------------------------------*/
        /*     出力ポジションポートコンボボックスを設定      */
        /* --------------------------------------------------*/
        public void SetPoditionPortComboBox(int SelAx, System.Windows.Forms.ComboBox cb)
        {
            uint ax;
            int n;
            int m;

            ax = fm1.RENV[SelAx].renv1;
            cb.Items.Clear();
            for (n = 0, m = 0x300; n < fm1.hPCL.DevicePorts[fm1.DeviceType]; n++)
            {
                if ((ax & m) == 0)
                {
                    Form1.CmbObject sj = new Form1.CmbObject(n, fm1.hEP.MakePoditionSignal(n));
                    cb.Items.Add(sj);
                }
                m <<= 2;
            }
        }

        /* -------------------------------------------------*/
        /*     スタートポートコンボボックスを設定            */
        /* --------------------------------------------------*/
        public void SetStartPortComboBox(System.Windows.Forms.ComboBox cb)
        {
            uint ax;
            int n;
            int ds, bb, ex;
            int m, kx;

            cb.Items.Clear();
            for (n = 0; n < 4; n++)
            {
                int nd = fm1.NowSelAxis[n];
                if (nd < 0) continue;
                ax = fm1.RENV[nd].renv1;
                for (m = 0x300, kx = 0; kx < fm1.hPCL.DevicePorts[fm1.DeviceType]; kx++)
                {
                    if ((ax & m) == 0)
                    {
                        ds = (nd >> 2) & 3;
                        bb = nd & 3;
                        ex = (nd << 3) | kx;
                        Form1.CmbObject sj = new Form1.CmbObject(ex, fm1.hEP.MakeStartSignal(ds, bb, kx));
                        cb.Items.Add(sj);
                    }
                    m <<= 2;
                }
            }
        }

        /* -------------------------------------------------*/
        /*     パイルアップキャンセル                             */
        /* --------------------------------------------------*/
        public void SendImmediate_PileUp()
        {
            fm1.PileUpBuffer[fm1.index++] = 0x87;
        }

        /* -------------------------------------------------*/
        /*     選択軸の数                                   */
        /* --------------------------------------------------*/
        private int AxisCount(int jk)
        {
            int m, uc, kuc;
            kuc = 0;
            for (m = 0, uc = 0x01; m < 4; m++)
            {
                if ((jk & uc) == uc) kuc++;
                uc <<= 1;
            }
            return (kuc);
        }

        /* -------------------------------------------------*/
        /*     フレームの開始 (CS=L) と転送指定             */
        /* --------------------------------------------------*/
        private void Frame_Start(byte op, int len)
        {
            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x10;
            fm1.PileUpBuffer[fm1.index++] = 0x0B;

            /* 0x11:書込のみ 0x35:書込/読出 */
            fm1.PileUpBuffer[fm1.index++] = op;
            /* Data translate length (len+1 Byte) */
            fm1.PileUpBuffer[fm1.index++] = (byte)len;
            fm1.PileUpBuffer[fm1.index++] = 0x00;
        }

        /* -------------------------------------------------*/
        /*     フレームの終了 (CS=H を2回)                  */
        /* --------------------------------------------------*/
        private void Frame_End()
        {
            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x0B;

            fm1.PileUpBuffer[fm1.index++] = 0x80;
            fm1.PileUpBuffer[fm1.index++] = 0x18;
            fm1.PileUpBuffer[fm1.index++] = 0x0B;
        }

        /* -------------------------------------------------*/
        /*     パイルアップステータス取得コマンドを作成   	*/
        /* --------------------------------------------------*/
        public UInt32 Read_Status_PileUp(int ds, int jk)
        {
            int n, kuc;
            UInt32 sw;
            if (jk > 0)
            {
                kuc = AxisCount(jk);
                sw = 1;
                Frame_Start(0x35, kuc * 2);

                /* Target device of a command (0x10:ステータス) */
                fm1.PileUpBuffer[fm1.index++] = (byte)(0x10 | (ds << 6) | jk);
                for (n = 0; n < kuc; n++)
                {
                    fm1.PileUpBuffer[fm1.index++] = 0x00;
                    fm1.PileUpBuffer[fm1.index++] = 0x00;
                    sw += 2;
                }
                Frame_End();
            }
            else
                sw = 0;
            return (sw);
        }

        /* -------------------------------------------------*/
        /*     パイルアップポートステータス取得コマンドを作成 */
        /* --------------------------------------------------*/
        public UInt32 Read_Port_PileUp(int ds, int jk)
        {
            int n, kuc;
            UInt32 sw;
            if (jk > 0)
            {
                kuc = AxisCount(jk);
                sw = 1;
                Frame_Start(0x35, kuc);

                /* Target device of a command (0x30:ポート読出) */
                fm1.PileUpBuffer[fm1.index++] = (byte)(0x30 | (ds << 6) | jk);
                for (n = 0; n < kuc; n++)
                {
                    fm1.PileUpBuffer[fm1.index++] = 0x00;
                    sw += 1;
                }
                Frame_End();
            }
            else
                sw = 0;
            return (sw);
        }

        /* -------------------------------------------------*/
        /*     パイルアップレジスタ取得コマンドを作成       */
        /* --------------------------------------------------*/
        public UInt32 Read_REG_PileUp(int ds, int jk, int comm)
        {
            int n, kuc;
            UInt32 sw;
            if (jk > 0)
            {
                kuc = AxisCount(jk);
                sw = 2;
                Frame_Start(0x35, kuc * 2 + 1);

                /* Target device of a command */
                fm1.PileUpBuffer[fm1.index++] = (byte)(jk | (ds << 6));
                fm1.PileUpBuffer[fm1.index++] = (byte)comm;
                for (n = 0; n < kuc; n++)
                {
                    fm1.PileUpBuffer[fm1.index++] = 0x00;
                    fm1.PileUpBuffer[fm1.index++] = 0x00;
                    sw += 2;
                }
                Frame_End();
            }
            else sw = 0;
            return (sw);
        }

        /* -------------------------------------------------*/
        /* 	制御軸のステータスを取得         	*/
        /* --------------------------------------------------*/
        public void PickUpStatus_port(int Selax, int ofset, ref byte[] ReadBuffer)
        {
            TBytes dt;

            dt = new TBytes();
            dt.Byte0 = ReadBuffer[ofset++];
            dt.Byte1 = ReadBuffer[ofset++];
            fm1.MSTS[Selax] = dt.Word;

            fm1.PORT[Selax] = ReadBuffer[ofset + 1];
        }

        /* -------------------------------------------------*/
        /* 	ステータスを取得                         	*/
        /* --------------------------------------------------*/
        public void PickUpStatus_port_ds(int ds, int ax, ref int ofset, ref byte[] ReadBuffer)
        {
            TBytes dt;
            int n, m, id, kz;
            int[] bp = new int[4];

            dt = new TBytes();

            kz = 0;
            for (m = 0x01, n = 0; m < 0x10; m <<= 1, n++)
            {
                if ((ax & m) != 0)
                {
                    id = (ds << 2) | n;
                    dt.Byte0 = ReadBuffer[ofset++];
                    dt.Byte1 = ReadBuffer[ofset++];
                    fm1.MSTS[id] = dt.Word;
                    bp[kz++] = id;
                }
            }
            /* ポート読出のヘッダー分 */
            ofset++;
            for (m = 0; m < kz; m++)
            {
                fm1.PORT[bp[m]] = ReadBuffer[ofset++];
            }
        }

        /* -------------------------------------------------*/
        /* 	レジスタ取得データを保管         	*/
        /* --------------------------------------------------*/
        public void PickUpRegdat(int SelAx, int TargetReg, ref int ofset,
            ref byte[] ReadBuffer)
        {
            TBytes dt;

            dt = new TBytes();
            dt.Byte0 = ReadBuffer[ofset++];
            dt.Byte1 = ReadBuffer[ofset++];
            fm1.REGD[SelAx, TargetReg] = dt.Word;
        }

        /* -------------------------------------------------*/
        /******* 全行、パイルアップ取得コマンド実行    *******/
        /* --------------------------------------------------*/
        public FTD2XX_NET.FTDI.FT_STATUS Read_STATUS_PORT_ControllAll(ref byte[] ReadBuffer)
        {
            UInt32 bytes;
            FTD2XX_NET.FTDI.FT_STATUS ftRet3 = FTD2XX_NET.FTDI.FT_STATUS.FT_OK;

            bytes = 0;
            for (int cnt = 0; cnt < fm1.ControlCnt; cnt++)
            {
                /* ステータス、ポート情報を取得する */
                bytes += Read_Status_PileUp(fm1.ControlDs[cnt], fm1.ControlAx[cnt]);
                bytes += Read_Port_PileUp(fm1.ControlDs[cnt], fm1.ControlAx[cnt]);
            }
            SendImmediate_PileUp();
            ftRet3 = SendUsb();
            if (ftRet3 == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                ftRet3 = fm1.hFTDI.LSI_Read_first(ref ReadBuffer, ref bytes);
                if (ftRet3 == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                {
                    int jy = 1;
                    for (int ofx = 0; ofx < fm1.ControlCnt; ofx++)
                    {
                        /* ステータスとポートをバッファに格納 */
                        PickUpStatus_port_ds(fm1.ControlDs[ofx], fm1.ControlAx[ofx],
                            ref jy, ref ReadBuffer);
                        jy++;
                    }
                }
            }
            return (ftRet3);
        }

        /* -------------------------------------------------*/
        /******* タイマー処理でのパイルアップ取得コマンド実行    *******/
        /* --------------------------------------------------*/
        public FTD2XX_NET.FTDI.FT_STATUS Read_STATUS_PORT_TimerAll(ref byte[] ReadBuffer)
        {
            UInt32 bytes;
            FTD2XX_NET.FTDI.FT_STATUS ftRet3 = FTD2XX_NET.FTDI.FT_STATUS.FT_OK;

            bytes = 0;
            fm1.index = 0;
            for (int cnt = 0; cnt < Form1.MaxAxis; cnt++)
            {
                if (fm1.UseDevNo[cnt])
                {
                    int ds = (cnt >> 2) & 3;
                    int jx = 1 << (cnt & 3);

                    /* ステータス、ポート情報を取得する */
                    bytes += Read_Status_PileUp(ds, jx);
                    bytes += Read_Port_PileUp(ds, jx);
                }
            }
            SendImmediate_PileUp();
            ftRet3 = SendUsb();
            if (ftRet3 == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                ftRet3 = fm1.hFTDI.LSI_Read_first(ref ReadBuffer, ref bytes);
                if (ftRet3 == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                {
                    for (int ofx = 0, jy = 1; ofx < Form1.MaxAxis; ofx++)
                    {
                        if (fm1.UseDevNo[ofx])
                        {
                            /* ステータスとポートをバッファに格納 */
                            PickUpStatus_port(ofx, jy, ref ReadBuffer);
                            jy += 5;
                        }
                    }
                }
            }
            return (ftRet3);
        }

        /* -------------------------------------------------*/
        /*     パイルアップレジスタ書込コマンドを作成       */
        /* --------------------------------------------------*/
        public void Write_REG_PileUp(UInt32 RegD, int ds, int jk, byte comm)
        {
            TBytes rw;

            rw = new TBytes();
            rw.Word = RegD;

            Frame_Start(0x11, 0x03);

            /* Target device of a command */
            fm1.PileUpBuffer[fm1.index++] = (byte)(jk | (ds << 6));
            /* Command */
            fm1.PileUpBuffer[fm1.index++] = comm;
            /* DATA (16bit LE) */
            fm1.PileUpBuffer[fm1.index++] = rw.Byte0;
            fm1.PileUpBuffer[fm1.index++] = rw.Byte1;

            Frame_End();
        }

        /* -------------------------------------------------*/
        /*     パイルアップコマンドを送る                       */
        /* --------------------------------------------------*/
        public void Write_COM_PileUp(int ds, int jk, byte comm)
        {
            Frame_Start(0x11, 0x01);

            /* Target device of a command */
            fm1.PileUpBuffer[fm1.index++] = (byte)(jk | (ds << 6));
            /* Command */
            fm1.PileUpBuffer[fm1.index++] = comm;

            Frame_End();
        }

        /* -------------------------------------------------*/
        /******* 全行、パイルアップポート出力コマンド実行    *******/
        /* --------------------------------------------------*/
        public void Write_PORT_PileUp(int ds, int jks, byte[] port)
        {
            int k, kuc;
            if (jks > 0)
            {
                kuc = AxisCount(jks);
                Frame_Start(0x11, kuc);

                /* Target device of a command (0x20:ポート書込) */
                fm1.PileUpBuffer[fm1.index++] = (byte)(0x20 | jks | (ds << 6));
                for (k = 0; k < kuc; k++)
                {
                    fm1.PileUpBuffer[fm1.index++] = port[k];
                }

                Frame_End();
            }
        }

        /* -------------------------------------------------*/
        /******* コマンドをPSPC4に送る *******/
        /* --------------------------------------------------*/
        public FTD2XX_NET.FTDI.FT_STATUS SendUsb()
        {
            FTD2XX_NET.FTDI.FT_STATUS wRet;
            if (fm1.index > 0)
            {
                wRet = fm1.hFTDI.LSI_Write(fm1.PileUpBuffer, fm1.index);
                fm1.index = 0;
            }
            else
            {
                wRet = FTD2XX_NET.FTDI.FT_STATUS.FT_OTHER_ERROR; /* no run */
            }
            return (wRet);
        }

        /* -------------------------------------------------*/
        /* 	停止検出         	*/
        /* --------------------------------------------------*/
        public bool StopCheck(int SelAx)
        {
            bool rw;
            rw = false;
            if ((fm1.MSTS[SelAx] & 0x373) == 0)
            {
                rw = true;
            }
            return (rw);
        }

        /* -------------------------------------------------*/
        /*     各軸のパイルアップレジスタ書込コマンドを作成 	*/
        /*     RFL はプリレジスタが無いので保管してスタート時に書く */
        /* --------------------------------------------------*/
        public void OneSet_REG_PileUp(ref int dp, int ds, int jk, int SelAx)
        {
            int n;
            for (n = 0; n < 7; n++)
            {
                if (WriteOrder[n] == RFL)
                {
                    PreRFL[SelAx] = fm1.hEP.REG_D[dp++];
                }
                else
                {
                    Write_REG_PileUp(fm1.hEP.REG_D[dp++], ds, jk, RegW[WriteOrder[n]]);
                }
            }
        }

        /* -------------------------------------------------*/
        /*     スタートする実行軸の RFL を書く              */
        /*     StGo[n] : 実行軸 n (hEP.ExeSelAxis[n]) がスタート */
        /* --------------------------------------------------*/
        public void Rfl_REG_PileUp(bool[] StGo)
        {
            for (int n = 0; n < StGo.Length && n < fm1.hEP.ExeAxisCnt; n++)
            {
                if (StGo[n])
                {
                    int jk = fm1.hEP.ExeSelAxis[n];
                    int ds = (jk >> 2) & 3;
                    int ap = 1 << (jk & 3);
                    Write_REG_PileUp(PreRFL[jk], ds, ap, RegW[RFL]);
                    StGo[n] = false;
                }
            }
        }

        /* -------------------------------------------------*/
        /* 入力ポートの属性を解析	*/
        /* --------------------------------------------------*/
        public string GetPortAttribute(int SelAx, int ps)
        {
            string ss;
            int shift;
            UInt32 wx;

            ss = "OUT";

            shift = 8 + ps * 2;
            wx = fm1.RENV[SelAx].renv1 >> shift;
            if ((wx & 3) == 0)
            {
                ss = "IN";
            }
            return (ss);
        }

        /* -------------------------------------------------*/
        /*	入出力ポートの変更         	*/
        /* -------------------------------------------------*/
        public void ChangeEx(int SelAx, int SelPort, bool init)
        {
            int ax;
            int p_ex;
            int p_ac;
            int ds, ap;
            byte[] port = new byte[1];

            ax = fm1.PORT[SelAx];
            if (init)
            {
                ax = (int)fm1.RENV[SelAx].port;
            }
            p_ex = 1 << fm1.ExPort[SelAx, 0];
            p_ac = 1 << fm1.CdPort[SelAx, 0];
            if (fm1.ExPort[SelAx, 2] == 0) p_ex = 0;
            if (fm1.CdPort[SelAx, 2] == 0) p_ac = 0;

            if (SelPort == 0)
            {
                /* 励磁 ON */
                if (fm1.ExPort[SelAx, 1] == 0)
                {
                    ax |= p_ex;
                }
                else
                {
                    ax &= ~p_ex;
                }

                if (fm1.CdPort[SelAx, 1] == 0)
                {
                    ax &= ~p_ac;
                }
                else
                {
                    ax |= p_ac;
                }
            }
            else if (SelPort == 1)
            {
                /* 励磁 OFF */
                if (fm1.ExPort[SelAx, 1] == 0)
                {
                    ax &= ~p_ex;
                }
                else
                {
                    ax |= p_ex;
                }

                if (fm1.CdPort[SelAx, 1] == 0)
                {
                    ax &= ~p_ac;
                }
                else
                {
                    ax |= p_ac;
                }
            }
            else
            {
                /* 電流ダウン */
                if (fm1.ExPort[SelAx, 1] == 0)
                {
                    ax &= ~p_ex;
                }
                else
                {
                    ax |= p_ex;
                }

                if (fm1.CdPort[SelAx, 1] == 0)
                {
                    ax |= p_ac;
                }
                else
                {
                    ax &= ~p_ac;
                }
            }

            ds = (SelAx >> 2) & 3;
            ap = 1 << (SelAx & 3);
            port[0] = (byte)ax;
            Write_PORT_PileUp(ds, ap, port);
        }

        /* -------------------------------------------------*/
        /*	インチング (SelPort: パルス数、負は CCW) 	*/
        /* -------------------------------------------------*/
        public void Inching(int SelAx, int SelPort)
        {
            uint s_tmr;
            int ds, ap;
            s_tmr = 2;
            if (SelPort < 0)
            {
                SelPort = 0 - SelPort;
                s_tmr = 10;
            }

            ds = (SelAx >> 2) & 3;
            ap = 1 << (SelAx & 3);

            Write_REG_PileUp(s_tmr, ds, ap, RegW[PRMD]);
            Write_REG_PileUp((UInt32)SelPort, ds, ap, RegW[PRMV]);	/* PRMV   */
            Write_REG_PileUp(100, ds, ap, RegW[PRFH]);	/* PRFH   */
            Write_COM_PileUp(ds, ap, 0x51);
        }

        /* -------------------------------------------------*/
        /* 	ステータスメッセージ 	*/
        /* -------------------------------------------------*/
        public string GetStatusMessage(int SelAx)
        {
            string tx;
            UInt32 rx, ry;
            rx = (fm1.MSTS[SelAx] >> 4) & 0x07;
            ry = (fm1.MSTS[SelAx] >> 8) & 0x03;

            /* 動作状態 Tun_str[1..8] */
            tx = fm1.Tun_str[fm1.Lng, 1 + (int)rx];

            if (ry == 0 || ry == 1)
            {
                tx += "\n" + fm1.Tun_str[fm1.Lng, 9];
            }
            else
            {
                tx += "\n" + fm1.Tun_str[fm1.Lng, 10];
            }
            return tx;
        }

        /* -------------------------------------------------*/
        /* 	PSPC4の初期化         	*/
        /* -------------------------------------------------*/
        public void PCL_initial()
        {
            int ds, ap;

            for (int cnt = 0; cnt < Form1.MaxAxis; cnt++)
            {
                if (fm1.UseDevNo[cnt])
                {
                    ds = (cnt >> 2) & 3;
                    ap = 1 << (cnt & 3);
                    Write_REG_PileUp(fm1.RENV[cnt].renv1, ds, ap, RegW[RENV1]);	/* Renv1   */
                    Write_REG_PileUp(fm1.RENV[cnt].renv2, ds, ap, RegW[RENV2]);	/* Renv2   */
                }
            }
        }

        /* -------------------------------------------------*/
        /* 	カウンター読み込み         	*/
        /* -------------------------------------------------*/
        public UInt32 CounterReadPileUp(int num, int[] CrDs, int[] CrAx)
        {
            Write_COM_PileUp(CrDs[num], CrAx[num], 0x24);
            return Read_REG_PileUp(CrDs[num], CrAx[num], RegR[RCUN]);
        }
    }
}
