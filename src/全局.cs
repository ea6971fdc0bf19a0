/*
 * Shared static state and helpers for the receipt program. The static fields carry layout offsets,
 * receipt contents and print switches from whatever fills them to the print page handler that
 * reads them. The helpers cover SHA-1 hashing, two DES formats that do not interoperate (Base64
 * and uppercase hex), and converting an amount to Chinese uppercase. They also fill combo boxes
 * from an Access table, export a grid as tab-separated text, and make simple HTTP and ping checks.
 * The rest draw QR and Code 128 bitmaps, test file locks, embed another process's window and read
 * CPU and network adapter identifiers.
 */
namespace 统一收款收据开票系统
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using ZXing;
    using ZXing.Common;
    using ZXing.QrCode;

    internal class 全局
    {
        public static string 加载状态;
        public static string 版本号;
        public static string 现版本号;
        public static string host;
        public static string mysql_add;
        public static string mysql_name;
        public static string mysql_pass;
        public static string mysql_user;
        public static string mysql连接;
        public static string mysql表;
        public static string 试用装;
        public static string 普通装;
        public static string 量版装;
        public static string 订单号;
        public static string 耗材订单号;
        public static string 用户名;
        public static string 会员时间;
        public static string 心跳码;
        public static string 窗口指向;
        public static string 数据库地址;
        public static string 数据库密码;
        public static string 数据库连接;
        /// <summary>
        /// Layout values are kept as strings: the print page handler parses 左边空 and 顶边空 with
        /// int.Parse, and 左偏移量, 顶偏移量, 图宽 and 图高 with float.Parse. They must hold numbers, in
        /// millimetres, before a page is drawn.
        /// </summary>
        public static string 左边空;
        public static string 顶边空;
        public static string 左偏移量;
        public static string 顶偏移量;
        public static string 图宽;
        public static string 图高;
        public static string 字体;
        public static string 字号;
        public static int i;
        public static string 左边;
        public static string 顶边;
        public static string 图偏左;
        public static string 图偏顶;
        /// <summary>
        /// Receipt contents read by the print page handler; when not empty, 金额 must parse as a
        /// decimal, and an empty 编号 or 大写金额 skips the barcode or the uppercase amount line.
        /// </summary>
        public static string 日期;
        public static string 编号;
        public static string 项目;
        public static string 客户;
        public static string 收款方式;
        public static string 金额;
        public static string 大写金额;
        public static string 单位备注;
        public static string 收款人;
        public static string 备注;
        /// <summary>
        /// The live QR needs both 是否打印二维码 and 是否实时二维码; the fixed logo needs 是否打印二维码, 是否固定图标 and a
        /// non-null 公司logo.
        /// </summary>
        public static bool 是否打印日期;
        public static bool 是否打印条码;
        public static bool 是否打印二维码;
        public static bool 是否实时二维码;
        public static bool 是否固定图标;
        public static string 是否存在指定纸张;
        public static string 公司名称;
        public static Image 公司logo;

        /// <summary>
        /// Hashes the UTF-8 bytes of str and returns 40 lowercase hex characters, two per byte
        /// through the x2 format.
        /// </summary>
        public static string Sha1加密(string str)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                byte[] inArray = sha1.ComputeHash(bytes);
                StringBuilder builder = new StringBuilder();
                foreach (byte num in inArray)
                {
                    builder.Append(num.ToString("x2"));
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// DES with the ASCII bytes of key and iv used directly, so each must come to the 8 bytes
        /// DES requires; the result is Base64 and can only be read back by DES解密, not by DeCode.
        /// </summary>
        public static string DES加密(string data, string key, string iv)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(key);
            byte[] buffer2 = Encoding.ASCII.GetBytes(iv);
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(bytes, buffer2), CryptoStreamMode.Write);
            StreamWriter writer = new StreamWriter(stream2);
            writer.Write(data);
            writer.Flush();
            // FlushFinalBlock writes the padded last block; without it the ciphertext would come
            // out short.
            stream2.FlushFinalBlock();
            writer.Flush();
            // GetBuffer returns the whole backing array, which can be longer than what was
            // written, so only the first Length bytes are encoded.
            return Convert.ToBase64String(stream.GetBuffer(), 0, (int) stream.Length);
        }

        /// <summary>
        /// Reverses DES加密 with the same key and iv rules; malformed Base64 returns null, but errors
        /// raised while decrypting are not caught here.
        /// </summary>
        public static string DES解密(string data, string key, string iv)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(key);
            byte[] buffer2 = Encoding.ASCII.GetBytes(iv);
            byte[] buffer;
            try
            {
                buffer = Convert.FromBase64String(data);
            }
            catch
            {
                return null;
            }
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            Stream stream = new MemoryStream(buffer);
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(bytes, buffer2), CryptoStreamMode.Read);
            StreamReader reader = new StreamReader(stream2);
            return reader.ReadToEnd();
        }

        [DllImport("User32.dll", EntryPoint="SetParent")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll", EntryPoint="ShowWindow")]
        private static extern int ShowWindow(IntPtr hwnd, int nCmdShow);
        /// <summary>
        /// Writes the embedded db resource to a path relative to the current working directory,
        /// replacing any existing file; FileStream does not create the folder, so it must already
        /// exist.
        /// </summary>
        public static void 写出数据库文件()
        {
            byte[] buffer = 统一收款收据开票系统.Properties.Resources.db;
            string path = ".\\\\db\\\\db.accdb";
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Builds the uppercase text digit by digit from the cents string, pairing each digit with
        /// its unit, so 1234.56 gives 壹仟贰佰叁拾肆元伍角陆分.
        /// </summary>
        public static string 到大写金额(decimal num)
        {
            string str3 = "零壹贰叁肆伍陆柒捌玖";
            string str4 = "万仟佰拾亿仟佰拾万仟佰拾元角分";
            string str5 = "";
            string str6 = "";
            string str7 = "";
            string str = "";
            string str2 = "";
            // The sign is dropped and the amount rounded to cents; the cents become a digit
            // string, so 1234.56 turns into "123456".
            num = Math.Round(Math.Abs(num), 2);
            str6 = ((long) (num * 100M)).ToString();
            int length = str6.Length;
            // The unit table labels at most 15 digits of cents, so 9999999999999.99 is the largest
            // amount converted.
            if (length > 15)
            {
                return "溢出";
            }
            // The unit table is right-aligned to the digit count: six digits keep 仟佰拾元角分, one unit
            // per digit.
            str4 = str4.Substring(15 - length);
            // Counts consecutive zero digits, so that one 零 is written before the next non-zero
            // digit however many zeros came between.
            int num3 = 0;
            for (int i = 0; i < length; i++)
            {
                str5 = str6.Substring(i, 1);
                int num2 = Convert.ToInt32(str5);
                // The excluded positions are the 元, 万, 亿 and leading 万 slots (3rd, 7th, 11th and
                // 15th digit from the right); at ordinary slots a zero writes neither digit nor
                // unit.
                if ((((i != (length - 3)) && (i != (length - 7))) && (i != (length - 11))) && (i != (length - 15)))
                {
                    if (str5 == "0")
                    {
                        str = "";
                        str2 = "";
                        num3++;
                    }
                    else if ((str5 != "0") && (num3 != 0))
                    {
                        str = "零" + str3.Substring(num2, 1);
                        str2 = str4.Substring(i, 1);
                        num3 = 0;
                    }
                    else
                    {
                        str = str3.Substring(num2, 1);
                        str2 = str4.Substring(i, 1);
                        num3 = 0;
                    }
                }
                else if ((str5 != "0") && (num3 != 0))
                {
                    str = "零" + str3.Substring(num2, 1);
                    str2 = str4.Substring(i, 1);
                    num3 = 0;
                }
                else if ((str5 != "0") && (num3 == 0))
                {
                    str = str3.Substring(num2, 1);
                    str2 = str4.Substring(i, 1);
                    num3 = 0;
                }
                else if ((str5 == "0") && (num3 >= 3))
                {
                    str = "";
                    str2 = "";
                    num3++;
                }
                else if (length >= 11)
                {
                    str = "";
                    num3++;
                }
                else
                {
                    str = "";
                    str2 = str4.Substring(i, 1);
                    num3++;
                }
                // 元 and 亿 are always written even when their own digit is zero, so 100 still ends
                // in 壹佰元.
                if ((i == (length - 11)) || (i == (length - 3)))
                {
                    str2 = str4.Substring(i, 1);
                }
                str7 = (str7 + str) + str2;
                // A zero in the 分 place closes with 整. For 100 the trace gives 壹佰, then zeros, the
                // forced 元, then 整: 壹佰元整. For 1.05 it gives 壹元零伍分 with no 整.
                if ((i == (length - 1)) && (str5 == "0"))
                {
                    str7 = str7 + '整';
                }
            }
            // Zero is replaced outright because the loop gives it no digit text.
            if (num == 0M)
            {
                str7 = "零元整";
            }
            return str7;
        }

        /// <summary>
        /// Counts display width: each character above U+0080 counts twice and all others once, so
        /// "ab中" gives 4; null or empty gives 0.
        /// </summary>
        public static int 取字符数(string str)
        {
            if ((str == null) || (str.Length == 0))
            {
                return 0;
            }
            int length = str.Length;
            int num2 = length;
            for (int i = 0; i < length; i++)
            {
                if (str[i] > '\x0080')
                {
                    num2++;
                }
            }
            return num2;
        }

        /// <summary>
        /// Clears s, reads every row of table tb from the Access database file dz, and lists the
        /// second column (index 1) of each row as text. The table name is bracketed with any ]
        /// doubled; pass is put into the connection string as given.
        /// </summary>
        public static void 选择框数据(ComboBox s, string dz, string pass, string tb)
        {
            s.Items.Clear();
            DataTable table = new DataTable();
            OleDbCommand selectCommand = new OleDbCommand();
            OleDbDataAdapter adapter = new OleDbDataAdapter();
            string connectionString = "Provider =Microsoft.Jet.OLEDB.4.0;Data Source =" + dz + " ;Jet OLEDB:Database Password = " + pass;
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                selectCommand.Connection = connection;
                selectCommand.CommandType = CommandType.Text;
                selectCommand.CommandText = "select * from [" + tb.Replace("]", "]]") + "]";
                adapter.SelectCommand = selectCommand;
                adapter.Fill(table);
                selectCommand.ExecuteNonQuery();
            }
            // A blank entry comes first, so index 0 stands for no row and row n of the table is at
            // index n+1.
            s.Items.Add("");
            foreach (DataRow row in table.Rows)
            {
                s.Items.Add(row[1].ToString());
            }
        }

        /// <summary>
        /// Writes the visible columns of the grid as tab-separated lines in GB2312, header first,
        /// under a .xls name the user picks. A cancelled dialog leaves FileName empty and nothing
        /// is written; errors go to a message box instead of the caller.
        /// </summary>
        public static void 导出成表格(DataGridView myDGV)
        {
            string filePath = "";
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "请选择要导出的位置";
            dialog.Filter = "excel xls(*.xls)|*.xls";
            dialog.DefaultExt = ".xls";
            dialog.AddExtension = true;
            dialog.ShowDialog();
            filePath = dialog.FileName;
            if (filePath != "")
            {
                try
                {
                    Thread.Sleep(1000);
                    StringBuilder builder = new StringBuilder();
                    for (int j = 0; j < myDGV.Columns.Count; j++)
                    {
                        if (myDGV.Columns[j].Visible)
                        {
                            builder.Append(myDGV.Columns[j].HeaderText.Trim() + "\t");
                        }
                    }
                    builder.Append(Environment.NewLine);
                    for (int i = 0; i < myDGV.Rows.Count; i++)
                    {
                        // DoEvents on each row keeps the window painting during a long export.
                        Application.DoEvents();
                        for (int j = 0; j < myDGV.Columns.Count; j++)
                        {
                            if (myDGV.Columns[j].Visible)
                            {
                                // Convert.ToString turns a null cell value into an empty string,
                                // so Trim does not fail on empty cells.
                                builder.Append(Convert.ToString(myDGV.Rows[i].Cells[j].Value).Trim() + "\t");
                            }
                        }
                        builder.Append(Environment.NewLine);
                    }
                    StreamWriter writer = new StreamWriter(filePath, false, Encoding.GetEncoding("gb2312"));
                    writer.Write(builder.ToString());
                    writer.Flush();
                    writer.Close();
                    MessageBox.Show(filePath + "，导出成功", "系统提示", MessageBoxButtons.OK);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }
            }
        }

        /// <summary>
        /// Sends content as a UTF-8 form-encoded POST body and returns the response body read as
        /// UTF-8; errors from the request or GetResponse are passed on to the caller.
        /// </summary>
        public static string Post(string url, string content)
        {
            string str = "";
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            request.ContentLength = bytes.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
            HttpWebResponse response = (HttpWebResponse) request.GetResponse();
            Stream responseStream = response.GetResponseStream();
            using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
            {
                str = reader.ReadToEnd();
            }
            return str;
        }

        /// <summary>
        /// True only when a ping to the fixed host succeeds within 1000 ms; a failed reply or any
        /// exception gives false.
        /// </summary>
        public static bool 检查连接()
        {
            string hostNameOrAddress = "www.receipt-service.example";
            bool flag = false;
            Ping ping = new Ping();
            try
            {
                PingReply reply = ping.Send(hostNameOrAddress, 1000);
                if (reply.Status == IPStatus.Success)
                {
                    flag = true;
                }
                return flag;
            }
            catch (Exception)
            {
            }
            return flag;
        }

        /// <summary>
        /// Makes a HEAD check and then a separate GET for the body; when the check fails it returns
        /// the text "404", so callers must compare against that string.
        /// </summary>
        public static string 读网络文件(string url)
        {
            if (检查网络文件(url))
            {
                Uri uri = new Uri(url);
                Stream responseStream = WebRequest.Create(uri).GetResponse().GetResponseStream();
                using (StreamReader reader = new StreamReader(responseStream))
                {
                    return reader.ReadToEnd();
                }
            }
            return "404";
        }

        /// <summary>
        /// Only a 200 status within the 1500 ms timeout counts; every exception, including error
        /// statuses that GetResponse throws on, returns false.
        /// </summary>
        public static bool 检查网络文件(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest) WebRequest.CreateDefault(new Uri(url));
                request.Method = "HEAD";
                request.Timeout = 1500;
                using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
                {
                    return (response.StatusCode == HttpStatusCode.OK);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts a local part of word characters, dots and hyphens, then either dotted domain
        /// labels ending in a 2–4 letter suffix or a bracketed dotted numeric address; a null
        /// argument throws from Regex.IsMatch.
        /// </summary>
        public static bool 验证邮箱格式(string str_Email)
        {
            return Regex.IsMatch(str_Email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

        /// <summary>
        /// Pads the key with '0' or cuts it to 8 characters ("abc" becomes "abc00000") and uses it
        /// as the IV when sIv is null. Returns uppercase hex, two characters per byte, or an empty
        /// string on any error.
        /// </summary>
        public static string EnCode(string pToEncrypt, string sKey, string sIv = null)
        {
            try
            {
                if (sKey.Length < 8)
                {
                    sKey = sKey.PadRight(8, '0');
                }
                else
                {
                    sKey = sKey.Substring(0, 8);
                }
                if (sIv == null)
                {
                    sIv = sKey;
                }
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                byte[] bytes = Encoding.GetEncoding("UTF-8").GetBytes(pToEncrypt);
                provider.Key = Encoding.ASCII.GetBytes(sKey);
                provider.IV = Encoding.ASCII.GetBytes(sIv);
                MemoryStream stream = new MemoryStream();
                CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(), CryptoStreamMode.Write);
                stream2.Write(bytes, 0, bytes.Length);
                stream2.FlushFinalBlock();
                StringBuilder builder = new StringBuilder();
                foreach (byte num in stream.ToArray())
                {
                    builder.AppendFormat("{0:X2}", num);
                }
                return builder.ToString();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return "";
            }
        }

        /// <summary>
        /// Inverse of EnCode under the same key and IV rules. Each pair of hex digits becomes a
        /// byte and an odd trailing character is ignored; any failure returns an empty string.
        /// </summary>
        public static string DeCode(string pToDecrypt, string sKey, string sIv = null)
        {
            try
            {
                if (sKey.Length < 8)
                {
                    sKey = sKey.PadRight(8, '0');
                }
                else
                {
                    sKey = sKey.Substring(0, 8);
                }
                if (sIv == null)
                {
                    sIv = sKey;
                }
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                byte[] buffer = new byte[pToDecrypt.Length / 2];
                int index = 0;
                while (index < (pToDecrypt.Length / 2))
                {
                    int num2 = Convert.ToInt32(pToDecrypt.Substring(index * 2, 2), 16);
                    buffer[index] = (byte) num2;
                    index++;
                }
                provider.Key = Encoding.ASCII.GetBytes(sKey);
                provider.IV = Encoding.ASCII.GetBytes(sIv);
                MemoryStream stream = new MemoryStream();
                CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(), CryptoStreamMode.Write);
                stream2.Write(buffer, 0, buffer.Length);
                stream2.FlushFinalBlock();
                return Encoding.GetEncoding("UTF-8").GetString(stream.ToArray());
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return "";
            }
        }

        /// <summary>
        /// Adds one to a numeric order number and keeps its zero-padded width, taken from the byte
        /// count in the system default encoding: "0099" gives "0100", while "9999" grows to
        /// "10000". Non-numeric input or values beyond int range make int.Parse throw.
        /// </summary>
        public static string 递增单号(string s)
        {
            int byteCount = Encoding.Default.GetByteCount(s);
            string str2 = "0";
            int num2 = 1;
            string str3 = "0";
            while (num2 < byteCount)
            {
                str3 = str3 + str2;
                num2++;
            }
            int num3 = int.Parse(s) + 1;
            string format = "{0:" + str3 + "}";
            return string.Format(format, num3);
        }

        /// <summary>
        /// QR bitmap of the given pixel size with no quiet-zone margin; the text is encoded as
        /// UTF-8 without an ECI marker.
        /// </summary>
        public static Bitmap 生成二维码(string qrCodeContent, int qrCodeWidth, int qrCodeHeight)
        {
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            writer.Options = new QrCodeEncodingOptions { 
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = qrCodeWidth,
                Height = qrCodeHeight,
                Margin = 0
            };
            return writer.Write(qrCodeContent);
        }

        /// <summary>
        /// Code 128 bitmap with a 2-pixel margin; PureBarcode leaves out the human-readable text
        /// under the bars.
        /// </summary>
        public static Bitmap 生成条码(string barcodeContent, int barcodeWidth, int barcodeHeight)
        {
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.CODE_128;
            EncodingOptions options = new EncodingOptions {
                Width = barcodeWidth,
                Height = barcodeHeight,
                Margin = 2,
                PureBarcode = true
            };
            writer.Options = options;
            return writer.Write(barcodeContent);
        }

        /// <summary>
        /// Tests for a lock by opening the file for exclusive read. A missing file reports false,
        /// and any failure to open it, access denial included, reports true.
        /// </summary>
        public static bool 文件是否占用(string pathName)
        {
            try
            {
                if (!File.Exists(pathName))
                {
                    return false;
                }
                using (FileStream stream = new FileStream(pathName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    stream.Close();
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Starts the program at 地址, waits for its main window, then makes that window a child of
        /// 窗口 and maximises it inside the form.
        /// </summary>
        public static void 运行外部程序(Form 窗口, string 地址)
        {
            Process process = new Process();
            process.StartInfo.FileName = 地址;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            process.Start();
            int 等待次数 = 0;
            // Polls every 100 ms for at most 100 tries, about ten seconds, and stops early once
            // the process exits or a main window handle appears.
            while (!process.HasExited && (process.MainWindowHandle.ToInt32() == 0) && (等待次数++ < 100))
            {
                Thread.Sleep(100);
            }
            if (process.HasExited)
            {
                return;
            }
            SetParent(process.MainWindowHandle, 窗口.Handle);
            // Show command 3 is SW_SHOWMAXIMIZED, so the embedded window fills the parent form's
            // client area.
            ShowWindow(process.MainWindowHandle, 3);
        }

        /// <summary>
        /// ProcessorId of the first Win32_Processor instance returned by WMI; null when none is
        /// returned.
        /// </summary>
        public static string 取CPU号()
        {
            string str = null;
            ManagementClass processors = new ManagementClass("win32_Processor");
            foreach (ManagementObject processor in processors.GetInstances())
            {
                str = processor.Properties["Processorid"].Value.ToString();
                break;
            }
            return str;
        }

        /// <summary>
        /// MAC address of the first IP-enabled adapter with the colons removed. Returns an empty
        /// string when no adapter is enabled and "unknow" when the WMI query fails.
        /// </summary>
        public static string 获取网卡()
        {
            try
            {
                string str = "";
                ManagementClass adapters = new ManagementClass("Win32_NetworkAdapterConfiguration");
                foreach (ManagementObject adapter in adapters.GetInstances())
                {
                    if ((bool) adapter["IPEnabled"])
                    {
                        str = adapter["MacAddress"].ToString();
                        break;
                    }
                }
                str = str.Replace(":", "");
                return str;
            }
            catch
            {
                return "unknow";
            }
        }
    }
}
