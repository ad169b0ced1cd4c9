using System;

namespace Detail_Motion
{
    // パターン実行スレッド
    public class clsTHREAD
    {
        private Form1 fm1;
        public bool[] StWait = new bool[4];
        public int[] sw_time = new int[4];
        public bool[] ExeNow = new bool[4];

        public clsTHREAD(Form1 f)
        {
            fm1 = f;
        }
        public void InitVariable() { }
    }
}
