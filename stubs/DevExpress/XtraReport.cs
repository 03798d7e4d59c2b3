// Stands in for the commercial DevExpress XtraReports renderer (XtraReport), which no registry
// serves: only the members the project calls. A layout (.repx) is XML whose Text attributes are
// the texts the report shows; the HTML export writes the report's name, those texts and the rows
// of a DataTable data source.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using System.Xml.Linq;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        public XtraReport()
        {
            Name = GetType().Name;
        }

        public string Name { get; set; }

        public object DataSource { get; set; }

        /// <summary>The texts the report shows: those of its layout, in document order, then any added.</summary>
        public List<string> Texts { get; private set; } = new List<string>();

        /// <summary>Replaces the report's texts with the layout's; a file that is not XML throws.</summary>
        public void LoadLayout(string fileName)
        {
            Texts = XDocument.Load(fileName).Descendants()
                .Select(element => (string)element.Attribute("Text")).Where(text => text != null).ToList();
        }

        public void ExportToHtml(string path)
        {
            var html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>")
                .Append(Encode(Name)).Append("</title></head><body>\n<h1>").Append(Encode(Name)).Append("</h1>\n");
            foreach (string text in Texts)
                html.Append("<p>").Append(Encode(text)).Append("</p>\n");
            if (DataSource is DataTable table)
            {
                html.Append("<table>\n<tr>");
                foreach (DataColumn column in table.Columns)
                    html.Append("<th>").Append(Encode(column.ColumnName)).Append("</th>");
                html.Append("</tr>\n");
                foreach (DataRow row in table.Rows)
                {
                    html.Append("<tr>");
                    foreach (object value in row.ItemArray)
                        html.Append("<td>").Append(Encode(Format(value))).Append("</td>");
                    html.Append("</tr>\n");
                }
                html.Append("</table>\n");
            }
            File.WriteAllText(path, html.Append("</body></html>\n").ToString());
        }

        private static string Format(object value) => value is DateTime date
            ? date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
            : Convert.ToString(value, CultureInfo.InvariantCulture);

        private static readonly HtmlEncoder Encoder = HtmlEncoder.Create(UnicodeRanges.All);

        private static string Encode(string text) => Encoder.Encode(text ?? string.Empty);
    }
}
