/*
 * Checks the calls that rescale table columns to the page's text width, reading the widths back
 * from saved files. Table writes a two-row table with columns 10000, 20000 and 30000 wide, after a
 * paragraph that carries a directive field. Widths either reads a file or first saves the test
 * control to check.hwp. The last test copies page setup between files with
 * set_page_blank_from_file and checks both the rescale and whether the target is saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AxHWPCONTROLLib;
using Xunit;

namespace dravalio.schoolmaster.hwpctrl_hamsu.Tests
{
    public class WidthTests : WorkDir
    {
        /// <summary>A table of two rows with columns 10000, 20000 and 30000 wide, after the directive field.</summary>
        static string Table(string file, string directive)
        {
            // Cell fields are "column_row", so "1_0" is the second column of the first row.
            string row = "<tr><td field=\"{0}\" Width=\"10000\" /><td field=\"{1}\" Width=\"20000\" /><td field=\"{2}\" Width=\"30000\" /></tr>";
            return Write(file, "<p field=\"" + directive + "\" /><table OutsideMarginLeft=\"140\" OutsideMarginRight=\"140\">"
                + string.Format(row, "0_0", "1_0", "2_0") + string.Format(row, "0_1", "1_1", "2_1") + "</table>");
        }

        static int[] Widths(string file)
        {
            return Load(file).Descendants("td").Select(td => (int)td.Attribute("Width")).ToArray();
        }

        int[] Widths()
        {
            ctrl.SaveAs("check.hwp");
            return Widths("check.hwp");
        }

        [Fact]
        public void AllColumnsShareTheTextWidthLessTheOutsideMargins()
        {
            ctrl.Open(Table("t.hwp", "x"));
            Assert.True(helper.set_tablewidth_to_pagewidth_allcell(ctrl, true));
            // The text width is 59528 − 2 × 8504 = 42520. Less both 140 outside margins it is
            // 42240, which is split 1:2:3 as 7040, 14080 and 21120.
            Assert.Equal(new[] { 7040, 14080, 21120, 7040, 14080, 21120 }, Widths());
            Assert.True(helper.set_tablewidth_to_pagewidth(ctrl, false, ""));
            Assert.Equal(new[] { 7040, 14080, 21120, 7040, 14080, 21120 }, Widths());
        }

        [Fact]
        public void OnlyTheListedCellsTakeUpTheDifference()
        {
            ctrl.Open(Table("t.hwp", "x"));
            Assert.True(helper.set_tablewidth_to_pagewidth(ctrl, true, "1_0,2_0"));
            // The first column stays 10000 and the listed two share 42520 − 10000 = 32520 in a 2:3
            // ratio, as 13008 and 19512, with no outside margins taken off.
            Assert.Equal(new[] { 10000, 13008, 19512, 10000, 13008, 19512 }, Widths());

            ctrl.Open(Table("t.hwp", "#$22_0"));
            Assert.True(helper.set_tablewidth_to_pagewidth_auto(ctrl, false));
            // Only the third column moves, to 42520 − 30000 = 12520.
            Assert.Equal(new[] { 10000, 20000, 12520, 10000, 20000, 12520 }, Widths());

            ctrl.Open(Table("t.hwp", "#$11"));
            Assert.True(helper.set_tablewidth_to_pagewidth_auto(ctrl, false));
            // This directive makes the first row total the 42240 of the all-column case.
            Assert.Equal(42240, Widths().Take(3).Sum());

            ctrl.Open(Table("t.hwp", "#$x&amp;#$"));
            Assert.False(helper.set_tablewidth_to_pagewidth_auto(ctrl, false));
        }

        [Fact]
        public void TheFileIsSavedOnlyWhenTheRescaleSucceeded()
        {
            using (Form1 form = new Form1())
            {
                Assert.True(form.set_tablewidth_to_pagewidth_auto(Table("t.hwp", "#$21_0^2_0"), true));
                // With true the file itself is rewritten, with the same widths as the listed-cells
                // case.
                Assert.Equal(new[] { 10000, 13008, 19512, 10000, 13008, 19512 }, Widths("t.hwp"));

                string noTable = Write("n.hwp", "<p field=\"#$21_0\" />");
                Assert.False(form.set_tablewidth_to_pagewidth_auto(noTable, true));
                // A file with no table gives false, and its text still lacks any "page", so it was
                // left as written.
                Assert.DoesNotContain("page", File.ReadAllText(noTable));
            }
        }

        [Fact]
        public void PageSetupIsCopiedFromOneFileToAnother()
        {
            string from = Write("from.hwp", "<page LeftMargin=\"5000\" RightMargin=\"5000\" Landscape=\"1\" PaperWidth=\"80000\" PaperHeight=\"59528\" />");
            using (Form1 form = new Form1())
            {
                List<string> page = form.get_page_blank_info(from);

                // The source page is 80000 wide with 5000 margins, so the listed columns share
                // 70000 − 10000 = 60000 as 24000 and 36000.
                Assert.True(form.set_page_blank_from_file(from, Table("to.hwp", "#$21_0^2_0"), true, true));
                Assert.Equal("", ((AxHwpCtrl)form.Controls["axHwpCtrl1"]).GetFieldList());
                ctrl.Open("to.hwp");
                Assert.Equal(page, helper.get_page_blank_info(ctrl));
                Assert.Equal(new[] { 10000, 24000, 36000, 10000, 24000, 36000 }, Widths("to.hwp"));

                string unsaved = File.ReadAllText(Table("kept.hwp", "x"));
                // With false as the last argument the target file keeps its exact text.
                Assert.True(form.set_page_blank_from_file(from, "kept.hwp", true, false));
                Assert.Equal(unsaved, File.ReadAllText("kept.hwp"));

                ctrl.Open(Table("t.hwp", "x"));
                // With false here the page setup is copied but the widths stay as they were.
                Assert.True(form.set_page_blank_from_file(ctrl, from, false));
                Assert.Equal(page, helper.get_page_blank_info(ctrl));
                Assert.Equal(new[] { 10000, 20000, 30000 }, Widths().Take(3));

                // The form's own control keeps its document while fromfile is read.
                AxHwpCtrl own = (AxHwpCtrl)form.Controls["axHwpCtrl1"];
                own.Open(Table("own.hwp", "x"));
                Assert.True(form.set_page_blank_from_file(own, from, false));
                Assert.Equal(page, form.get_page_blank_info(own));
                Assert.Contains("0_0", own.GetFieldList());
            }
            ctrl.Open(Table("t.hwp", "x"));
            Assert.True(helper.set_page_blank_from_file(ctrl, from, false));
            Assert.Equal("5000", helper.get_page_blank_info(ctrl)[0]);
        }
    }
}
