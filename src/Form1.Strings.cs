/*
 * Holds all user-interface text as two-row tables read as [Lng, n], where Lng 0 is Japanese and 1
 * is English, and n is the message number used by the rest of the form. Tbl builds each table from
 * a flat list of Japanese/English pairs, so the position of a pair fixes its number. Some tables
 * are looked up with an outside number minus one: for example, LoadFile result 20 reads Err2_str
 * entry 19. SetInitial pushes the current language into the main form's buttons, labels and menu
 * items, and rebuilds the axis names in list_str. Menu_language_Click changes Lng and repeats
 * that, also for an open tuning window.
 */
using System;
using System.Windows.Forms;

namespace Detail_Motion
{
    public partial class Form1
    {
        // 表示文字列 [Lng, n] (0:日本語 1:English)
        // 各行は n 番の 日本語, English。null はどこからも参照されない番号
        public string[,] Mess_str = Tbl(
            null, null, null, null,                                                         // 0-1
            "ファイルの読み込みに失敗しました（エラーコード", "Failed to load the file (error code",
            "パターンにエラーがあります。修正してから実行してください。", "The pattern has errors. Correct them before running.",
            "無視", "Ignored",
            "コマンド数の上限（2000）を超えるため追加できません。", "Cannot add: the 2000-command limit would be exceeded.",
            "通知が不足しています（対象軸に該当する通知がありません）。", "Notification missing: an expected axis sends no matching notification.",
            "待っている通知を出す軸がありません。", "No axis sends the notification this command waits for.",
            "同じ軸で通知番号が重複しています。", "Notification number is used twice on this axis.",
            "通知が逆行しています（自軸の通知を待っています）。", "Notification runs backwards (the wait expects its own axis).",
            "通知が行き止まりです（送信元は他の待ちで使用済みです）。", "Notification dead end: the sender is already used by another wait.",   // 10
            "通知を出す軸が指定されていません。", "No sending axis is specified for this wait.",
            "ジャンプ先のラベルがありません。", "Jump destination label not found.",
            "ラベルが重複しています。", "Duplicate label.",
            "ジャンプ回数が範囲外です（最大65535）。", "Jump count out of range (max 65535).",
            "センサーポートが使用できません。", "Sensor port is not available for this axis.",
            "開始信号のポートが使用できません。", "Start signal port is not available.",
            "開始信号の軸が選択されていません。", "The start signal's axis is not a selected axis.",
            "未入力または不正な項目:", "Missing or invalid values:",
            "押し込み", "Push-in",
            "通知待ち番号", "Wait notification number",                                     // 20
            "パルス数", "Pulses",
            "最高速度", "Top speed",
            "初速", "Low speed",
            "加速時間", "Acceleration time",
            "減速時間", "Deceleration time",
            "ジャンプ回数", "Jump count",
            "通知番号", "Notification number",
            "パルス数（0は不可）", "Pulses (0 not allowed)",
            "即時", "Immediate",
            "センサー入力", "Sensor input",                                                 // 30
            "通知待ち", "Wait for notification",
            "通知待ち（全軸）", "Wait for notification (all axes)",
            "位置決め", "Positioning",
            "原点復帰 (UP)", "Origin return (UP)",
            "原点復帰 (DOWN)", "Origin return (DOWN)",
            "励磁OFF", "Excitation off",
            "弱励磁", "Excitation weak",
            "強励磁", "Excitation strong",
            "■ 原点解析結果", "■ Origin analysis result",
            "IC", "IC",                                                                     // 40
            "X軸", "X axis",
            "Y軸", "Y axis",
            "Z軸", "Z axis",
            "U軸", "U axis",
            "目標値と一致しました。", "Matched the target.",
            "許容範囲内です (許容値 = ", "Within tolerance (tolerance = ",
            "目標値を超えました (誤差 = ", "Over the target (error = ",
            "目標値に届きません (誤差 = ", "Short of the target (error = ",
            null, null,
            "結果", "Result",                                                               // 50
            "軸", "Axis",
            "目標値", "Target",
            "実測値", "Measured",
            "誤差", "Error",
            "コメント", "Comment",
            "コマンド番号", "Command No.",
            "一致", "Match",
            "許容内", "OK",
            "超過", "Over",
            "不足", "Under",                                                                // 60
            "経過時間: ", "Elapsed: ",
            "残り時間: ", "Remaining: ",
            "センサー入力待ち", "Waiting for sensor input",
            "通知待ち", "Waiting for notification",
            "開始待ち", "Waiting to start",
            null, null, null, null, null, null,                                             // 66-68
            "■ 原点解析を中断しました", "■ Origin analysis aborted",
            null, null,                                                                     // 70
            "許容値", "Tolerance",
            "最高速度（0は不可）", "Top speed (0 not allowed)",
            "初速（0は不可）", "Low speed (0 not allowed)",
            null, null, null, null, null, null, null, null, null, null,                     // 74-78
            null, null, null, null, null, null, null, null, null, null,                     // 79-83
            "ソースコードを生成しました。", "Source code has been generated.",
            "エラーがあるためソースコードを出力できません。", "Cannot output source code: the pattern has errors.",
            "ソースコードの生成に失敗しました。", "Failed to generate the source code.",
            null, null, null, null,                                                         // 87-88
            "「無視を表示」のチェックを外してから実行してください。", "Uncheck \"Show Ignore\" before running.",
            null, null, null, null, null, null, null, null, null, null,                     // 90-94
            "ソースファイルのコピーに失敗しました。", "Failed to copy the source files.",
            "次の場所に保存しました:", "They were saved here:",
            "反応する通知番号がありません（割り込み）。", "No notification number to react to (interrupt).",
            "非同期通知待ちあり", "Async notification wait",
            "■■■■ タイマー ■■■■", "■■■■ TIMER ■■■■",
            "合計時間 : ", "Total time : ",                                                 // 100
            "S-DEC モード :", "S-DEC Mode :",
            "同一点指定(原点復帰) :", "Same-point target (origin return) :",
            "SSTD モード :", "SSTD Mode :",
            "非同期通知待ち時間 : ", "Async notification wait time : ",
            "加速時間 : ", "Acceleration time : ",
            "減速時間 : ", "Deceleration time : ",
            "定速時間 : ", "Constant-speed time : ",
            "パルス数 加速部 : ", "Pulses (accel) : ",
            "パルス数 減速部 : ", "Pulses (decel) : ",
            "パルス数 定速部 : ", "Pulses (constant) : ",                                   // 110
            "累計パルス : ", "Cumulative pulses : ",
            "■■■■ タイマー2 ■■■■", "■■■■ TIMER 2 ■■■■",
            "ダウンロードフォルダを開きますか？", "Open the Downloads folder?",
            "ジャンプ回数: ", "Jump count: ",
            "パターンが変更されています。保存しますか？", "The pattern has been changed. Save it?",   // 115
            "ボードが見つかりません。", "No board found.",
            "種類の異なる LSI が混在しています。", "Different LSI types are mixed on the board.");

        // 調整画面と LSI 状態の説明 (30-34 は表の列名なので同じ言語内で重複させない)
        public string[,] Tun_str = Tbl(
            "編集対象のみ表示する", "Show edit targets only",
            "停止中", "Stopped",
            "STA入力待ち", "Waiting for STA input",
            "バックラッシ補正中", "Correcting backlash",
            "FL定速動作中", "Running at FL speed",
            "加速中", "Accelerating",
            "FH定速動作中", "Running at FH speed",
            "減速中", "Decelerating",
            "不明な状態", "Unknown status",
            "駆動停止", "Not driving",
            "駆動中", "Driving",                                                           // 10
            "励磁がONのままです。OFFにしてから閉じてください。", "Excitation is still on. Turn it off before closing.",
            "DR入力待ち", "Waiting for DR input",
            "内部同期信号待ち", "Waiting for internal sync signal",
            "他軸の停止待ち", "Waiting for another axis to stop",
            "ERCタイマー待ち", "Waiting for ERC timer",
            "方向切替タイマー待ち", "Waiting for direction-change timer",
            "PA/PB入力待ち", "Waiting for PA/PB input",
            "INP入力待ち", "Waiting for INP input",
            "コンパレータ1で停止", "Stopped by comparator 1",
            "コンパレータ2で停止", "Stopped by comparator 2",                               // 20
            "コンパレータ3で停止", "Stopped by comparator 3",
            "コンパレータ4で停止", "Stopped by comparator 4",
            "コンパレータ5で停止", "Stopped by comparator 5",
            "+EL入力で停止", "Stopped by +EL input",
            "-EL入力で停止", "Stopped by -EL input",
            "ALM入力で停止", "Stopped by ALM input",
            "CSTP入力で停止", "Stopped by CSTP input",
            "CEMG入力で停止", "Stopped by CEMG input",
            "SD入力で減速停止", "Decel-stopped by SD input",
            "励磁", "Excitation",                                                           // 30
            "MSTS", "MSTS",
            "RSTS", "RSTS",
            "REST", "REST",
            "SSTS", "SSTS",
            "ALM入力ON", "ALM input ON",
            "+EL入力ON", "+EL input ON",
            "-EL入力ON", "-EL input ON",
            "ORG入力ON", "ORG input ON",
            "SD入力ON", "SD input ON",
            "エラー詳細:", "Error details:",                                                // 40
            "待機中 (状態3)", "Waiting (state 3)",
            null, null,
            "完了待ち (状態12)", "Waiting for completion (state 12)",
            "起動/停止処理中 (状態15)", "Start/stop processing (state 15)",
            "ALM入力ON", "ALM input ON",
            "停止ステータス bit3 ON", "Stop status bit 3 ON",
            "停止ステータス bit4 ON", "Stop status bit 4 ON",
            "停止ステータス bit6 ON", "Stop status bit 6 ON",
            "停止ステータス bit5 ON", "Stop status bit 5 ON",
            "動作中", "Operating",                                                         // 50
            "入力4: OFF", "Input 4: OFF",
            "入力4: ON", "Input 4: ON",
            "入力5: OFF", "Input 5: OFF",
            "入力5: ON", "Input 5: ON",
            "入力状態:", "Input status:");

        // 波形編集のパラメータ欄 (0-27 は SetMenuString の並び順)
        public string[,] Para_str = Tbl(
            "パルス数", "Pulses",
            "最高速度", "Top speed",
            "初速", "Low Speed",
            "加速時間", "Acceleration time",
            "減速時間", "Deceleration time",
            "ラベル", "Label",
            "動作", "Operation",
            "位置決め", "Positioning",                                                     // 7-10 cm_ope
            "原点復帰 (UP)", "Origin return (UP)",
            "原点復帰 (DOWN)", "Origin return (DOWN)",
            "タイマー", "Timer",                                                           // 10
            "タイミング", "Timing",
            "即時", "Immediate",                                                           // 12-15 cm_st
            "センサー入力", "Sensor input",
            "通知待ち", "Wait for notification",
            "通知待ち（全軸）", "Wait for notification (all axes)",
            "押し込み", "Push-in",
            "励磁", "Excitation",
            "OFF", "Off",                                                                  // 18-20 cm_exc
            "弱", "Weak",
            "強", "Strong",                                                                // 20
            "コメント", "Comment",
            "終了後にジャンプ", "Jump after finished",
            "回 )", "times )",
            "終了を通知する", "Notify that it has finished",
            "( 通知番号 =", "( notification number =",
            "無視", "Ignore",
            "無視を表示", "Show Ignore",
            "予定パルス数", "Expected pulses",
            "直線", "Linear",
            "S字", "S-curve",                                                              // 30
            "特殊動作", "Special Action",
            "タイマー2", "Timer 2");

        // メニュー (9-16 は Form1 のボタンとラベル)
        public string[,] menu1_str = Tbl(
            "ファイル (&F)", "FILE (&F)",
            "開く (&L)", "Load (&L)",
            "名前を付けて保存 (&S)", "Save As (&S)",
            "上書き保存 (&O)", "Save  Overwrite (O)",
            null, null, null, null,                                                         // 4-5
            "設定 (&S)", "Setting (&S)",
            "環境設定 (&S)", "Setting (&S)",
            "言語 (&L)", "Language (&L)",
            "接続", "Connect",
            "自動励磁", "Auto EX",                                                         // 10
            "軸の選択", "Select axes",
            "パターン編集", "Edit pattern",
            "パターン", "Pattern",
            "環境", "Environment",
            "保存", "Save",
            "部品の削除", "Delete parts",
            "ツール (&T)", "Tool (&T)",
            null, null, null, null, null, null, null, null, null, null,                     // 18-22
            "閉じる (&C)", "Close (&C)",
            "新規作成 (&N)", "Create new (&N)",
            "ソースコード出力 (&O)", "Output source code (&O)",
            "LSI の状態と調整 (&T)", "LSI status and tuning (&T)",
            null, null,
            "環境情報の読込み (&L)", "Load environment info (&L)",
            null, null, null, null, null, null,                                             // 29-31
            "終了 (&E)", "Exit &(E)",
            "ソースコード出力フォルダを表示 (&S)", "Show source output folder (&S)");

        // 波形のポップアップメニュー
        public string[,] PopMenu_str = Tbl(
            "追加 (&A)", "Add (&A)",
            "削除 (&D)", "Delete (&D)",
            "コピー (&C)", "Copy (&C)",
            "貼り付け (&P)", "Paste (&P)",
            "部品として登録 (&R)", "Register as part (&R)",
            "部品の挿入 (&I)", "Insert part (&I)",
            "前に追加   (&P)", "Add before (&P)",
            "後ろに追加 (&B)", "Add after (&B)",
            "前に貼り付け (&P)", "Paste before (&P)",
            "後ろへ貼り付け (&B)", "Paste after (&B)",
            "前に挿入 (&P)", "Insert before (&P)",
            "後に挿入 (&B)", "Insert after (&B)");

        // 環境・部品ファイルの管理画面 (9 + 個数 + 10 で一文)
        public string[,] EnvSet_str = Tbl(
            "（現在の設定のまま）", "(Keep current settings)",
            "フォルダを読み込めません:", "Cannot read the folder:",
            " はファイル名に使用できません。", " cannot be used in a file name.",
            "名前を付けて保存するときのファイル名", "File name for Save As",
            "名前を付けて保存", "Save As",
            "キャンセル", "Cancel",
            "上書き保存", "Save",
            "選択", "Select",
            "削除", "Delete",
            "選択した", "Delete ",
            "個のファイルを削除します。よろしいですか？", " file(s)?",                      // 10
            "このファイルを削除できませんでした。", "This file could not be deleted.",
            "閉じる", "Close");

        // レジスタ計算エラー (CulcRegs のエラー番号 - 1)
        public string[,] Culc_str = Tbl(
            "最高速度または初速が0です。", "Top speed or low speed is 0.",
            "速度がLSIの上限を超えています。", "Speed exceeds the LSI maximum.",
            "最高速度は初速より大きくしてください。", "Top speed must be higher than low speed.",
            "最高速度に対して初速が低すぎます。", "Low speed is too low for this top speed.",
            "加速時間が設定範囲外です。", "Acceleration time is out of range.",
            "減速時間が設定範囲外です。", "Deceleration time is out of range.",
            "加減速に必要なパルス数が足りません。", "Not enough pulses for acceleration and deceleration.",
            "計算エラー (8)。", "Calculation error (8).",
            "最高速度が速度制限値を超えています。", "Top speed exceeds the speed limit.",
            "初速が速度制限値を超えています。", "Low speed exceeds the speed limit.",
            "計算エラー (11)。", "Calculation error (11).",                                 // 10
            "パルス数が大きすぎます。", "Pulse count is too large.",
            "加速なしで減速する場合、定速部は設定できません。", "With no acceleration, a decelerating move cannot have a constant-speed part.",
            "加速時間と減速時間を同じにしてください（片方0は可）。", "Acceleration and deceleration times must be equal (or one of them 0).");

        // 環境ファイルの読込みエラー (LoadFile の戻り値 - 1)
        public string[,] Err2_str = Tbl(
            "「Device info」の番号が不正です。", "Invalid device number in \"Device info\".",
            "Speed Limit の値が不正です。", "Speed Limit: invalid value.",
            "Speed Limit の値が多すぎます。", "Speed Limit: too many values.",
            "Renv の値が不正です。", "Renv: invalid value.",
            "Renv の値が多すぎます。", "Renv: too many values.",
            "TimeUp の値が不正です。", "TimeUp: invalid value.",
            "TimeUp の値が多すぎます。", "TimeUp: too many values.",
            "Ex ポートの値が不正です。", "Ex port: invalid value.",
            "Ex ポートの値が多すぎます。", "Ex port: too many values.",
            "Cdw ポートの値が不正です。", "Cdw port: invalid value.",
            "Cdw ポートの値が多すぎます。", "Cdw port: too many values.",                   // 10
            null, null, null, null, null, null, null, null, null, null,                     // 11-15
            null, null, null, null, null, null,                                             // 16-18
            "16台分のデバイス情報がそろっていません。", "The file does not contain all 16 device blocks.");

        // 軸名 (unit*4+axis)
        public string[] list_str = new string[MaxAxis];

        // 日本語, English の順に並べた一覧から [Lng, n] の表を作る
        private static string[,] Tbl(params string[] s)
        {
            // The table has one column per pair: Para_str passes 66 strings, giving a [2, 33]
            // table with entries 0 to 32.
            string[,] t = new string[2, s.Length / 2];
            // Callers pass an even count; each string lands in exactly one cell.
            for (int i = 0; i < s.Length; i++)
            {
                // Even positions go to row 0 (Japanese) and odd ones to row 1 (English) of column
                // i / 2. Example: i = 5 in Para_str is "Low Speed", stored at [1, 2] beside "初速"
                // at [0, 2].
                t[i & 1, i >> 1] = s[i];
            }
            return t;
        }

        /// <summary>
        /// 選択中の言語を Form1 の表示 (ボタン・メニュー・選択軸) と軸名に反映する
        /// </summary>
        public void SetInitial()
        {
            // list_str is rebuilt on every language change, so the axis names follow Lng like the
            // other texts.
            for (int i = 0; i < MaxAxis; i++)
            {
                // The unit number comes from i >> 2 and the axis letter from entry 41 + (i & 3).
                // Example: i = 5 gives unit 1 and entry 42, so "IC1 / Y軸" in Japanese or "IC1 / Y
                // axis" in English.
                list_str[i] = Mess_str[Lng, 40] + (i >> 2) + " / " + Mess_str[Lng, 41 + (i & 3)];
            }
            // Entries 9 to 16 of menu1_str are the main form's button and label texts, taken in
            // order.
            bt_connect.Text = menu1_str[Lng, 9];
            ck_AutoEx.Text = menu1_str[Lng, 10];
            bt_SelectTarget.Text = menu1_str[Lng, 11];
            bt_editWave.Text = menu1_str[Lng, 12];
            l_filename.Text = menu1_str[Lng, 13];
            l_renvName.Text = menu1_str[Lng, 14];
            bt_renvSave.Text = menu1_str[Lng, 15];
            bt_partsDelete.Text = menu1_str[Lng, 16];
            // The tuning button reuses entry 26, the same text as the menu item for the LSI status
            // and tuning tool.
            bt_tuning.Text = menu1_str[Lng, 26];
            // The load and delete buttons borrow the Select and Delete words from the file
            // management screen's table.
            bt_renvLoad.Text = EnvSet_str[Lng, 7];
            bt_renvDelete.Text = EnvSet_str[Lng, 8];
            // SetSelectedDevices must come after the loop above, because it builds tx_SelAxis from
            // the list_str entries just rebuilt.
            SelLanuageSelect();
            SetFormMenu();
            SetSelectedDevices();
        }

        public void SelLanuageSelect()
        {
            // Only two states exist: 0 checks the Japanese item, and any other value checks the
            // English one.
            menu_jp.Checked = (Lng == 0);
            menu_en.Checked = (Lng != 0);
        }

        public void SetFormMenu()
        {
            // Only the Setting and Language headers are set here, from entries 6 and 8.
            menu_setting.Text = menu1_str[Lng, 6];
            menu_language.Text = menu1_str[Lng, 8];
        }

        /// <summary>
        /// 言語の切り替え
        /// </summary>
        private void Menu_language_Click(object sender, EventArgs e)
        {
            // The clicked item's Tag picks the language. It must convert to 0 or 1, the only rows
            // the tables have, or every [Lng, n] lookup would be out of range.
            Lng = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
            SetInitial();
            // The main form is relabelled first, then the tuning window's grid is rebuilt in the
            // new language.
            Tuning_ReBuilde();
        }

        public void Tuning_ReBuilde()
        {
            // hTU is null until the tuning window has been opened and disposed once it is closed;
            // in both cases there is nothing to rebuild.
            if (hTU != null && !hTU.IsDisposed)
            {
                hTU.GridReBuild();
            }
        }
    }
}
