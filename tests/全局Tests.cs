/*
 * Tests the helpers of 全局 against known results. These cover cipher round trips, the
 * uppercase-amount text, barcode and QR images read back with ZXing, and file locking. They also
 * cover HTTP calls against a local listener, an Access table read into a combo box, this machine's
 * CPU and adapter ids, and the spreadsheet export driven through its dialogs. Parallel runs are
 * off for the whole assembly because tests share the db folder, the temp folder and the open
 * WinForms windows that the dialog helper clicks through.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace 统一收款收据开票系统.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Xunit;
    using ZXing;

    public class 全局Tests
    {
        [Fact]
        public void 加密与解密()
        {
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", 全局.Sha1加密("abc"));
            Assert.Equal("收据 No.1", 全局.DES解密(全局.DES加密("收据 No.1", "12345678", "87654321"), "12345678", "87654321"));
            // Input that is not valid Base64 gives null instead of throwing.
            Assert.Null(全局.DES解密("not base64!", "12345678", "87654321"));
            Assert.Equal("收据 No.1", 全局.DeCode(全局.EnCode("收据 No.1", "key"), "key"));
        }

        [Fact]
        public void 大写金额与字符数()
        {
            // In 1005.30 both the hundreds and tens digits are zero, yet only one 零 is written. A
            // zero fen after a nonzero jiao still ends in 整.
            Assert.Equal("壹仟零伍元叁角整", 全局.到大写金额(1005.30M));
            Assert.Equal("零元整", 全局.到大写金额(0M));
            // Each Chinese character counts as two, so two of them plus two Latin letters give 6.
            Assert.Equal(6, 全局.取字符数("收据ab"));
        }

        [Fact]
        public void 递增单号保留前导零()
        {
            // The result keeps the input's width: 0099 plus one is 0100, not 100.
            Assert.Equal("0100", 全局.递增单号("0099"));
        }

        [Fact]
        public void 验证邮箱格式()
        {
            Assert.True(全局.验证邮箱格式("shou.ju@example.com"));
            Assert.False(全局.验证邮箱格式("shou.ju@example"));
        }

        [Fact]
        public void 二维码与条码读回原文()
        {
            BarcodeReader reader = new BarcodeReader();
            // Reading each image back checks what it encodes rather than its pixels.
            Assert.Equal("示例公司于2026-12-15开予张三合计12.50元", reader.Decode(全局.生成二维码("示例公司于2026-12-15开予张三合计12.50元", 300, 300)).Text);
            Assert.Equal("00001234", reader.Decode(全局.生成条码("00001234", 300, 100)).Text);
        }

        [Fact]
        public void 文件是否占用()
        {
            // GetTempFileName creates an empty file, which is not in use. Holding it open with
            // FileShare.None makes it in use, and once deleted the missing file counts as not in
            // use.
            string path = Path.GetTempFileName();
            Assert.False(全局.文件是否占用(path));
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.True(全局.文件是否占用(path));
            }
            File.Delete(path);
            Assert.False(全局.文件是否占用(path));
        }

        [Fact]
        public void 写出数据库文件()
        {
            Directory.CreateDirectory("db");
            // Deleting first makes sure the file on disk comes from this call, and it must equal
            // the embedded resource byte for byte.
            File.Delete("db/db.accdb");
            全局.写出数据库文件();
            Assert.Equal(Properties.Resources.db, File.ReadAllBytes("db/db.accdb"));
        }

        [Fact]
        public void 网络请求()
        {
            // A TcpListener on port 0 gets a free port from the system. It is stopped at once so
            // that HttpListener can take the same port.
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint) tcp.LocalEndpoint).Port + "/";
            tcp.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // For every request the thread echoes the method and body, and it answers 404 for
            // /missing. Being a background thread, it never keeps the process from exiting.
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    byte[] bytes = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + body);
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            Assert.Equal("POST 金额=12.50", 全局.Post(url + "post", "金额=12.50"));
            Assert.Equal("GET ", 全局.读网络文件(url + "a.txt"));
            // A 404 answer must give the status code as text rather than the echoed body.
            Assert.Equal("404", 全局.读网络文件(url + "missing"));
            listener.Stop();
        }

        [Fact]
        public void 选择框数据读Access表()
        {
            ComboBox box = new ComboBox();
            // The path climbs from the test output folder to a sample Access file kept in the
            // repository's data folder.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../data/usr/share/doc/mrtg-contrib/examples/contrib/monitor/Monitor.mdb");
            全局.选择框数据(box, file, "", "Monitor_Authenticate");
            Assert.Equal(new object[] { "", "1234567890" }, box.Items.Cast<object>().ToArray());
            // Both a missing file and a missing table must throw, whichever provider is in use.
            Assert.ThrowsAny<Exception>(() => 全局.选择框数据(box, file + ".missing", "", "Monitor_Authenticate"));
            Assert.ThrowsAny<Exception>(() => 全局.选择框数据(box, file, "", "没有的表"));
        }

        [Fact]
        public void 本机CPU号与网卡()
        {
            // The CPU id must be sixteen uppercase hex digits, which is two 8-digit halves.
            Assert.Matches("^[0-9A-F]{16}$", 全局.取CPU号());
            // Expected ids come from /sys/class/net with loopback left out, colons removed and
            // letters uppercased, so 获取网卡 must return one of them in that form.
            string[] addresses = Directory.GetDirectories("/sys/class/net").Where(d => Path.GetFileName(d) != "lo").Select(d => File.ReadAllText(d + "/address").Trim().Replace(":", "").ToUpper()).ToArray();
            Assert.Contains(全局.获取网卡(), addresses);
        }

        [Fact]
        public void 导出成表格()
        {
            // Turning off AllowUserToAddRows keeps the blank new-row line out of the export.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("a", "日期");
            grid.Columns.Add("b", "编号");
            grid.Columns.Add("c", "金额");
            // The hidden 编号 column must be left out, and the null cell in the second row must come
            // out as an empty field.
            grid.Columns[1].Visible = false;
            grid.Rows.Add("2026-12-15", "0001", "12.50");
            grid.Rows.Add("2026-12-16", "0002", null);
            string path = Path.Combine(Path.GetTempPath(), "收据.xls");
            File.Delete(path);
            // The name is given without an extension, and the test expects the saved file to end
            // in .xls after the last file type is picked.
            int forms = 应答对话框(Path.ChangeExtension(path, null), () => 全局.导出成表格(grid));
            string nl = Environment.NewLine;
            // Each line ends with a tab after its last visible cell, and the file is read back as
            // gb2312.
            Assert.Equal("日期\t金额\t" + nl + "2026-12-15\t12.50\t" + nl + "2026-12-16\t\t" + nl, File.ReadAllText(path, Encoding.GetEncoding("gb2312")));
            // Two windows are expected: the save dialog, then the message box.
            Assert.Equal(2, forms);
            File.Delete(path);
            // Cancelling the save dialog must open only that one window and write no file.
            Assert.Equal(1, 应答对话框(null, () => 全局.导出成表格(grid)));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void 运行外部程序在程序退出时返回()
        {
            Form form = new Form();
            // /bin/true exits at once, so 运行外部程序 must return within five seconds. Running it on a
            // task lets the wait time out instead of hanging the test.
            Assert.True(Task.Run(() => 全局.运行外部程序(form, "/bin/true")).Wait(5000));
        }

        // Answers each dialog that 导出成表格 opens: the file name and the last file type (or Cancel where the name is null), then OK on the message.
        private static int 应答对话框(string fileName, Action action)
        {
            int forms = 0;
            // A WinForms timer ticks on the UI thread, so it still fires while the dialogs opened
            // by action run their own modal message loops.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    forms++;
                    // The file-name box is the editable combo box and the file-type box is the
                    // drop-down list. A window with no name box, such as the message box, only
                    // gets its button clicked.
                    ComboBox name = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    ComboBox type = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDownList);
                    if (name != null && fileName != null)
                    {
                        name.Text = fileName;
                        type.SelectedIndex = type.Items.Count - 1;
                    }
                    (fileName == null ? form.CancelButton : form.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            action();
            // Stopping once action returns keeps later ticks from clicking windows opened by other
            // tests.
            timer.Stop();
            return forms;
        }
    }
}
