/*
 * Drives an HwpCtrl ActiveX control to do several jobs on documents. It fills table templates from
 * delimited text rows, fits table columns to the printable page width, and reads and applies page
 * setup. It also replaces bookmarks with files, joins several documents and restyles table cells.
 * Most public methods are overloads that supply defaults (the form's own axHwpCtrl1, the folder
 * hdbbook, ApplyTo value 3) and end in one worker method. Cells are reached through field names:
 * the table loader names cells "column_row", and field names whose '&'-separated parts start with
 * "#$", "##" or "$$" carry settings found through GetFieldList. Methods given a file path open it
 * in the control, replacing its current document, and many turn every exception into a false
 * return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace dravalio.schoolmaster.hwpctrl_hamsu
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Second argument of the RegisterModule("FilePathCheckDLL", ...) call that precedes every
        /// Open in this class.
        /// </summary>
        string modulename = "FilePathCheckerModuleExample_sm";
        /// <summary>
        /// Designer constructor: InitializeComponent creates axHwpCtrl1, the two buttons and the
        /// text box, and wires button1_Click and button2_Click.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Does not call InitializeComponent, so with this constructor none of the designer
        /// controls are created and axHwpCtrl1 stays null; the argument is not read.
        /// </summary>
        public Form1(int anyok)
        {

        }
        /// <summary>
        /// Builds a sample batch for the table loader: ten numbered strings from the loop, then six
        /// fixed ones, each a row of 'も'-separated cell values. The loader treats dbarr[0] as the
        /// header of column names, so the first loop string (i = 0) serves as the header and the
        /// other 15 strings become table rows.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            int ii = 10;
            List<string> nalist = new List<string>();
            for (int i = 0; i < ii; i++)
            {
                nalist.Add(i + "강も" + "sdfsdも" + "나も" + "유" + i);
            }
            nalist.Add("강2も" + "dsfも" + "나も" + "유");
            nalist.Add("강2も" + "sdfも" + "나も" + "유");
            nalist.Add("강2も" + "sdfも" + "나も" + "유");
            nalist.Add("강우리나라가강우리나라다강우리나라가 만세다 만세다も" + "も" + "나も" + "유");
            nalist.Add("강2も" + "sdfも" + "나も" + "유");
            nalist.Add("강2も" + "sdfsdも" + "나も" + "유");
            // Loads the template hdb\table.hwp into axHwpCtrl1 without height growth. Merge and
            // thick-line settings come from the template's own directive fields, because both
            // arguments are empty. The save name is empty, so the filled document stays open in
            // the control for button2 to save.
            make_line_set_field_load_db3(nalist, "table.hwp", false, 0, "", "", "", "");
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Saves whatever document axHwpCtrl1 holds under the name in textBox1, which the
            // designer presets to save.hwp.
            axHwpCtrl1.SaveAs(this.textBox1.Text);
        }

        /// <summary>
        /// Scales every column of the table around field "0_0" so the table spans the printable
        /// width. The target is PaperWidth minus LeftMargin and RightMargin from the PageSetup
        /// defaults, minus the table's outside left and right margins. For example, paper 60000,
        /// margins 8000 and 8000 and outside margins 140 and 140 give a target of 43720. The
        /// current widths of the cells in the "0_0" row are read left to right, scaled by
        /// conv_biyul to sum to the target, and written back one whole column at a time. Any
        /// exception returns false.
        /// </summary>
        public bool set_tablewidth_to_pagewidth_allcell(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, bool go_toppage)
        {
            try
            {
                // go_toppage moves the caret to the document start before the PageSetup defaults
                // are read below.
                if (go_toppage)
                {
                    axHwpCtrl.Run("MoveDocBegin");
                }

                //왼쪽 오른쪽 용지크기 구하기
                HWPCONTROLLib.DHwpAction Act1 = axHwpCtrl.CreateAction("PageSetup");
                HWPCONTROLLib.DHwpParameterSet pSet;
                pSet = Act1.CreateSet();
                Act1.GetDefault(pSet);
                HWPCONTROLLib.DHwpParameterSet pSubSet = pSet.Item["PageDef"];
                // Items come back as objects; going through ToString and int.Parse throws on
                // anything that is not an integer, and the catch turns that into false.
                int leftmagin = int.Parse((pSubSet.Item["LeftMargin"]).ToString());
                int rightmagin = int.Parse((pSubSet.Item["RightMargin"]).ToString());
                int paperpage = int.Parse((pSubSet.Item["PaperWidth"]).ToString());
                int pagewidth = paperpage - leftmagin - rightmagin;

                // 표의 바깥 여백 구하기
                axHwpCtrl.MoveToField("0_0");
                // The caret sits inside the table at "0_0" when TablePropertyDialog's defaults are
                // read, so they describe that table.
                Act1 = axHwpCtrl.CreateAction("TablePropertyDialog");
                pSet = Act1.CreateSet();
                Act1.GetDefault(pSet);
                int outsitemarginleft = int.Parse((pSet.Item["OutsideMarginLeft"]).ToString());
                int outsitemarginright = int.Parse((pSet.Item["OutsideMarginRight"]).ToString());
                pagewidth = pagewidth - outsitemarginleft - outsitemarginright;

                //기본적인 표의 셀크기 정보 구하기
                axHwpCtrl.MoveToField("0_0");
                axHwpCtrl.Run("TableColEnd");
                // TableColEnd puts the caret in the last cell of the row. The code treats
                // GetTableCellAddr(0) as that cell's zero-based column and adds 1 to get the
                // column count used by both loops below; for example, 4 becomes 5 columns.
                int lastcell = axHwpCtrl.GetTableCellAddr(0) + 1;
                List<int> colwidth = new List<int>();
                axHwpCtrl.MoveToField("0_0");
                for (int i = 0; i < lastcell; i++)
                {
                    // CellShape is read at the caret and TableRightCell then steps right, so
                    // colwidth is filled in left-to-right column order.
                    pSet = axHwpCtrl.CellShape;
                    pSubSet = pSet.Item["Cell"];
                    colwidth.Add(int.Parse((pSubSet.Item["Width"]).ToString()));
                    axHwpCtrl.Run("TableRightCell");
                }
                //비율로 재계산하여
                List<int> result = this.conv_biyul(colwidth, pagewidth);
                //표에 적용하기
                pSet = axHwpCtrl.CreateSet("Table");
                // One Table parameter set with a Cell sub-set is reused for every column; only its
                // Width item changes per pass.
                pSubSet = pSet.CreateItemSet("Cell", "Cell");
                axHwpCtrl.MoveToField("0_0");
                for (int i = 0; i < lastcell; i++)
                {
                    // TableCellBlockCol selects the whole column under the caret, so assigning
                    // CellShape sets the width for every row of that column before the caret moves
                    // right.
                    axHwpCtrl.Run("TableCellBlockCol");
                    pSubSet.SetItem("Width", result[i]);
                    axHwpCtrl.CellShape = pSet;
                    axHwpCtrl.Run("TableRightCell");
                }

                axHwpCtrl.MoveToField("0_0");
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Like the all-cell version, but only the cells named in adjCell (comma-separated field
        /// names) are resized, and the other columns keep their widths. The listed cells receive
        /// the room the others leave: target = pagewidth − (tablewidth − sum of listed widths),
        /// with both widths already reduced by the outside margins. For example, a printable width
        /// of 40000, a table of 30000 and listed cells of 6000 and 4000 give a target of 20000,
        /// which conv_biyul splits into 12000 and 8000. An empty adjCell hands the call to
        /// set_tablewidth_to_pagewidth_allcell.
        /// </summary>
        public bool set_tablewidth_to_pagewidth(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, bool go_toppage, string adjCell)
        {
            try
            {
                if (adjCell == "")
                {
                    return set_tablewidth_to_pagewidth_allcell(axHwpCtrl, go_toppage);
                }

                if (go_toppage)
                {
                    axHwpCtrl.Run("MoveDocBegin");
                }

                //왼쪽 오른쪽 용지크기 구하기
                HWPCONTROLLib.DHwpAction Act1 = axHwpCtrl.CreateAction("PageSetup");
                HWPCONTROLLib.DHwpParameterSet pSet;
                pSet = Act1.CreateSet();
                Act1.GetDefault(pSet);
                HWPCONTROLLib.DHwpParameterSet pSubSet = pSet.Item["PageDef"];
                int leftmagin = int.Parse((pSubSet.Item["LeftMargin"]).ToString());
                int rightmagin = int.Parse((pSubSet.Item["RightMargin"]).ToString());
                int paperpage = int.Parse((pSubSet.Item["PaperWidth"]).ToString());
                int pagewidth = paperpage - leftmagin - rightmagin;

                // 표의 바깥 여백 구하기
                axHwpCtrl.MoveToField("0_0");
                Act1 = axHwpCtrl.CreateAction("TablePropertyDialog");
                pSet = Act1.CreateSet();
                Act1.GetDefault(pSet);
                int tablewidth = int.Parse((pSet.Item["Width"]).ToString());
                int outsitemarginleft = int.Parse((pSet.Item["OutsideMarginLeft"]).ToString());
                int outsitemarginright = int.Parse((pSet.Item["OutsideMarginRight"]).ToString());
                tablewidth = tablewidth - outsitemarginleft - outsitemarginright;
                pagewidth = pagewidth - outsitemarginleft - outsitemarginright;

                //기본적인 표의 셀크기 정보 구하기
                axHwpCtrl.MoveToField("0_0");
                axHwpCtrl.Run("TableColEnd");
                int lastcell = axHwpCtrl.GetTableCellAddr(0) + 1;

                // The order of the names matters: colwidth and result are indexed in this same
                // order when widths are written back in the second loop.
                string[] addradr = adjCell.Split(',');
                List<int> colwidth = new List<int>();
                int swsum = 0;
                for (int i = 0; i < addradr.Length; i++)
                {
                    axHwpCtrl.MoveToField(addradr[i]);
                    pSet = axHwpCtrl.CellShape;
                    pSubSet = pSet.Item["Cell"];
                    int csw =int.Parse((pSubSet.Item["Width"]).ToString());
                    colwidth.Add(csw);
                    swsum = swsum + csw;
                }
                pagewidth = pagewidth-tablewidth+ swsum;
                //비율로 재계산하여
                List<int> result = this.conv_biyul(colwidth, pagewidth);
                //표에 적용하기
                pSet = axHwpCtrl.CreateSet("Table");
                pSubSet = pSet.CreateItemSet("Cell", "Cell");
                for (int i = 0; i < addradr.Length; i++)
                {
                    axHwpCtrl.MoveToField(addradr[i]);
                    // The whole column of each named cell is selected, so the new width applies
                    // down that column.
                    axHwpCtrl.Run("TableCellBlockCol");
                    pSubSet.SetItem("Width", result[i]);
                    axHwpCtrl.CellShape = pSet;
                }
                axHwpCtrl.MoveToField("0_0");
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Opens openfilepath in axHwpCtrl1, replacing its document, fits the table, and saves back
        /// to the same file only when fitting returned true; otherwise the document stays open
        /// unsaved.
        /// </summary>
        public bool set_tablewidth_to_pagewidth_auto(string openfilepath, bool go_toppage)
        {
            axHwpCtrl1.RegisterModule("FilePathCheckDLL", modulename);
            axHwpCtrl1.Open(openfilepath);
            if (this.set_tablewidth_to_pagewidth_auto(axHwpCtrl1, go_toppage))
            {
                axHwpCtrl1.Save();
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Takes the list of cells to resize from the document itself. The first '&amp;' part
        /// starting with "#$2", in any field name that begins with "#$", holds a '^'-separated list
        /// of cell field names. With no such part every column is fitted through
        /// set_tablewidth_to_pagewidth_allcell. Otherwise only the listed cells' columns are
        /// resized, by the same target formula as set_tablewidth_to_pagewidth.
        /// </summary>
        public bool set_tablewidth_to_pagewidth_auto(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, bool go_toppage)
        {
            try
            {
                string adjCell = "";
                List<string> tocols = new List<string>();
                string alllist = axHwpCtrl.GetFieldList();
                // The GetFieldList result is split on '\x02'; only entries longer than three
                // characters that begin with "#$" are searched.
                foreach (string aa in alllist.Split('\x02'))
                {
                    if (aa.Length > 3 && aa.Substring(0, 2) == "#$")
                    {
                        foreach (string bb in aa.Split('&'))
                        {
                            // A part shorter than three characters makes Substring throw, and the
                            // catch then returns false for the whole call.
                            if (bb.Substring(0, 3) == "#$2")
                            {
                                adjCell = bb.Substring(3);
                                // goto leaves both loops at the first match, so any later "#$2"
                                // part is ignored.
                                goto OUTOUT;
                            }
                        }
                    }
                }
            OUTOUT:
                if (adjCell == "")
                {
                    return this.set_tablewidth_to_pagewidth_allcell(axHwpCtrl, go_toppage);
                }

                // For example, the part "#$21_0^3_0" yields the cell fields 1_0 and 3_0.
                string[] field2na = adjCell.Split('^');
                foreach (string ff2 in field2na)
                {
                    tocols.Add(ff2);
                }
                if (go_toppage)
                {
                    axHwpCtrl.Run("MoveDocBegin");
                }
                //왼쪽 오른쪽 용지크기 구하기
                HWPCONTROLLib.DHwpAction Act1 = axHwpCtrl.CreateAction("PageSetup");
                HWPCONTROLLib.DHwpParameterSet pSet;
                pSet = Act1.CreateSet();
                Act1.GetDefault(pSet);
                HWPCONTROLLib.DHwpParameterSet pSubSet = pSet.Item["PageDef"];
                int leftmagin = int.Parse((pSubSet.Item["LeftMargin"]).ToString());
                int rightmagin = int.Parse((pSubSet.Item["RightMargin"]).ToString());
                int paperpage = int.Parse((pSubSet.Item["PaperWidth"]).ToString());
                int pagewidth = paperpage - leftmagin - rightmagin;

                // 표의 바깥 여백 구하기
                axHwpCtrl.MoveToField("0_0");
                Act1 = axHwpCtrl.CreateAction("TablePropertyDialog");
                pSet = Act1.CreateSet();
                Act1.GetDefault(pSet);
                int tablewidth = int.Parse((pSet.Item["Width"]).ToString());
                int outsitemarginleft = int.Parse((pSet.Item["OutsideMarginLeft"]).ToString());
                int outsitemarginright = int.Parse((pSet.Item["OutsideMarginRight"]).ToString());
                tablewidth = tablewidth - outsitemarginleft - outsitemarginright;
                pagewidth = pagewidth - outsitemarginleft - outsitemarginright;

                //기본적인 표의 셀크기 정보 구하기
                axHwpCtrl.MoveToField("0_0");
                axHwpCtrl.Run("TableColEnd");
                int lastcell = axHwpCtrl.GetTableCellAddr(0);
                List<int> colwidth = new List<int>();
                int swsum = 0;
                for (int i = 0; i < tocols.Count; i++)
                {
                    axHwpCtrl.MoveToField(tocols[i]);
                    pSet = axHwpCtrl.CellShape;
                    pSubSet = pSet.Item["Cell"];
                    int csw = int.Parse((pSubSet.Item["Width"]).ToString());
                    colwidth.Add(csw);
                    swsum = swsum + csw;
                }
                // Same formula as set_tablewidth_to_pagewidth: the listed cells absorb all width
                // the other columns do not use.
                pagewidth = pagewidth - tablewidth + swsum;
                //비율로 재계산하여
                List<int> result = this.conv_biyul(colwidth, pagewidth);
                //표에 적용하기
                pSet = axHwpCtrl.CreateSet("Table");
                pSubSet = pSet.CreateItemSet("Cell", "Cell");
                for (int i = 0; i < tocols.Count; i++)
                {
                    axHwpCtrl.MoveToField(tocols[i]);
                    axHwpCtrl.Run("TableCellBlockCol");
                    pSubSet.SetItem("Width", result[i]);
                    axHwpCtrl.CellShape = pSet;
                }
                axHwpCtrl.MoveToField("0_0");
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// String front end for the margin-only settings. Each empty string becomes -1, which the
        /// worker reads as "leave unchanged". Any other text must parse as whole millimetres, or
        /// int.Parse throws an exception that nothing here catches. Gutter, orientation and paper
        /// size are always passed as -1.
        /// </summary>
        public bool set_page_blank(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, string left_mm,string right_mm, string top_mm, string bottom_mm, string head_mm, string tail_mm)
        {
            int aleft = -1; if (left_mm != "") { aleft = int.Parse(left_mm); }
            int aright = -1; if(right_mm != "") { aright = int.Parse(right_mm); }
            int atop = -1; if(top_mm!="") { atop = int.Parse(top_mm); }
            int abottom = -1; if(bottom_mm !="") { abottom = int.Parse(bottom_mm); }
            int ahead = -1; if(head_mm!="") { ahead = int.Parse(head_mm); }
            int atail = -1; if(tail_mm!="") { atail = int.Parse(tail_mm); }
            int ajabon = -1;
            int alandscape = -1;
            int apaperwidth = -1;
            int apaperheight = -1;
            return set_page_blank(axHwpCtrl, aleft, aright, atop, abottom, ahead, atail, ajabon, alandscape, apaperwidth, apaperheight);
        }
        /// <summary>
        /// Same conversion for all ten settings, so an empty Landscape_mm leaves the orientation as
        /// it is.
        /// </summary>
        public bool set_page_blank(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, string left_mm, string right_mm, string top_mm, string bottom_mm, string head_mm, string tail_mm,string jabon_mm, string Landscape_mm, string PaperWidth_mm, string PaperHeight_mm)
        {
            int aleft = -1; if (left_mm != "") { aleft = int.Parse(left_mm); }
            int aright = -1; if (right_mm != "") { aright = int.Parse(right_mm); }
            int atop = -1; if (top_mm != "") { atop = int.Parse(top_mm); }
            int abottom = -1; if (bottom_mm != "") { abottom = int.Parse(bottom_mm); }
            int ahead = -1; if (head_mm != "") { ahead = int.Parse(head_mm); }
            int atail = -1; if (tail_mm != "") { atail = int.Parse(tail_mm); }
            int ajabon = -1; if (jabon_mm != "") { ajabon = int.Parse(jabon_mm); }
            int alandscape = -1; if (Landscape_mm != "") { alandscape = int.Parse(Landscape_mm); }
            int apaperwidth = -1; if (PaperWidth_mm != "") { apaperwidth = int.Parse(PaperWidth_mm); }
            int apaperheight = -1; if (PaperHeight_mm != "") { apaperheight = int.Parse(PaperHeight_mm); }
            return set_page_blank(axHwpCtrl, aleft, aright, atop, abottom, ahead, atail, ajabon, alandscape, apaperwidth, apaperheight);
        }

        /// <summary>
        /// Fills gutter, orientation and both paper sizes with -1 so they stay unchanged.
        /// </summary>
        public bool set_page_blank(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, int left_mm, int right_mm, int top_mm, int bottom_mm, int head_mm, int tail_mm)
        {
            int jabon_mm = -1;
            int Landscape = -1;
            int PaperWidth_mm = -1;
            int PaperHeight_mm = -1;
            return set_page_blank(axHwpCtrl, left_mm, right_mm, top_mm, bottom_mm, head_mm, tail_mm, jabon_mm, Landscape, PaperWidth_mm, PaperHeight_mm);
        }
        /// <summary>
        /// Supplies ApplyTo 3 to the worker.
        /// </summary>
        public bool set_page_blank(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, int left_mm, int right_mm, int top_mm, int bottom_mm, int head_mm, int tail_mm, int jabon_mm, int Landscape, int PaperWidth_mm, int PaperHeight_mm)
        { return set_page_blank(axHwpCtrl, left_mm, right_mm, top_mm, bottom_mm, head_mm, tail_mm, jabon_mm, Landscape, PaperWidth_mm, PaperHeight_mm, 3); }
        /// <summary>
        /// Worker for every set_page_blank overload. It takes the PageSetup defaults at the caret
        /// and sets ApplyTo. It then writes only those PageDef items whose argument is 0 or more,
        /// each converted from millimetres by conv_mm_to_hunit; Landscape is written only when it
        /// is exactly 0 or 1. For example, left_mm 20 becomes LeftMargin 5669, while right_mm -1
        /// leaves RightMargin untouched. It returns true once Execute has run, and exceptions reach
        /// the caller.
        /// </summary>
        public bool set_page_blank(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, int left_mm, int right_mm, int top_mm, int bottom_mm, int head_mm, int tail_mm, int jabon_mm, int Landscape, int PaperWidth_mm, int PaperHeight_mm, int apply)
        {
            //--여백지적용
            HWPCONTROLLib.DHwpAction Act1 = axHwpCtrl.CreateAction("PageSetup");
            HWPCONTROLLib.DHwpParameterSet pset;
            pset = Act1.CreateSet();
            Act1.GetDefault(pset);
            pset.SetItem("ApplyTo", apply);

            HWPCONTROLLib.DHwpParameterSet pSubSet;
            pSubSet = pset.CreateItemSet("PageDef", "PageDef");
            if (left_mm >= 0) { pSubSet.SetItem("LeftMargin", conv_mm_to_hunit(left_mm)); }
            if (right_mm >= 0) { pSubSet.SetItem("RightMargin", conv_mm_to_hunit(right_mm)); }
            if (top_mm >= 0) { pSubSet.SetItem("TopMargin", conv_mm_to_hunit(top_mm)); }
            if (bottom_mm >= 0) { pSubSet.SetItem("BottomMargin", conv_mm_to_hunit(bottom_mm)); }
            if (head_mm >= 0) { pSubSet.SetItem("HeaderLen", conv_mm_to_hunit(head_mm)); }
            if (tail_mm >= 0) { pSubSet.SetItem("FooterLen", conv_mm_to_hunit(tail_mm)); }
            if (jabon_mm >=0) { pSubSet.SetItem("GutterLen", conv_mm_to_hunit(jabon_mm)); }
            if (Landscape == 0 || Landscape == 1) { pSubSet.SetItem("Landscape", Landscape); }
            if (PaperWidth_mm >= 0) { pSubSet.SetItem("PaperWidth", conv_mm_to_hunit(PaperWidth_mm)); }
            if (PaperHeight_mm >= 0) { pSubSet.SetItem("PaperHeight", conv_mm_to_hunit(PaperHeight_mm)); }

            Act1.Execute(pset);
            return true;
        }

        /// <summary>
        /// Applies raw document-unit values with ApplyTo 3; a negative value skips its item just as
        /// in the millimetre version.
        /// </summary>
        public bool set_page_blank_hunit(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, int left, int right, int top, int bottom, int head, int tail, int jabon, int Landscape, int PaperWidth, int PaperHeight)
        {return this.set_page_blank_hunit(axHwpCtrl, left, right, top, bottom, head, tail, jabon, Landscape, PaperWidth, PaperHeight, 3); }
        /// <summary>
        /// Opens tofile in axHwpCtrl1, replacing its document, and applies the ten values without
        /// saving. Unlike set_page_blank, every string must be an integer, since int.Parse runs on
        /// each and an empty string throws.
        /// </summary>
        public bool set_page_blank_hunit(string tofile, string left, string right, string top, string bottom, string head, string tail, string jabon, string Landscape, string PaperWidth, string PaperHeight)
        {
            axHwpCtrl1.RegisterModule("FilePathCheckDLL", modulename);
            axHwpCtrl1.Open(tofile);
            return set_page_blank_hunit(axHwpCtrl1, int.Parse(left), int.Parse(right), int.Parse(top), int.Parse(bottom), int.Parse(head), int.Parse(tail), int.Parse(jabon), int.Parse(Landscape), int.Parse(PaperWidth), int.Parse(PaperHeight));
        }
        /// <summary>
        /// Parses the ten strings for a document already open in axHwpCtrl; the same all-integer
        /// rule applies.
        /// </summary>
        public bool set_page_blank_hunit(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, string left, string right, string top, string bottom, string head, string tail, string jabon, string Landscape, string PaperWidth, string PaperHeight)
        {
            return set_page_blank_hunit(axHwpCtrl, int.Parse(left), int.Parse(right), int.Parse(top), int.Parse(bottom), int.Parse(head), int.Parse(tail), int.Parse(jabon), int.Parse(Landscape), int.Parse(PaperWidth), int.Parse(PaperHeight));
        }

        /// <summary>
        /// Same steps as the millimetre worker, but each value is stored as given, matching the
        /// strings that get_page_blank_info returns.
        /// </summary>
        public bool set_page_blank_hunit(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, int left, int right, int top, int bottom, int head, int tail, int jabon, int Landscape, int PaperWidth, int PaperHeight,int apply)
        {
            //--여백지적용
            HWPCONTROLLib.DHwpAction Act1 = axHwpCtrl.CreateAction("PageSetup");
            HWPCONTROLLib.DHwpParameterSet pset;
            pset = Act1.CreateSet();
            Act1.GetDefault(pset);
            pset.SetItem("ApplyTo", apply);

            HWPCONTROLLib.DHwpParameterSet pSubSet;
            pSubSet = pset.CreateItemSet("PageDef", "PageDef");
            if (left >= 0) { pSubSet.SetItem("LeftMargin", left); }
            if (right >= 0) { pSubSet.SetItem("RightMargin", right); }
            if (top >= 0) { pSubSet.SetItem("TopMargin", top); }
            if (bottom >= 0) { pSubSet.SetItem("BottomMargin", bottom); }
            if (head >= 0) { pSubSet.SetItem("HeaderLen", head); }
            if (tail >= 0) { pSubSet.SetItem("FooterLen", tail); }
            if (jabon >= 0) { pSubSet.SetItem("GutterLen", jabon); }
            if (Landscape == 0 || Landscape == 1) { pSubSet.SetItem("Landscape", Landscape); }
            if (PaperWidth >= 0) { pSubSet.SetItem("PaperWidth", PaperWidth); }
            if (PaperHeight >= 0) { pSubSet.SetItem("PaperHeight", PaperHeight); }

            Act1.Execute(pset);
            return true;
        }

        /// <summary>
        /// Copies the page setup of fromfile onto tofile using only axHwpCtrl1. get_page_blank_info
        /// opens fromfile and reads the values, then set_page_blank_hunit opens tofile in the same
        /// control, so the read has to finish first. After the optional table fitting and save,
        /// Clear(1) empties the control. Any exception returns false and skips Clear.
        /// </summary>
        public bool set_page_blank_from_file(string fromfile, string tofile, bool adj_tablewidth, bool save)
        {
            try
            {
                List<string> aa = get_page_blank_info(fromfile);
                // The list order (left, right, top, bottom, header, footer, gutter, landscape,
                // paper width, paper height) matches the parameter order, so aa[0] to aa[9] pass
                // straight through.
                set_page_blank_hunit(tofile, aa[0], aa[1], aa[2], aa[3], aa[4], aa[5], aa[6], aa[7], aa[8], aa[9]);
                if (adj_tablewidth)
                {
                    // Its return value is not checked, so a table that cannot be fitted still
                    // leads to saving and a true result.
                    set_tablewidth_to_pagewidth_auto(axHwpCtrl1, false);
                }

                if (save)
                {
                    axHwpCtrl1.Save();
                }
                axHwpCtrl1.Clear(1);
                return true;
            }
            catch { return false; }

        }

        /// <summary>
        /// Copies page setup from fromfile onto the document already open in axHwpCtrl, optionally
        /// fits its table, and saves nothing.
        /// </summary>
        public bool set_page_blank_from_file(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, string fromfile, bool adj_tablewidth)
        {
            try
            {
                // fromfile is read in a control of its own, so that axHwpCtrl keeps its document.
                List<string> aa;
                using (AxHWPCONTROLLib.AxHwpCtrl fromctrl = new AxHWPCONTROLLib.AxHwpCtrl())
                {
                    fromctrl.RegisterModule("FilePathCheckDLL", modulename);
                    fromctrl.Open(fromfile);
                    aa = get_page_blank_info(fromctrl);
                }
                // The strings are in document units, so they go to set_page_blank_hunit rather
                // than to the millimetre overloads.
                set_page_blank_hunit(axHwpCtrl, aa[0], aa[1], aa[2], aa[3], aa[4], aa[5], aa[6], aa[7], aa[8], aa[9]);
                if (adj_tablewidth)
                {
                    set_tablewidth_to_pagewidth_auto(axHwpCtrl, false);
                }
                return true;
            }
            catch { return false; }

        }

        /// <summary>
        /// Opens fromfile in axHwpCtrl1, replacing its document, and leaves it open after reading.
        /// </summary>
        public List<string> get_page_blank_info(string fromfile)
        {
            axHwpCtrl1.RegisterModule("FilePathCheckDLL", modulename);
            axHwpCtrl1.Open(fromfile);
            return this.get_page_blank_info(axHwpCtrl1);
        }
        /// <summary>
        /// Reads the PageSetup defaults at the caret and returns the ten PageDef values as strings
        /// in a fixed order. The order is left, right, top and bottom margins, header and footer
        /// lengths, gutter, landscape flag, paper width and paper height, and
        /// set_page_blank_from_file depends on it. The capacity of 10 only presizes the list, which
        /// starts empty.
        /// </summary>
        public List<string> get_page_blank_info(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {

            //정보 가져오기
            List<string> aa = new List<string>(10);
            HWPCONTROLLib.DHwpAction Act1 = axHwpCtrl.CreateAction("PageSetup");
            HWPCONTROLLib.DHwpParameterSet pset;
            pset = Act1.CreateSet();
            Act1.GetDefault(pset);
            HWPCONTROLLib.DHwpParameterSet pSubSet;
            pSubSet = pset.Item["PageDef"];
            //--정보출력
            aa.Add((pSubSet.Item["LeftMargin"]).ToString());
            aa.Add((pSubSet.Item["RightMargin"]).ToString());
            aa.Add((pSubSet.Item["TopMargin"]).ToString());
            aa.Add((pSubSet.Item["BottomMargin"]).ToString());
            aa.Add((pSubSet.Item["HeaderLen"]).ToString());
            aa.Add((pSubSet.Item["FooterLen"]).ToString());
            aa.Add((pSubSet.Item["GutterLen"]).ToString());
            aa.Add((pSubSet.Item["Landscape"]).ToString());
            aa.Add((pSubSet.Item["PaperWidth"]).ToString());
            aa.Add((pSubSet.Item["PaperHeight"]).ToString());
            return aa;
        }

        /// <summary>
        /// Splits totalvalue over the items in proportion to their sizes. Each item but the last
        /// gets its share rounded by Math.Round (ties to even), and the last item takes what is
        /// left, so the results always sum exactly to totalvalue. For [100, 200, 300] and 1000: the
        /// sum is 600, the shares 166.67 and 333.33 round to 167 and 333, and the last item gets
        /// 1000 − 500 = 500. A null or empty list gives an empty result, and a single item gets all
        /// of totalvalue.
        /// </summary>
        public List<int> conv_biyul(List<int> comedb, int totalvalue)
        {
            List<int> returnval = new List<int>();
            if (comedb == null || comedb.Count == 0) { return returnval; }
            int arrLength = comedb.Count;

            // compsum is a double, so comedb[i] / compsum below divides in floating point. If two
            // or more items are all 0, that gives 0/0 = NaN and Convert.ToInt32 throws
            // OverflowException.
            double compsum = 0;
            for (int i = 0; i < arrLength; i++)
            {
                compsum = compsum + comedb[i];
            }
            int compsum2 = 0;
            for (int i = 0; i < arrLength - 1; i++)
            {
                //비율적융 숫자를 구하여
                double calc = (comedb[i] / compsum) * totalvalue;
                calc = Math.Round(calc);
                int calc2 = Convert.ToInt32(calc);
                returnval.Add(calc2);
                compsum2 += calc2;
            }
            //나머지는 마지막 항목에 넣어버린다
            int compsum3 = totalvalue - compsum2;
            returnval.Add(compsum3);
            return returnval;
        }
        /// <summary>
        /// Keeps some items fixed: indexes listed in noadjidx, as strings such as "0", keep their
        /// value, and the rest share totalvalue minus the fixed sum in proportion. Any rounding
        /// difference is then added to item 0, even when item 0 is fixed. For [1, 1, 1, 5], total 7
        /// and noadjidx ["3"], the free items share 2, each 0.67 rounds to 1, the sum is 8, and
        /// item 0 becomes 0, giving [0, 1, 1, 5]. A null or empty noadjidx falls back to the plain
        /// overload.
        /// </summary>
        public List<int> conv_biyul(List<int> comedb, int totalvalue,List<string> noadjidx)
        {
            List<int> returnval = new List<int>();
            if (comedb == null || comedb.Count == 0) { return returnval; }
            if (noadjidx == null || noadjidx.Count ==0) { return conv_biyul(comedb, totalvalue); }
            int arrLength = comedb.Count;
            double compsum = 0;
            double notadjsum = 0;
            for (int i = 0; i < arrLength; i++)
            {
                // Contains compares strings, so indexes must be written exactly as i.ToString()
                // gives them; "03" never matches index 3.
                if (noadjidx.Contains(i.ToString()))
                {
                    notadjsum += comedb[i];
                }
                else
                {
                    compsum += comedb[i];
                }
            }
            double compsum4 = totalvalue - notadjsum;
            int compsum2 = 0; // 전체조정이 됫을때를 대비
            for (int i = 0; i < arrLength; i++)
            {
                int calc2 = 0;
                if (noadjidx.Contains(i.ToString()))
                {
                    calc2 = comedb[i];
                }
                else
                {
                    //비율적융 숫자를 구하여
                    double calc = (comedb[i] / compsum) * (compsum4);
                    calc = Math.Round(calc);
                    calc2 = Convert.ToInt32(calc);
                }
                returnval.Add(calc2);
                compsum2 += calc2;

            }
            int compsum3 = totalvalue - compsum2;
            if (compsum3 != 0)
            {
                returnval[0] = returnval[0] + compsum3;
            }
            return returnval;
        }

        /// <summary>
        /// Multiplies millimetres by the fixed factor 283.465 and rounds (ties to even): 10 mm
        /// gives 2834.65, which becomes 2835, and 1 mm gives 283.
        /// </summary>
        public int conv_mm_to_hunit(int mm)
        {

            double baev = 283.465;
            double chev = baev * mm;
            return Convert.ToInt32(Math.Round(chev));
        }



        /// <summary>
        /// Loader with axHwpCtrl1 and no bookmark work (both lists null).
        /// </summary>
        public bool make_line_set_field_load_db3(List<string> dbarr, string hwpfile, bool adjust_height, int downnum, string hap_colume, string thickline, string adjcolnumidx, string savefilename)
        {
            return this.make_line_set_field_load_db3m(dbarr, hwpfile, adjust_height, downnum, hap_colume, thickline, adjcolnumidx, savefilename, null, null, axHwpCtrl1);
        }
        public bool make_line_set_field_load_db3(List<string> dbarr, string hwpfile, bool adjust_height, int downnum, string hap_colume, string thickline, string adjcolnumidx, string savefilename, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {
            return this.make_line_set_field_load_db3m(dbarr, hwpfile, adjust_height, downnum, hap_colume, thickline, adjcolnumidx, savefilename, null, null, axHwpCtrl);
        }
        /// <summary>
        /// Wraps the single bookmark arguments in one-item lists; an empty dellbookmark still
        /// becomes an entry, which the worker skips.
        /// </summary>
        public bool make_line_set_field_load_db3(List<string> dbarr, string hwpfile, bool adjust_height, int downnum, string hap_colume, string thickline, string adjcolnumidx, string savefilename, string insertfile_inbookmark, string dellbookmark)
        {
            List<string> aa = new List<string>();
            List<string> bb = new List<string>();
            aa.Add(insertfile_inbookmark); bb.Add(dellbookmark);
            return this.make_line_set_field_load_db3m(dbarr, hwpfile, adjust_height, downnum, hap_colume, thickline, adjcolnumidx, savefilename, aa, bb, axHwpCtrl1);
        }
        /// <summary>
        /// Same wrapping, except that an empty dellbookmark is left out of its list.
        /// </summary>
        public bool make_line_set_field_load_db3(List<string> dbarr, string hwpfile, bool adjust_height, int downnum, string hap_colume, string thickline, string adjcolnumidx, string savefilename, string insertfile_inbookmark, string dellbookmark, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {
            List<string> aa = new List<string>();
            List<string> bb = new List<string>();
            aa.Add(insertfile_inbookmark);
            if (dellbookmark != "") { bb.Add(dellbookmark); }
            return this.make_line_set_field_load_db3m(dbarr, hwpfile, adjust_height, downnum, hap_colume, thickline, adjcolnumidx, savefilename, aa, bb, axHwpCtrl);
        }
        public bool make_line_set_field_load_db3(List<string> dbarr, string hwpfile, bool adjust_height, int downnum, string hap_colume, string thickline, string adjcolnumidx, string savefilename, List<string> insertfile_inbookmark, List<string> dellbookmark)
        {
            return this.make_line_set_field_load_db3m(dbarr, hwpfile, adjust_height, downnum, hap_colume, thickline, adjcolnumidx, savefilename, insertfile_inbookmark, dellbookmark, axHwpCtrl1);
        }
        /// <summary>
        /// Uses hdbbook as the folder that bookmark files are read from.
        /// </summary>
        public bool make_line_set_field_load_db3m(List<string> dbarr, string hwpfile, bool adjust_height, int downnum, string hap_colume, string thickline, string adjcolnumidx, string savefilename, List<string> insertfile_inbookmark, List<string> dellbookmark, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {return this.make_line_set_field_load_db3m(dbarr, hwpfile, adjust_height, downnum, hap_colume, thickline, adjcolnumidx, savefilename, insertfile_inbookmark, dellbookmark, axHwpCtrl,"hdbbook"); }
        public bool make_line_set_field_load_db3m(List<string> dbarr, string hwpfile, bool adjust_height, int downnum, string hap_colume, string thickline, string adjcolnumidx, string savefilename, List<string> insertfile_inbookmark, List<string> dellbookmark, string bookmarkfiledir)
        {return this.make_line_set_field_load_db3m(dbarr, hwpfile, adjust_height, downnum, hap_colume, thickline, adjcolnumidx, savefilename, insertfile_inbookmark, dellbookmark, axHwpCtrl1, bookmarkfiledir); }
        /// <summary>
        /// Fills a copy of the template hdb\hwpfile from dbarr, then post-processes it. It copies
        /// the template into a fresh bin2 folder and opens the copy. It replaces or deletes
        /// bookmarks, maps header names to table columns, grows the table to one row per data line
        /// with every cell named "column_row", and writes the values. It can then merge equal
        /// cells, thicken borders, insert formulas and grow row heights. Settings come from
        /// arguments or, when an argument is "", from "#$" fields in the template; "-1" turns
        /// merging and thick lines off.
        /// </summary>
        public bool make_line_set_field_load_db3m(List<string> dbarr, string hwpfile, bool adjust_height, int downnum, string hap_colume, string thickline, string adjcolnumidx, string savefilename, List<string> insertfile_inbookmark, List<string> dellbookmark, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl, string bookmarkfiledir)
        {
            //dbarr 는 
            //첫번째 항목 <- 지시자 문장                                                       ㅡ 필드명(열이름)
            //i1번째 항목 - 첫번째 행                                                          | 2번째 항목 부터
            //i2번째 항목 - 두번째 행                                                          | ...
            //i3번째 항목 - 세번째 행                                                          ㅣ ...
            //i4번째 항목 - 네번째 행                                                          ㅡ 마지막 셀값

            // thickline은 항목별 구분진한선
            //adjust_height 는 true시에 조정하여 1번에 쫙나옴

            //savefilename 저장파일이름이 없으면 저장을 하지 않음
            if (dbarr == null || dbarr.Count == 0) { return false; }
            // rowcount excludes the header line dbarr[0]; a dbarr holding only a header gives
            // rowcount 0, and no row is filled.
            int rowcount = dbarr.Count-1;
            string bang0 = dbarr[0];
            int siwacount = bang0.Split('も').Length;
            try
            {
                // Deleting and recreating bin2 discards copies from earlier runs; both calls
                // ignore every error, such as the folder not existing yet.
                System.IO.Directory.Delete("bin2",true);
            }
            catch { }
            try
            {
                System.IO.Directory.CreateDirectory("bin2");
            }
            catch { }
            string bb = "";
            // Copies the template to the first name bin2\<hwpfile><n> that does not exist yet,
            // trying n from 0 to 199; later steps edit that copy, not the file in hdb.
            for (int ki = 0; ki < 200; ki++)
            {
                bb = "bin2\\" + hwpfile + ki.ToString();
                if (!System.IO.File.Exists(bb))
                {
                    System.IO.File.Copy(@"hdb\"+hwpfile,bb,true);
                    break;
                }
            }
            if (bb == "")
            {
                return false;
            }
            axHwpCtrl.RegisterModule("FilePathCheckDLL", modulename);
            axHwpCtrl.Open(bb);
            // The template's table needs a cell field named "0_0", since every later table step
            // starts there; the column count is then taken as in the width methods.
            axHwpCtrl.MoveToField("0_0");
            axHwpCtrl.Run("TableColEnd");
            int lastcell = axHwpCtrl.GetTableCellAddr(0) + 1;

            // Bookmark replacement is skipped for a null or empty list or when the first entry is
            // "-1". A first entry of "" replaces every "#ba" bookmark from bookmarkfiledir.
            // Otherwise each entry has the form bookmarkレfile, and entries without 'レ' are
            // ignored.
            if (insertfile_inbookmark!=null && insertfile_inbookmark.Count >0 && insertfile_inbookmark[0] != "-1")
            {
                if (insertfile_inbookmark[0] == "")
                {
                    insert_file_to_bookmark(bookmarkfiledir,axHwpCtrl);
                }
                else
                {

                    foreach (string kk in insertfile_inbookmark)
                    {
                        string[] arr = kk.Split('レ');
                        if (arr.Length > 1)
                        {
                            insert_file_to_bookmark(arr[0], arr[1], bookmarkfiledir, axHwpCtrl);
                        }
                    }
                }
            }
            // Runs after insertion, so bookmarks brought in by inserted files are found as well;
            // each non-empty name is deleted at every place it occurs.
            if (dellbookmark != null && dellbookmark.Count > 0)
            {
                foreach (string kkv in dellbookmark)
                {
                    if (kkv != "")
                    {
                        this.delete_bookmark(kkv, true, axHwpCtrl);
                    }
                }
            }
            // Collects every '&' part of every field name that starts with "#$"; later steps
            // search this list for parts beginning "#$4" to "#$8". In the "#$4" to "#$7" searches,
            // a part shorter than three characters makes Substring(0, 3) throw, and this method
            // does not catch that.
            List<string> bang0na = new List<string>();
            string allfields = axHwpCtrl.GetFieldList();
            foreach (string aa in allfields.Split('\x02'))
            {
                if (aa.Length > 3 && aa.Substring(0, 2) == "#$")
                {
                    foreach (string bb1 in aa.Split('&'))
                    {
                        bang0na.Add(bb1);
                    }
                }
            }



            // inpdbarr maps each table column to a position in a 'も'-split data row, or to -1 when
            // the column's name is not in the header.
            List<int> inpdbarr = new List<int>();
            //----데이터 transpos에 대한 부분
            string tocols = "";
            string keys = dbarr[0];
            List<string> field1na = new List<string>(keys.Split('も'));
            // A "#$4" part lists header names, '^'-separated, in table-column order. For header
            // "aもbもc" and the part "#$4c^a^x", inpdbarr becomes [2, 0, -1], so column 0 shows the
            // third value, column 1 the first and column 2 none. Without such a part, column i
            // takes value i.
            foreach (string aa in bang0na)
            {
                if (aa.Substring(0, 3) == "#$4")
                {
                    tocols = aa.Substring(3);
                    break;
                }
            }
            List<string> field2na =new List<string>();
            if (tocols == "")
            {
                field2na = field1na;
                for (int i = 0; i < field1na.Count; i++)
                {
                    inpdbarr.Add(i);
                }
            }
            else
            {
                field2na = new List<string>(tocols.Split('^'));
                for (int i = 0; i < field2na.Count; i++)
                {
                    int aaa = field1na.IndexOf(field2na[i]);
                    inpdbarr.Add(aaa);
                }

            }
            // inpwidth is how many table columns have a mapping; columns at or beyond it get empty
            // text.
            int inpwidth = inpdbarr.Count;
            //----열 순서 transpos에 대한부분
            axHwpCtrl.MoveToField("0_0");
            // Row 0 is the row of "0_0" itself, row 1 is the row below it, reached with
            // TableLowerCell, and rows 2 and later are added with TableAppendRow. Each row's first
            // cell is named "0_<row>".
            for (int i = 1; i < rowcount; i++)
            {
                string ffname = "0_" + i.ToString();
                if (i == 1)
                {
                    axHwpCtrl.Run("TableLowerCell");
                }
                else
                {
                    axHwpCtrl.Run("TableAppendRow");
                }
                axHwpCtrl.SetCurFieldName(ffname);
            }

            axHwpCtrl.MoveToField("0_0");
            // Fills row i from dbarr[i + 1]. Every further cell is reached with TableRightCell and
            // named "<column>_i" before its text is written, so afterwards each cell is
            // addressable as column_row. A data line with fewer 'も' parts than a mapped position
            // makes arr[...] throw IndexOutOfRangeException.
            for (int i = 0; i < rowcount; i++)
            {
                string ffname = "0_" + i;
                string bb1 = dbarr[i + 1];
                string[] arr = bb1.Split('も');
                //한글 필드채우기는 0번째 부터
                axHwpCtrl.MoveToField(ffname);
                // An unmapped column 0 keeps whatever text the template cell holds, while unmapped
                // later columns are set to empty text.
                int nm = inpdbarr[0];
                if(nm != -1){
                    axHwpCtrl.PutFieldText(ffname,arr[inpdbarr[0]]);
                }
                // Columns run up to lastcell, the template's column count, whatever the header
                // length; for example, 5 columns with inpwidth 3 leave columns 3 and 4 empty.
                for (int i2 = 1; i2 < lastcell; i2++)
                {
                    ffname = i2 + "_" + i;
                    axHwpCtrl.Run("TableRightCell");
                    axHwpCtrl.SetCurFieldName(ffname);
                    if (i2 < inpwidth)
                    {
                        int nnm1 = inpdbarr[i2];
                        if (nnm1 != -1)
                        {
                            axHwpCtrl.PutFieldText(ffname, arr[nnm1]);
                        }
                        else
                        {
                            axHwpCtrl.PutFieldText(ffname, "");
                        }
                    }
                    else
                    {
                        axHwpCtrl.PutFieldText(ffname, "");
                    }

                }
            }

            // Merge columns come from hap_colume or, when it is "", from the first "#$6" part;
            // "-1" skips merging. The names are '^'-separated header names.
            string hap_cols = hap_colume;
            if (hap_cols == "" && hap_colume != "-1")
            {
                string allbang0 = "";
                foreach (string aa in bang0na)
                {
                    if (aa.Substring(0, 3) == "#$6")
                    {
                        allbang0 = aa.Substring(3);
                        break;
                    }
                }
                hap_cols = allbang0;
        
            }

            List<string> hap_colsna = new List<string>();
            if (hap_cols != "" && hap_colume != "-1")
            {
                string[] hap_colsna1 = hap_cols.Split('^');
                for (int i = 0; i < hap_colsna1.Length; i++)
                {
                    // Names are looked up in field2na (table-column order) and unknown ones are
                    // dropped. Column numbers are kept as strings because the merge loop builds
                    // field names from them and the height step compares i.ToString() against
                    // them.
                    int aaa = field2na.IndexOf(hap_colsna1[i]);
                    if(aaa != -1)
                    { hap_colsna.Add(aaa.ToString()); }
                }
                string ffname1 = "";
                string ffname2 = "";

                // For each column, row pairs are scanned from the bottom up. At the first pair
                // whose two fields exist and hold equal text, the lower cell's content is cut, the
                // range from upper to lower cell is selected and merged, and the scan restarts
                // from the bottom. The column is done when a full pass merges nothing; values A,
                // A, B merge rows 0 and 1 in the first pass and find nothing more in the second.
                foreach (string aa in hap_colsna)
                {
                    bool merged = true;
                    while (merged)
                    {
                        merged = false;
                        for (int i = rowcount - 1; i > 0; i--)
                        {
                            ffname1 = aa + "_" + i;
                            int j = i - 1;
                            ffname2 = aa + "_" + j;
                            if (axHwpCtrl.FieldExist(ffname1) && axHwpCtrl.FieldExist(ffname2) && axHwpCtrl.GetFieldText(ffname1).ToString() == axHwpCtrl.GetFieldText(ffname2).ToString())
                            {
                                axHwpCtrl.MoveToField(ffname1);
                                axHwpCtrl.Run("TableCellBlock");
                                axHwpCtrl.Run("Cut");
                                axHwpCtrl.MoveToField(ffname2);
                                axHwpCtrl.Run("TableCellBlockExtendAbs");
                                axHwpCtrl.Run("TableLowerCell");
                                axHwpCtrl.Run("TableMergeCell");
                                merged = true;
                                break;
                            }
                        }
                    }
                }
            }
            // The thick-line setting comes from thickline or, when that is "", from the first
            // "#$7" part; "-1" skips the step. The format is <header name>^<width>, with the width
            // defaulting to 5 when only a name is given; "b^3" uses column b and bottom border
            // width 3.
            string thickindex = thickline;
            if (thickline == ""&&thickline != "-1")
            {
                string allbang0 = "";
                foreach (string aa in bang0na)
                {
                    if (aa.Substring(0, 3) == "#$7")
                    {
                        allbang0 = aa.Substring(3);
                        break;
                    }
                }
                thickindex = allbang0;
            }
            if (thickindex != "" && thickline != "-1")
            {
                string[] thickarr = thickindex.Split('^');
                string ffname1 = "";

                // Only the first '^' part names the column, and it must appear in field2na;
                // otherwise the step does nothing.
                int kk1 = field2na.IndexOf(thickarr[0]);
                if (kk1 != -1)
                {
                    ffname1 = kk1.ToString();
                }
                if (ffname1 != "")
                {
                    int thickindexlen = 5;
                    if (thickarr.Length >= 2)
                    {
                        thickindexlen = int.Parse(thickarr[1]);
                    }
   
                    // Finds the lowest row whose cell in that column still has a field; that row
                    // gets no thick border.
                    string loworigin = "";
                    for (int i = rowcount - 1; i >= 0; i--)
                    {
                        string ffname1D = ffname1 + "_" + i;
                        if (axHwpCtrl.FieldExist(ffname1D))
                        {
                            loworigin = ffname1D;
                            break;
                        }
                    }

                    // For each other row whose cell in that column has a field, the whole row is
                    // selected and CellBorder sets its bottom border width; rows without such a
                    // field are skipped.
                    for (int i = 0; i < rowcount - 1; i++)
                    {
                        string ffname1D = ffname1 + "_" + i;
                        if (axHwpCtrl.FieldExist(ffname1D) && ffname1D!=loworigin)
                        {
                            axHwpCtrl.MoveToField(ffname1D);
                            axHwpCtrl.Run("TableCellBlockRow");
                            HWPCONTROLLib.DHwpAction Act2c = axHwpCtrl.CreateAction("CellBorder");
                            HWPCONTROLLib.DHwpParameterSet Set1c = Act2c.CreateSet();
                            Act2c.GetDefault(Set1c);
                            Set1c.SetItem("BorderWidthBottom", thickindexlen);
                            Act2c.Execute(Set1c);
                        }
                    }
                }
            }

            // Formula parts start with "#$8", then a two-digit code, then '^'-separated cell
            // fields; "#$8121_5^2_5" runs TableFormulaSumVer in 1_5 and 2_5. Codes 11 and 12 are
            // horizontal and vertical sums, and 21 and 22 are horizontal and vertical averages.
            // Any other code moves the caret without running anything.
            foreach (string aa in bang0na)
            {
                
                if (aa.Length > 5 && aa.Substring(0, 3) == "#$8")
                {
                    string sumorder = aa.Substring(0, 5);
                    string[] kk = aa.Substring(5).Split('^');
                    foreach (string bb1 in kk)
                    {
                        axHwpCtrl.MoveToField(bb1);
                        if(sumorder == "#$811")
                        {
                            axHwpCtrl.Run("TableFormulaSumHor");
                        }
                        else if (sumorder == "#$812")
                        {
                            axHwpCtrl.Run("TableFormulaSumVer");
                        }
                        else if (sumorder == "#$821")
                        {
                            axHwpCtrl.Run("TableFormulaAvgHor");
                        }
                        else if (sumorder == "#$822")
                        {
                            axHwpCtrl.Run("TableFormulaAvgVer");
                        }
                    }
                }
            }
            // Height growth runs only when adjust_height is true. The column to resize comes from
            // adjcolnumidx (a column number as text), else from the first "#$5" part, else the
            // lowest column not in the merge list. For example, "2" with rowcount 3 uses the
            // fields 2_0, 2_1 and 2_2.
            if (adjust_height)
            {
                string adjcolnumidx2 = adjcolnumidx;
                if(adjcolnumidx2 == "")
                {
                    string allbang0 = "";
                    foreach (string aa in bang0na)
                    {
                        if (aa.Substring(0, 3) == "#$5")
                        {
                            allbang0 = aa.Substring(3);
                            break;
                        }
                    }
                    adjcolnumidx2 = allbang0;
                    if (adjcolnumidx2 == "")
                    {
                        for (int i = 0; i < lastcell; i++)
                        {
                            if (hap_colsna.Contains(i.ToString())) { continue; }
                            else
                            {
                                adjcolnumidx2 = i.ToString();
                                break;
                            }
                        }
                    }

                }
                if (adjcolnumidx2 != "")
                {
                    // Makes up to downnum passes over all rows, running TableResizeDown on one
                    // cell at a time. When the page count changes, every cell resized so far
                    // (tablelist, kept across passes) is shrunk with TableResizeUp from the newest
                    // back. On the second shrink that restores the original page count, goto OOUT
                    // ends the whole step. With downnum 0 nothing is resized.
                    int letterpage = axHwpCtrl.PageCount;
                    List<string> tablelist = new List<string>();
                    for (int j = 0; j < downnum; j++)
                    {
                        for (int i = 0; i < rowcount; i++)
                        {
                            string ffname1 = adjcolnumidx2 + "_" + i;
                            tablelist.Add(ffname1);
                            axHwpCtrl.MoveToField(ffname1);
                            axHwpCtrl.Run("TableCellBlockExtendAbs");
                            axHwpCtrl.Run("TableResizeDown");
                            if (axHwpCtrl.PageCount != letterpage)
                            {
                                int cc1 = 0;
                                for (int i2 = tablelist.Count - 1; i2 >= 0; i2--)
                                {
                                    axHwpCtrl.MoveToField(tablelist[i2]);
                                    axHwpCtrl.Run("TableCellBlockExtendAbs");
                                    axHwpCtrl.Run("TableResizeUp");
                                    if (axHwpCtrl.PageCount == letterpage)
                                    {
                                        cc1 = cc1 + 1;
                                        if (cc1 >= 2)
                                        {
                                            goto OOUT;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
    // Reached both by the goto and by falling through. After MovePos() with default arguments, the
    // caret is put back on "0_0".
    OOUT:
            axHwpCtrl.MovePos();
            axHwpCtrl.MoveToField("0_0");
            // savefilename is either a plain path, saved in the default format, or pathレformat,
            // saved in that format with "setcurdir:false". Clear(1) then empties the control. With
            // an empty name nothing is saved, and the filled document stays open.
            if (savefilename != "")
            {
                string[] ff = savefilename.Split('レ');
                if (ff.Length == 1)
                {
                    axHwpCtrl.SaveAs(savefilename);
                }
                else
                {
                    axHwpCtrl.SaveAs(ff[0], ff[1], "setcurdir:false");
                }
                axHwpCtrl.Clear(1);
            }

            return true;


        }


        /// <summary>
        /// Defaults: folder hdbbook and axHwpCtrl1.
        /// </summary>
        public bool insert_file_to_bookmark()
        {
            return insert_file_to_bookmark("", this.axHwpCtrl1);
        }
        public bool insert_file_to_bookmark(string bdir)
        {
            return insert_file_to_bookmark(bdir, this.axHwpCtrl1);
        }
        public bool insert_file_to_bookmark(AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {
            return insert_file_to_bookmark("", axHwpCtrl);
        }
        /// <summary>
        /// Replaces each bookmark whose name starts with "#ba" with the file named by the rest of
        /// the bookmark name, taken from bookdir (hdbbook unless bdir is given). For example,
        /// "#baintro.hwp" inserts hdbbook/intro.hwp. Returns false without changes when the folder
        /// is missing, else true.
        /// </summary>
        public bool insert_file_to_bookmark(string bdir, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {
            string bookdir = "hdbbook";
            if (bdir != "") { bookdir = bdir; }
            if (!System.IO.Directory.Exists(bookdir))
            {
                return false;
            }
            // The name after "#ba" is taken relative to this folder.
            bookdir = bookdir + Path.DirectorySeparatorChar;

            bool nextwhile = false;
            // Deleting changes the control list, so the walk restarts from HeadCtrl after each
            // "#ba" bookmark. It is deleted before inserting, so a restart never finds it again.
            // A bookmark whose file is missing is also deleted, without inserting anything.
            do
            {
                nextwhile = false;
            for (HWPCONTROLLib.DHwpCtrlCode cCrt = axHwpCtrl.HeadCtrl; cCrt != null; cCrt = cCrt.Next)
            {
                if (cCrt.ctrlid == "bokm")
                {
                    // A bookmark's Properties hold a CtrlData sub-set whose Name item is the
                    // bookmark name; bookmarks without CtrlData are skipped.
                    HWPCONTROLLib.DHwpParameterSet pset = (HWPCONTROLLib.DHwpParameterSet)cCrt.Properties;
                    if (pset.ItemExist("CtrlData"))
                    {
                        HWPCONTROLLib.DHwpParameterSet pSubSet = pset.Item["CtrlData"];
                        string bookmarkname = (string)pSubSet.Item["Name"];
                        if (bookmarkname.Length > 3 && bookmarkname.Substring(0, 3) == "#ba")
                        {
                            // The caret is placed at the bookmark's anchor before the control is
                            // deleted, so the file goes in where the bookmark stood.
                            pset = (HWPCONTROLLib.DHwpParameterSet)cCrt.GetAnchorPos(0);
                            axHwpCtrl.SetPosBySet(pset);
                            axHwpCtrl.DeleteCtrl(cCrt);
                            string bookname = bookdir + bookmarkname.Substring(3);
                            if (System.IO.File.Exists(bookname))
                            {
                                axHwpCtrl.Insert(bookname);
                            }
                            nextwhile = true;
                            break;

                        }
                    }
                }
            }
            } while (nextwhile);
            return true;
        }
        /// <summary>
        /// Replaces the first bookmark named exactly bmarkname with bookdir + filename, then stops.
        /// It does not check that the file exists, and it returns true even when no bookmark
        /// matches; exceptions return false.
        /// </summary>
        public bool insert_file_to_bookmark(string bmarkname, string filename, string bdir, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {
            string bookdir = "hdbbook";
            if (bdir != "") { bookdir = bdir; }
            if (!System.IO.Directory.Exists(bookdir))
            {
                return false;
            }
            bookdir = bookdir + Path.DirectorySeparatorChar;
            try
            {
                for (HWPCONTROLLib.DHwpCtrlCode cCrt = axHwpCtrl.HeadCtrl; cCrt != null; cCrt = cCrt.Next)
                {
                    if (cCrt.ctrlid == "bokm")
                    {
                        HWPCONTROLLib.DHwpParameterSet pset = (HWPCONTROLLib.DHwpParameterSet)cCrt.Properties;
                        if (pset.ItemExist("CtrlData"))
                        {
                            HWPCONTROLLib.DHwpParameterSet pSubSet = pset.Item["CtrlData"];
                            string bookmarkname = (string)pSubSet.Item["Name"];
                            if (bookmarkname == bmarkname)
                            {
                                pset = (HWPCONTROLLib.DHwpParameterSet)cCrt.GetAnchorPos(0);
                                axHwpCtrl.SetPosBySet(pset);
                                axHwpCtrl.DeleteCtrl(cCrt);
                                axHwpCtrl.Insert(bookdir + filename);
                                break;

                            }
                        }
                    }
                }
                    return true;
            }
            catch { return false; }
        }



        /// <summary>
        /// Deletes bookmarks named del_bookmark, removing each one at its anchor and then running
        /// DeleteBack at that position. With dellall false only the first match is deleted. With
        /// true, the walk restarts from HeadCtrl after each deletion until a pass finds no match.
        /// Any exception returns false.
        /// </summary>
        public bool delete_bookmark(string del_bookmark, bool dellall, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {
            bool deleted = false;
            try{
            do
            {
                deleted = false;
                for (HWPCONTROLLib.DHwpCtrlCode cCrt = axHwpCtrl.HeadCtrl; cCrt != null; cCrt = cCrt.Next)
                {
                    if (cCrt.ctrlid == "bokm")
                    {

                        HWPCONTROLLib.DHwpParameterSet pset = (HWPCONTROLLib.DHwpParameterSet)cCrt.Properties;
                        if (pset.ItemExist("CtrlData"))
                        {
                            HWPCONTROLLib.DHwpParameterSet pSubSet = pset.Item["CtrlData"];
                            string bookmarkname = (string)pSubSet.Item["Name"];
                            if (bookmarkname == del_bookmark)
                            {
                                pset = (HWPCONTROLLib.DHwpParameterSet)cCrt.GetAnchorPos(0);
                                axHwpCtrl.SetPosBySet(pset);
                                axHwpCtrl.DeleteCtrl(cCrt);
                                axHwpCtrl.Run("DeleteBack");
                                if(!dellall)
                                {break;}
                                deleted = true;
                                break;

                            }
                        }
                    }
                }
            }
            while (deleted);
                    return true;
        }
            catch {return false;}
        }




        /// <summary>
        /// Left-pads with zeros to four characters: "" becomes "0000", "7" becomes "0007" and "123"
        /// becomes "0123". Four or more characters come back unchanged, and null throws on Length.
        /// </summary>
        private string conv_4num(string aa)
        {
            string returnval = "";
            if (aa == "")
            {
                returnval = "0000";
            }
            else if (aa.Length == 1)
            {
                returnval = "000" + aa;
            }
            else if (aa.Length == 2)
            {
                returnval = "00" + aa;
            }
            else if (aa.Length == 3)
            {
                returnval = "0" + aa;
            }
            else
            {
                returnval = aa;
            }
            return returnval;
        }

        /// <summary>
        /// Uses axHwpCtrl1.
        /// </summary>
        public bool hapchigi_hfile(List<string> hfile, string savefilename, string format, bool breakpage, bool gotoppage)
        {
            return hapchigi_hfile(hfile, savefilename, format, breakpage, gotoppage,this.axHwpCtrl1);
        }

        /// <summary>
        /// Joins the files into one document. hfile[0] is opened, and each further file is inserted
        /// after MovePos(3); when breakpage is set, a BreakPage follows every file, the last one
        /// included. The result is saved in the default format when format is "hwp", "HWP" or "",
        /// else in that format. gotoppage moves the caret only after saving, so the saved file is
        /// not affected. The document stays open, and an empty list or any exception returns false.
        /// </summary>
        public bool hapchigi_hfile(List<string> hfile,string savefilename, string format ,bool breakpage, bool gotoppage, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {

            try
            {
                if (hfile == null || hfile.Count == 0) { return false; }
                axHwpCtrl.RegisterModule("FilePathCheckDLL", this.modulename);
                axHwpCtrl.Open(hfile[0]);
                axHwpCtrl.MovePos(movepos: 3);
                if (breakpage)
                {
                    axHwpCtrl.Run("BreakPage");
                }
                for (int i = 1; i < hfile.Count; i++)
                {
                    axHwpCtrl.Insert(hfile[i]);
                    axHwpCtrl.MovePos(movepos: 3);
                    if (breakpage)
                    {
                        axHwpCtrl.Run("BreakPage");
                    }
                }
                if (format == "hwp"|| format == "HWP" || format == "")
                {
                    axHwpCtrl.SaveAs(savefilename);
                }
                else
                {
                    axHwpCtrl.SaveAs(savefilename,format,"setcurdir:false");
                }

                if (gotoppage)
                {
                    axHwpCtrl.MovePos(2, "", "");

                }

                return true;

            }
            catch { return false; }

        }

        /// <summary>
        /// These overloads wrap a single file in a list and default to axHwpCtrl1.
        /// </summary>
        public bool set_font_gongtong(string filename, string fontj, int color1, int color2, string aligionj)
        {
            List<string> gg = new List<string>();
            gg.Add(filename);
            return this.set_font_gongtong(gg, fontj, color1, color2, aligionj,this.axHwpCtrl1);
        }
        public bool set_font_gongtong(string filename, string fontj, int color1, int color2, string aligionj, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {
            List<string> gg = new List<string>();
            gg.Add(filename);
            return this.set_font_gongtong(gg, fontj, color1, color2, aligionj, axHwpCtrl);
        }
        public bool set_font_gongtong(List<string> filename, string fontj, int color1, int color2, string aligionj)
        {
            return this.set_font_gongtong(filename, fontj, color1, color2, aligionj,this.axHwpCtrl1);
        }
        /// <summary>
        /// Restyles cells in each listed file and saves it back in place. Field names are sorted
        /// into five font groups and one alignment list by the parts of their names. Each group
        /// gets one font name from fontj, split on 'レ' into entries 0 to 4, and two of the groups
        /// can also get a fill or lose it. Files are handled one at a time in the same control, so
        /// an exception in a later file returns false after earlier files were already saved.
        /// </summary>
        public bool set_font_gongtong(List<string> filename, string fontj, int color1, int color2, string aligionj, AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl)
        {
                if (filename == null || filename.Count == 0) { return false; }
                try
            {
                foreach (string aa in filename)
                {
                    axHwpCtrl.RegisterModule("FilePathCheckDLL", modulename);
                    axHwpCtrl.Open(aa);

                    List<string> face0fields = new List<string>();
                    List<string> face1fields = new List<string>();
                    List<string> face2fields = new List<string>();
                    List<string> face3fields = new List<string>();
                    List<string> face4fields = new List<string>();
                    List<string> alignfields = new List<string>();

                    // Sorting of each '&' part, for field names longer than three characters:
                    // "##0", "##1" and "##2" go to groups 0 to 2. "#$0" and "$$0" go to group 3,
                    // while "$$1" and every other "#$" part go to group 4. The whole field name is
                    // added, not the part, so a name can land in several groups.
                    string alllist = axHwpCtrl.GetFieldList();
                    foreach (string aaa in alllist.Split('\x02'))
                    {
                        if (aaa.Length > 3)
                        {
                            foreach (string bbb in aaa.Split('&'))
                            {
                                // A part shorter than two characters makes Substring throw, and a
                                // part of exactly two, such as "##", makes bbb[2] throw; either
                                // ends the call with false.
                                string cc = bbb.Substring(0, 2);
                                if (cc == "#$")
                                {
                                    string aaa1 = bbb[2].ToString();
                                    if (aaa1 == "0")
                                    {
                                        face3fields.Add(aaa);
                                    }
                                    else
                                    {
                                        face4fields.Add(aaa);
                                        // "#$9" parts also feed the alignment list. The whole
                                        // field name is added when the part contains "#$99", and
                                        // so is every '^'-separated name after the first four
                                        // characters; "#$9x1_0^2_0" adds 1_0 and 2_0.
                                        if (aaa1 == "9")
                                        {
                                            if (bbb.Contains("#$99")) { alignfields.Add(aaa); }
                                            string bbb1 = bbb.Substring(4);
                                            foreach (string jj in bbb1.Split('^'))
                                            {
                                                alignfields.Add(jj);
                                            }
                                        }
                                    }
                                }
                                else if (cc == "##")
                                {
                                    string aaa1 = bbb[2].ToString();
                                    if (aaa1 == "0")
                                    {
                                        face0fields.Add(aaa);
                                    }
                                    else if (aaa1 == "1")
                                    {
                                        face1fields.Add(aaa);
                                    }
                                    else if (aaa1 == "2")
                                    {
                                        face2fields.Add(aaa);
                                    }
                                }
                                else if (cc == "$$")
                                {
                                    string aaa1 = bbb[2].ToString();
                                    if (aaa1 == "0")
                                    {
                                        face3fields.Add(aaa);
                                    }
                                    else if (aaa1 == "1")
                                    {
                                        face4fields.Add(aaa);
                                    }
                                }
                            }
                        }
                    }
                    // fontj needs an entry for each group that has cells. "AレBレC" covers groups 0
                    // to 2, and a group-3 cell then throws IndexOutOfRangeException, so the call
                    // returns false.
                    string[] kkb = fontj.Split('レ');
                    foreach (string bbb in face0fields)
                    {
                        axHwpCtrl.MoveToField(bbb);
                        // The cell is block-selected before CharShape is read and written back, so
                        // the seven face names apply to the cell's whole text.
                        axHwpCtrl.Run("TableCellBlock");
                        HWPCONTROLLib.DHwpParameterSet Set1 = axHwpCtrl.CharShape;
                        Set1.SetItem("FaceNameHangul", kkb[0]);
                        Set1.SetItem("FaceNameLatin", kkb[0]);
                        Set1.SetItem("FaceNameHanja", kkb[0]);
                        Set1.SetItem("FaceNameJapanese", kkb[0]);
                        Set1.SetItem("FaceNameOther", kkb[0]);
                        Set1.SetItem("FaceNameSymbol", kkb[0]);
                        Set1.SetItem("FaceNameUser", kkb[0]);
                        axHwpCtrl.CharShape = Set1;
                    }
                    foreach (string bbb in face1fields)
                    {
                        axHwpCtrl.MoveToField(bbb);
                        axHwpCtrl.Run("TableCellBlock");
                        HWPCONTROLLib.DHwpParameterSet Set1 = axHwpCtrl.CharShape;
                        Set1.SetItem("FaceNameHangul", kkb[1]);
                        Set1.SetItem("FaceNameLatin", kkb[1]);
                        Set1.SetItem("FaceNameHanja", kkb[1]);
                        Set1.SetItem("FaceNameJapanese", kkb[1]);
                        Set1.SetItem("FaceNameOther", kkb[1]);
                        Set1.SetItem("FaceNameSymbol", kkb[1]);
                        Set1.SetItem("FaceNameUser", kkb[1]);
                        axHwpCtrl.CharShape = Set1;
                    }
                    foreach (string bbb in face2fields)
                    {
                        axHwpCtrl.MoveToField(bbb);
                        axHwpCtrl.Run("TableCellBlock");
                        HWPCONTROLLib.DHwpParameterSet Set1 = axHwpCtrl.CharShape;
                        Set1.SetItem("FaceNameHangul", kkb[2]);
                        Set1.SetItem("FaceNameLatin", kkb[2]);
                        Set1.SetItem("FaceNameHanja", kkb[2]);
                        Set1.SetItem("FaceNameJapanese", kkb[2]);
                        Set1.SetItem("FaceNameOther", kkb[2]);
                        Set1.SetItem("FaceNameSymbol", kkb[2]);
                        Set1.SetItem("FaceNameUser", kkb[2]);
                        axHwpCtrl.CharShape = Set1;
                        // Runs while the cell is still selected. A color1 above 0 sets fill type 1
                        // with WinBrushFaceColor color1, exactly 0 sets fill type 0, and a
                        // negative value leaves the fill unchanged.
                        if (color1 > 0)
                        {
                            HWPCONTROLLib.DHwpAction Act2 = axHwpCtrl.CreateAction("CellFill");
                            HWPCONTROLLib.DHwpParameterSet Set1a = Act2.CreateSet();
                            Act2.GetDefault(Set1a);
                            HWPCONTROLLib.DHwpParameterSet subSet = Set1a.CreateItemSet("FillAttr", "DrawFillAttr");
                            Act2.GetDefault(subSet);
                            subSet.SetItem("Type", 1);
                            subSet.SetItem("WinBrushFaceColor", color1);
                            Act2.Execute(Set1a);
                        }
                        else if (color1 == 0)
                        {
                            HWPCONTROLLib.DHwpAction Act2 = axHwpCtrl.CreateAction("CellFill");
                            HWPCONTROLLib.DHwpParameterSet Set1a = Act2.CreateSet();
                            Act2.GetDefault(Set1a);
                            HWPCONTROLLib.DHwpParameterSet subSet = Set1a.CreateItemSet("FillAttr", "DrawFillAttr");
                            Act2.GetDefault(subSet);
                            subSet.SetItem("Type", 0);
                            Act2.Execute(Set1a);
                        }

                    }
                    foreach (string bbb in face3fields)
                    {
                        axHwpCtrl.MoveToField(bbb);
                        axHwpCtrl.Run("TableCellBlock");
                        HWPCONTROLLib.DHwpParameterSet Set1 = axHwpCtrl.CharShape;
                        Set1.SetItem("FaceNameHangul", kkb[3]);
                        Set1.SetItem("FaceNameLatin", kkb[3]);
                        Set1.SetItem("FaceNameHanja", kkb[3]);
                        Set1.SetItem("FaceNameJapanese", kkb[3]);
                        Set1.SetItem("FaceNameOther", kkb[3]);
                        Set1.SetItem("FaceNameSymbol", kkb[3]);
                        Set1.SetItem("FaceNameUser", kkb[3]);
                        axHwpCtrl.CharShape = Set1;

                        // Same rule for group-3 cells, using color2.
                        if (color2 > 0)
                        {
                            HWPCONTROLLib.DHwpAction Act2 = axHwpCtrl.CreateAction("CellFill");
                            HWPCONTROLLib.DHwpParameterSet Set1a = Act2.CreateSet();
                            Act2.GetDefault(Set1a);
                            HWPCONTROLLib.DHwpParameterSet subSet = Set1a.CreateItemSet("FillAttr", "DrawFillAttr");
                            Act2.GetDefault(subSet);
                            subSet.SetItem("Type", 1);
                            subSet.SetItem("WinBrushFaceColor", color2);
                            Act2.Execute(Set1a);
                        }
                        else if (color2 == 0)
                        {
                            HWPCONTROLLib.DHwpAction Act2 = axHwpCtrl.CreateAction("CellFill");
                            HWPCONTROLLib.DHwpParameterSet Set1a = Act2.CreateSet();
                            Act2.GetDefault(Set1a);
                            HWPCONTROLLib.DHwpParameterSet subSet = Set1a.CreateItemSet("FillAttr", "DrawFillAttr");
                            Act2.GetDefault(subSet);
                            subSet.SetItem("Type", 0);
                            Act2.Execute(Set1a);
                        }
                    }
                    foreach (string bbb in face4fields)
                    {
                        axHwpCtrl.MoveToField(bbb);
                        axHwpCtrl.Run("TableCellBlock");
                        HWPCONTROLLib.DHwpParameterSet Set1 = axHwpCtrl.CharShape;
                        Set1.SetItem("FaceNameHangul", kkb[4]);
                        Set1.SetItem("FaceNameLatin", kkb[4]);
                        Set1.SetItem("FaceNameHanja", kkb[4]);
                        Set1.SetItem("FaceNameJapanese", kkb[4]);
                        Set1.SetItem("FaceNameOther", kkb[4]);
                        Set1.SetItem("FaceNameSymbol", kkb[4]);
                        Set1.SetItem("FaceNameUser", kkb[4]);
                        axHwpCtrl.CharShape = Set1;
                    }
                    // An empty aligionj skips alignment; "2", "3" and "4" choose left, centre and
                    // right, and any other value justifies. The action runs at each listed field
                    // after MoveToField.
                    if (aligionj != "")
                    {
                        foreach (string bbb in alignfields)
                        {
                            axHwpCtrl.MoveToField(bbb);
                            string estr = "ParagraphShapeAlignJustify";
                            if (aligionj == "2") { estr = "ParagraphShapeAlignLeft"; }
                            else if (aligionj == "3") { estr = "ParagraphShapeAlignCenter"; }
                            else if (aligionj == "4") { estr = "ParagraphShapeAlignRight"; }
                            axHwpCtrl.Run(estr);
                        }
                    }
                    // Saves to the path the file was opened from; the document stays in the
                    // control until the next file is opened over it.
                    axHwpCtrl.Save(aa);
                }
                return true;
            }
            catch { return false; }
        }
    }
}
