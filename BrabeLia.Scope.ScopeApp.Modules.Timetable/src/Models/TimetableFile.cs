/*
 * Reads and writes a timetable as comma-separated text, with column captions on the first line and
 * one number per column on every other line; column 0 is time in seconds. Load builds a table
 * whose columns are all double, named Time, Channel0, Channel1 and so on, and keeps the header
 * text as each column's caption. Save writes those captions and values back in the same layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BrabeLia.Scope.ScopeApp.Modules.Timetable.Models
{
    class TimetableFile
    {
        public static void Save(string path, DataTable timetable)
        {
            IEnumerable<string> header = timetable.Columns.Cast<DataColumn>().Select(c => c.Caption);
            // Every cell is cast to double, which holds for tables built by Load; the "r"
            // round-trip format with invariant culture lets Load parse back the exact same value.
            IEnumerable<IEnumerable<string>> body = timetable.Rows.Cast<DataRow>().Select(r => r.ItemArray.Cast<double>().Select(d => d.ToString("r", NumberFormatInfo.InvariantInfo)));
            IEnumerable<IEnumerable<string>> lines = new[] { header }.Concat(body);
            File.WriteAllLines(path, lines.Select(line => string.Join(",", line)));
        }

        public static DataTable Load(string path)
        {
            // ReadLines is lazy, so ElementAt and the later Skip each enumerate it, and the file
            // is opened and read again for the body; an empty file makes ElementAt throw.
            IEnumerable<string[]> values = ReadLines(path).Select(line => line.Split(','));
            string[] header = values.ElementAt(0);
            IEnumerable<string[]> body = values.Skip(1);

            DataTable timetable = new DataTable();
            // The first header cell is ignored: column 0 is always named Time with caption
            // "(time)".
            timetable.Columns.Add(new DataColumn("Time", typeof(double)) { Caption = "(time)", DefaultValue = 0d, AllowDBNull = false });
            for (int c = 1; c < header.Length; c++)
            {
                // Spaces and tabs are stripped from channel captions, so " Motor Speed" becomes
                // "MotorSpeed"; the view model later compares these captions to variable names.
                header[c] = header[c].Replace(" ", "");
                header[c] = header[c].Replace("\t", "");
                timetable.Columns.Add(new DataColumn("Channel" + (c - 1).ToString(), typeof(double)) { Caption = header[c], DefaultValue = 0d, AllowDBNull = false });
            }
            foreach (string[] rowValues in body)
            {
                // Every cell, time included, is parsed with invariant culture, so '.' is the
                // decimal separator; a non-number or a row with more cells than columns throws.
                timetable.Rows.Add(rowValues.Select(s => (object)double.Parse(s, NumberFormatInfo.InvariantInfo)).ToArray());
            }
            return timetable;
        }

        /// <summary>
        /// FileShare.ReadWrite lets the file be read while another process has it open for writing.
        /// </summary>
        private static IEnumerable<string> ReadLines(string path)
        {
            using FileStream stream = new(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 0x1000, FileOptions.SequentialScan);
            using StreamReader reader = new(stream, Encoding.UTF8);
            string? current;
            while ((current = reader.ReadLine()) != null)
            {
                yield return current;
            }
        }
    }
}
