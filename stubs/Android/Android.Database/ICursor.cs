// Stand-in for Android.Database.ICursor: rows read by column index or name, as the head reads the
// gallery's answer (MainActivity.GetPathToImage).
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }

        bool MoveToFirst();

        bool MoveToNext();

        int GetColumnIndex(string columnName);

        int GetColumnIndexOrThrow(string columnName);

        string GetString(int columnIndex);

        void Close();
    }

    /// <summary>A cursor over rows kept in memory (Android's MatrixCursor).</summary>
    public class MatrixCursor : ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public void AddRow(object[] values) => rows.Add(values);

        public int Count => rows.Count;

        public bool MoveToFirst()
        {
            position = 0;
            return rows.Count > 0;
        }

        public bool MoveToNext()
        {
            position++;
            return position < rows.Count;
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public int GetColumnIndexOrThrow(string columnName)
        {
            var index = GetColumnIndex(columnName);
            if (index < 0)
                throw new ArgumentException("column '" + columnName + "' does not exist");
            return index;
        }

        public string GetString(int columnIndex)
        {
            if (position < 0 || position >= rows.Count)
                throw new IndexOutOfRangeException("Index " + position + " requested, with a size of " + rows.Count);
            return rows[position][columnIndex]?.ToString();
        }

        /// <summary>
        /// Closing does nothing here, so rows stay readable afterwards, unlike Android, where a
        /// closed cursor throws on further reads.
        /// </summary>
        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
