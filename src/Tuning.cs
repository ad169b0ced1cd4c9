/*
 * Shows up to sixteen axes as rows of a grid that mirrors port and status values held by the
 * owning Form1, and turns user actions into request fields on that form (SetPort, TogglePort,
 * SetInch, SetComm) instead of driving hardware itself. Load builds the grid through GridBuild,
 * which ends in AdjustFormSize to choose the visible rows and size the window. PortSet must be
 * called from outside to repaint port bits and status registers from fm1's arrays, using the
 * *_back copies so only changed cells are rewritten. Grid columns are addressed by fixed index: 0
 * device, 1 check, 2 excitation, 3 to 10 ports P7 down to P0, 11 onward status. Port states copied
 * on load are handed back through UndoPort when closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Management;
using System.Windows.Forms;
using System.Drawing;

namespace Detail_Motion
{
	public class Tuning:Form
	{

        /********  外部で使用する変数  ********/
        private Form1 fm1;

		/// <summary>
		/// Column widths in pixels; DEVICE, CHK and EX together give the 260 used as the fixed part
		/// of the grid width in AdjustFormSize.
		/// </summary>
		private const int top_w = 170;
		private const int chk_w = 30;
		private const int ex_w = 60;
		private const int port_w = 36;
		private const int sts_w = 86;

		private Panel panel1;
		private DataGridView DataGridView1;
		private Panel panel2;
		private Button bt_cw;
		private TextBox tx_pps;
		private Button bt_ccw;
		private Button bt_close;
		private Label label1;
		private ToolTip toolTip1;
		public CheckBox ck_view;
		private Button button1;

		private int[] DispSel = new int[16];
		private DataGridViewComboBoxEditingControl dataGridViewComboBox = null;
		/// <summary>
		/// Per-axis index last picked in the excitation combo box, -1 until a choice is made;
		/// FormClosing treats any value above 0 as excitation still on.
		/// </summary>
		private int[] ExState = new int[16];
		private bool[] AllChk = new bool[16];
		/// <summary>
		/// Last values written to the grid, one per axis; PortSet repaints a cell only when the
		/// live value in fm1 differs from these.
		/// </summary>
		public uint[] MSTS_back = new uint[16];
		public uint[] SSTS_back = new uint[16];
		public byte[] PORT_back = new byte[16];
		public uint[] RSTS_back = new uint[16];
		public uint[] REST_back = new uint[16];
		private bool Combobox_On = false;
		private string DEVICE = "Device";
		private string EX = "";
		private string STS = "";
		private string SSTS = "";
		private string RSTS = "";
		private string REST = "";
		private string CHK = "chk";
		private string Ex_off = "off";
		private string Ex_weak = "weak";
		private string Ex_strong = "strong";
		/// <summary>
		/// True where GetPortAttribute reported "OUT" for axis row and port bit; only such cells
		/// can be toggled by a click.
		/// </summary>
		private bool[,] port_OUT = new bool[16, 8];
		/// <summary>
		/// Row whose status cells are highlighted for a tooltip, -1 when none.
		/// </summary>
		private int pRow = -1;
		private int pCol = -1;
		private string PreStr = "";
		/// <summary>
		/// Holds the grid row (axis) of the last click; the combo box handlers index
		/// ExState, SetPort, CdPort and ExPort with it.
		/// </summary>
		private int NowRow = -1;
		public int ToolTipType = 0;
		/// <summary>
		/// Index in the rebuilt list of the item chosen when the list opens, restored if closing the
		/// list leaves no selection.
		/// </summary>
		private int NowSelect = -1;
		/// <summary>
		/// Client height after the last layout, so Tuning_Resize can apply only the change since
		/// then.
		/// </summary>
		private int PreHeight = 0;
		/// <summary>
		/// True while AdjustFormSize sets the window size and limits, so the Resize events this
		/// raises are ignored.
		/// </summary>
		private bool loadf = false;

		private System.ComponentModel.IContainer components = null;

		public Tuning()
		{
			InitializeComponent();
		}

		public Tuning(Form1 f)
		{
			InitializeComponent();
			// Must be assigned before Load runs, since GridBuild reads fm1 at once.
			fm1 = f;
		}

		/********  イベント処理 ********/
	private void Tuning_Load(object sender, EventArgs e)
	{
		MinimizeBox = false;

		// Port states are copied after GridBuild, so AllChk already marks the rows shown.
		GridBuild();

		// ポートの状態を保存しておく
		fm1.CopyPort(AllChk);

	}

	/// <summary>
	/// 端子番号の番号表現を変更する際に呼ばれる
	/// </summary>
	public void GridReBuild()
	{
		// Dropping every column first lets GridBuild rebind a new table with the current strings
		// and device type.
		DataGridView1.Columns.Clear();
		GridBuild();
	}

//////// サブファンクション ////////
	private void GridBuild()
	{
		// Header texts come from fm1's string table for the current language, so a change of
		// language needs GridReBuild.
		EX = fm1.Tun_str[fm1.Lng, 30];

		if (fm1.DeviceType == 2)
		{
			STS = "RSTS";
		}
		else
		{
			STS = fm1.Tun_str[fm1.Lng, 31];
		}

		RSTS = fm1.Tun_str[fm1.Lng, 32];
		REST = fm1.Tun_str[fm1.Lng, 33];
		SSTS = fm1.Tun_str[fm1.Lng, 34];

		CHK = "chk";
		ck_view.Text = fm1.Tun_str[fm1.Lng, 0];

		for (int i = 0; i < 16; i++)
		{
			ExState[i] = -1;
			MSTS_back[i] = 0xFFFFFFFF;
			SSTS_back[i] = 0xFFFFFFFF;
			PORT_back[i] = 0xFF; // チェック用。他と違う、意味のない値を使用する

			RSTS_back[i] = 0xFFFFFFFF;
			REST_back[i] = 0xFFFFFFFF;
		}

		// 1行の高さを小さくする
		DataGridView1.RowTemplate.Height = 16;

		// 行の追加を不許可
		DataGridView1.AllowUserToAddRows = false;

		// 行ヘッダーを不可視
		DataGridView1.RowHeadersVisible = false;

		// 列幅変更可能にしない
		DataGridView1.AllowUserToResizeColumns = false;

		// 行幅変更可能にしない
		DataGridView1.AllowUserToResizeRows = false;

		// データテーブルを作る
		DataTable dtTbl = new DataTable();
		// The sixteen rows are added while DEVICE is the only column, so later columns start empty
		// for each row and an unset check cell reads as empty text.
		dtTbl.Columns.Add(DEVICE, typeof(string));

		int nRow = 0;

		// Rows exist only when DeviceFine is not negative; the nested loop walks n = 4*j + k,
		// covering list_str indices 0 to 15 in order.
		if (fm1.DeviceFine >= 0)
		{
			for (int j = 0; j < 4; j++)
			{
				int jj = (j << 2);
				for (int k = 0; k < 4; k++)
				{
					int n = jj + k;
					nRow++;
					dtTbl.Rows.Add(new object[] { fm1.list_str[n] });
				}
			}
		}

		dtTbl.Columns.Add(CHK, typeof(string));
		dtTbl.Columns.Add(EX, typeof(string));

		// Ports are added high to low, so P7 sits at column index 3 and P0 at 10; PortSet and the
		// click handler rely on column = 10 - port.
		for (int i = 7; i >= 0 ; i--)
		{
			string pName = "P" + i.ToString();
			dtTbl.Columns.Add(pName, typeof(string));
		}

		dtTbl.Columns.Add(STS, typeof(string));

		// Extra status columns per device type: 1 adds three, 3 adds one, 10 to 12 add two, 2 adds
		// none; the same branches recur for styling, width and nPort.
		if (fm1.DeviceType == 1)
		{
			dtTbl.Columns.Add(SSTS, typeof(string));
			dtTbl.Columns.Add(RSTS, typeof(string));
			dtTbl.Columns.Add(REST, typeof(string));
		}
		else if (fm1.DeviceType == 2)
		{

		}
		else if (fm1.DeviceType == 3)
		{
			dtTbl.Columns.Add(RSTS, typeof(string));
		}
		else if (fm1.DeviceType == 10 || fm1.DeviceType == 11 || fm1.DeviceType == 12)
		{
			dtTbl.Columns.Add(SSTS, typeof(string));
			dtTbl.Columns.Add(REST, typeof(string));
		}

		DataGridView1.DataSource = dtTbl;

		for (int i = 0; i < nRow; i++)
		{
			DataGridView1.Columns[CHK].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridView1.Columns[CHK].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridView1.Columns[CHK].ReadOnly = true;

			// Every row starts with excitation shown as off.
			DataGridView1.Rows[i].Cells[EX].Value = Ex_off;
			DataGridView1.Columns[EX].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridView1.Columns[EX].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridView1.Columns[EX].ReadOnly = true;

			DataGridView1.Columns[STS].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridView1.Columns[STS].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridView1.Columns[STS].ReadOnly = true;

			if (fm1.DeviceType == 1)
			{
				DataGridView1.Columns[SSTS].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[SSTS].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[SSTS].ReadOnly = true;

				DataGridView1.Columns[RSTS].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[RSTS].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[RSTS].ReadOnly = true;

				DataGridView1.Columns[REST].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[REST].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[REST].ReadOnly = true;
			}
			else if (fm1.DeviceType == 2)
			{

			}
			else if (fm1.DeviceType == 3)
			{
				DataGridView1.Columns[RSTS].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[RSTS].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[RSTS].ReadOnly = true;
			}
			else if (fm1.DeviceType == 10 || fm1.DeviceType == 11 || fm1.DeviceType == 12)
			{
				DataGridView1.Columns[SSTS].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[SSTS].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[SSTS].ReadOnly = true;

				DataGridView1.Columns[REST].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[REST].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				DataGridView1.Columns[REST].ReadOnly = true;
			}
		}


		// Only ports below MaxPort are styled and set to "IN"; AdjustFormSize later hides the
		// others and writes the real attributes.
		for (int i = 0; i < fm1.MaxPort; i++)
		{
			string s = "P" +  i.ToString();
			DataGridView1.Columns[s].Width = port_w;
			DataGridView1.Columns[s].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridView1.Columns[s].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			DataGridView1.Columns[s].ReadOnly = true;

			for (int j = 0; j < nRow; j++)
			{
				DataGridView1.Rows[j].Cells[s].Value = "IN";
			}
		}

		// The bound text column is swapped for a combo box column at the same index under the same
		// name and DataPropertyName, so EX stays at index 2 and keeps its binding.
		DataGridViewComboBoxColumn comboBox = new DataGridViewComboBoxColumn();
		comboBox.Items.Add(Ex_off);
		comboBox.Items.Add(Ex_weak);
		comboBox.Items.Add(Ex_strong);

		comboBox.DataPropertyName = DataGridView1.Columns[EX].DataPropertyName;

		DataGridView1.Columns.Insert(DataGridView1.Columns[EX].Index, comboBox);
		DataGridView1.Columns.Remove(EX);
		comboBox.Name = EX;

		comboBox.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
		// The drop-down arrow is drawn only in the current cell; other rows show plain text.
		comboBox.DisplayStyleForCurrentCellOnly = true;

		DataGridView1.Columns[DEVICE].Width = top_w;
		DataGridView1.Columns[CHK].Width = chk_w;
		DataGridView1.Columns[EX].Width = ex_w;
		DataGridView1.Columns[STS].Width = sts_w;

		if (fm1.DeviceType == 1)
		{
			DataGridView1.Columns[SSTS].Width = sts_w;
			DataGridView1.Columns[RSTS].Width = sts_w;
			DataGridView1.Columns[REST].Width = sts_w;
		}
		else if (fm1.DeviceType == 2)
		{

		}
		else if (fm1.DeviceType == 3)
		{
			DataGridView1.Columns[RSTS].Width = sts_w;
		}
		else if (fm1.DeviceType == 10 || fm1.DeviceType == 11 || fm1.DeviceType == 12)
		{
			DataGridView1.Columns[SSTS].Width = sts_w;
			DataGridView1.Columns[REST].Width = sts_w;
		}


		// ソートの不許可
		foreach (DataGridViewColumn column in DataGridView1.Columns)
		{
			column.SortMode = DataGridViewColumnSortMode.NotSortable;
		}

		AdjustFormSize();
	}

	/// <summary>
	/// Handlers are attached to the editing control only for the EX column, and CellEndEdit
	/// detaches them, because the grid reuses the editing control between edits.
	/// </summary>
	private void DataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
	{
		if (e.Control is DataGridViewComboBoxEditingControl)
		{
			// コンボボックスのセルが編集された場合
			DataGridView sndr = (DataGridView)sender;
			if (sndr.CurrentCell.OwningColumn.Name == EX) //設定を追加
			{
				dataGridViewComboBox = (DataGridViewComboBoxEditingControl)e.Control;

				// コンボボックスの選択が変更された
				dataGridViewComboBox.SelectedIndexChanged += new EventHandler(
					dataGridViewComboBox_SelectedIndexChanged);

				// コンボボックスのリスト表示
				dataGridViewComboBox.DropDown += new EventHandler(dataGridViewComboBox_DropDown);
				dataGridViewComboBox.DropDownClosed += new EventHandler(dataGridViewComboBox_DropDownClosed);
			}
		}
	}

	/// <summary>
	/// セルの編集が終了したときに、イベントハンドラを解除する
	/// </summary>
	private void DataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
	{
		if (((dataGridViewComboBox) != null))
		{
			dataGridViewComboBox.SelectedIndexChanged -= new EventHandler(dataGridViewComboBox_SelectedIndexChanged);
			dataGridViewComboBox.DropDown -= new EventHandler(dataGridViewComboBox_DropDown);
			dataGridViewComboBox.DropDownClosed -= new EventHandler(dataGridViewComboBox_DropDownClosed);
			dataGridViewComboBox = null;
		}
	}


	private void dataGridViewComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		// DataGridViewのComboBox列で選択しているアイテムが変更されたときに、変更ボタンを実行化する
		DataGridViewComboBoxEditingControl cmbBoxCorp = (DataGridViewComboBoxEditingControl)sender;

		// The level sent to fm1 is taken from the item text, not the index, because DropDown may
		// drop "weak": with off and strong only, strong has index 1 but still maps to 2.
		if (ExState[this.NowRow] != cmbBoxCorp.SelectedIndex)
		{
			ExState[this.NowRow] = cmbBoxCorp.SelectedIndex;
			// 反映させる
			int ExSel = 0;
			string s = cmbBoxCorp.SelectedItem.ToString();
			if (s == Ex_weak)
			{
				ExSel = 1;
			}
			else if (s == Ex_strong)
			{
				ExSel = 2;
			}
			fm1.SetPort[this.NowRow] = ExSel;
		}

	}

	private void dataGridViewComboBox_DropDown(object sender, EventArgs e)
	{
		DataGridViewComboBoxEditingControl cmbBoxCorp = (DataGridViewComboBoxEditingControl)sender;

		// The item list is rebuilt on every open, which clears the selection; the item's index in
		// the new list lets DropDownClosed put it back.
		string sel = cmbBoxCorp.Text;
		cmbBoxCorp.Items.Clear();
		cmbBoxCorp.Items.Add(Ex_off);
		// Weak is offered only when CdPort[row, 2] is 1 and strong only when ExPort[row, 2] is 1.
		if (fm1.CdPort[NowRow, 2] == 1)
		{
			cmbBoxCorp.Items.Add(Ex_weak);
		}
		if (fm1.ExPort[NowRow, 2] == 1)
		{
			cmbBoxCorp.Items.Add(Ex_strong);
		}
		NowSelect = cmbBoxCorp.Items.IndexOf(sel);

		// Keeps PortSet from repainting the grid while the list is open.
		Combobox_On = true;
	}


	/// <summary>
	/// Dropdown終了時に選択インデクスがなくなるのでその対策
	/// </summary>
	private void dataGridViewComboBox_DropDownClosed(object sender, EventArgs e)
	{
		DataGridViewComboBoxEditingControl cmbBoxCorp = (DataGridViewComboBoxEditingControl)sender;

		if (cmbBoxCorp.SelectedIndex == -1)
		{
			cmbBoxCorp.SelectedIndex = NowSelect;
		}

		Combobox_On = false;
	}

	/************  行、列の表示方法を作成  ************/
	public void AdjustFormSize()
	{
		DataGridView1.ShowCellToolTips = false;
		// Port columns at or above MaxPort are hidden.
		for (int p = 0; p < 8; p++)
		{
			if (p < fm1.MaxPort)
			{
				DataGridView1.Columns["P" + p.ToString()].Visible = true;
			}
			else
			{
				DataGridView1.Columns["P" + p.ToString()].Visible = false;
			}
		}

		int nRow = 0;
		for (int i = 0; i < 16; i++)
		{
			bool tf = false;
			AllChk[i] = false;
			// When disconnected or when ck_view is checked, a row is shown only if its axis is one
			// of the four in NowSelAxis; otherwise every axis marked in UseDevNo is shown.
			if (fm1.Connect == 0 || ck_view.Checked)
			{
				// ここは軸権利を得ていたら、その軸情報を全て表示させるので行数がふえる。但し、最小値は一番下まで
				bool match = false;
				for (int j = 0; j < 4; j++)
				{
					if (fm1.NowSelAxis[j] == i)
					{
						match = true;
						break;
					}
				}
				if (match)
				{
					nRow++;
					tf = true;
				}
			}
			else
			{
				if (fm1.UseDevNo[i])
				{
					nRow++;
					tf = true;
				}
			}
			AllChk[i] = tf;
		}
		int nMinRow = nRow;
		int exWidth = 0;
		// Above eight rows the grid stays eight rows tall and gains 18 pixels of width for the
		// scroll bar; nMinRow keeps the full count for the maximum height.
		if (nRow > 8)
		{
			exWidth = 18;
			nRow = 8;
		}

		// ＯＵＴ情報を格納する
		for (int row = 0; row < 16; row++)
		{
			for (int p = 0; p < fm1.MaxPort; p++)
			{
				string s = "P" + p.ToString();
				string S = fm1.hPCL.GetPortAttribute(row, p);
				DataGridView1.Rows[row].Cells[s].Value = S;
				// OUT情報を格納
				if (S == "OUT")
				{
					port_OUT[row, p] = true;
				}
				else
				{
					port_OUT[row, p] = false;
				}
			}
		}

		int nPort = 0;
		if (fm1.DeviceType == 1)
		{
			nPort = 3;
		}
		else if (fm1.DeviceType == 2)
		{

		}
		else if (fm1.DeviceType == 3)
		{
			nPort = 1;
		}
		else if (fm1.DeviceType == 10 || fm1.DeviceType == 11 || fm1.DeviceType == 12)
		{
            nPort = 2;
		}

		// Example: MaxPort 8, DeviceType 1, twelve rows gives 260 + 288 + 86 + 4 + 18 = 656, then
		// + 3*86 = 914 pixels wide, and 22 + 8*16 = 150 high.
		DataGridView1.Width = 260 + port_w * fm1.MaxPort + sts_w + 4 + exWidth;
		DataGridView1.Width = DataGridView1.Width + sts_w * nPort;
		DataGridView1.Height = 22 + nRow * DataGridView1.RowTemplate.Height;
		panel1.Height = DataGridView1.Top + DataGridView1.Height + 4;
		panel1.Width = DataGridView1.Left + DataGridView1.Width + 5;

		panel2.Top = 2;
		panel2.Left = panel1.Width - panel2.Width - 2;

		bt_close.Top = panel1.Top + panel1.Height + 2;
		bt_close.Left = panel1.Width - bt_close.Width;

		loadf = true;
		int y = bt_close.Top + bt_close.Height + 4;
		int x = panel1.Left + panel1.Width + 4;
		Size tmp_size = new Size(x, y);
		this.ClientSize = tmp_size;

		// Adds the window frame to the client size; minimum and maximum share one width, so only
		// height can be changed, from eight rows up to all nMinRow rows.
		int cy = 39;
		int cx = 14;
		tmp_size = new Size(x + cx, y + cy);
		this.MinimumSize = tmp_size;

		int ly = 22 + nMinRow * DataGridView1.RowTemplate.Height;
		int ty = DataGridView1.Top + ly + 4;
		int my = panel1.Top + ty + 2;
		y = my + bt_close.Height + 4;
		tmp_size = new Size(x + cx, y + cy);
		this.MaximumSize = tmp_size;
		loadf = false;

		PreHeight = ClientSize.Height;

		SetVisible();

		// Jog buttons are enabled when any visible row is checked; DellCursor also requires a
		// connection.
		bt_ccw.Enabled = bt_cw.Enabled = SearchCheckSelAx();
	}


	/// <summary>
	/// フォームのリサイズ
	/// </summary>
	private void Tuning_Resize(object sender, EventArgs e)
	{
		// Skips the events raised by AdjustFormSize setting ClientSize and the size limits.
		if (loadf)
		{
			return;
		}

		// The height change goes to the grid, its panel and the close button alike, so the button
		// keeps its gap below the grid.
		int diff = ClientSize.Height - PreHeight;
		if (diff != 0)
		{
			DataGridView1.Height = DataGridView1.Height + diff;
			panel1.Height = panel1.Height + diff;
			bt_close.Top = bt_close.Top + diff;
			PreHeight = ClientSize.Height;
		}
	}

	private void SetVisible()
	{
		bool tf = false;
		for (int i = 0; i < 16; i++)
		{
			// Rows are touched only when some visibility differs, and the current cell is cleared
			// first so no hidden row keeps the selection.
			if (DataGridView1.Rows[i].Visible != AllChk[i])
			{
				tf = true;
			}
		}

		if (tf)
		{
			DataGridView1.CurrentCell = null;

			for (int i = 0; i < 16; i++)
			{
				DataGridView1.Rows[i].Visible = AllChk[i];
			}
		}
	}

	/// <summary>
	/// 表示中の行にチェックされた軸があるかを調べる
	/// </summary>
	/// <returns></returns>
	private bool SearchCheckSelAx()
	{
		bool tf = false;
		for (int i = 0; i < 16; i++)
		{
			if (DataGridView1.Rows[i].Visible)
			{
				// An unchecked cell holds empty text, a checked one "V".
				if (DataGridView1.Rows[i].Cells[CHK].Value.ToString() == "V")
				{
					tf = true;
					break;
				}
			}
		}
		return tf;
	}
	/// <summary>
	/// セル選択状態を解除する。
	/// </summary>
	private void DellCursor(int col)
	{
		// Column 2 keeps the current cell so the excitation combo box can open in it.
		if (col != 2)
		{
			DataGridView1.CurrentCell = null;
		}

		bool tf = SearchCheckSelAx();

		if (fm1.Connect == 0)
		{
			tf = false;
		}
		bt_cw.Enabled = bt_ccw.Enabled = tf;
	}

	public void PortSet()
	{
		// Skipped while a combo list is open, since repainting would disturb the open editing
		// control.
		if (Combobox_On)
		{
			return;
		}

		for (int i = 0; i < 16; i++)
		{
			// Hidden rows are skipped, so their *_back values stay stale until the row is shown.
			if (DataGridView1.Rows[i].Visible)
			{
				// The sentinels set in GridBuild make the first pass repaint every row unless a
				// reading equals the sentinel.
				if (fm1.PORT[i] != PORT_back[i])
				{
					PORT_back[i] = fm1.PORT[i];

					int port = PORT_back[i];

					int tn = -1;
					// Walks bits with mask k = 1, 2, 4 and so on; bit j is drawn in column 10 - j,
					// yellow when set and olive when clear. Example: port 0x05 lights P0 (column
					// 10) and P2 (column 8).
					for (int j = 0, k = 1; j < fm1.MaxPort; j++)
					{
						Color col = Color.Olive;
						if ((port & k) == k)
						{
							col = Color.Yellow;
						}
						tn = 10 - j;

						DataGridView1[tn, i].Style.BackColor = col;
						DataGridView1.InvalidateCell(tn, i);

						k <<= 1;
					}
				}

				if (fm1.MSTS[i] != MSTS_back[i])
				{
					if (fm1.DeviceType != 2) // Fineは、別途
					{
						MSTS_back[i] = fm1.MSTS[i];
						// Hex digits depend on device type: four for 0 and 4, six for 3, eight
						// otherwise; 0x1A2B on type 3 reads "001A2B h".
						string s = "X8";
						if (fm1.DeviceType == 0)
						{
							s = "X4";
						}
						else if (fm1.DeviceType == 3) // Fl
						{
							s = "X6";
						}
						else if (fm1.DeviceType == 4)
						{
							s = "X4";
						}

						string str = MSTS_back[i].ToString(s) + " h";
						DataGridView1[11, i].Value = str;
					}
				}

				if (fm1.DeviceType == 3) // FL
				{
					if (fm1.REGD[i, 9] != RSTS_back[i])
					{
						RSTS_back[i] = fm1.REGD[i, 9];
						string str = RSTS_back[i].ToString("X4") + " h";
						DataGridView1[12, i].Value = str;
					}
				}

				// Type 2 shows REGD[i, 14] in column 11 instead of MSTS; RSTS_back holds a
				// different REGD entry for each device type.
				if (fm1.DeviceType == 2) // Fine
				{
					if (fm1.REGD[i, 14] != RSTS_back[i])
					{
						RSTS_back[i] = fm1.REGD[i, 14];
						string str = RSTS_back[i].ToString("X8") + " h";
						DataGridView1[11, i].Value = str;
					}
				}

				// Type 1 fills columns 12 to 14 from SSTS, REGD[i, 29] and REGD[i, 28].
				if (fm1.DeviceType == 1) // Resi6000
				{
					if (fm1.SSTS[i] != SSTS_back[i])
					{
						SSTS_back[i] = fm1.SSTS[i];
						string str = SSTS_back[i].ToString("X2") + " h";
						DataGridView1[12, i].Value = str;
					}

					if (fm1.REGD[i, 29] != RSTS_back[i])
					{
						RSTS_back[i] = fm1.REGD[i, 29];
						string s = RSTS_back[i].ToString("X8") + " h";
						DataGridView1[13, i].Value = s;
					}

					if (fm1.REGD[i, 28] != REST_back[i])
					{
						REST_back[i] = fm1.REGD[i, 28];
						string s = REST_back[i].ToString("X8") + " h";
						DataGridView1[14, i].Value = s;
					}
				}
			}
		}

		SetVisible();
	}

	private void DataGridView1_MouseClick(object sender, MouseEventArgs e)
	{
		DataGridView dgv = (DataGridView)sender;
		DataGridView.HitTestInfo hti = dgv.HitTest(e.X, e.Y);
		//行番号が無い時はクリックしない。
		if (hti.RowIndex >= 0)
		{
			// Column 1 toggles between "V" and empty; no running-control check applies here.
			if (hti.ColumnIndex == 1)
			{
				// リミッタ等の変更はいつでもできるのでデバイスが非アクティブでもCheckOnでも対応する
				if (DataGridView1.Rows[hti.RowIndex].Cells[CHK].Value.ToString() == "")
				{
					DataGridView1.Rows[hti.RowIndex].Cells[CHK].Value = "V";
				}
				else
				{
					DataGridView1.Rows[hti.RowIndex].Cells[CHK].Value = "";
				}
			}
			else
			{
				if (!fm1.ControlRunning)
				{
					// Maps grid column back to port number; columns 3 to 10 give ports 7 to 0,
					// anything else falls outside 0 to 7.
					int colNo = 10 - hti.ColumnIndex;
					if (colNo >= 0 && colNo <= 7)
					{
						if (hti.RowIndex >= 0)
						{
							if (port_OUT[hti.RowIndex, colNo])
							{
								// Packs row in the high 16 bits and port in the low ones; row 3,
								// column 8 gives port 2 and the value 0x00030002. Only ports
								// reported as OUT are sent.
								fm1.TogglePort = (hti.RowIndex << 16) | colNo;
							}
						}
					}
				}
			}

			DellCursor(hti.ColumnIndex);

			// Set after every click on a row, so the combo box handlers work on the row clicked
			// last.
			NowRow = hti.RowIndex;
		}
	}

	/// <summary>
	/// セルをダブルクリックすると、該当行の注意事項が分からなくなるので、セルの主選択を解除する
	/// </summary>
	private void DataGridView1_DoubleClick(object sender, EventArgs e)
	{
		DataGridView1.CurrentCell = null;
		DellCursor(-1);
	}

	private void Ck_view_Click(object sender, EventArgs e)
	{
		// Re-evaluates which rows are visible and resizes the window for the new setting.
		AdjustFormSize();
	}

	private bool KeyCancel = false;
	private void Tx_pps_KeyDown(object sender, KeyEventArgs e)
	{
		TextBox tx = (TextBox)sender;
		// Decided again on every key; with Shift held a digit key types a symbol, so it is swallowed.
		KeyCancel = e.Shift;

		if (e.KeyCode == Keys.C && e.Control)
		{
			// Copies the whole text, not only a selection.
			Clipboard.SetData(DataFormats.Text, tx.Text);
		}

		if (e.KeyCode == Keys.V && e.Control)
		{
			int tmp = 0;
			string clp = Clipboard.GetText();
			// Paste replaces the whole text, and only when the clipboard holds a whole number.
			if (Int32.TryParse(clp, out tmp))
			{
				tx.Text = clp;
			}
		}
		else
		{
			char ch = (char)e.KeyCode;

			// Accepts top-row digits (key codes '0' to '9'), numpad digits (96 to 105, '`' to 'i')
			// and Backspace; any other key flags the KeyPress that follows to be swallowed.
			if ((ch < '0' || '9' < ch) &&
				(ch < '`' || 'i' < ch) &&
				ch != (char)Keys.Back)
			{
				KeyCancel = true;
			}
		}
	}

	private void Tx_pps_KeyPress(object sender, KeyPressEventArgs e)
	{
		// Handling KeyPress, not KeyDown, stops the character from reaching the box.
		if (KeyCancel)
		{
			KeyCancel = false;
			e.Handled = true;
		}
	}

	private void Tx_pps_Leave(object sender, EventArgs e)
	{
		// Empty text or only zeros ("0", "00" ...) becomes "1", keeping the jog count from being zero.
		if (tx_pps.Text.Trim('0') == "")
		{
			tx_pps.Text = "1";
		}
	}

	private void Bt_close_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void SetBackColor4Column(int row, Color col)
	{
		// Colors the status cells, column 11 to the last, of one row.
		for (int i = 11; i < DataGridView1.ColumnCount; i++)
		{
			DataGridView1[i, row].Style.BackColor = col;
		}
	}

	private void DataGridView1_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
	{
		string msg = "";
		// Only status columns 11 to 14 of a real row show the message from GetStatusMessage for
		// that axis.
		if (e.RowIndex >= 0 && (e.ColumnIndex == 11 || e.ColumnIndex == 12 || e.ColumnIndex == 13 || e.ColumnIndex == 14))
		{
			msg = fm1.hPCL.GetStatusMessage(e.RowIndex);
			// Highlight and tooltip are redone only when the message changes and is not empty.
			if (this.PreStr != msg && msg != "")
			{
				this.PreStr = msg;

				// 行のバックカラーを変更する
				SetBackColor4Column(e.RowIndex, Color.Lavender);

				// 行切替で以前の行のバックカラーを戻す
				if (this.pRow >= 0 && this.pRow != e.RowIndex)
				{
					SetBackColor4Column(this.pRow, Color.White);
				}

				this.pRow = e.RowIndex;
				this.pCol = e.ColumnIndex;

				// toolTipを表示させる
				toolTip1.SetToolTip(this.DataGridView1, msg);
			}
		}
		else
		{
			// 範囲外に移動した時は行のバックカラーを戻す
			if (this.pRow >= 0)
			{
				// Leaving the status area clears the highlight of the last row.
				DataGridView1[11, this.pRow].Style.BackColor = Color.White;
				if (DataGridView1.ColumnCount >= 13)
				{
					for (int i = 12; i < DataGridView1.ColumnCount; i++)
					{
						DataGridView1[i, this.pRow].Style.BackColor = Color.White;
					}
				}

				this.pRow = -1;
			}
		}
	}

	private void Tuning_FormClosing(object sender, FormClosingEventArgs e)
	{
		bool tf = true;
		for (int i = 0; i < 16; i++)
		{
			// Only axes in UseDevNo are checked for excitation still on; any such axis cancels the
			// close after the warning.
			if (fm1.UseDevNo[i])
			{
				if (ExState[i] > 0) // コンボボックスで0:offは除いているので
				{
					tf = false;
					break;
				}
			}
		}

		if (tf == false)
		{
			MessageBox.Show(fm1.Tun_str[fm1.Lng, 11], "Information", MessageBoxButtons.OK,
							MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

			e.Cancel = true;
		}
		else
		{
			// ポートの状態を元に戻す
			fm1.UndoPort(AllChk);
		}
	}

	/// <summary>
	/// Shared by CW and CCW; the button Tag tells them apart, and Tag 1 (CCW) negates the count, so
	/// "25" gives -25.
	/// </summary>
	private void Bt_ccw_Click(object sender, EventArgs e)
	{
		Button bt = (Button)sender;
		int tag = System.Convert.ToInt32(bt.Tag);

		int pulse = int.Parse(tx_pps.Text);
		if (tag == 1)
		{
			pulse = -pulse;
		}

		for (int i = 0; i < 16; i++)
		{
			if (DataGridView1.Rows[i].Visible)
			{
				if (DataGridView1.Rows[i].Cells[CHK].Value.ToString() == "V")
				{
					// Each visible checked axis gets its own entry in SetInch; unchecked or hidden
					// axes are left as they were.
					fm1.SetInch[i] = pulse;
				}
			}
		}

	}

	private void Button1_Click(object sender, EventArgs e)
	{
		// Writes one command value on fm1 rather than per-axis entries like SetInch.
		fm1.SetComm = 1; // stop
	}

	/// <summary>
	/// ToolTipの描画に係る表示色を指定する。状態に合わせて色を変える
	/// </summary>
	private void ToolTip1_Draw(object sender, DrawToolTipEventArgs e)
	{
		Color col0 = Color.OldLace;
		Color col1 = Color.Black;
		Color col2 = Color.Black;
		// ToolTipType 1 draws red text with a magenta border on misty rose; any other value uses
		// black on old lace.
		if (this.ToolTipType == 1)
		{
			col0 = Color.MistyRose;
			col1 = Color.Magenta;
			col2 = Color.Red;
		}
		using (SolidBrush bodyBrush = new SolidBrush(col0))
		{
			e.Graphics.FillRectangle(bodyBrush, e.Bounds);
		}

		// チップの枠線を描画
		using (Pen linePen = new Pen(col1))
		{
			// Width and height are reduced by one so the right and bottom edges fall inside the
			// tip bounds.
			e.Graphics.DrawRectangle(linePen, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
		}

		// チップのテキストを描画
		using (Font txtFont = new Font("MS UI Gothic", 9))
		{
			TextRenderer.DrawText(e.Graphics, e.ToolTipText, txtFont, e.Bounds, col2, TextFormatFlags.VerticalCenter);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer layout; positions and sizes set here are replaced by AdjustFormSize, the tooltip is
	/// owner-drawn through ToolTip1_Draw, and tx_pps takes at most three typed characters.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Tuning));
		this.panel1 = new System.Windows.Forms.Panel();
		this.ck_view = new System.Windows.Forms.CheckBox();
		this.DataGridView1 = new System.Windows.Forms.DataGridView();
		this.panel2 = new System.Windows.Forms.Panel();
		this.button1 = new System.Windows.Forms.Button();
		this.tx_pps = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.bt_cw = new System.Windows.Forms.Button();
		this.bt_ccw = new System.Windows.Forms.Button();
		this.bt_close = new System.Windows.Forms.Button();
		this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
		this.panel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.DataGridView1)).BeginInit();
		this.panel2.SuspendLayout();
		this.SuspendLayout();
		// 
		// panel1
		// 
		this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.panel1.Controls.Add(this.ck_view);
		this.panel1.Controls.Add(this.DataGridView1);
		this.panel1.Location = new System.Drawing.Point(0, 0);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(289, 161);
		this.panel1.TabIndex = 0;
		// 
		// ck_view
		// 
		this.ck_view.AutoSize = true;
		this.ck_view.Location = new System.Drawing.Point(5, 5);
		this.ck_view.Name = "ck_view";
		this.ck_view.Size = new System.Drawing.Size(136, 16);
		this.ck_view.TabIndex = 4;
		this.ck_view.Text = "編集対象のみ表示する";
		this.ck_view.UseVisualStyleBackColor = true;
		this.ck_view.Click += new System.EventHandler(this.Ck_view_Click);
		// 
		// DataGridView1
		// 
		this.DataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.DataGridView1.Location = new System.Drawing.Point(3, 28);
		this.DataGridView1.Name = "DataGridView1";
		this.DataGridView1.RowTemplate.Height = 21;
		this.DataGridView1.Size = new System.Drawing.Size(240, 99);
		this.DataGridView1.TabIndex = 3;
		this.DataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellEndEdit);
		this.DataGridView1.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView1_CellMouseMove);
		this.DataGridView1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.DataGridView1_EditingControlShowing);
		this.DataGridView1.DoubleClick += new System.EventHandler(this.DataGridView1_DoubleClick);
		this.DataGridView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DataGridView1_MouseClick);
		// 
		// panel2
		// 
		this.panel2.Controls.Add(this.button1);
		this.panel2.Controls.Add(this.tx_pps);
		this.panel2.Controls.Add(this.label1);
		this.panel2.Controls.Add(this.bt_cw);
		this.panel2.Controls.Add(this.bt_ccw);
		this.panel2.Location = new System.Drawing.Point(0, 170);
		this.panel2.Name = "panel2";
		this.panel2.Size = new System.Drawing.Size(244, 25);
		this.panel2.TabIndex = 1;
		// 
		// button1
		// 
		this.button1.Location = new System.Drawing.Point(201, 0);
		this.button1.Name = "button1";
		this.button1.Size = new System.Drawing.Size(43, 25);
		this.button1.TabIndex = 4;
		this.button1.Tag = "0";
		this.button1.Text = "stop";
		this.button1.UseVisualStyleBackColor = true;
		this.button1.Click += new System.EventHandler(this.Button1_Click);
		// 
		// tx_pps
		// 
		this.tx_pps.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.tx_pps.Location = new System.Drawing.Point(4, 6);
		this.tx_pps.MaxLength = 3;
		this.tx_pps.Name = "tx_pps";
		this.tx_pps.Size = new System.Drawing.Size(30, 12);
		this.tx_pps.TabIndex = 1;
		this.tx_pps.Text = "1";
		this.tx_pps.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.tx_pps.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Tx_pps_KeyDown);
		this.tx_pps.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Tx_pps_KeyPress);
		this.tx_pps.Leave += new System.EventHandler(this.Tx_pps_Leave);
		// 
		// label1
		// 
		this.label1.BackColor = System.Drawing.Color.White;
		this.label1.Location = new System.Drawing.Point(0, 1);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(39, 23);
		this.label1.TabIndex = 3;
		// 
		// bt_cw
		// 
		this.bt_cw.Location = new System.Drawing.Point(123, 0);
		this.bt_cw.Name = "bt_cw";
		this.bt_cw.Size = new System.Drawing.Size(72, 25);
		this.bt_cw.TabIndex = 2;
		this.bt_cw.Tag = "0";
		this.bt_cw.Text = "CW";
		this.bt_cw.UseVisualStyleBackColor = true;
		this.bt_cw.Click += new System.EventHandler(this.Bt_ccw_Click);
		// 
		// bt_ccw
		// 
		this.bt_ccw.Location = new System.Drawing.Point(45, 0);
		this.bt_ccw.Name = "bt_ccw";
		this.bt_ccw.Size = new System.Drawing.Size(72, 25);
		this.bt_ccw.TabIndex = 0;
		this.bt_ccw.Tag = "1";
		this.bt_ccw.Text = "CCW";
		this.bt_ccw.UseVisualStyleBackColor = true;
		this.bt_ccw.Click += new System.EventHandler(this.Bt_ccw_Click);
		// 
		// bt_close
		// 
		this.bt_close.Location = new System.Drawing.Point(214, 201);
		this.bt_close.Name = "bt_close";
		this.bt_close.Size = new System.Drawing.Size(75, 23);
		this.bt_close.TabIndex = 0;
		this.bt_close.Text = "Close";
		this.bt_close.UseVisualStyleBackColor = true;
		this.bt_close.Click += new System.EventHandler(this.Bt_close_Click);
		// 
		// toolTip1
		// 
		this.toolTip1.AutoPopDelay = 600000;
		this.toolTip1.InitialDelay = 1;
		this.toolTip1.OwnerDraw = true;
		this.toolTip1.ReshowDelay = 100;
		this.toolTip1.ShowAlways = true;
		this.toolTip1.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.ToolTip1_Draw);
		// 
		// Tuning
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(349, 317);
		this.Controls.Add(this.bt_close);
		this.Controls.Add(this.panel2);
		this.Controls.Add(this.panel1);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "Tuning";
		this.Text = "Tuning";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Tuning_FormClosing);
		this.Load += new System.EventHandler(this.Tuning_Load);
		this.Resize += new System.EventHandler(this.Tuning_Resize);
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.DataGridView1)).EndInit();
		this.panel2.ResumeLayout(false);
		this.panel2.PerformLayout();
		this.ResumeLayout(false);
	}

	}
}
