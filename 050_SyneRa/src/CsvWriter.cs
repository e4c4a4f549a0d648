using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SyneRa
{
    /// <summary>
    /// Writes data rows as comma-separated lines. The column names go first, as a header line, when
    /// the writer is asked for them; a field holding a comma, a quote or a line break is quoted.
    /// </summary>
    public class CsvWriter : IDisposable
    {
        private const string Separator = ",";
        private const string LineEnd = "\r\n";

        private readonly StreamWriter _writer;
        private bool _writeHeader;

        public CsvWriter(Stream stream, bool writeHeader)
        {
            _writer = new StreamWriter(stream);
            _writeHeader = writeHeader;
        }

        public void WriteLine(DataRow row)
        {
            var columns = row.Table.Columns.Cast<DataColumn>().ToList();

            if (_writeHeader)
            {
                _writer.Write(string.Join(Separator, columns.Select(column => Quote(column.ColumnName))) + LineEnd);
                _writeHeader = false;
            }

            // DBNull gives an empty field.
            _writer.Write(string.Join(Separator, columns.Select(column => Quote(Convert.ToString(row[column], CultureInfo.InvariantCulture)))) + LineEnd);
        }

        /// <summary>
        /// As WriteLine(row), with each field formatted by the given provider; null keeps the invariant culture.
        /// </summary>
        public void WriteLine(DataRow row, IFormatProvider formatProvider)
        {
            var columns = row.Table.Columns.Cast<DataColumn>().ToList();

            if (_writeHeader)
            {
                _writer.Write(string.Join(Separator, columns.Select(column => Quote(column.ColumnName))) + LineEnd);
                _writeHeader = false;
            }

            _writer.Write(string.Join(Separator, columns.Select(column => Quote(Convert.ToString(row[column], formatProvider ?? CultureInfo.InvariantCulture)))) + LineEnd);
        }

        /// <summary>
        /// A field holding the separator, a quote or a line break is put in double quotes, with inner
        /// double quotes doubled, so it stays one field of its row; any other field is kept as it is.
        /// </summary>
        public static string Quote(string field, char separator = ',')
        {
            if (string.IsNullOrEmpty(field) || field.IndexOfAny(new[] { separator, '"', '\r', '\n' }) < 0)
            {
                return field;
            }

            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        public void Dispose()
        {
            _writer.Dispose();
        }
    }
}
