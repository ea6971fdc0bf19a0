/*
 * Drives the 打印预览 form without showing it. One test prints a receipt to a preview page and reads
 * its QR code and barcode back; the other presses zoom-out many times. The form's private fields
 * are reached by reflection by name, so renaming them breaks these tests.
 */
namespace 统一收款收据开票系统.Tests
{
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;
    using ZXing;

    public class 打印预览Tests
    {
        [Fact]
        public void 收据页面印出二维码条码与金额()
        {
            // Only six arguments are given, so 单位备注, 收款人 and 备注 stay empty.
            Program.载入(new IniFiles("db/Config.INI"), new string[] { "2026-12-15", "00001234", "物业费", "张三", "现金", "1234.50" });
            Assert.Equal("壹仟贰佰叁拾肆元伍角整", 全局.大写金额);
            // libgdiplus puts millimetre text where points would be, over the QR code: move the code below it.
            全局.顶偏移量 = "30";
            PrintDocument document = (PrintDocument) typeof(打印预览).GetField("printDocument", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new 打印预览());
            PreviewPrintController controller = new PreviewPrintController();
            // PreviewPrintController draws the page into an image instead of sending it to a
            // printer.
            document.PrintController = controller;
            document.Print();
            Bitmap page = (Bitmap) controller.GetPreviewPageInfo()[0].Image;
            BarcodeReader reader = new BarcodeReader();
            reader.Options.TryHarder = true;
            // Each decode is limited to one format, so the QR code and the barcode are found
            // separately on the same page image.
            reader.Options.PossibleFormats = new[] { BarcodeFormat.QR_CODE };
            Assert.Equal("示例公司于2026-12-15开予张三合计1234.50元", reader.Decode(page).Text);
            reader.Options.PossibleFormats = new[] { BarcodeFormat.CODE_128 };
            Assert.Equal("00001234", reader.Decode(page).Text);
        }

        [Fact]
        public void 缩小到底仍可预览()
        {
            打印预览 form = new 打印预览();
            ToolStripButton 缩小 = (ToolStripButton) typeof(打印预览).GetField("toolStripLabel2", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            PrintPreviewControl preview = (PrintPreviewControl) typeof(打印预览).GetField("printPreviewControl1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // After twenty-five zoom-out clicks, the preview zoom must still be above zero.
            for (int i = 0; i < 25; i++)
            {
                缩小.PerformClick();
            }
            Assert.True(preview.Zoom > 0);
        }
    }
}
