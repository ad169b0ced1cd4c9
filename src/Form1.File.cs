using System;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        /// <summary>
        /// 新規パターン: 全軸を1命令の初期状態にする
        /// </summary>
        public void InitialOrder()
        {
            for (int ax = 0; ax < MaxAxis; ax++)
            {
                Par_Count[ax] = 1;
                Par_point[ax] = 0;
                OrderPoint[ax] = 0;
                for (int j = 0; j < MaxParam; j++)
                {
                    Order[ax, j] = j;
                    FreeOrder[ax, j] = (j == 0);
                    CULCs[ax, j] = new CULC();
                    REGs[ax, j] = new REGS();
                }
                Clear_parameter(ax, 0, def_exc, (byte)RENV[ax].port);
                hPCL.CulcRegs(this, ax, 0);
            }
            for (int n = 0; n < MaxNotify; n++)
            {
                InterP[n].SelAxis = -1;
            }
            Modfy = 0;
        }

        /// <summary>
        /// 命令を初期値にする
        /// </summary>
        public void Clear_parameter(int ax, int num, byte exc, byte port)
        {
            PARAMs p = new PARAMs();
            p.mod = 1;
            p.InterNum = -1;
            p.exc = exc;
            p.port = port;
            p.label = "";
            p.comm = "";
            p.jumpTo = "";
            p.cw = true;
            p.rmv = def_rmv;
            p.fl = (uint)Math.Max(1, LPsel[ax] / 100);
            p.fh = (uint)Math.Max(2, LPsel[ax] / 10);
            p.AccT = 100;
            p.DecT = 100;
            PAR[ax, num] = p;
            ParaErr[ax, num] = 0;
        }

        public int Menu_Load_sub(ref string fn)
        {
            return 999;
        }

        public void After_FileLoad(int result)
        {
        }

        public void Select_SaveFileName()
        {
        }

        public void Mneu_Overwrite_sub()
        {
        }

        public void DragDropDileLoad(DragEventArgs e)
        {
        }

        public bool CheckSourceChange()
        {
            return true;
        }
    }
}
