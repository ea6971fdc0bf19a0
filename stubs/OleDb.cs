// Stand-in for System.Data.OleDb and the Access database engine, which Mono does not have. It is compiled
// into the program only where it is not built on Windows; there the real provider is used. It holds only
// what 全局.选择框数据 calls, and reads the table with mdbtools' mdb-export.
namespace System.Data.OleDb
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    public class OleDbConnection : IDisposable
    {
        public string ConnectionString;

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string DataSource
        {
            get
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = ConnectionString;
                return builder["Data Source"].ToString().Trim();
            }
        }

        /// <summary>
        /// Only checks that the file exists; the real provider opens the database and throws
        /// OleDbException when it cannot.
        /// </summary>
        public void Open()
        {
            if (!File.Exists(DataSource))
            {
                throw new FileNotFoundException("找不到数据库文件：" + DataSource, DataSource);
            }
        }

        public void Dispose()
        {
        }
    }

    public class OleDbCommand
    {
        public OleDbConnection Connection;
        public CommandType CommandType;
        public string CommandText;

        /// <summary>
        /// Ignores the SQL and CommandType. It only exports the table named in brackets and returns
        /// -1, while the real command runs the statement.
        /// </summary>
        public int ExecuteNonQuery()
        {
            读表(new DataTable());
            return -1;
        }

        internal int 读表(DataTable table)
        {
            string tb = Regex.Match(CommandText, @"\[(.*)\]").Groups[1].Value.Replace("]]", "]");
            Process process = new Process();
            process.StartInfo.FileName = "mdb-export";
            process.StartInfo.Arguments = "-d \"\\t\" -Q \"" + Connection.DataSource + "\" \"" + tb + "\"";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.StandardOutputEncoding = Encoding.UTF8;
            process.Start();
            string[] lines = process.StandardOutput.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException(error);
            }
            foreach (string name in lines[0].Split('\t'))
            {
                table.Columns.Add(name);
            }
            for (int i = 1; i < lines.Length; i++)
            {
                table.Rows.Add(lines[i].Split('\t'));
            }
            return lines.Length - 1;
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand;

        public int Fill(DataTable dataTable)
        {
            return SelectCommand.读表(dataTable);
        }
    }
}
