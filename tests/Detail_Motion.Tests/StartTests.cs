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
                Assert.True(tate[0].Visible && tate[1].Visible);
                Assert.False(tate[2].Visible || tate[3].Visible);
                ep.Close();
                f.Close();
            });
        }
    }
}
