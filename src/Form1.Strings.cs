using System;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        // 表示文字列 [Lng, n] (0:日本語 1:English)
        public string[,] Mess_str = new string[2, 120];
        public string[,] Tun_str = new string[2, 60];
        public string[,] Para_str = new string[2, 40];
        public string[,] menu1_str = new string[2, 40];
        public string[,] PopMenu_str = new string[2, 12];
        public string[,] EnvSet_str = new string[2, 13];
        public string[,] Culc_str = new string[2, 256];
        public string[,] Err2_str = new string[2, 21];
        // 軸名 (unit*4+axis)
        public string[] list_str = new string[MaxAxis];

        public void SetInitial()
        {
            for (int i = 0; i < MaxAxis; i++)
            {
                list_str[i] = "DS" + (i >> 2) + "-" + (i & 3);
            }
        }

        public void SelLanuageSelect()
        {
        }

        public void SetFormMenu()
        {
        }

        /// <summary>
        /// 言語の切り替え
        /// </summary>
        private void Menu_language_Click(object sender, EventArgs e)
        {
            Lng = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
            SetInitial();
            SelLanuageSelect();
            SetFormMenu();
            SetSelectedDevices();
            Tuning_ReBuilde();
        }

        public void Tuning_ReBuilde()
        {
            if (hTU != null && !hTU.IsDisposed)
            {
                hTU.GridReBuild();
            }
        }
    }
}
