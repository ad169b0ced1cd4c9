/*
 * Lets the operator choose up to four axes to monitor, working on a private copy of the main
 * form's selection so Cancel leaves it untouched. Load copies fm1.NowSelAxis into NowSelAxisSub,
 * and SetSelectList and SetNowList then rebuild both list boxes from that copy. Every add, remove
 * or reorder edits the copy and calls both again. Axis numbers pack a unit index and an axis
 * index, with -1 marking an empty slot. fm1.UseAxis is recounted on each rebuild, and Exit writes
 * the copy back to fm1.NowSelAxis.
 */
using System;

using System.Windows.Forms;
using System.Management;

namespace Detail_Motion
{
    /// <summary>
    /// モニタ対象の軸を選択する画面
    /// </summary>
    public partial class SelectTarget : Form
    {
        /// <summary>
        /// Main form that supplies connection state, display strings and the current selection;
        /// Load and every rebuild read it, so it must be set before Load runs.
        /// </summary>
        private Form1 fm1;
        public SelectTarget()
        {
            InitializeComponent();
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="f"></param>
        public SelectTarget(Form1 f)
        {
            InitializeComponent();
            fm1 = f;
        }
        /// <summary>
        /// Working copy of the four selected axis numbers, packed at the front with -1 in unused
        /// slots; only Exit passes it back to the main form.
        /// </summary>
        private int[] NowSelAxisSub = new int[4];
        /// <summary>
        /// Maps each listBox1 row to its axis number, since the list box holds only display
        /// strings; SetSelectList fills it row by row.
        /// </summary>
        private int[] SelectSelAx = new int[16];

        /// <summary>
        ///️ ロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectTarget_Load(object sender, EventArgs e)
        {
            int h = fm1.Height;
            int w = fm1.Width;
            int t = fm1.Top;
            int l = fm1.Left;


            // Centres the dialog over the main form: a 1000-wide main form and a 760-wide dialog
            // give a left offset of 120.
            int bs_wd = (w - this.Width) / 2;
            int bs_ht = (h - this.Height) / 2;

            this.Left = l + bs_wd;
            this.Top = t + bs_ht;
            // Copies the values so edits stay in the working copy until Exit.
            for (int i = 0; i < 4; i++)
            {
                NowSelAxisSub[i] = fm1.NowSelAxis[i];
            }
            SetSelectList();
            SetNowList();
        }
        /// <summary>
        /// 選択リスト
        /// </summary>

        private void SetSelectList()
        {
            listBox1.Items.Clear();
            // With a negative DeviceFine, both lists stay empty.
            if (0 <= fm1.DeviceFine)
            {
                int k = 0;
                for (int i = 0; i < 4; i++)
                {
                    // The axis number is the unit index shifted left two bits, OR'd with the axis
                    // index, so unit 2, axis 1 gives 8 | 1 = 9. This same number indexes
                    // fm1.list_str and is stored in NowSelAxisSub.
                    int AxNo = i << 2;
                    // A unit's axes are listed when its ConnectedDS flag is set, or for every unit
                    // when Connect is 0.
                    if (fm1.ConnectedDS[i] || 0 == fm1.Connect)
                    {
                        for (int j = 0; j < fm1.MaxDsAxis; j++)
                        {
                            int n = AxNo | j;
                            bool cmp = false;
                            //使用しているか
                            for (int m = 0; m < 4; m++)
                            {
                                if (NowSelAxisSub[m] == n)
                                {
                                    cmp = true;
                                    break;
                                }
                            }
                            // Axes that are already selected are left out, so the two lists never
                            // share an entry; k keeps the listBox1 rows and SelectSelAx in step.
                            if (!cmp)
                            {
                                listBox1.Items.Add(fm1.list_str[n]);
                                SelectSelAx[k] = n;
                                k++;
                            }
                        }
                    }
                }
            }

            // Rebuilding clears the selection, so buttons that need one stay disabled until the
            // next click.
            bt_set.Enabled = false;
            bt_up.Enabled = false;
            bt_down.Enabled = false;
        }
        /// <summary>
        /// 選択されたリスト
        /// </summary>
        private void SetNowList()
        {
            // UseAxis is recounted from the non -1 slots; Bt_set uses it as the index of the next
            // free slot.
            fm1.UseAxis = 0;
            listBox2.Items.Clear();
            if (0 <= fm1.DeviceFine)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (-1 != NowSelAxisSub[i])
                    {
                        listBox2.Items.Add(fm1.list_str[NowSelAxisSub[i]]);
                        fm1.UseAxis++;
                    }
                }
            }

            bt_reset.Enabled = false;
            bt_up.Enabled = false;
            bt_down.Enabled = false;
            ChecCount();
        }
        private void ChecCount()
        {
        }

        /// <summary>
        /// 追加ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_set_Click(object sender, EventArgs e)
        {
            if (-1 != listBox1.SelectedIndex && fm1.UseAxis < 4)
            {
                int n = listBox1.SelectedIndex;
                // Writes to the first free slot and increments UseAxis; the rebuild then moves the
                // axis from listBox1 to listBox2.
                NowSelAxisSub[fm1.UseAxis++] = SelectSelAx[n];
                SetSelectList();
                SetNowList();
                ChecCount();
            }
        }
        /// <summary>
        /// 除去ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_reset_Click(object sender, EventArgs e)
        {
            if (-1 != listBox2.SelectedIndex)
            {
                int n = listBox2.SelectedIndex;
                // Shifts later slots left over the removed one, then clears the last used slot:
                // removing index 1 of [3,9,5,-1] gives [3,5,-1,-1] with UseAxis 2.
                for (int i = n + 1; i < 4; i++)
                {
                    NowSelAxisSub[i - 1] = NowSelAxisSub[i];
                }
                NowSelAxisSub[--fm1.UseAxis] = -1;
                SetSelectList();
                SetNowList();
                ChecCount();
            }
        }
        /// <summary>
        /// 一つ上
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_up_Click(object sender, EventArgs e)
        {
            int index = listBox2.SelectedIndex;
            if (0 < index)
            {
                // Swaps with the slot above. The rebuild disables the arrows, so the moved row is
                // reselected and SetSwichi is called, because setting SelectedIndex in code raises
                // no Click.
                int w = NowSelAxisSub[index - 1];
                NowSelAxisSub[index - 1] = NowSelAxisSub[index];
                NowSelAxisSub[index] = w;
                SetSelectList();
                SetNowList();
                listBox2.SelectedIndex = index - 1;
                SetSwichi();
            }
        }
        /// <summary>
        /// 一つ下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_down_Click(object sender, EventArgs e)
        {
            int index = listBox2.SelectedIndex;
            // Only rows above the last used slot can move down, so a -1 slot is never swapped in.
            if (index < fm1.UseAxis - 1 && -1 != index)
            {
                int w = NowSelAxisSub[index + 1];
                NowSelAxisSub[index + 1] = NowSelAxisSub[index];
                NowSelAxisSub[index] = w;
                SetSelectList();
                SetNowList();
                listBox2.SelectedIndex = index + 1;
                SetSwichi();
            }
        }
        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_cancel_Click(object sender, EventArgs e)
        {
            // Closes without writing back, so fm1.NowSelAxis keeps its earlier values.
            this.Close();
        }
        /// <summary>
        /// おわるボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_end_Click(object sender, EventArgs e)
        {
            // Copies all four slots, -1 entries included, into the main form.
            for (int i = 0; i < 4; i++)
            {
                fm1.NowSelAxis[i] = NowSelAxisSub[i];
            }
            this.Close();
        }

        /// <summary>
        /// 1 クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox1_Click(object sender, EventArgs e)
        {
            if (-1 != listBox1.SelectedIndex)
            {
                bt_set.Enabled = true;
            }
            else
            {
                bt_set.Enabled = false;
            }
        }

        /// <summary>
        /// 2 クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox2_Click(object sender, EventArgs e)
        {
            if (-1 != listBox2.SelectedIndex)
            {
                bt_reset.Enabled = true;
                SetSwichi();
            }
            else
            {
                bt_reset.Enabled = false;
                bt_up.Enabled = false;
                bt_down.Enabled = false;
            }
        }
        private void SetSwichi()
        {
            // The first row cannot move up and the last cannot move down; with a single row, both
            // arrows are disabled.
            bool up = true;
            bool down = true;
            if (0 == listBox2.SelectedIndex)
            {
                up = false;
            }
            if (listBox2.SelectedIndex == listBox2.Items.Count - 1)
            {
                down = false;
            }
            bt_up.Enabled = up;
            bt_down.Enabled = down;
        }
    }
}
