/*
 * Reads pattern data pasted from the clipboard, keeps the label and jump error bits in fm1.ParaErr
 * up to date, and packs every non-ignored parameter of the selected axes into command rows
 * (COMMr), a register word stream (REG_D) and jump tables before a run. Up to four axes come from
 * fm1.NowSelAxis, where -1 marks an empty slot, and each axis is walked in display order through
 * fm1.Order. CreatDatabase_Label fills DB_Label and DB_Label_order, and CheckLabelExist_sub
 * searches that table, so the table has to be rebuilt before jump targets are checked. The start
 * button runs CheckAllError and then CollectData. It then hands control to other code through the
 * shared flags fm1.EditPatternTimer, fm1.ControlRunning and fm1.ControlStop, polling each one with
 * Application.DoEvents until it clears.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Detail_Motion
{
    public partial class EditPattern : System.Windows.Forms.Form
    {
        //*********************************************
        // 文字列を読んで、　改行しかったら抜ける
        private string GetWordFromBuff(string Buff, ref int BuffNum)
        {
            // 
            string dt = "";

            // BuffNum is the caller's cursor, passed by ref, so consecutive calls return
            // consecutive lines. For example, "A\nB" with BuffNum 0 returns "A" and leaves BuffNum
            // at 2, and the next call returns "B".
            for (; BuffNum < Buff.Length; BuffNum++)
            {
                if (Buff[BuffNum] == '\n')
                {
                    // Stepping past the newline before the break makes the next call start at the
                    // first character of the following line.
                    BuffNum++;
                    break;
                }

                // If the buffer ends without a newline, the loop stops with BuffNum equal to
                // Buff.Length and the partial word is returned. An empty Buff gives "".
                dt += Buff[BuffNum].ToString();
            }

            return dt;
        }
        private int Str2Int(string str)
        {
            // TryParse leaves num at 0 on failure, so a non-numeric string and a literal "0" both
            // give 0.
            int num = 0;
            int.TryParse(str, out num);
            return (num);
        }
        private bool Str2Bool(string str)
        {
            bool hk = false;
            // The comparison ignores case. Any text other than "true", including "1" or "yes",
            // gives false.
            String cmp = str.ToLower();

            if (cmp == "true")
            {
                hk = true;
            }
            return (hk);
        }
        // クリップボードから、　コピー情報を取り出す
        // 
        private string GetParamatorFromClipboard(ref int bufCnt)
        {
            // Gives "" when the clipboard holds no text or the header check fails. On success,
            // bufCnt is left just after the three header lines so the caller can continue parsing
            // from there.
            string data = "";
            if (Clipboard.ContainsText())
            {
                data = Clipboard.GetText();
                // The three calls read the first three lines in order, each one moving bufCnt
                // forward.
                string ck1 = GetWordFromBuff(data, ref bufCnt);
                string ck2 = GetWordFromBuff(data, ref bufCnt);
                string code = GetWordFromBuff(data, ref bufCnt);
                // All three header lines must match exactly. Otherwise the whole text is discarded
                // and the caller sees "".
                if (ck1 != "Pattern Builder GIII" || ck2 != "SAMPLE DEVICE WORKS" || code != "deadly machine proccess")
                {
                    data = "";
                }
            }

            return data;
        }
        // クリップボードから、編集する位置にデータを追加　するように変更
        private bool PasteDataFromString(int SelAx, string buffer, int BuffNum, int AddBehind)
        {
            // Stays false on any parse problem, so the caller inserts nothing.
            bool setok = false;

            // Paraameta 数
            int paranum = 0;

            // The first line after the header is the number of parameters to paste. Zero or
            // non-numeric text rejects the paste.
            string str = GetWordFromBuff(buffer, ref BuffNum);
            int.TryParse(str, out paranum);
            // 取得データがおかしい
            if (paranum == 0)
            {
                // エラーがありました
                setok = false;
            }
            else
            {
                // まず、Time Stamp データから取る
                AddDelTime = 0;
                str = GetWordFromBuff(buffer, ref BuffNum);
                // AddDelTime is a shared field, and it is set here before AddEditSpace and
                // InsertParaBlock run. A missing or zero time stamp stops the paste before
                // anything is inserted.
                uint.TryParse(str, out AddDelTime);

                if (AddDelTime == 0) setok = false;
                else
                {
                    // Pale の追加
                    int SelOrder = AddEditSpace(paranum, AddBehind, buffer, BuffNum);

                    // Pale の挿入処理
                    InsertParaBlock(SelOrder);
                    // Reached only when both the count and the time stamp parsed as nonzero.
                    setok = true;
                }
            }

            return (setok);
        }
        // クリップボードから情報をもらい、挿入する
        private bool FromClipboard(int AddBehind)
        {
            bool setok = false;

            // 選択軸の情報の取得
            int SelAx = GetSelAx();

            // The cursor starts at the top of the clipboard text. GetParamatorFromClipboard moves
            // it past the header, and it is then handed on so the payload is parsed from the
            // fourth line.
            int bufNum = 0;

            // An empty result means no text was found or the header did not match. In either case
            // nothing is pasted and false is returned.
            string buffer = GetParamatorFromClipboard(ref bufNum);
            // クリップボードから情報を挿入する
            if (buffer != "")
            {
                // クリップボードから情報を挿入する前に位置を指定　するように変更
                setok = PasteDataFromString(SelAx, buffer, bufNum, AddBehind);
            }

            // False when the clipboard was unusable or the paste data was rejected.
            return setok;
        }

        //***************************************************
        // 指定した軸の全てのパラメーターのエラーチェック
        private void CreatDatabase_Label_sub(int SelAx, int PictureNum)
        {
            // データベース用の変数を作成

            DB_LabelCnt[SelAx] = 0;   // カウント数

            // ルールは下記通り
            // ・Timeが0の場合は　エラー、　表示色は?
            // ・Ignoreがtrueの場合は無視
            // 　先頭からeditと同じかを探す
            for (int k = 0; k < fm1.Par_Count[SelAx]; k++)
            {
                // fm1.Order maps display position k to the storage index used by PAR and ParaErr,
                // so labels are registered in display order.
                int pnt_k = fm1.Order[SelAx, k];

                // err1 is a working copy of the error word. It is written back only in the
                // branches below.
                uint err1 = fm1.ParaErr[SelAx, pnt_k];
                // The duplicate-label bit. It is set on both entries of a clash and cleared on
                // every unique or unlabeled parameter.
                uint bitpnt1 = 0x02000000;
                // Empty labels are skipped, so any number of parameters may have no label without
                // being flagged.
                string lb1 = fm1.PAR[SelAx, pnt_k].label;
                // eidit の名前が空白でなければ調べる
                if (lb1 != "")
                {
                    // Set when lb1 already exists in the table. In that case the current parameter
                    // is not registered, so later copies are compared only against the first one.
                    bool repFlag = false;
                    // 見つける度にチェック　　Nameのみの簡易チェック
                    for (int num2 = 0; num2 < DB_LabelCnt[SelAx]; num2++)
                    {
                        // Lock用
                        uint err2 = fm1.ParaErr[SelAx, DB_Label_order[SelAx, num2]];

                        // pnt2 is the storage index of the parameter that registered this table
                        // entry.
                        int pnt2 = DB_Label_order[SelAx, num2];

                        // The index check prevents a match of a parameter against its own entry.
                        if ((DB_Label[SelAx, num2] == lb1) && (pnt_k != pnt2)) // 検索文字列が一緒でIndexが違う
                        {
                            // lockを変える
                            err1 |= bitpnt1;
                            // The flag is also set on the earlier parameter. With labels "a", "b",
                            // "a", the first and third parameters both get the bit.
                            err2 |= bitpnt1;

                            repFlag = true;

                            // Both words are written so that the clash shows on both rows.
                            fm1.ParaErr[SelAx, pnt_k] = err1;
                            fm1.ParaErr[SelAx, pnt2] = err2;
                        }

                        // One match is enough. The first registered entry already holds the bit.
                        if (repFlag) { break; }
                    }
                    // 一緒でなければ、登録する
                    if (!repFlag)
                    {
                        // 名前の登録
                        DB_Label[SelAx, DB_LabelCnt[SelAx]] = lb1;
                        // Indexの登録
                        DB_Label_order[SelAx, DB_LabelCnt[SelAx]] = pnt_k;

                        // DB_LabelCnt counts distinct labels only, so it can be smaller than
                        // Par_Count.
                        DB_LabelCnt[SelAx]++;   // カウント数

                        // A label seen for the first time clears the duplicate bit left by an
                        // earlier check.
                        fm1.ParaErr[SelAx, pnt_k] = err1 & ~bitpnt1;
                    }
                }
                else
                {
                    // Unlabeled parameters always have the duplicate bit cleared.
                    fm1.ParaErr[SelAx, pnt_k] = err1 & ~bitpnt1;
                }
            }
        }
        // 全軸のラベルエラーチェック
        private void CreatDatabase_Label()
        {
            // 第一選択軸7
            for (int num = 0; num < 4; num++)
            {
                // Each of the four slots holds an axis number or -1. Only filled slots are
                // rebuilt, and each rebuild resets that axis's table to zero entries first.
                int SelAx = fm1.NowSelAxis[num];
                if (SelAx != -1)
                {
                    CreatDatabase_Label_sub(SelAx, num);
                }
            }
        }
        //----------------------------
        // ストアに値があれば、ここで登録
        private void StoreError(int SelAx, int Order, uint err, string str)
        {
            // The whole error word is replaced, not ORed, so any bits already present are lost.
            fm1.ParaErr[SelAx, Order] = err;
            if (str == "Draw_Highlight")
            {
                // Only the exact text "Draw_Highlight" redraws the waveform highlight. Any other
                // str just stores the error.
                Highlight_ErrorWave(P_Pulse[SelPicture, 3], SelAx);
            }
        }


        //****************************
        // Don'tCarePanel PluseOut関係
        //*************************************
        // Ignoreボタンを変更したら
        private void cm_jmp_to_TextChanged(object sender, EventArgs e)
        {
            // animation中は
            if (AnimationFlag == true)
            {
                // Edits during animation are ignored, so the stored jump target does not change
                // while an animation runs.
                return;
            }


            // Returns without storing when fm1.InterruptCansel is set.
            if (fm1.InterruptCansel) { return; }

            // 選択軸の情報の取得
            int SelAx = GetSelAx();

            // PreOrder2 is the display position of the row being edited, and it is mapped through
            // Order to the storage index before jumpTo is written.
            fm1.PAR[SelAx, fm1.Order[SelAx, PreOrder2]].jumpTo = cm_jmp_to.Text;

            // ラベルがあって、そこから　飛ぶようになってるか？

            CheckLabelExist_sub(SelAx, PreOrder2);

            // 波形表示
            DrawComponent(SelAx);
        }

        //========================
        // 指定した軸のラベル情報だけを見る
        private void CheckLabelExist_sub(int SelAx, int Order)
        {
            // Stays false when jumpTo is empty, so an enabled jump with no target name is flagged
            // as an error below.
            bool LabelExist = false;

            // Order is a display position, and pnt is the storage index it maps to.
            int pnt = fm1.Order[SelAx, Order];

            string lbnam = fm1.PAR[SelAx, pnt].jumpTo;
            // 
            if (lbnam != "")
            {
                // Searches the label table built by CreatDatabase_Label_sub. If that table is
                // stale, the result here is stale too.
                for (int k = 0; k < DB_LabelCnt[SelAx]; k++)
                {
                    // 名前が一緒で、かつ　除外になっていない
                    if (DB_Label[SelAx, k] == lbnam && fm1.PAR[SelAx, DB_Label_order[SelAx, k]].ignore == false)
                    {
                        // A target counts only when its label matches and that parameter is not
                        // ignored. A label that exists only on ignored rows still leaves the jump
                        // in error.
                        LabelExist = true;
                        break;
                    }
                }
            }

            uint err;
            // The missing-jump-target bit, separate from the duplicate-label bit 0x02000000.
            uint lbbit = 0x01000000;
            //  
            err = fm1.ParaErr[SelAx, pnt] & ~lbbit;

            //******* added 2019-12-06 ******************
            //*******************************************
            // ラベルジャンプが有効なのに、ジャンプ先が無い場合は　エラー
            if (fm1.PAR[SelAx, pnt].jump == true)
            {
                // The bit was cleared above and is set again only here, when jump is enabled and
                // no usable target exists. A disabled jump never carries the bit.
                if (LabelExist == false)
                {
                    err |= lbbit;
                }
            }

            // 格納
            fm1.ParaErr[SelAx, pnt] = err;
        }
        // ラベルジャンプの判定　　全てチェック
        private void CheckLabelExist_all()
        {
            // Checks every parameter of every filled slot, in display order.
            for (int num = 0; num < 4; num++)
            {
                int SelAx = fm1.NowSelAxis[num];
                if (SelAx != -1)
                {
                    for (int n = 0; n < fm1.Par_Count[SelAx]; n++)
                    {
                        // n is passed as a display position, and CheckLabelExist_sub maps it
                        // through Order.
                        CheckLabelExist_sub(SelAx, n);
                    }
                }
            }
        }


        // 外から持ち込んだファイルをもらう処理
        private void EditPattern_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are offered the copy effect. Other drag data keeps the default
            // effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }
        // 外から持ち込んだファイルをもらう処理
        private void EditPattern_DragDrop(object sender, DragEventArgs e)
        {
            // 無限ループのためcontrolRunningに変更
            if (fm1.ControlRunning == true) return;

            // The drop is ignored while a run is active, checked just above. After the load, the
            // title, undo data, settings, form size and scope view are reset in that order.
            fm1.DragDropFileLoad(e);
            SetFormTitle();

            // 2019-02-14 Add ******************************
            // 読み込んだら　Undo Reduを　全部　0に戻す
            ClearMoveItem();
            // Re-initialises all settings for the newly loaded pattern.
            SettingFirst_All(true, true);
            // 表示パラメータを変更
            AdjustFormSize();
            // オシロスコープのリセット
            FocusSelectWaveDelete(true);
        }
        //**********************************************

        // 指定したラベルがあるかとの位置を示す　0xffffffffは無効
        private uint SerchLabelPoint(int SelAx, string lb)
        {
            // 0xffffffff is the not-found result that CollectData tests for.
            uint findPoint = 0xffffffff;

            // 全パラメータからのIndex
            int Paracount = 0;

            // Walks in display order, counting only non-ignored parameters, so the result is a
            // position among the commands that CollectData actually emits.
            for (int ct = 0; ct < fm1.Par_Count[SelAx]; ct++)
            {
                int pnt_ct = fm1.Order[SelAx, ct];

                // 除外設定になっていない
                if (fm1.PAR[SelAx, pnt_ct].ignore == false)
                {
                    // 名前が一致したら検索位置の情報に登録
                    if (fm1.PAR[SelAx, pnt_ct].label == lb)
                    {
                        // There is no break, so when several non-ignored rows share the label, the
                        // last one wins. With rows B, X(ignored), C where C is labelled lb, the
                        // result is 1.
                        findPoint = (uint)Paracount;
                    }

                    // 除外状態ではない場合は、Paracountを増やす
                    Paracount++;
                }
            }

            // The position is relative to this axis. CollectData adds the offset of earlier axes.
            return findPoint;
        }

        // 動作実験を開始する前にデータをCOMMr　等に格納する
        public int CollectData()
        {
            // Return codes are 0 for success, 1 for a missing jump label, 98 when COMMr is full
            // and 99 when REG_D is full.
            int errorlockCnt = 0;   // エラー情報用のカウンタ

            // Bit mask of the selected axes. Axes 1 and 5 give 0x22. It is written into stimulus-3
            // words.
            uint usSelAxis = 0;

            // 情報の収集
            // 選択軸の決定
            ExeAxisCnt = 0;

            // ControlCnt counts the distinct ICs found below, and the loop resets the four per-IC
            // slots.
            fm1.ControlCnt = 0;

            int shift;

            for (int num = 0; num < 4; num++)
            {
                // -1 marks an unused IC slot, so the search below never matches it.
                fm1.ControlDs[num] = -1;
                fm1.ControlAx[num] = 0;
                fm1.ControlAc[num] = 0;
            }

            for (int num = 0; num < 4; num++)
            {
                if (fm1.NowSelAxis[num] != -1)
                {
                    int SelAx = fm1.NowSelAxis[num];
                    // 1 << SelAx assumes SelAx is below 32 for the mask to be meaningful.
                    usSelAxis |= (uint)(1 << SelAx);

                    // ExeAxisCnt is the execution slot, and it is also the index used by
                    // SetPort2Ex and SetPort2Cd below.
                    fm1.hPCL.MakeDefaultPort(SelAx, ExeAxisCnt);

                    // ExeSelAxis maps execution slot to axis number, and it is used by every later
                    // loop and by TEST_OUT.
                    ExeSelAxis[ExeAxisCnt] = SelAx;

                    ExeAxisCnt++;   // 動作軸数カウント


                    //  実際に動くICを探し出す//	
                    int ic_num = ((SelAx) >> 2) & 3;
                    //	
                    shift = SelAx & 3;

                    // Bits 2 to 3 of SelAx give the IC number and bits 0 to 1 give the axis within
                    // it. SelAx 6 gives IC 1, shift 2 and shift2 4.
                    int shift2 = 1 << shift;


                    // Looks for an IC slot already created by an earlier axis.
                    int pnt = -1;
                    for (int ct = 0; ct < 4; ct++)
                    {
                        if (fm1.ControlDs[ct] == ic_num)
                        {
                            pnt = ct;
                            break;
                        }
                    }
                    // まだ何もセットされて無い場合
                    if (pnt == -1)
                    {
                        // The first axis on an IC opens a new slot with its bit and a count of 1.
                        fm1.ControlDs[fm1.ControlCnt] = ic_num;
                        fm1.ControlAx[fm1.ControlCnt] = shift2;
                        fm1.ControlAc[fm1.ControlCnt] = 1;    // 動作している軸の種類の数

                        fm1.ControlCnt++;
                    }
                    // 既にDigioside情報がある時
                    else
                    {
                        // Further axes on the same IC OR in their bit and raise the count. Axes 4
                        // and 6 give ControlAx 0x05 and ControlAc 2.
                        fm1.ControlAx[pnt] = fm1.ControlAx[pnt] | shift2;
                        fm1.ControlAc[pnt]++;  // 動作している軸の種類の数
                    }
                }
            }
            // CommCnt is one running COMMr row index shared by all axes, not reset per axis.
            CommCnt = 0;  // 全軸の通信回数（外付け通信考慮対応）

            // comcnt用
            uint comcnt = 0;

            // Running write index into REG_D. Each command stores its starting value in COMMr word
            // 2.
            ushort regcnt = 0;  // レジスタカウント

            // 2023-05-02 ADD モード作成が間に合わないのか　暴走する

            uint[] oldport = new uint[] { 0, 0, 0, 0 };

            // Computes each axis's starting port value. The main loop compares later ports against
            // it to decide whether to flag a port change.
            for (int num = 0; num < ExeAxisCnt; num++)
            {
                int SelAx = ExeSelAxis[num];

                // oldport is indexed by execution slot, matching selnum in the main loop.
                oldport[num] = fm1.RENV[SelAx].port;

                bool sel = true;
                bool ds = false;
                // With ck_AutoEx unchecked, the Ex port bit is turned off and the Cd port bit on.
                // Otherwise Ex is on and Cd off.
                if (fm1.ck_AutoEx.Checked == false)
                {
                    sel = false;
                    ds = true;
                }

                //-------------------------------------------------------------
                //-------------- 毎回の設定処理の追加　2023-05-02 Add　ここから -------
                //-------------------------------------------------------------
                // basic  
                oldport[num] = (byte)(fm1.hPCL.SetPort2Ex(num, sel, (int)oldport[num]));
                // The result of both calls is cut to its low byte.
                oldport[num] = (byte)(fm1.hPCL.SetPort2Cd(num, ds, (int)oldport[num]));

                //-------------------------------------------------------------
                //-------------- 毎回の設定処理の追加　2023-05-02 Add　ここまで -------
                //-------------------------------------------------------------
            }

            // 容量を超えたら (98, 99) 残りの軸も書かない
            for (int selnum = 0; selnum < ExeAxisCnt && errorlockCnt < 98; selnum++)
            {

                // 動作する回数 exec
                int comCnt = 0;

                // この軸でのコメント数（除外含む）
                int comcntAx = (int)comcnt;

                // selnum is the execution slot. It indexes oldport, COMMrCnts and ExeAxisPoint.
                int SelAx = ExeSelAxis[selnum];  // 選択軸の情報

                // The first COMMr row of this axis. TEST_OUT starts its dump for the axis here.
                ExeAxisPoint[selnum] = CommCnt;  // 同期調整するため、最初のPointを保存しておく

                // num is a display position. Ignored parameters are skipped but still counted in
                // comcntAx.
                for (int num = 0; num < fm1.Par_Count[SelAx]; num++)
                {
                    // ソートされた値を探す
                    int pnt = fm1.Order[SelAx, num];
                    // 除外パルスでなければ
                    if (fm1.PAR[SelAx, pnt].ignore == false)
                    {
                        // flag
                        bool is_jump = false;
                        // Each flag adds one trailing word to REG_D after the register block and
                        // the jump word.
                        bool is_stimu2 = false;
                        bool is_stimu3 = false;
                        bool is_stimu4 = false;

                        // COMM2Order
                        COMM2Order[CommCnt] = pnt;

                        ushort comm_st;

                        // The low nibble of word 0 is the stim value. 1 appends stim_sub, 2
                        // appends stim_sub2 and 3 appends an axis-mask word.
                        comm_st = fm1.PAR[SelAx, pnt].stim;
                        if (comm_st == 1)
                        {
                            is_stimu4 = true;
                        }
                        else if (comm_st == 2) // 2020-02-07 モード４の時にstimulus_subが正しく読み込まれてない不具合がありました
                        {
                            is_stimu2 = true;
                        }
                        else if (comm_st == 3)
                        {
                            is_stimu3 = true;
                        }

                        // モードの挿入
                        uint comm_m = fm1.PAR[SelAx, pnt].mod;
                        // The mode goes into bits 4 to 7 and exc into bits 8 to 9.
                        comm_st |= (ushort)((comm_m << 4) & 0x00f0);

                        // Exc・ 設置箇所の挿入
                        // Exc
                        comm_st |= (ushort)((uint)(fm1.PAR[SelAx, pnt].exc << 8) & 0x0300);
                        // meld end を反映させる '2020-03-30  ここから
                        // 
                        bool port_ex = true;
                        // Ex and Cd come from exc. 0 gives Cd only, 2 gives both, and 1 or 3 keep
                        // the default of Ex only.
                        bool port_cd = false;
                        if ((comm_st & 0x300) == 0x000)
                        {
                            port_ex = false;
                            port_cd = true;
                        }
                        else if ((comm_st & 0x300) == 0x200)
                        {
                            port_ex = true;
                            port_cd = true;
                        }

                        // meld end を反映させる '2020-03-30  ここまで
                        uint port = fm1.PAR[SelAx, pnt].port; // bits

                        // basic  
                        port = (uint)(fm1.hPCL.SetPort2Ex(selnum, port_ex, (int)port));
                        // The parameter's own port bits are adjusted for Ex and Cd using the
                        // execution slot.
                        port = (uint)(fm1.hPCL.SetPort2Cd(selnum, port_cd, (int)port));

                        // 現在のポートと違う場合に更新する '2020-03-30
                        if (oldport[selnum] != port)
                        {
                            // Bit 0x1000 marks that this command's port differs from the previous
                            // command on the same axis, or from the starting port for the first
                            // command.
                            comm_st |= 0x1000;
                            oldport[selnum] = port;
                        }
                        //******************




                        // Notify
                        if (fm1.PAR[SelAx, pnt].notify == true)
                        {
                            // Bit 0x2000 is notify. Its number goes into word 1 below.
                            comm_st |= 0x2000;
                        }


                        // jump
                        if (fm1.PAR[SelAx, pnt].jump == true)
                        {
                            is_jump = true;
                            // Bit 0x4000 is jump. It also causes a jump word to be appended to
                            // REG_D.
                            comm_st |= 0x4000;
                        }

                        // 終了判定（後ろに除外でない命令が残っていない）
                        int rest = num + 1;
                        while (rest < fm1.Par_Count[SelAx] && fm1.PAR[SelAx, fm1.Order[SelAx, rest]].ignore) rest++;
                        // Bit 0x8000 marks the last non-ignored command of the axis. With
                        // Par_Count 3 and the third row ignored, num 1 scans rest 2, skips it,
                        // reaches 3 and sets the bit.
                        if (rest == fm1.Par_Count[SelAx])
                        {
                            comm_st |= 0x8000;
                        }

                        // Word 0 holds stim in bits 0 to 3, mode in bits 4 to 7, exc in bits 8 to
                        // 9 and flags in bits 12 to 15.
                        COMMr[CommCnt, 0] = comm_st;

                        // port
                        comm_st = (ushort)port;

                        // Notify 商号
                        ushort comm_nof = fm1.PAR[SelAx, pnt].notifyNum;

                        // Word 1 is the port in the low byte with the notify number in the high
                        // byte. notifyNum 0x12 with port 0x05 gives 0x1205.
                        comm_nof = (ushort)((comm_nof << 8) & 0xff00);

                        comm_st |= comm_nof;

                        COMMr[CommCnt, 1] = comm_st;

                        // Word 2 is the REG_D index where this command's registers begin, and word
                        // 3 is always 0.
                        COMMr[CommCnt, 2] = regcnt;
                        COMMr[CommCnt, 3] = 0;


                        // それぞれのボードによって、送信するデータが違う
                        if (fm1.DeviceType == 0)
                        {
                            // DeviceType 0 writes 8 words: seven registers followed by com.
                            REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmv;
                            REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rfl;
                            REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rfh;
                            REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rur;
                            REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rdr;
                            REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rdp;
                            REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmd;
                            REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_com;
                        }
                        else
                        {
                            if (fm1.DeviceType == 1)
                            {
                                // DeviceType 1 writes 10 words: nine values followed by com. c6 is
                                // rmg, and c9 is 0 unless the mode is 4.
                                uint c1 = fm1.REGs[SelAx, pnt].r_rmv;
                                uint c2 = fm1.REGs[SelAx, pnt].r_rfl;
                                uint c3 = fm1.REGs[SelAx, pnt].r_rfh;
                                uint c4 = fm1.REGs[SelAx, pnt].r_rur;
                                uint c5 = fm1.REGs[SelAx, pnt].r_rdr;
                                uint c6 = fm1.REGs[SelAx, pnt].r_rmg;
                                uint c7 = fm1.REGs[SelAx, pnt].r_rdp;
                                uint c8 = fm1.REGs[SelAx, pnt].r_rmd;
                                uint c9 = 0; // 2019-01-31 added

                                // In mode 4, InterNum selects an fm1.InterP entry, and that entry
                                // names the axis and storage index whose registers are used.
                                if (fm1.PAR[SelAx, pnt].mod == 0x04)
                                {
                                    int linenum = fm1.PAR[SelAx, pnt].InterNum;
                                    int ax = fm1.InterP[linenum].SelAxis;
                                    int num1 = fm1.InterP[linenum].ParaNum;
                                    // 自分と同じ指令を参照してる場合は、magnificationは0にする(2019-01-31 rmv4 = mag と比較する)
                                    if ((fm1.InterP[linenum].SelAxis == SelAx) && (fm1.InterP[linenum].ParaNum == pnt))
                                    {
                                        // When the entry points back at this same parameter, only
                                        // c9 changes, taking this parameter's own rmv.
                                        c9 = fm1.REGs[ax, num1].r_rmv;
                                    }
                                    // 違う場合は、R4以外は引用して、R4を0にする
                                    else
                                    {
                                        // Otherwise c2 to c7 and c9 come from the referenced
                                        // parameter, while c1 and c8 stay this parameter's own rmv
                                        // and rmd.
                                        c2 = fm1.REGs[ax, num1].r_rfl;
                                        c3 = fm1.REGs[ax, num1].r_rfh;
                                        c4 = fm1.REGs[ax, num1].r_rur;
                                        c5 = fm1.REGs[ax, num1].r_rdr;
                                        c6 = fm1.REGs[ax, num1].r_rmg;
                                        c7 = fm1.REGs[ax, num1].r_rdp;
                                        c9 = fm1.REGs[ax, num1].r_rmv;
                                    }
                                }

                                REG_D[regcnt++] = c1;
                                REG_D[regcnt++] = c2;
                                REG_D[regcnt++] = c3;
                                REG_D[regcnt++] = c4;
                                REG_D[regcnt++] = c5;
                                REG_D[regcnt++] = c6;
                                REG_D[regcnt++] = c7;
                                REG_D[regcnt++] = c8;
                                REG_D[regcnt++] = c9;

                                REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_com;
                            }
                            else
                            {
                                if (fm1.DeviceType == 4)
                                {
                                    // DeviceType 4 writes 9 words in the same order as type 0 with
                                    // rmg added, then com.
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmv;
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rfl;
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rfh;
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rur;
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rdr;
                                    // 2022-01-04  added
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmg;
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rdp;
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmd;
                                    REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_com;
                                }
                                else
                                {
                                    // 
                                    if (fm1.DeviceType == 2)
                                    {
                                        // DeviceType 2 uses its own register order, rdr first and
                                        // rmd last, followed by the com word below, 9 words in
                                        // total.
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rdr;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rur;
                                        // 2022-01-04  added
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmg;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rdp;

                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rfl;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rfh;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmv;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmd;
                                    }
                                    else
                                    {
                                        // Any other type writes seven registers followed by the
                                        // com word below, 8 words in total.
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmv;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rfl;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rfh;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rur;
                                        // 2022-01-04  added
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmg;
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rdp;

                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_rmd;
                                    }

                                    //COMMの2重登録用
                                    if (fm1.REGs[SelAx, pnt].r_com2 != 0)
                                    {
                                        // A nonzero r_com2 is packed above r_com. r_com2 0x01 with
                                        // r_com 0x40 gives 0x0140.
                                        REG_D[regcnt++] = (((uint)fm1.REGs[SelAx, pnt].r_com2) << 8) | fm1.REGs[SelAx, pnt].r_com;
                                    }
                                    else
                                    {
                                        REG_D[regcnt++] = fm1.REGs[SelAx, pnt].r_com;
                                    }
                                }
                            }
                        }

                        // Jumpは転送回数
                        // Jump鬼
                        if (is_jump)
                        {
                            // 
                            uint labelPoint;

                            // 同期制御を考慮する　（個々の軸のラベルではなくて、多軸の連続ラベルを見つける必要がある）
                            labelPoint = SerchLabelPoint(SelAx, fm1.PAR[SelAx, pnt].jumpTo);
                            // 判定。指定したラベルが見つからない場合は、エラー番号１を返す
                            if (labelPoint == 0xffffffff)
                            {
                                // ラベルジャンプのラベルが見つからない
                                errorlockCnt = 1;
                            }
                            // Adds comcnt, the running parameter count of the axes handled before
                            // this one. A missing label sets code 1 but does not stop the loop.
                            labelPoint += comcnt; // 全体のカウントを加える

                            // ジャンプ制行数
                            uint jump_ct = (uint)(fm1.PAR[SelAx, pnt].jump_tims);
                            // Label position in the low 16 bits and jump count in the high 16
                            // bits. Position 5 with count 3 gives 0x00030005.
                            REG_D[regcnt++] = labelPoint | ((jump_ct << 16) & 0xffff0000);
                            // JUMP_T marks jumping rows with 0x10000000 plus the count, and
                            // non-jumping rows with 0.
                            JUMP_T[CommCnt] = 0x10000000 | jump_ct;
                        }
                        else
                        {
                            // JUMP_T_order then maps the storage index plus comcnt to this row of
                            // COMMr.
                            JUMP_T[CommCnt] = 0;
                        }

                        // Jumpする場合に　comCnt　値のCOMMrをセットアップする
                        // pnt：　全データ時点でのIndex
                        // comCnt : comCnt番目のCOMM
                        JUMP_T_order[pnt + comcnt] = CommCnt;  // added 2019-01-31

                        // STIMULUS SUB
                        if (is_stimu4 == true)
                        {
                            // stim 1 appends the low 16 bits of stim_sub.
                            REG_D[regcnt++] = (fm1.PAR[SelAx, pnt].stim_sub) & 0xffff;
                        }
                        if (is_stimu2 == true)
                        {
                            // stim 2 appends the low 24 bits of stim_sub2.
                            REG_D[regcnt++] = (fm1.PAR[SelAx, pnt].stim_sub2) & 0xffffff;
                        }
                        if (is_stimu3 == true)
                        {
                            //=========================================
                            // 書き込み情報の生成（パラメータ）
                            uint data_st;

                            // 2018-07-02 Pulses per rotation を作れるように
                            data_st = fm1.PAR[SelAx, pnt].stim_sub2 & 0xff0000;
                            // stim 3 keeps bits 16 to 23 of stim_sub2 and ORs in the selected-axis
                            // mask, for example 0x050000 | 0x22 = 0x050022.
                            data_st |= usSelAxis;
                            // 軸情報 書き込み

                            REG_D[regcnt++] = data_st;
                            //=========================================
                        }

                        // CommCnt is the global row count and comCnt is this axis's own count,
                        // stored in COMMrCnts.
                        CommCnt++;
                        comCnt++;

                        //==========================================
                        //  エラーチェック

                        // Comment Down
                        if (!((CommCnt) < COM_SIZE))
                        {
                            // Code 98 is set when the next row would not fit. The break leaves
                            // this axis, and the outer loop's errorlockCnt < 98 test skips the
                            // remaining axes.
                            errorlockCnt = 98;
                            break;
                        }

                        // 次の命令が書く分 (最大 12: レジスタ10 + ジャンプ + 開始条件) が残っていること
                        if (!(regcnt + 12 <= REG_SIZE))
                        {
                            // A command can write at most 12 words, so at least 12 must remain
                            // free before the next one. Code 99 also stops every remaining axis.
                            errorlockCnt = 99;
                            break;
                        }

                        //==========================================
                    }

                    // コメント数の加算
                    comcntAx++;

                }

                // 全体カウント数の加算計算
                comcnt = (uint)comcntAx;

                // Written even after a 98 or 99 break, so the count covers only the rows actually
                // produced.
                COMMrCnts[selnum] = comCnt;
            }
            // 0 only when every axis fitted and every jump label was found.
            return errorlockCnt;
        }

        //********************************************
        // COMMr等の定数情報をチェック用に書き込み
        private void TEST_OUT()
        {
            // Test用　データを書き込み
            StreamWriter sw = new StreamWriter("xxxxx.txt", false, System.Text.Encoding.GetEncoding("shift_jis"));

            // Writes a dump to the fixed file xxxxx.txt in Shift-JIS, replacing any earlier
            // content. It reads the tables filled by CollectData, so it is only meaningful after
            // that call.
            for (int num = 0; num < ExeAxisCnt; num++)
            {
                sw.WriteLine("");
                sw.WriteLine("SelAx " + ExeSelAxis[num].ToString());

                // Starts one row early because the do loop increments first.
                int pnt = ExeAxisPoint[num] - 1;

                do
                {
                    pnt++;

                    sw.WriteLine(" COMMr " + COMMr[pnt, 0].ToString("X4") + ":" +
                     COMMr[pnt, 1].ToString("X4") + ":" + COMMr[pnt, 2].ToString("X4") + ":" +
                     COMMr[pnt, 3].ToString("X4") + "");

                    // stimu
                    int da = ((int)(COMMr[pnt, 0]) >> 4) & 0x0f;
                    // The nibble at bits 4 to 7 of word 0 selects message entries 29 to 32, and
                    // the branches below use bits 0 to 3 and 8 to 11 in the same way.
                    if (da == 0)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 29]);
                    }
                    else if (da == 1)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 30]);
                    }
                    else if (da == 2)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 31]);
                    }
                    else if (da == 3)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 32]);
                    }

                    // mode
                    da = ((int)(COMMr[pnt, 0])) & 0x0f;
                    if (da == 0)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 33]);
                    }
                    else if (da == 1)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 34]);
                    }
                    else if (da == 2)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 35]);
                    }
                    // exc
                    da = ((int)(COMMr[pnt, 0]) >> 8) & 0x0f;
                    if (da == 0)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 36]);
                    }
                    else if (da == 1)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 37]);
                    }
                    else if (da == 2)
                    {
                        sw.WriteLine("   " + fm1.Mess_str[fm1.Lng, 38]);
                    }

                    // レジスタ
                    sw.WriteLine(" REG --------------------------------");

                    // Word 2 gives the start of this row's registers. Eight words are printed
                    // under fixed names whatever DeviceType was used.
                    int rgnum = (int)COMMr[pnt, 2];

                    sw.WriteLine("  rmv = " + REG_D[rgnum++].ToString() + "");
                    sw.WriteLine("  rfl = " + REG_D[rgnum++].ToString() + "");
                    sw.WriteLine("  rfh = " + REG_D[rgnum++].ToString() + "");
                    sw.WriteLine("  rur = " + REG_D[rgnum++].ToString() + "");
                    sw.WriteLine("  rdr = " + REG_D[rgnum++].ToString() + "");
                    sw.WriteLine("  rdp = " + REG_D[rgnum++].ToString() + "");
                    sw.WriteLine("  rmd = " + REG_D[rgnum++].ToString("X4") + "");
                    sw.WriteLine("  com = " + REG_D[rgnum++].ToString("X2") + "");
                    // jump
                    if ((COMMr[pnt, 0] & 0x4000) != 0)
                    {
                        // The jump word is printed only for rows with bit 0x4000 set.
                        sw.WriteLine("  Jump point = " + REG_D[rgnum++].ToString() + "");
                    }

                    //stimulus
                    if ((COMMr[pnt, 0] & 0x000f) == 1)
                    {
                        // The low nibble of word 0 selects which trailing word to print.
                        sw.WriteLine("  wait signal = " + REG_D[rgnum++].ToString("X4") + "");
                    }
                    else if ((COMMr[pnt, 0] & 0x000f) == 2)
                    {
                        sw.WriteLine("  wait notify = " + REG_D[rgnum++].ToString("X6") + "");
                    }

                    sw.WriteLine("");

                } while ((COMMr[pnt, 0] & 0x8000) == 0);
            }

            // The loop above ends on the row carrying bit 0x8000, and the file is closed only
            // after every axis is dumped.
            sw.Close();
            sw.Dispose();
        }
        //*****************************************************
        //*****************************************************
        // エラ―チェックのみを行って、　createデータは作らない
        private bool CheckAllError()
        {
            // True when any parameter of any filled axis has no_dat set or any ParaErr bit set,
            // including the label bits set above.
            bool errOn = false;
            for (int num = 0; num < 4; num++)
            {
                int SelAx = fm1.NowSelAxis[num];
                if (SelAx != -1)
                {
                    for (int n = 0; n < fm1.Par_Count[SelAx]; n++)
                    {
                        int findPnt = fm1.Order[SelAx, n];

                        if (fm1.PAR[SelAx, findPnt].no_dat != 0 || fm1.ParaErr[SelAx, findPnt] != 0)
                        {
                            errOn = true;
                            // Setting num to 4 ends the outer loop after the break leaves the
                            // inner one, so scanning stops at the first error.
                            num = 4;
                            break;
                        }
                    }
                }
            }

            return errOn;
        }
        //***************************************
        // ウエイトマイクロを作成
        private void Wait_HighPrecise(uint time)
        {
            // ストップウオッチを新規作成
            var sw = new System.Diagnostics.Stopwatch();

            // time is in milliseconds. The loop busy-waits on the calling thread without
            // processing messages, and 0 returns at once.
            sw.Reset();
            sw.Start();

            // 計測開始
            TimeSpan ts = sw.Elapsed;
            // If the clock already reads a nonzero whole millisecond, it is reset.
            int res = (int)ts.TotalMilliseconds;
            if (res != 0)
            {
                sw.Reset();
            }

            // Wait入れる
            while (ts.TotalMilliseconds < time) // ミリ秒
            {
                // Polls the elapsed time until time milliseconds have passed. For example, 100
                // spins for about 100 ms.
                ts = sw.Elapsed;
            }

            sw.Stop();
        }
        // 外付けも含めてのデータ収集
        private void Bt_start_Click(object sender, EventArgs e)
        {
            // OrigeAnalysisForm 含めて　動作最中は　各パラメーターのチェック機能をオフにする

            // インクリメンタルエンーger制御中は、動作チェックを確実にかけてから動作させる
            if (ck_ShowIgnore.Checked == true)
            {
                // Indexの情報を書き込む
                DialogResult dr = Form1.CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 89], "Warning",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // comn = 0:RJ45  1:USB
                if (fm1.Connect == 1)
                {

                    // ***************** エラー確認を走らせる
                    if (CheckAllError() == false)
                    {
                        // The run starts only when CheckAllError found nothing and CollectData
                        // returned 0. Each failure shows its own message box.
                        if (CollectData() == 0)
                        {
                            // 計測スタート。
                            sw.Reset();
                            // sw here is a field Stopwatch timing the whole run, not the local one
                            // in Wait_HighPrecise.
                            sw.Start();
                            // 動作中は　フォーム移動できなくする
                            ControlBox = false;

                            // ******************************************

                            FocusSelectWaveDelete(true);

                            // データ収集がエラー無しなら動作再開
                            // 中断用　Enableの入れ替え
                            bt_start.Enabled = false;
                            // Start is disabled before any polling loop, so DoEvents below cannot
                            // start a second run while this one is active.
                            bt_stop.Enabled = true;

                            // ******************************************
                            // 送信データの退避（レジスタ関係）  
                            fm1.EditPatternTimer = true;

                            // 裏処理
                            while (fm1.EditPatternTimer == true)
                            {
                                // Spins until other code clears fm1.EditPatternTimer. Pumping
                                // messages keeps the form and the stop button responsive.
                                Application.DoEvents();
                            }
                            timer1.Stop();
                            // monitor表示を終わるのを待つ

                            // HighResoThrをInit
                            fm1.hTHREAD.InitVariable();

                            // メッセージリストの初期化
                            rtx_message.Clear();

                            // 25-06-01
                            OrgOut = false;
                            // The default is OriginAnalysis.csv in fm1.OrgAnaForder. With a loaded
                            // DeepFileName "run1.dat", the name becomes run1.csv in the same
                            // folder.
                            OrgFileName = fm1.OrgAnaForder + System.IO.Path.DirectorySeparatorChar + "OriginAnalysis.csv";
                            if (fm1.DeepFileName != "")
                            {
                                OrgFileName = fm1.OrgAnaForder + System.IO.Path.DirectorySeparatorChar + 
                                    System.IO.Path.GetFileNameWithoutExtension(fm1.DeepFileName) + ".csv";
                            }

                            // Restarts fm1.hEP.timer1 after timer1 was stopped above.
                            fm1.hEP.timer1.Start();


                            //-------------------------------------------------------------
                            //-------------モード作成　2023-05-02 Add　ここから -------
                            //-------------------------------------------------------------
                            if ((fm1.AutoExOn & 0x8000) == 0x8000)
                            {
                                // MakeModeを使うため事前に呼び出す
                                fm1.hPCL.Process_PreStart();

                                // Bit 15 of AutoExOn enables the pre-start step, and the low 15
                                // bits give the wait in ms. 0x8064 runs Process_PreStart and then
                                // waits 100 ms.
                                Wait_HighPrecise((uint)(fm1.AutoExOn & 0x7fff));
                            }
                            //-------------------------------------------------------------
                            //-------------モード作成　2023-05-02 Add　ここまで -------
                            //-------------------------------------------------------------

                            // タイマーMode設定をしてからWait挿入

                            // thread 機能を起動させる
                            fm1.ControlRunning = true;

                            // Threadが終わるまで再待機
                            while (fm1.ControlRunning == true)
                            {
                                // Setting ControlRunning starts the run, and this loop waits for
                                // the run to clear it.
                                Application.DoEvents();
                            }
                            // Thread動作停止中の時
                            while (fm1.ControlStop > 0)
                            {
                                // Also waits for a pending stop request to finish.
                                Application.DoEvents();
                            }


                            // 30Kの場合は　100 mSec　は必須、なければ止まる
                            // 150mail 速すぎ、1sec ok down
                            // 150mail 10sec ng.    but MCU send error
                            // 300mail 10sec ok down

                            // 10mSec かつ　多軸になると不安定になる模様

                            // wait入れて　再NG
                            Wait_HighPrecise(100);

                            // 双方向モードをオフにする
                            //-------------------------------------------------------------
                            //-------------モード復帰　2023-05-02 Add　ここから -------
                            //-------------------------------------------------------------
                            if (((fm1.AutoExOn & 0x8000) == 0x8000) || (fm1.DeviceType == 3))
                            {
                                // The after-end step runs when the pre-start bit was set or for
                                // DeviceType 3.
                                fm1.hPCL.Process_AfterEnd();
                            }

                            //-------------------------------------------------------------
                            //-------------モード復帰　2023-05-02 Add　ここまで -------
                            //-------------------------------------------------------------
                            // 動作　キャンセル
                            bt_start.Enabled = true;
                            // Buttons and the control box are restored only after every wait above
                            // has returned.
                            bt_stop.Enabled = false;

                            // エラ―表示の位置変更
                            ErrorCursolDelete();

                            //カウンタ中止
                            sw.Stop();
                            // 動作後は　フォーム移動可能にする
                            ControlBox = true;

                        }
                        else
                        {
                            // データ収集でエラーがあった
                            DialogResult dr = Form1.CustomMessageBox.Show(this, "データ収集時にエラーがあったかも", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // エラーがあった場合は、動作中断
                        DialogResult dr = Form1.CustomMessageBox.Show(this, fm1.Mess_str[fm1.Lng, 3], "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
            }

        }

        /// <summary>
        /// Acts only while a run is active. It sets ControlStop to 1 and waits, pumping messages,
        /// until ControlStop returns to 0.
        /// </summary>
        private void Bt_stop_Click(object sender, EventArgs e)
        {
            // 無限読みループ時は、双方向通信をしない かつ カウンター機能も停止させる
            if (fm1.ControlRunning == true)
            {
                //中断セット
                fm1.ControlStop = 1;

                // If nothing ever clears ControlStop, this loop keeps spinning and the handler
                // does not return.
                while (fm1.ControlStop != 0)
                {
                    Application.DoEvents();
                }

                // 機能停止　，　COMM　通信機能
                fm1.hEP.timer1.Start();

                // 動作　キャンセル
                bt_start.Enabled = true;
                bt_stop.Enabled = false;

                //カウンタ中止
                sw.Stop();
                // 動作後は　フォーム移動可能にする
                ControlBox = true;

            }
        }

        // ICと軸の指定
        private string SelAxName(int SelAx)
        {
            // Bits 2 to 3 are the IC number and bits 0 to 1 the axis within it. SelAx 6 gives ad 1
            // and ax 2, so message entry 43 is used.
            int ad = (SelAx >> 2) & 3;
            int ax = SelAx & 3;

            string str = "  " + fm1.Mess_str[fm1.Lng, 40] + "=" + ad.ToString() + " / "
                + fm1.Mess_str[fm1.Lng, 41 + ax];

            return str;
        }
    }
}
