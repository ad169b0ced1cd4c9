using System;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        /// <summary>
        /// ボードへ接続し LSI を検出する
        /// </summary>
        public void ConectCheck()
        {
        }

        /// <summary>
        /// 接続中の状態とポートの読み出し
        /// </summary>
        private void MonitorStatus()
        {
        }
    }
}
