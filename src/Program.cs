/*
 * Starts the receipt printer. If the database file is missing it writes one out. It then loads
 * print-layout settings from db\Config.INI, and the receipt fields from the command-line
 * arguments, into the static fields of 全局, and shows the 打印预览 window. 载入 runs before
 * Application.Run, so every value is already in 全局 when that window is created.
 */
namespace 统一收款收据开票系统
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // This path is relative to the current directory, while the INI path below is built
            // from Application.StartupPath. Both refer to the same db folder only when the program
            // starts in its own folder.
            if (!File.Exists(".\\\\db\\\\db.accdb"))
            {
                全局.写出数据库文件();
            }
            载入(new IniFiles(Application.StartupPath + "\\db\\Config.INI"), args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new 打印预览());
        }

        public static void 载入(IniFiles iniHelp, string[] args)
        {
            全局.左边空 = iniHelp.IniReadValue("打印设置", "左边空");
            全局.顶边空 = iniHelp.IniReadValue("打印设置", "顶边空");
            全局.左偏移量 = iniHelp.IniReadValue("打印设置", "左偏移量");
            全局.顶偏移量 = iniHelp.IniReadValue("打印设置", "顶偏移量");
            全局.图宽 = iniHelp.IniReadValue("打印设置", "图宽");
            全局.图高 = iniHelp.IniReadValue("打印设置", "图高");
            全局.字体 = iniHelp.IniReadValue("打印设置", "字体");
            全局.字号 = iniHelp.IniReadValue("打印设置", "字号");
            // A flag is true only for the exact text True; "true", "1" or a missing key all give
            // false.
            全局.是否打印日期 = iniHelp.IniReadValue("打印设置", "是否打印日期") == "True";
            全局.是否打印条码 = iniHelp.IniReadValue("打印设置", "是否打印条码") == "True";
            全局.是否打印二维码 = iniHelp.IniReadValue("打印设置", "是否打印二维码") == "True";
            全局.是否实时二维码 = iniHelp.IniReadValue("打印设置", "是否实时二维码") == "True";
            全局.是否固定图标 = iniHelp.IniReadValue("打印设置", "是否固定图标") == "True";
            全局.公司名称 = iniHelp.IniReadValue("打印设置", "公司名称");
            string str = iniHelp.IniReadValue("打印设置", "公司logo");
            // An empty logo path leaves 公司logo unset. A path to a missing or unreadable image
            // makes Image.FromFile throw, which stops start-up.
            if (str != "")
            {
                全局.公司logo = Image.FromFile(str);
            }
            // Arguments are positional. Missing trailing ones become empty strings and any beyond
            // the ninth are ignored, so running with no arguments gives a blank receipt.
            string[] strArray = new string[9];
            for (int i = 0; i < strArray.Length; i++)
            {
                strArray[i] = (i < args.Length) ? args[i] : "";
            }
            全局.日期 = strArray[0];
            全局.编号 = strArray[1];
            全局.项目 = strArray[2];
            全局.客户 = strArray[3];
            全局.收款方式 = strArray[4];
            全局.金额 = strArray[5];
            全局.单位备注 = strArray[6];
            全局.收款人 = strArray[7];
            全局.备注 = strArray[8];
            // 大写金额 stays empty when no amount is given. Otherwise the amount is parsed with the
            // current culture's number format, and a non-numeric amount throws. For example,
            // 1234.50 gives 壹仟贰佰叁拾肆元伍角整.
            全局.大写金额 = (全局.金额 != "") ? 全局.到大写金额(decimal.Parse(全局.金额)) : "";
        }
    }
}
