/*
 * Smoke tests for the editor window. It must open from Form1 with one P_Tate row visible for each
 * selected axis, and after a resize it must redraw the waveform with a new bitmap and dispose of
 * the old one.
 */
using System.Windows.Forms;
using Xunit;

namespace Detail_Motion.Tests
{
    public class StartTests
    {
        [Fact]
        public void EditorOpensFromMainWindowWithTheSelectedAxes()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                f.NowSelAxis = new[] { 0, 5, -1, -1 };
                f.SetSelectedDevices();
                var ep = Ui.OpenEditor(f);
                Assert.NotNull(ep);
                Assert.True(ep.Visible);
                var tate = Ui.Field<PictureBox[]>(ep, "P_Tate");
                // Two axes are selected, so the first two rows are shown and the other two are
                // hidden.
                Assert.True(tate[0].Visible && tate[1].Visible);
                Assert.False(tate[2].Visible || tate[3].Visible);
                ep.Close();
                f.Close();
            });
        }

        [Fact]
        public void RedrawnWaveformFreesTheBitmapItReplaces()
        {
            Ui.Run(() =>
            {
                var f = Ui.NewForm1();
                var ep = Ui.OpenEditor(f);
                // Row 0 of P_Pulse belongs to the first selected axis, and column 1 of that row
                // holds the waveform bitmap.
                var wave = Ui.Field<PictureBox[,]>(ep, "P_Pulse")[0, 1];
                var old = wave.Image;
                Assert.NotNull(old);
                // Widening the window and pumping messages lets the resize redraw the picture
                // before the image is compared.
                ep.Width += 40;
                Application.DoEvents();
                Assert.NotSame(old, wave.Image);
                // a disposed image no longer answers its size
                Assert.Throws<System.ArgumentException>(() => old.Width);
                ep.Close();
                f.Close();
            });
        }
    }
}
