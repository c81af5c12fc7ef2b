// A plain stand-in for the word-processor ActiveX control (AxHWPCONTROLLib.AxHwpCtrl) and its
// interop types (HWPCONTROLLib). The real control is a Windows ActiveX host and is not rebuilt
// here. This one draws nothing: it keeps a small document in memory (page setup, tables of named
// cells, standalone fields, bookmarks, page breaks) and reads and writes it as a plain XML file of
// its own, described in README.md. It has only the members that Form1 calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;

namespace HWPCONTROLLib
{
    public class DHwpParameterSet
    {
        internal readonly Dictionary<string, object> Items = new Dictionary<string, object>();

        /// <summary>set.Item["name"]: the item, or the sub-set where it is one; null when absent.</summary>
        public DHwpParameterSet Item { get { return this; } }

        [IndexerName("Value")]
        public dynamic this[string name]
        {
            get { object value; Items.TryGetValue(name, out value); return value; }
        }

        public bool ItemExist(string name) { return Items.ContainsKey(name); }

        public void SetItem(string name, object value) { Items[name] = value; }

        /// <summary>
        /// setId is ignored and the sub-set starts empty, whereas HwpCtrl creates a set of the type
        /// that ID names.
        /// </summary>
        public DHwpParameterSet CreateItemSet(string name, string setId)
        {
            DHwpParameterSet sub = new DHwpParameterSet();
            Items[name] = sub;
            return sub;
        }
    }

    public class DHwpAction
    {
        readonly AxHWPCONTROLLib.AxHwpCtrl ctrl;
        readonly string name;

        internal DHwpAction(AxHWPCONTROLLib.AxHwpCtrl ctrl, string name)
        {
            this.ctrl = ctrl;
            this.name = name;
        }

        public DHwpParameterSet CreateSet() { return new DHwpParameterSet(); }

        public void GetDefault(DHwpParameterSet set) { ctrl.GetDefault(name, set); }

        public void Execute(DHwpParameterSet set) { ctrl.Execute(name, set); }
    }

    /// <summary>A table ("tbl") or bookmark ("bokm") of the body.</summary>
    public class DHwpCtrlCode
    {
        readonly AxHWPCONTROLLib.AxHwpCtrl ctrl;
        internal readonly AxHWPCONTROLLib.Block Block;

        internal DHwpCtrlCode(AxHWPCONTROLLib.AxHwpCtrl ctrl, AxHWPCONTROLLib.Block block)
        {
            this.ctrl = ctrl;
            Block = block;
        }

        public string ctrlid { get { return Block.Kind == "bookmark" ? "bokm" : "tbl"; } }

        public object Properties
        {
            get
            {
                DHwpParameterSet set = new DHwpParameterSet();
                if (Block.Kind == "bookmark")
                {
                    set.CreateItemSet("CtrlData", "CtrlData").SetItem("Name", Block.Name);
                }
                return set;
            }
        }

        /// <summary>A deleted control leads nowhere.</summary>
        public DHwpCtrlCode Next
        {
            get
            {
                int i = ctrl.Body.IndexOf(Block);
                return i >= 0 ? ctrl.CtrlFrom(i + 1) : null;
            }
        }

        /// <summary>
        /// type is ignored and only Para, the body index of the element, is filled; HwpCtrl's
        /// anchor position also carries the list and the position within the paragraph.
        /// </summary>
        public object GetAnchorPos(int type)
        {
            DHwpParameterSet set = new DHwpParameterSet();
            set.SetItem("Para", ctrl.Body.IndexOf(Block));
            return set;
        }
    }
}

namespace AxHWPCONTROLLib
{
    using HWPCONTROLLib;

    internal class Cell
    {
        public string Field = "", Text = "";
        public Dictionary<string, string> Attrs = new Dictionary<string, string>();
    }

    /// <summary>A body element: "table", "p" (one line, a one-cell grid), "bookmark" or "pagebreak".</summary>
    internal class Block
    {
        public string Kind, Name = "";
        public Dictionary<string, string> Attrs = new Dictionary<string, string>();
        public List<Cell[]> Grid = new List<Cell[]>();
        public List<int> Heights = new List<int>();
    }

    public class AxHwpCtrl : Control, ISupportInitialize
    {
        static readonly string[] PageItems = { "LeftMargin", "RightMargin", "TopMargin", "BottomMargin", "HeaderLen", "FooterLen", "GutterLen", "Landscape", "PaperWidth", "PaperHeight" };
        static readonly int[] PageDefaults = { 8504, 8504, 5668, 4252, 4252, 4252, 0, 0, 59528, 84188 };
        const int LineHeight = 1000;
        const int ResizeStep = 283;

        internal List<Block> Body;
        Dictionary<string, int> page;
        string path, format;
        // The caret: pos is a body index, and row and col a grid position in Body[pos], or row -1
        // when the caret stands before Body[pos]. block is a selection r0, c0, r1, c1 in Body[pos].
        int pos, row, col;
        int[] block;
        bool extend;
        // The caret stands on the line of the control that DeleteCtrl just removed there, now empty.
        bool emptyLine;

        public AxHwpCtrl()
        {
            Clear(1);
        }

        /// <summary>
        /// Setting this only stores the value, unlike AxHost, where OcxState carries the persisted
        /// state the control loads.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>
        /// Always true and registers nothing, whereas HwpCtrl loads the named module and reports
        /// whether that worked.
        /// </summary>
        public bool RegisterModule(string moduleType, string moduleName) { return true; }

        /// <summary>
        /// option is ignored: every call drops the document and resets page setup, path and format,
        /// while HwpCtrl reads option to decide what happens to unsaved changes.
        /// </summary>
        public void Clear(int option)
        {
            Body = new List<Block>();
            page = Enumerable.Range(0, PageItems.Length).ToDictionary(i => PageItems[i], i => PageDefaults[i]);
            path = null;
            format = "HWP";
            Between(0);
        }

        /// <summary>
        /// Takes no format argument and reads only this stub's XML; a file that fails to load
        /// returns false before Clear runs, so the open document stays as it was.
        /// </summary>
        public bool Open(string file)
        {
            XElement root = Read(file);
            if (root == null) { return false; }
            Clear(1);
            XElement pageDef = root.Element("page");
            foreach (string k in PageItems)
            {
                if (pageDef != null && pageDef.Attribute(k) != null) { page[k] = (int)pageDef.Attribute(k); }
            }
            Body = Blocks(root);
            path = file;
            format = (string)root.Attribute("format") ?? "HWP";
            return true;
        }

        public bool Insert(string file)
        {
            XElement root = Read(file);
            if (root == null) { return false; }
            Put(Blocks(root));
            return true;
        }

        public bool Save() { return Save(path); }

        /// <summary>
        /// Writes this stub's XML whatever format was asked, and any exception becomes false;
        /// HwpCtrl writes a document in the requested format.
        /// </summary>
        public bool Save(string file)
        {
            try
            {
                new XDocument(Write()).Save(file);
                path = file;
                return true;
            }
            catch { return false; }
        }

        public bool SaveAs(string file) { return SaveAs(file, "HWP", ""); }

        public bool SaveAs(string file, string type, string arg)
        {
            format = type;
            return Save(file);
        }

        public DHwpAction CreateAction(string name) { return new DHwpAction(this, name); }

        /// <summary>
        /// name is ignored and the set is empty, unlike HwpCtrl, which creates a set of that ID.
        /// </summary>
        public DHwpParameterSet CreateSet(string name) { return new DHwpParameterSet(); }

        /// <summary>
        /// An estimate from stored heights, not from layout: rows are packed into the page's text
        /// height, each pagebreak starts a new page, and a row taller than a page still counts as
        /// one page.
        /// </summary>
        public int PageCount
        {
            get
            {
                int height = (page["Landscape"] == 1 ? page["PaperWidth"] : page["PaperHeight"])
                    - page["TopMargin"] - page["BottomMargin"] - page["HeaderLen"] - page["FooterLen"];
                int pages = 1, used = 0;
                foreach (Block b in Body)
                {
                    if (b.Kind == "pagebreak") { pages++; used = 0; }
                    foreach (int h in b.Heights)
                    {
                        if (used > 0 && used + h > height) { pages++; used = 0; }
                        used += h;
                    }
                }
                return pages;
            }
        }

        // ---- fields

        IEnumerable<Cell> Cells() { return Body.SelectMany(b => b.Grid.SelectMany(r => r)).Distinct(); }

        Cell Field(string field) { return Cells().FirstOrDefault(c => c.Field == field); }

        public string GetFieldList()
        {
            return string.Join("\x02", Cells().Select(c => c.Field).Where(f => f != "").Distinct());
        }

        public bool FieldExist(string field) { return Field(field) != null; }

        public string GetFieldText(string field)
        {
            Cell cell = Field(field);
            return cell == null ? "" : cell.Text;
        }

        public void PutFieldText(string field, string text)
        {
            Cell cell = Field(field);
            if (cell != null) { cell.Text = text; }
        }

        public bool MoveToField(string field)
        {
            for (int i = 0; i < Body.Count; i++)
            {
                for (int r = 0; r < Body[i].Grid.Count; r++)
                {
                    int c = Array.FindIndex(Body[i].Grid[r], x => x.Field == field);
                    if (c >= 0)
                    {
                        pos = i;
                        Drop();
                        Go(r, c);
                        return true;
                    }
                }
            }
            return false;
        }

        public void SetCurFieldName(string field) { CurCell.Field = field; }

        // ---- caret and tables

        Cell CurCell { get { return row < 0 ? null : Body[pos].Grid[row][col]; } }

        List<Cell[]> Grid { get { return Body[pos].Grid; } }

        void Go(int r, int c)
        {
            row = r;
            col = c;
            if (extend) { block[2] = r; block[3] = c; }
            else { block = null; }
        }

        void Drop()
        {
            block = null;
            extend = false;
        }

        void Select(int r0, int c0, int r1, int c1, bool extendMoves)
        {
            block = new[] { r0, c0, r1, c1 };
            extend = extendMoves;
        }

        /// <summary>The selected cells, or the caret cell where nothing is selected.</summary>
        List<Cell> Selected()
        {
            if (block == null) { return new List<Cell> { CurCell }; }
            int r0 = Math.Min(block[0], block[2]), r1 = Math.Max(block[0], block[2]);
            int c0 = Math.Min(block[1], block[3]), c1 = Math.Max(block[1], block[3]);
            return Grid.Skip(r0).Take(r1 - r0 + 1).SelectMany(r => r.Skip(c0).Take(c1 - c0 + 1)).Distinct().ToList();
        }

        int LastRowOfCell()
        {
            int r = row;
            while (r + 1 < Grid.Count && Grid[r + 1][col] == CurCell) { r++; }
            return r;
        }

        /// <summary>
        /// type is ignored: it always gives the column of the caret cell's left edge, found by
        /// walking left past merged copies of that cell; HwpCtrl returns other parts of the address
        /// for other types.
        /// </summary>
        public int GetTableCellAddr(int type)
        {
            int c = col;
            while (c > 0 && Grid[row][c - 1] == CurCell) { c--; }
            return c;
        }

        void Put(List<Block> blocks)
        {
            int at = row < 0 ? pos : pos + 1;
            Body.InsertRange(at, blocks);
            Between(at + blocks.Count);
        }

        /// <summary>Puts the caret before Body[at].</summary>
        void Between(int at)
        {
            pos = at;
            row = -1;
            emptyLine = false;
            Drop();
        }

        /// <summary>
        /// Only movepos 3 is told apart, putting the caret after the last element; every other
        /// value goes to the document start, and para and position are ignored.
        /// </summary>
        public bool MovePos(int movepos = 0, object para = null, object position = null)
        {
            Between(movepos == 3 ? Body.Count : 0);
            return true;
        }

        /// <summary>
        /// Handles only the actions below; any other name returns false and changes nothing, while
        /// HwpCtrl runs a far larger set of actions.
        /// </summary>
        public bool Run(string action)
        {
            if (action.StartsWith("ParagraphShapeAlign"))
            {
                CurCell.Attrs["Align"] = action.Substring("ParagraphShapeAlign".Length);
                return true;
            }
            if (action.StartsWith("TableFormula"))
            {
                Formula(action.EndsWith("Hor"), action.Contains("Avg"));
                return true;
            }
            switch (action)
            {
                case "MoveDocBegin": MovePos(2); break;
                case "TableColEnd": Go(row, Grid[row].Length - 1); break;
                case "TableRightCell":
                    int c = Array.FindIndex(Grid[row], col, x => x != CurCell);
                    if (c >= 0) { Go(row, c); }
                    break;
                case "TableLowerCell":
                    int r = LastRowOfCell() + 1;
                    if (r < Grid.Count) { Go(r, col); }
                    break;
                case "TableAppendRow":
                    int below = LastRowOfCell() + 1;
                    Grid.Insert(below, Grid[below - 1].Select(x => new Cell { Attrs = new Dictionary<string, string>(x.Attrs) }).ToArray());
                    Body[pos].Heights.Insert(below, Body[pos].Heights[below - 1]);
                    Go(below, col);
                    break;
                case "TableCellBlock": Select(row, col, row, col, false); break;
                case "TableCellBlockExtendAbs": Select(row, col, row, col, true); break;
                case "TableCellBlockCol": Select(0, col, Grid.Count - 1, col, false); break;
                case "TableCellBlockRow": Select(row, 0, LastRowOfCell(), Grid[row].Length - 1, false); break;
                case "Cut":
                    foreach (Cell x in Selected()) { x.Text = ""; }
                    break;
                case "TableMergeCell":
                    List<Cell> cells = Selected();
                    cells[0].Text = string.Join("\n", cells.Select(x => x.Text).Where(t => t != ""));
                    foreach (Cell[] cellRow in Grid)
                    {
                        for (int i = 0; i < cellRow.Length; i++)
                        {
                            if (cells.Contains(cellRow[i])) { cellRow[i] = cells[0]; }
                        }
                    }
                    Drop();
                    break;
                case "TableResizeDown": Body[pos].Heights[row] += ResizeStep; break;
                case "TableResizeUp": Body[pos].Heights[row] -= ResizeStep; break;
                case "BreakPage": Put(new List<Block> { new Block { Kind = "pagebreak" } }); break;
                case "DeleteBack":
                    // Between elements: the empty line of a control deleted at the caret, or else one
                    // character of the line before the caret, or else the whole element before it.
                    if (row >= 0 || pos == 0 || emptyLine) { emptyLine = false; break; }
                    Cell line = Body[pos - 1].Kind == "p" ? Body[pos - 1].Grid[0][0] : null;
                    if (line != null && line.Text != "") { line.Text = line.Text.Substring(0, line.Text.Length - 1); }
                    else { Body.RemoveAt(--pos); }
                    break;
                default: return false;
            }
            return true;
        }

        /// <summary>Sum or average of the numbers left of the caret cell in its row, or above it in its column.</summary>
        void Formula(bool horizontal, bool average)
        {
            Cell me = CurCell;
            IEnumerable<Cell> from = horizontal ? Grid[row].Take(col) : Grid.Take(row).Select(r => r[col]);
            List<double> numbers = new List<double>();
            foreach (Cell x in from.Distinct())
            {
                double v;
                if (x != me && double.TryParse(x.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) { numbers.Add(v); }
            }
            double result = average ? numbers.DefaultIfEmpty(0).Average() : numbers.Sum();
            me.Text = result.ToString(CultureInfo.InvariantCulture);
        }

        // ---- controls

        public DHwpCtrlCode HeadCtrl { get { return CtrlFrom(0); } }

        internal DHwpCtrlCode CtrlFrom(int i)
        {
            for (; i < Body.Count; i++)
            {
                if (Body[i].Kind == "table" || Body[i].Kind == "bookmark") { return new DHwpCtrlCode(this, Body[i]); }
            }
            return null;
        }

        public bool SetPosBySet(DHwpParameterSet set)
        {
            Between((int)set.Items["Para"]);
            return true;
        }

        public bool DeleteCtrl(DHwpCtrlCode ctrl)
        {
            int i = Body.IndexOf(ctrl.Block);
            if (i < 0) { return false; }
            Body.RemoveAt(i);
            emptyLine = row < 0 && pos == i;
            if (pos > i) { pos--; }
            return true;
        }

        // ---- parameter sets of the actions and properties

        static int Number(Dictionary<string, string> attrs, string key, int fallback)
        {
            string v;
            return attrs.TryGetValue(key, out v) ? int.Parse(v) : fallback;
        }

        static int CellWidth(Cell cell) { return Number(cell.Attrs, "Width", 0); }

        /// <summary>Puts the set's plain items on the cells given, or else on every selected cell.</summary>
        void Apply(DHwpParameterSet set, IEnumerable<Cell> cells = null)
        {
            foreach (Cell cell in cells ?? Selected())
            {
                foreach (KeyValuePair<string, object> kv in set.Items.Where(kv => !(kv.Value is DHwpParameterSet)))
                {
                    cell.Attrs[kv.Key] = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Fills defaults only for PageSetup and TablePropertyDialog; for any other action the set
        /// stays empty.
        /// </summary>
        internal void GetDefault(string action, DHwpParameterSet set)
        {
            if (action == "PageSetup")
            {
                DHwpParameterSet pageDef = set.CreateItemSet("PageDef", "PageDef");
                foreach (string k in PageItems) { pageDef.SetItem(k, page[k]); }
            }
            else if (action == "TablePropertyDialog")
            {
                Block table = Body[pos];
                set.SetItem("Width", table.Grid[0].Distinct().Sum(CellWidth));
                set.SetItem("OutsideMarginLeft", Number(table.Attrs, "OutsideMarginLeft", 140));
                set.SetItem("OutsideMarginRight", Number(table.Attrs, "OutsideMarginRight", 140));
            }
        }

        internal void Execute(string action, DHwpParameterSet set)
        {
            if (action == "PageSetup" && set.ItemExist("PageDef"))
            {
                foreach (KeyValuePair<string, object> kv in ((DHwpParameterSet)set.Items["PageDef"]).Items)
                {
                    page[kv.Key] = Convert.ToInt32(kv.Value);
                }
            }
            else if (action == "CellFill") { Apply((DHwpParameterSet)set.Items["FillAttr"]); }
            else if (action == "CellBorder")
            {
                // BorderWidthBottom is the bottom edge of the selection.
                int bottom = block == null ? LastRowOfCell() : Math.Max(block[0], block[2]);
                Apply(set, Selected().Where(c => Grid[bottom].Contains(c)));
            }
        }

        public DHwpParameterSet CellShape
        {
            get
            {
                DHwpParameterSet set = new DHwpParameterSet();
                set.CreateItemSet("Cell", "Cell").SetItem("Width", CellWidth(CurCell));
                return set;
            }
            set { Apply((DHwpParameterSet)value.Items["Cell"]); }
        }

        public DHwpParameterSet CharShape
        {
            get
            {
                DHwpParameterSet set = new DHwpParameterSet();
                foreach (KeyValuePair<string, string> kv in CurCell.Attrs.Where(kv => kv.Key.StartsWith("FaceName")))
                {
                    set.SetItem(kv.Key, kv.Value);
                }
                return set;
            }
            set { Apply(value); }
        }

        // ---- the file format

        static XElement Read(string file)
        {
            try { return XDocument.Load(file).Root; }
            catch { return null; }
        }

        static Cell ReadCell(XElement e)
        {
            Cell cell = new Cell { Field = (string)e.Attribute("field") ?? "", Text = e.Value };
            foreach (XAttribute a in e.Attributes().Where(a => !new[] { "field", "rowspan", "colspan", "height" }.Contains(a.Name.LocalName)))
            {
                cell.Attrs[a.Name.LocalName] = a.Value;
            }
            return cell;
        }

        static List<Block> Blocks(XElement root)
        {
            List<Block> body = new List<Block>();
            foreach (XElement e in root.Elements().Where(e => e.Name != "page"))
            {
                Block b = new Block { Kind = e.Name.LocalName, Name = (string)e.Attribute("name") ?? "" };
                body.Add(b);
                if (b.Kind == "p")
                {
                    b.Grid.Add(new[] { ReadCell(e) });
                    b.Heights.Add((int?)e.Attribute("height") ?? LineHeight);
                }
                if (b.Kind != "table") { continue; }
                foreach (XAttribute a in e.Attributes()) { b.Attrs[a.Name.LocalName] = a.Value; }
                List<XElement> rows = e.Elements("tr").ToList();
                int width = rows.Count == 0 ? 0 : rows[0].Elements("td").Sum(td => (int?)td.Attribute("colspan") ?? 1);
                foreach (XElement tr in rows)
                {
                    b.Grid.Add(new Cell[width]);
                    b.Heights.Add((int?)tr.Attribute("height") ?? LineHeight);
                }
                for (int r = 0; r < rows.Count; r++)
                {
                    int c = 0;
                    foreach (XElement td in rows[r].Elements("td"))
                    {
                        while (b.Grid[r][c] != null) { c++; }
                        Cell cell = ReadCell(td);
                        int rowspan = (int?)td.Attribute("rowspan") ?? 1, colspan = (int?)td.Attribute("colspan") ?? 1;
                        for (int i = 0; i < rowspan; i++)
                        {
                            for (int j = 0; j < colspan; j++) { b.Grid[r + i][c + j] = cell; }
                        }
                        c += colspan;
                    }
                }
            }
            return body;
        }

        static XElement CellElement(string name, Cell cell)
        {
            return new XElement(name, cell.Field == "" ? null : new XAttribute("field", cell.Field),
                cell.Attrs.Select(kv => new XAttribute(kv.Key, kv.Value)), cell.Text);
        }

        XElement Write()
        {
            XElement root = new XElement("hwpml", new XAttribute("format", format),
                new XElement("page", PageItems.Select(k => new XAttribute(k, page[k]))));
            foreach (Block b in Body)
            {
                XElement e = b.Kind == "p" ? CellElement("p", b.Grid[0][0]) : new XElement(b.Kind);
                root.Add(e);
                if (b.Kind == "p") { e.SetAttributeValue("height", b.Heights[0]); }
                if (b.Kind == "bookmark") { e.SetAttributeValue("name", b.Name); }
                if (b.Kind != "table") { continue; }
                foreach (KeyValuePair<string, string> kv in b.Attrs) { e.SetAttributeValue(kv.Key, kv.Value); }
                for (int r = 0; r < b.Grid.Count; r++)
                {
                    XElement tr = new XElement("tr", new XAttribute("height", b.Heights[r]));
                    e.Add(tr);
                    for (int c = 0; c < b.Grid[r].Length; c++)
                    {
                        Cell cell = b.Grid[r][c];
                        if ((r > 0 && b.Grid[r - 1][c] == cell) || (c > 0 && b.Grid[r][c - 1] == cell)) { continue; }
                        int rowspan = 1, colspan = 1;
                        while (r + rowspan < b.Grid.Count && b.Grid[r + rowspan][c] == cell) { rowspan++; }
                        while (c + colspan < b.Grid[r].Length && b.Grid[r][c + colspan] == cell) { colspan++; }
                        XElement td = CellElement("td", cell);
                        if (rowspan > 1) { td.SetAttributeValue("rowspan", rowspan); }
                        if (colspan > 1) { td.SetAttributeValue("colspan", colspan); }
                        tr.Add(td);
                    }
                }
            }
            return root;
        }
    }
}
