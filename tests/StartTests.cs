/*
 * Checks that a new Form1 holds the HWP control under axHwpCtrl1, two buttons with their captions,
 * and the file-name box preset to "save.hwp", all found by control name.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace dravalio.schoolmaster.hwpctrl_hamsu.Tests
{
    public class StartTests : WorkDir
    {
        [Fact]
        public void TheWindowHoldsTheControlTheButtonsAndTheFileName()
        {
            using (Form1 form = new Form1())
            {
                Assert.IsType<AxHWPCONTROLLib.AxHwpCtrl>(form.Controls["axHwpCtrl1"]);
                Assert.Equal("줄추가하고db로딩", form.Controls["button1"].Text);
                Assert.Equal("저장", form.Controls["button2"].Text);
                Assert.Equal("save.hwp", form.Controls["textBox1"].Text);
            }
        }
    }
}
