/*
 * Checks set_font_gongtong, which reads the codes in cell field names and sets face, fill and
 * alignment in those cells. It runs both the form's overload for a list of files and the helper's
 * overload for one path and a control. Each test writes a fresh one-row table with Directives,
 * makes the call and reads the saved attributes back through Cells.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AxHWPCONTROLLib;
using Xunit;

namespace dravalio.schoolmaster.hwpctrl_hamsu.Tests
{
    public class FontTests : WorkDir
    {
        /// <summary>
        /// Five names split by レ: the expected cells pair ##0 to ##2 with the first three names,
        /// #$0 and $$0 with the fourth, and the other #$ and $$ codes with the fifth.
        /// </summary>
        const string Faces = "F0レF1レF2レF3レF4";

        static string Directives(string file)
        {
            // The ampersand is escaped as XML, so the last field reads "##1m&$$1n" once loaded.
            return Write(file, "<table>" + Row("##0a", "##1b", "##2c", "#$0d", "$$0e", "#$5x", "$$1f", "#$99g", "g", "##1m&amp;$$1n") + "</table>");
        }

        /// <summary>Each cell of the saved file as "field:face:fill type:fill colour:alignment".</summary>
        static string[] Cells(string file)
        {
            // Absent attributes give empty parts, so "##2c:F2:1:255:" means face F2, fill type 1,
            // colour 255 and no alignment.
            return Load(file).Descendants("td").Select(td => string.Join(":", new[] { "field", "FaceNameLatin", "Type", "WinBrushFaceColor", "Align" }
                .Select(a => (string)td.Attribute(a) ?? ""))).ToArray();
        }

        [Fact]
        public void FacesFillsAndAlignmentFollowTheDirectivesAndEachFileIsSavedInPlace()
        {
            List<string> files = new List<string> { Directives("one.hwp"), Directives("two.hwp") };
            using (Form1 form = new Form1())
            {
                // The two numbers are fill colours and "3" is the alignment code, which gives
                // Center in the expected cells.
                Assert.True(form.set_font_gongtong(files, Faces, 255, 0, "3"));
            }
            string[] expected =
            {
                "##0a:F0:::", "##1b:F1:::", "##2c:F2:1:255:", "#$0d:F3:0::", "$$0e:F3:0::", "#$5x:F4:::", "$$1f:F4:::",
                "#$99g:F4:::Center", "g::::Center", "##1m&$$1n:F4:::",
            };
            Assert.Equal(expected, Cells("one.hwp"));
            Assert.Equal(expected, Cells("two.hwp"));
        }

        [Fact]
        public void ColoursAndAlignmentChooseTheirBranch()
        {
            Assert.True(helper.set_font_gongtong(Directives("d.hwp"), Faces, 0, 128, "2", ctrl));
            string[] cells = Cells("d.hwp");
            // A colour of 0 writes fill type 0 with no colour, while 128 as the second colour
            // writes type 1 with 128, and code "2" gives Left.
            Assert.Equal(new[] { "##2c:F2:0::", "#$0d:F3:1:128:", "g::::Left" }, new[] { cells[2], cells[3], cells[8] });

            // With -1 for both colours no fill attributes are written at all.
            helper.set_font_gongtong(Directives("d.hwp"), Faces, -1, -1, "4", ctrl);
            cells = Cells("d.hwp");
            Assert.Equal(new[] { "##2c:F2:::", "#$0d:F3:::", "g::::Right" }, new[] { cells[2], cells[3], cells[8] });

            helper.set_font_gongtong(Directives("d.hwp"), Faces, -1, -1, "9", ctrl);
            Assert.Equal("g::::Justify", Cells("d.hwp")[8]);
            helper.set_font_gongtong(Directives("d.hwp"), Faces, -1, -1, "", ctrl);
            Assert.Equal("g::::", Cells("d.hwp")[8]);
        }

        [Fact]
        public void AMissingFaceNameOrFileListGivesFalse()
        {
            // Four names where five are needed, and an empty file list, each give false.
            Assert.False(helper.set_font_gongtong(Directives("d.hwp"), "F0レF1レF2レF3", -1, -1, "", ctrl));
            Assert.False(helper.set_font_gongtong(new List<string>(), Faces, -1, -1, "", ctrl));
        }
    }
}
