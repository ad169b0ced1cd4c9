/*
 * Edits the environment of one axis (fm1.SetRenvAxis), or of all axes when fm1.SetRenvByAll:
 * speed limit, lower speed line, environment registers, time limits and the EX/CD ports. OK
 * writes the values into the main form's staging arrays (*_ext) the way a loaded .rnv file does,
 * and LLsel directly, then closes with DialogResult.OK; Form1.LaunchRenvSet applies them. Cancel
 * changes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Detail_Motion
{
    /// <summary>
    /// 環境設定画面
    /// </summary>
    public partial class RenvSet : Form
    {
        /* メインフォームのポインタ */
        private Form1 fm1;

        // 項目名 (並びは .rnv ファイルと同じ、LLsel のみファイルに無い)
        private static readonly string[] names = { "LPsel", "LLsel",
            "renv1", "renv2", "renv3", "renv4", "renv5", "renv6", "renv7", "rmg", "rmd", "port",
            "tle", "org", "sig", "ntf",
            "EX port", "EX level", "EX use", "CD port", "CD level", "CD use" };

        private TextBox[] tx = new TextBox[names.Length];

        public RenvSet()
        {
            InitializeComponent();
        }

        /* メインフォームの呼び出し */
        public RenvSet(Form1 f)
        {
            InitializeComponent();
            fm1 = f;
        }

        /// <summary>
        /// 軸の現在値を項目の並びで返す
        /// </summary>
        private long[] GetValues(int ax)
        {
            Form1.renvs_parametors r = fm1.RENV[ax];
            Form1.TimeUps t = fm1.TimeUp[ax];
            return new long[] { fm1.LPsel[ax], fm1.LLsel[ax],
                r.renv1, r.renv2, r.renv3, r.renv4, r.renv5, r.renv6, r.renv7, r.rmg, r.rmd, r.port,
                t.tle, t.org, t.sig, t.ntf,
                fm1.ExPort[ax, 0], fm1.ExPort[ax, 1], fm1.ExPort[ax, 2],
                fm1.CdPort[ax, 0], fm1.CdPort[ax, 1], fm1.CdPort[ax, 2] };
        }

        /**************************************************************************/
        /*			ロード													 */
        /**************************************************************************/
        private void RenvSet_Load(object sender, EventArgs e)
        {
            int ax = fm1.SetRenvAxis;
            this.Text = "Environment Setting : " + (fm1.SetRenvByAll ? "All" : fm1.list_str[ax]);

            long[] v = GetValues(ax);
            int rows = (names.Length + 1) / 2;
            for (int i = 0; i < names.Length; i++)
            {
                int x = (i / rows) * 170;
                int y = (i % rows) * 24;
                Label lb = new Label();
                lb.Text = names[i];
                lb.Location = new Point(x + 4, y + 4);
                lb.Size = new Size(70, 16);
                p_fields.Controls.Add(lb);

                tx[i] = new TextBox();
                tx[i].Name = "tx_" + names[i].Replace(" ", "_");
                tx[i].Text = v[i].ToString();
                tx[i].Location = new Point(x + 76, y + 1);
                tx[i].Size = new Size(86, 19);
                p_fields.Controls.Add(tx[i]);
            }
        }

        /// <summary>
        /// OKボタン: 入力値を確認して一時領域へ書き込む
        /// </summary>
        private void Bt_ok_Click(object sender, EventArgs e)
        {
            long[] v = new long[names.Length];
            bool ok = true;

            for (int i = 0; i < names.Length; i++)
            {
                // LPsel は 0 不可、レジスタは uint、ポート番号 0..7、レベル・使用 0/1、他は int の範囲
                long min = (i == 0) ? 1 : 0;
                long max = (i >= 2 && i <= 11) ? uint.MaxValue : int.MaxValue;
                if (i >= 16)
                {
                    max = ((i - 16) % 3 == 0) ? 7 : 1;
                }
                bool b = long.TryParse(tx[i].Text, out v[i]) && v[i] >= min && v[i] <= max;
                tx[i].BackColor = b ? Color.White : Color.Pink;
                ok &= b;
            }
            if (!ok)
            {
                return;
            }

            // 対象外の軸は現在値のまま一時領域へ
            for (int ax = 0; ax < Form1.MaxAxis; ax++)
            {
                long[] w = (fm1.SetRenvByAll || ax == fm1.SetRenvAxis) ? v : GetValues(ax);

                fm1.LPsel_ext[ax] = (int)w[0];
                fm1.LLsel[ax] = (int)w[1];
                fm1.RENV_ext[ax].renv1 = (uint)w[2];
                fm1.RENV_ext[ax].renv2 = (uint)w[3];
                fm1.RENV_ext[ax].renv3 = (uint)w[4];
                fm1.RENV_ext[ax].renv4 = (uint)w[5];
                fm1.RENV_ext[ax].renv5 = (uint)w[6];
                fm1.RENV_ext[ax].renv6 = (uint)w[7];
                fm1.RENV_ext[ax].renv7 = (uint)w[8];
                fm1.RENV_ext[ax].rmg = (uint)w[9];
                fm1.RENV_ext[ax].rmd = (uint)w[10];
                fm1.RENV_ext[ax].port = (uint)w[11];
                fm1.TimeUp_ext[ax].tle = (int)w[12];
                fm1.TimeUp_ext[ax].org = (int)w[13];
                fm1.TimeUp_ext[ax].sig = (int)w[14];
                fm1.TimeUp_ext[ax].ntf = (int)w[15];
                for (int j = 0; j < 3; j++)
                {
                    fm1.ExPort_ext[ax, j] = (byte)w[16 + j];
                    fm1.CdPort_ext[ax, j] = (byte)w[19 + j];
                }
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        private void Bt_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
