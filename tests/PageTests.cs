/*
 * Checks page setup on the control through ten slots read back by get_page_blank_info.
 * set_page_blank takes millimetres and set_page_blank_hunit takes control units. Other tests cover
 * the save button and the proportional split done by conv_biyul. Changed reduces each read to the
 * slots that moved from a baseline, so each assertion names only what a call altered.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AxHWPCONTROLLib;
using Xunit;

namespace dravalio.schoolmaster.hwpctrl_hamsu.Tests
{
    public class PageTests : WorkDir
    {
        static List<string> Changed(List<string> before, List<string> after)
        {
            // Only the first ten entries are compared, and a result such as "0=2835" means slot 0
            // now holds 2835.
            return Enumerable.Range(0, 10).Where(i => before[i] != after[i]).Select(i => i + "=" + after[i]).ToList();
        }

        [Fact]
        public void Button2SavesTheDocumentUnderTheNameInTheTextBox()
        {
            Write("in.hwp", "<table>" + Row("0_0") + "</table>");
            using (Form1 form = new Form1())
            {
                form.Show();
                ((AxHwpCtrl)form.Controls["axHwpCtrl1"]).Open("in.hwp");
                form.Controls["textBox1"].Text = "out.hwp";
                ((Button)form.Controls["button2"]).PerformClick();
            }
            Assert.Equal("0_0", (string)Load("out.hwp").Element("table").Element("tr").Element("td").Attribute("field"));
        }

        [Fact]
        public void SetPageBlankConvertsMillimetresAndLeavesEmptyOrNegativeItems()
        {
            List<string> start = helper.get_page_blank_info(ctrl);
            Assert.Equal(new[] { "8504", "8504", "5668", "4252", "4252", "4252", "0", "0", "59528", "84188" }, start);

            // Empty strings leave their slots alone, and 10 mm becomes 2835, rounded from about
            // 283.46 units per millimetre.
            Assert.True(helper.set_page_blank(ctrl, "10", "", "", "", "", ""));
            Assert.Equal(new[] { "0=2835" }, Changed(start, helper.get_page_blank_info(ctrl)));

            // Clearing restores the baseline, so the next comparison shows only this call's
            // changes.
            ctrl.Clear(1);
            helper.set_page_blank(ctrl, "", "", "", "", "", "", "5", "1", "", "");
            Assert.Equal(new[] { "6=1417", "7=1" }, Changed(start, helper.get_page_blank_info(ctrl)));

            ctrl.Clear(1);
            // In the integer overload -1 leaves a slot and 0 sets it to 0. Here 20 mm gives 5669,
            // and 200 and 297 mm give 56693 and 84189.
            helper.set_page_blank(ctrl, -1, 20, -1, -1, 0, -1);
            helper.set_page_blank(ctrl, -1, -1, -1, -1, -1, -1, -1, 2, 200, 297);
            Assert.Equal(new[] { "1=5669", "4=0", "8=56693", "9=84189" }, Changed(start, helper.get_page_blank_info(ctrl)));
        }

        [Fact]
        public void SetPageBlankHunitTakesControlUnitsAndOpensTheFileItIsGiven()
        {
            Write("page.hwp", "<page LeftMargin=\"1000\" PaperWidth=\"50000\" />");
            using (Form1 form = new Form1())
            {
                AxHwpCtrl own = (AxHwpCtrl)form.Controls["axHwpCtrl1"];
                // The path overload loads the file into the form's own control, where "-1" keeps
                // its 1000 and 50000 while slot 1 takes 2000 unconverted.
                Assert.True(form.set_page_blank_hunit("page.hwp", "-1", "2000", "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1"));
                List<string> info = form.get_page_blank_info(own);
                Assert.Equal(new[] { "1000", "2000", "50000" }, new[] { info[0], info[1], info[8] });
                Assert.Equal("1000", form.get_page_blank_info("page.hwp")[0]);
            }

            List<string> start = helper.get_page_blank_info(ctrl);
            // Control units pass through unchanged, so "1" and "7" land as 1 and 7.
            helper.set_page_blank_hunit(ctrl, "1", "-1", "-1", "-1", "-1", "-1", "7", "1", "-1", "-1");
            helper.set_page_blank_hunit(ctrl, -1, -1, 3, -1, -1, -1, -1, -1, -1, -1);
            helper.set_page_blank_hunit(ctrl, -1, -1, -1, 4, -1, -1, -1, -1, -1, -1, 3);
            Assert.Equal(new[] { "0=1", "2=3", "3=4", "6=7", "7=1" }, Changed(start, helper.get_page_blank_info(ctrl)));
        }

        [Fact]
        public void ConvBiyulSplitsInProportionAndKeepsTheTotal()
        {
            // Each of three equal shares of 10 rounds to 3, and the remaining 1 goes to the last
            // entry.
            Assert.Equal(new[] { 3, 3, 4 }, helper.conv_biyul(new List<int> { 1, 1, 1 }, 10));
            Assert.Empty(helper.conv_biyul(null, 10));
            // Index 0 is listed as fixed and keeps 100, while the other 900 is split 200 to 300 as
            // 360 and 540.
            Assert.Equal(new[] { 100, 360, 540 }, helper.conv_biyul(new List<int> { 100, 200, 300 }, 1000, new List<string> { "0" }));
            // 4.5 rounds to 4 twice, and the remainder goes to the first entry although it is fixed.
            Assert.Equal(new[] { 2, 4, 4 }, helper.conv_biyul(new List<int> { 1, 1, 1 }, 10, new List<string> { "0" }));
            Assert.Equal(new[] { 3, 3, 4 }, helper.conv_biyul(new List<int> { 1, 1, 1 }, 10, new List<string>()));
            Assert.Equal(2835, helper.conv_mm_to_hunit(10));
        }
    }
}
