using System;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        /// <summary>
        /// 調整画面からの要求を実行する
        /// </summary>
        private void TuningRequest()
        {
        }

        public void CopyPort(bool[] rows)
        {
        }

        public void UndoPort(bool[] rows)
        {
        }
    }
}
