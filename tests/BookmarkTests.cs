/*
 * Checks how Form1 and helper treat bookmarks: a bookmark named "#ba" plus a file name gives way
 * to that file from a folder, and named bookmarks are deleted. Other tests here check that files
 * are joined into one document. Each test writes small XML documents under relative paths and runs
 * one operation on a control. It then saves the control and compares a short digest of the saved
 * body, built by Body.
 */
using System.Collections.Generic;
using System.Linq;
using AxHWPCONTROLLib;
using Xunit;

namespace dravalio.schoolmaster.hwpctrl_hamsu.Tests
{
    public class BookmarkTests : WorkDir
    {
        /// <summary>
        /// doc.hwp holds bookmarks for a.hwp, b.hwp and none.hwp, plus two bookmarks both named
        /// keep. hdbbook has a.hwp and b.hwp, and books has only a different a.hwp, so none.hwp
        /// exists in neither folder.
        /// </summary>
        public BookmarkTests()
        {
            Write("doc.hwp", "<p>head</p><bookmark name=\"#baa.hwp\" /><p>mid</p><bookmark name=\"#bab.hwp\" />"
                + "<bookmark name=\"#banone.hwp\" /><bookmark name=\"keep\" /><bookmark name=\"keep\" />");
            Write("hdbbook/a.hwp", "<p>A</p>");
            Write("hdbbook/b.hwp", "<table><tr><td>B</td></tr></table>");
            Write("books/a.hwp", "<p>other</p>");
        }

        /// <summary>The body of a saved file in short: a line's text, [bookmark], or the element's name.</summary>
        static string Body(string file)
        {
            return string.Join(" ", Load(file).Elements().Where(e => e.Name != "page")
                .Select(e => e.Name == "p" ? e.Value : e.Name == "bookmark" ? "[" + e.Attribute("name").Value + "]" : e.Name.LocalName));
        }

        string Body(AxHwpCtrl control)
        {
            // SaveAs also makes check.hwp the control's path, so each call overwrites the previous
            // digest file.
            control.SaveAs("check.hwp");
            return Body("check.hwp");
        }

        [Fact]
        public void EveryBaBookmarkGivesWayToItsFileFromTheBookmarkFolder()
        {
            using (Form1 form = new Form1())
            {
                AxHwpCtrl own = (AxHwpCtrl)form.Controls["axHwpCtrl1"];
                own.Open("doc.hwp");
                // With no folder given, hdbbook is expected: #baa becomes A, #bab becomes the
                // table, #banone is removed for lack of a file, and both keep bookmarks stay.
                Assert.True(form.insert_file_to_bookmark());
                Assert.Equal("head A mid table [keep] [keep]", Body(own));

                own.Open("doc.hwp");
                // books has no b.hwp, so #bab is removed rather than filled, and a.hwp comes from
                // books as "other".
                Assert.True(form.insert_file_to_bookmark("books"));
                Assert.Equal("head other mid [keep] [keep]", Body(own));
            }
            ctrl.Open("doc.hwp");
            Assert.True(helper.insert_file_to_bookmark(ctrl));
            Assert.Equal("head A mid table [keep] [keep]", Body(ctrl));
            // A folder that does not exist makes the call return false.
            Assert.False(helper.insert_file_to_bookmark("nodir", ctrl));

            // The bookmark without a file comes first, so the expected "A" shows that the missing
            // file does not stop the later bookmark from being filled.
            ctrl.Open(Write("gap.hwp", "<bookmark name=\"#banone.hwp\" /><bookmark name=\"#baa.hwp\" />"));
            Assert.True(helper.insert_file_to_bookmark(ctrl));
            Assert.Equal("A", Body(ctrl));
        }

        [Fact]
        public void ANamedBookmarkTakesANamedFileAndDeletingTakesTheFirstOrAll()
        {
            ctrl.Open("doc.hwp");
            // Only the named bookmark takes the named file from the named folder; every other
            // bookmark is left in place.
            Assert.True(helper.insert_file_to_bookmark("#bab.hwp", "a.hwp", "books", ctrl));
            Assert.Equal("head [#baa.hwp] mid other [#banone.hwp] [keep] [keep]", Body(ctrl));
            // The caret stands after the inserted file, away from the bookmark to delete.
            Assert.True(helper.delete_bookmark("#baa.hwp", false, ctrl));
            Assert.Equal("head mid other [#banone.hwp] [keep] [keep]", Body(ctrl));
            Assert.False(helper.insert_file_to_bookmark("#bab.hwp", "a.hwp", "nodir", ctrl));

            ctrl.Open("doc.hwp");
            // false removes only the first bookmark named keep, and true removes both.
            Assert.True(helper.delete_bookmark("keep", false, ctrl));
            Assert.Equal("head [#baa.hwp] mid [#bab.hwp] [#banone.hwp] [keep]", Body(ctrl));
            ctrl.Open("doc.hwp");
            Assert.True(helper.delete_bookmark("keep", true, ctrl));
            Assert.Equal("head [#baa.hwp] mid [#bab.hwp] [#banone.hwp]", Body(ctrl));
        }

        [Fact]
        public void TheTableFillInsertsAndDeletesBookmarksBeforeReadingDirectives()
        {
            Write("hdb/t.hwp", "<bookmark name=\"#badir.hwp\" /><bookmark name=\"drop\" /><table>"
                + Row("0_0") + Row("") + "</table>");
            Write("hdbbook/dir.hwp", "<p field=\"#$6dept\">directive</p>");
            Write("books/other.hwp", "<p>other</p>");
            List<string> db = new List<string> { "dept", "A", "A" };

            // The inserted dir.hwp brings the #$6dept directive, which merges the two equal A
            // rows, so field 0_1 is gone; this shows that bookmarks are handled before directives
            // are read.
            helper.make_line_set_field_load_db3(db, "t.hwp", false, 0, "", "-1", "", "", "", "", ctrl);
            Assert.False(ctrl.FieldExist("0_1"));
            Assert.Equal("directive [drop] table", Body(ctrl));

            // "-1" turns off the file insertion, so no directive arrives and both rows keep their
            // fields, while "drop" names the bookmark to delete.
            helper.make_line_set_field_load_db3(db, "t.hwp", false, 0, "", "-1", "", "", "-1", "drop", ctrl);
            Assert.True(ctrl.FieldExist("0_1"));
            Assert.Equal("[#badir.hwp] table", Body(ctrl));

            using (Form1 form = new Form1())
            {
                // Each entry pairs a bookmark with a file, split by レ and taken from books; the
                // entry without a separator leaves nothing that the assertion checks.
                form.make_line_set_field_load_db3m(db, "t.hwp", false, 0, "", "-1", "", "out.hwp",
                    new List<string> { "#badir.hwpレother.hwp", "skipped" }, new List<string>(), "books");
            }
            Assert.Equal("other [drop] table", Body("out.hwp"));
        }

        [Fact]
        public void FilesAreJoinedInOrderWithOptionalPageBreaks()
        {
            List<string> files = new List<string> { "hdbbook/a.hwp", "hdbbook/b.hwp", "books/a.hwp" };
            using (Form1 form = new Form1())
            {
                // With both flags on, a page break follows every file, the last one included, and
                // an empty format yields HWP.
                Assert.True(form.hapchigi_hfile(files, "joined.hwp", "", true, true));
            }
            Assert.Equal("A pagebreak table pagebreak other pagebreak", Body("joined.hwp"));
            Assert.Equal("HWP", (string)Load("joined.hwp").Attribute("format"));

            Assert.True(helper.hapchigi_hfile(files, "joined2.hwp", "HWPML2X", false, false, ctrl));
            Assert.Equal("A table other", Body("joined2.hwp"));
            Assert.Equal("HWPML2X", (string)Load("joined2.hwp").Attribute("format"));

            // An empty file list returns false.
            Assert.False(helper.hapchigi_hfile(new List<string>(), "none.hwp", "", false, false, ctrl));
        }
    }
}
