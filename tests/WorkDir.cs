using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dravalio.schoolmaster.hwpctrl_hamsu.Tests
{
    /// <summary>Each test runs in a fresh folder of its own, since Form1 works with relative paths.</summary>
    public abstract class WorkDir : IDisposable
    {
        readonly string start = Environment.CurrentDirectory;
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "hwptest" + Guid.NewGuid().ToString("N"));
        /// <summary>Form1 as other code uses it, with a control of its own.</summary>
        protected readonly Form1 helper = new Form1(0);
        protected readonly AxHWPCONTROLLib.AxHwpCtrl ctrl = new AxHWPCONTROLLib.AxHwpCtrl();

        protected WorkDir()
        {
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = start;
            Directory.Delete(Dir, true);
        }

        /// <summary>Writes a document in the stand-in's format: body holds its elements.</summary>
        protected static string Write(string file, string body)
        {
            if (Path.GetDirectoryName(file) != "") { Directory.CreateDirectory(Path.GetDirectoryName(file)); }
            File.WriteAllText(file, "<hwpml>" + body + "</hwpml>");
            return file;
        }

        /// <summary>A table row of cells named as given ("" for none), each 10000 wide.</summary>
        protected static string Row(params string[] fields)
        {
            return "<tr>" + string.Concat(fields.Select(f => "<td Width=\"10000\"" + (f == "" ? "" : " field=\"" + f + "\"") + " />")) + "</tr>";
        }

        protected static XElement Load(string file) { return XDocument.Load(file).Root; }
    }
}
