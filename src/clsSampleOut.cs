using System;

namespace Detail_Motion
{
    // サンプルソース出力
    public class clsSampleOut
    {
        private Form1 fm1;

        public clsSampleOut(Form1 f)
        {
            fm1 = f;
        }
        public bool Generate_CS_Source() { return false; }
        public bool Generate_Cpp_Source() { return false; }
        public bool CS_CopySource(ref string path) { return false; }
        public bool Cpp_CopySource(ref string path) { return false; }
    }
}
