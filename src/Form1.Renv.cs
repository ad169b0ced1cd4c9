using System;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        public void SetRenvInfo_()
        {
        }

        public void RenvInitial()
        {
        }

        public void LaunchRenvSet()
        {
        }
    }
}
