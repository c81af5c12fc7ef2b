/*
 * Checks how make_line_set_field_load_db3 and the form's buttons fill a table template from rows
 * of text. The directive field at the top of hdb/t.hwp carries commands joined by &: column order,
 * merging of equal neighbours, thick group lines, formulas and row stretching. Each test writes
 * the template and calls the fill with a list whose first entry is the header; entries split on も
 * into columns. It then reads the named fields from the control, or the saved XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AxHWPCONTROLLib;
using Xunit;

namespace dravalio.schoolmaster.hwpctrl_hamsu.Tests
{
    public class FillTests : WorkDir
    {
        /// <summary>hdb\t.hwp: a directive field, then a table with rows "0_0", a second row, and the extra row.</summary>
        static void Template(string directive, int columns, string extraRow = "")
        {
            string[] first = new string[columns], blank = new string[columns];
            for (int i = 0; i < columns; i++) { first[i] = i == 0 ? "0_0" : ""; blank[i] = ""; }
            Write("hdb/t.hwp", "<p field=\"" + directive.Replace("&", "&amp;") + "\" /><table>" + Row(first) + Row(blank) + extraRow + "</table>");
        }

        /// <summary>
        /// Field names are column_row; "-" marks a row whose field is gone, as after a merge.
        /// </summary>
        List<string> Column(int column, int rows)
        {
            return Enumerable.Range(0, rows).Select(r => ctrl.FieldExist(column + "_" + r) ? ctrl.GetFieldText(column + "_" + r) : "-").ToList();
        }

        [Fact]
        public void Button1FillsTheShippedTemplateAndButton2SavesIt()
        {
            Directory.CreateDirectory("hdb");
            // Copies the template that ships beside the test binaries, because button1 reads it
            // from hdb.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hdb", "table.hwp"), Path.Combine("hdb", "table.hwp"));
            using (Form1 form = new Form1())
            {
                form.Show();
                ((Button)form.Controls["button1"]).PerformClick();
                ((Button)form.Controls["button2"]).PerformClick();
            }
            List<XElement> rows = Load("save.hwp").Element("table").Elements("tr").ToList();
            // 15 data rows are expected, and the last cell of the last row keeps its field name
            // 3_14.
            Assert.Equal(15, rows.Count);
            Assert.Equal(new[] { "1강", "sdfsd", "나", "유1" }, rows[0].Elements("td").Select(td => td.Value));
            Assert.Equal(new[] { "강2", "sdfsd", "나", "유" }, rows[14].Elements("td").Select(td => td.Value));
            Assert.Equal("3_14", (string)rows[14].Elements("td").Last().Attribute("field"));
        }

        [Fact]
        public void ColumnsFollowTheOrderDirectiveAndTheCopyIsSavedInTheFormatAsked()
        {
            // The order directive lists name, none and dept; none matches no header, so the second
            // column stays empty.
            Template("#$4name^none^dept", 3);
            // Gives the cells old text, to show that the fill replaces or clears it.
            File.WriteAllText("hdb/t.hwp", File.ReadAllText("hdb/t.hwp").Replace("<td Width=\"10000\" />", "<td Width=\"10000\">old</td>"));
            List<string> db = new List<string> { "deptもname", "Aもkim", "Bもlee", "Cもpark" };
            // The output argument "outレHWPML2X" names the file before レ and the save format after
            // it.
            Assert.True(helper.make_line_set_field_load_db3(db, "t.hwp", false, 0, "", "", "", "outレHWPML2X", ctrl));

            Assert.Equal("", ctrl.GetFieldList());
            XElement saved = Load("out");
            Assert.Equal("HWPML2X", (string)saved.Attribute("format"));
            Assert.Equal(new[] { "kim", "", "A", "lee", "", "B", "park", "", "C" }, saved.Descendants("td").Select(td => td.Value));
            // A numbered copy of the template is expected in bin2.
            Assert.True(File.Exists(Path.Combine("bin2", "t.hwp0")));
            // A list with no header and no rows makes the fill return false.
            Assert.False(helper.make_line_set_field_load_db3(new List<string>(), "t.hwp", false, 0, "", "", "", ""));
        }

        [Fact]
        public void EqualNeighboursMergeByArgumentOrDirectiveUnlessTurnedOff()
        {
            Template("#$6dept", 2);
            List<string> db = new List<string> { "deptもname", "Aもkim", "Aもkim", "Aもlee", "Bもlee" };

            // The #$6dept directive merges equal dept neighbours: the three A rows become one
            // cell, so fields 0_1 and 0_2 vanish.
            helper.make_line_set_field_load_db3(db, "t.hwp", false, 0, "", "", "", "", ctrl);
            Assert.Equal(new[] { "A", "-", "-", "B" }, Column(0, 4));
            Assert.Equal(new[] { "kim", "kim", "lee", "lee" }, Column(1, 4));

            // Naming a column in the argument takes the place of the directive: kim,kim and
            // lee,lee merge, and dept stays apart.
            helper.make_line_set_field_load_db3(db, "t.hwp", false, 0, "name", "", "", "", ctrl);
            Assert.Equal(new[] { "A", "A", "A", "B" }, Column(0, 4));
            Assert.Equal(new[] { "kim", "-", "lee", "-" }, Column(1, 4));

            // "-1" turns merging off completely.
            helper.make_line_set_field_load_db3(db, "t.hwp", false, 0, "-1", "", "", "", ctrl);
            Assert.Equal(new[] { "A", "A", "A", "B" }, Column(0, 4));
        }

        [Fact]
        public void ThickLinesCloseEachGroupButTheLast()
        {
            // Groups by dept: A has two rows, then B and C one each.
            Template("#$6dept&#$7dept", 2);
            List<string> db = new List<string> { "deptもname", "Aもkim", "Aもlee", "Bもpark", "Cもchoi" };
            Func<string, string[]> borders = thickline =>
            {
                helper.make_line_set_field_load_db3(db, "t.hwp", false, 0, "", thickline, "", "out.hwp", ctrl);
                return Load("out.hwp").Descendants("td").Where(td => td.Attribute("field").Value.StartsWith("1_"))
                    .Select(td => (string)td.Attribute("BorderWidthBottom") ?? "").ToArray();
            };
            // By default the bottom row of each group but the last gets width 5: rows 1 and 2
            // close A and B.
            Assert.Equal(new[] { "", "5", "5", "" }, borders(""));
            // "name^9" groups by name, where every row differs, and uses width 9.
            Assert.Equal(new[] { "9", "9", "9", "" }, borders("name^9"));
            Assert.Equal(new[] { "", "", "", "" }, borders("-1"));
        }

        [Fact]
        public void FormulaDirectivesSumAndAverageIntoTheirFields()
        {
            // The fourth column and the extra row hold the formula targets 3_0, 3_1, vs and va.
            Template("#$8113_0&#$8213_1&#$812vs&#$822va", 4, Row("", "vs", "va", ""));
            List<string> db = new List<string> { "nameもaもb", "kimも1も2", "leeも3も5" };
            helper.make_line_set_field_load_db3(db, "t.hwp", false, 0, "", "", "", "", ctrl);
            // 3_0 sums row 0 (1+2=3), 3_1 averages row 1 ((3+5)/2=4), vs sums column 1 (1+3=4) and
            // va averages column 2 ((2+5)/2=3.5); the name column is skipped because it is not
            // numeric.
            Assert.Equal(new[] { "3", "4", "4", "3.5" }, new[] { "3_0", "3_1", "vs", "va" }.Select(ctrl.GetFieldText));
        }

        [Fact]
        public void RowsStretchForDownnumStepsOrUntilThePageCountWouldChange()
        {
            Template("#$50", 2);
            List<string> db = new List<string> { "a", "1", "2", "3" };
            Func<int, int[]> heights = downnum =>
            {
                helper.make_line_set_field_load_db3(db, "t.hwp", true, downnum, "-1", "-1", "", "out.hwp", ctrl);
                return Load("out.hwp").Descendants("tr").Select(tr => (int)tr.Attribute("height")).ToArray();
            };
            // Two steps of 283 on three rows of 1000 give 1000+2*283=1566 each.
            Assert.Equal(new[] { 1566, 1566, 1566 }, heights(2));

            int[] stretched = heights(500);
            // Paper height minus the top and bottom margins, the header and the footer gives
            // 65764.
            int textHeight = 84188 - 5668 - 4252 - 4252 - 4252;
            // The extra 1000 is the directive line above the table; stretching stops within one
            // step of 283 per row of the full height, so the page count stays 1.
            Assert.InRange(stretched.Sum() + 1000, textHeight - 3 * 283, textHeight);
            ctrl.Open("out.hwp");
            Assert.Equal(1, ctrl.PageCount);
        }
    }
}
