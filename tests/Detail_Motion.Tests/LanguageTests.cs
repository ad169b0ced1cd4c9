/*
 * Checks the editor's language menu, which switches English (tag 1) and Japanese (tag 0) across
 * the editor, the main window, the tuning window and the calculation error messages. The second
 * test sets every error code 1 to 14 in both languages and requires each to have a message of its
 * own. Form1's Lng holds the current language index, and SetErrorColor is called by name to get
 * the message text for an error.
 */
using System;
using System.Windows.Forms;
using Detail_Motion;
using Xunit;

namespace Detail_Motion.Tests
{
    public class LanguageTests
    {
        // 編集画面の言語メニュー (Tag 0:日本語 1:English) を押したときと同じ呼び出し
        static void Switch(EditPattern ep, string tag)
        {
            // A new ToolStripMenuItem carrying the Tag is passed as sender, as a clicked menu
            // entry would be.
            Ui.Call(ep, "JpaneseJToolStripMenuItem_Click", new ToolStripMenuItem { Tag = tag }, EventArgs.Empty);
        }

        [Fact]
        public void EditorLanguageMenuSwitchesEditorMainWindowTuningAndErrorTexts()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                var ep = Ui.OpenEditor(f);
                // The tuning window is opened so its grid exists when the column names are
                // checked.
                f.Launch_tuning();
                int p = f.Par_point[0];
                f.PAR[0, p].fh = 0;                       // 最高速度 0 は計算エラー 1
                // Computing the registers stores the error for p, so SetErrorColor has something
                // to describe in each language.
                f.hPCL.CulcRegs(f, 0, p);

                // Each row holds the tag, the editor label, the Connect button text, a part of the
                // axis text, a tuning column name and the error message; English runs first, so
                // the test ends in Japanese.
                foreach (var lang in new[] { new[] { "1", "Acceleration time", "Connect", "X axis", "Excitation", "Top speed or low speed is 0." },
                                              new[] { "0", "加速時間", "接続", "X軸", "励磁", "最高速度または初速が0です。" } })
                {
                    Switch(ep, lang[0]);
                    Assert.Equal(lang[1], Ui.Field<Label>(ep, "l_AccTime").Text);
                    Assert.Equal(lang[2], Ui.Field<Button>(f, "bt_connect").Text);
                    Assert.Contains(lang[3], Ui.Field<TextBox>(f, "tx_SelAxis").Text);
                    Assert.Equal(lang[0] == "0", Ui.Field<ToolStripMenuItem>(f, "menu_jp").Checked);
                    Assert.NotNull(Ui.Field<DataGridView>(f.hTU, "DataGridView1").Columns[lang[4]]);
                    Assert.Contains(lang[5], (string)Ui.Call(ep, "SetErrorColor", 0, p, false));
                }
                f.hTU.Close();
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void EveryCalculationErrorCodeHasAMessageInBothLanguages()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                var ep = Ui.OpenEditor(f);
                int p = f.Par_point[0];
                // CulcRegs の各機種が返すエラー番号は 1-14 (Culc_str[Lng, err-1])
                for (f.Lng = 0; f.Lng < 2; f.Lng++)
                {
                    for (uint err = 1; err <= 14; err++)
                    {
                        f.ParaErr[0, p] = err;
                        f.PAR[0, p].no_dat = 0;
                        string m = (string)Ui.Call(ep, "SetErrorColor", 0, p, false);
                        // A message ending in "ERROR" counts as no text for that code, and the
                        // code is named in the failure.
                        Assert.False(m.TrimEnd().EndsWith("ERROR"), "code " + err);
                    }
                }
                ep.Close();
                f.Close();
            });
        }
    }
}
