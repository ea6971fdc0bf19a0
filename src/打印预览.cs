/*
 * Shows the print preview for one receipt. On load it applies the saved default printer and a
 * fixed receipt paper size, then opens the printer and page setup dialogs, and closes the window
 * if either is cancelled. The PrintPage handler draws every receipt field from the static 全局
 * fields, in millimetres shifted by the configured left and top margins, so those fields must be
 * filled before the form opens. The toolbar buttons close the window or step the preview zoom.
 */
namespace 统一收款收据开票系统
{
    using Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    public class 打印预览 : Form
    {
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripLabel1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripLabel6;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripLabel2;
        private PrintPreviewControl printPreviewControl1;
        private PictureBox 大写图片;
        private PrintDocument printDocument;
        private IContainer components = null;

        public 打印预览()
        {
            InitializeComponent();
        }

        private void 打印预览_Load(object sender, EventArgs e)
        {
            // The printer name comes from Config.INI in the application's db folder; an empty
            // value keeps the system default printer.
            IniFiles iniHelp = new IniFiles(Application.StartupPath + "\\db\\Config.INI");
            string 默认打印机 = iniHelp.IniReadValue("打印机设置", "默认打印机");
            if (默认打印机 != "")
            {
                printDocument.PrinterSettings.PrinterName = 默认打印机;
            }
            printDocument.DocumentName = "统一收款收据";
            // PaperSize uses hundredths of an inch, so the receipt is 7.48 by 4.00 inches, and the
            // margins are 0.28 and 0.27 inch.
            printDocument.DefaultPageSettings.PaperSize = new PaperSize("收据纸张", 748, 400) {
                RawKind = 150
            };
            printDocument.DefaultPageSettings.Margins = new Margins(28, 28, 27, 27);
            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = printDocument;
            if (DialogResult.OK == printDialog.ShowDialog())
            {
                PageSetupDialog pageSetupDialog = new PageSetupDialog();
                pageSetupDialog.Document = printDocument;
                pageSetupDialog.EnableMetric = true;
                if (DialogResult.OK == pageSetupDialog.ShowDialog())
                {
                    printDocument.PrintController = null;
                    // Assigning the document makes the preview control render its pages through
                    // printDocument_PrintPage.
                    printPreviewControl1.Document = printDocument;
                }
                else
                {
                    Close();
                }
            }
            else
            {
                Close();
            }
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            int 左边空 = int.Parse(全局.左边空);
            int 顶边空 = int.Parse(全局.顶边空);
            Graphics graphics = e.Graphics;
            Brush brush = new SolidBrush(Color.Black);
            Font font = new Font(全局.字体, float.Parse(全局.字号), FontStyle.Regular);
            graphics.PageUnit = GraphicsUnit.Display;
            // All positions below are millimetres from the page origin plus 左边空 and 顶边空; the Parse
            // calls throw if the layout strings are not numbers.
            graphics.PageUnit = GraphicsUnit.Millimeter;
            if (全局.是否打印日期)
            {
                graphics.DrawString(全局.日期, font, brush, 33 + 左边空, 21 + 顶边空);
            }
            if (全局.是否打印二维码 && 全局.是否实时二维码)
            {
                using (Bitmap 二维码 = 全局.生成二维码(全局.公司名称 + "于" + 全局.日期 + "开予" + 全局.客户 + "合计" + 全局.金额 + "元", 300, 300))
                {
                    graphics.DrawImage(二维码, 20 + 左边空 + float.Parse(全局.左偏移量), 5 + 顶边空 + float.Parse(全局.顶偏移量), float.Parse(全局.图宽), float.Parse(全局.图高));
                }
            }
            // The fixed logo uses the same box as the live QR and is drawn after it, so with both
            // switches on it covers the QR.
            if ((全局.是否打印二维码 && 全局.是否固定图标) && (全局.公司logo != null))
            {
                graphics.DrawImage(全局.公司logo, 20 + 左边空 + float.Parse(全局.左偏移量), 5 + 顶边空 + float.Parse(全局.顶偏移量), float.Parse(全局.图宽), float.Parse(全局.图高));
            }
            // The barcode is rendered at 300×100 pixels and scaled into a 35 by 10 mm box.
            if ((全局.是否打印条码 && (全局.编号 != "")))
            {
                using (Bitmap 条码 = 全局.生成条码(全局.编号, 300, 100))
                {
                    graphics.DrawImage(条码, 142 + 左边空, 8 + 顶边空, 35f, 10f);
                }
            }
            // Centres vertically only; 单位备注 and 备注 are drawn without it, so they start at the top
            // of their boxes and wrap downward.
            StringFormat format = new StringFormat {
                LineAlignment = StringAlignment.Center
            };
            graphics.DrawString(全局.客户, font, brush, new Rectangle(47 + 左边空, 28 + 顶边空, 128, 12), format);
            graphics.DrawString(全局.项目, font, brush, new Rectangle(47 + 左边空, 40 + 顶边空, 81, 12), format);
            graphics.DrawString(全局.收款方式, font, brush, new Rectangle(154 + 左边空, 40 + 顶边空, 19, 12), format);
            if (全局.大写金额 != "")
            {
                // The hidden picture box only supplies the small 4 mm icon drawn before the
                // uppercase amount.
                graphics.DrawImage(大写图片.Image, 35 + 左边空, 58 + 顶边空, 4f, 4f);
                graphics.DrawString(全局.大写金额, font, brush, 39 + 左边空, 58 + 顶边空);
            }
            if (全局.金额 != "")
            {
                // The C2 format shows the current culture's currency symbol with two decimals;
                // decimal.Parse throws if 金额 is not a number.
                graphics.DrawString(string.Format("{0:C2}", decimal.Parse(全局.金额)), font, brush, 139 + 左边空, 60 + 顶边空);
            }
            graphics.DrawString(全局.单位备注, font, brush, new Rectangle(31 + 左边空, 69 + 顶边空, 40, 26));
            graphics.DrawString(全局.收款人, font, brush, new Rectangle(88 + 左边空, 69 + 顶边空, 22, 26), format);
            graphics.DrawString(全局.备注, font, brush, new Rectangle(132 + 左边空, 69 + 顶边空, 41, 26));
            format.Dispose();
            font.Dispose();
            brush.Dispose();
        }

        private void toolStripLabel1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void toolStripLabel6_Click(object sender, EventArgs e)
        {
            printPreviewControl1.Zoom = printPreviewControl1.Zoom + 0.05;
        }

        private void toolStripLabel2_Click(object sender, EventArgs e)
        {
            // Zoom out steps by 0.05 and never goes below 0.05, while zoom in has no upper bound.
            printPreviewControl1.Zoom = Math.Max(0.05, printPreviewControl1.Zoom - 0.05);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoZoom is off, so only the toolbar buttons change the scale; the Load, PrintPage and
        /// button handlers are all wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(打印预览));
            toolStrip1 = new ToolStrip();
            toolStripLabel1 = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripLabel6 = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripLabel2 = new ToolStripButton();
            printPreviewControl1 = new PrintPreviewControl();
            大写图片 = new PictureBox();
            printDocument = new PrintDocument();
            toolStrip1.SuspendLayout();
            ((ISupportInitialize) 大写图片).BeginInit();
            SuspendLayout();
            toolStrip1.BackColor = SystemColors.InactiveCaption;
            toolStrip1.Font = new Font("Microsoft YaHei UI", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.ImageScalingSize = new Size(24, 24);
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripLabel1, toolStripSeparator1, toolStripLabel6, toolStripSeparator2, toolStripLabel2 });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.RenderMode = ToolStripRenderMode.System;
            toolStrip1.Size = new Size(1008, 31);
            toolStrip1.TabIndex = 55;
            toolStrip1.Text = "toolStrip1";
            toolStripLabel1.Font = new Font("Microsoft YaHei UI", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
            toolStripLabel1.ForeColor = Color.Black;
            toolStripLabel1.Image = (Image) resources.GetObject("toolStripLabel1.Image");
            toolStripLabel1.Margin = new Padding(5, 1, 0, 2);
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new Size(102, 28);
            toolStripLabel1.Text = "返回上级";
            toolStripLabel1.Click += new EventHandler(toolStripLabel1_Click);
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 31);
            toolStripLabel6.Image = (Image) resources.GetObject("toolStripLabel6.Image");
            toolStripLabel6.Name = "toolStripLabel6";
            toolStripLabel6.Size = new Size(70, 28);
            toolStripLabel6.Text = "放大";
            toolStripLabel6.Click += new EventHandler(toolStripLabel6_Click);
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 31);
            toolStripLabel2.Image = (Image) resources.GetObject("toolStripLabel2.Image");
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new Size(70, 28);
            toolStripLabel2.Text = "缩小";
            toolStripLabel2.Click += new EventHandler(toolStripLabel2_Click);
            printPreviewControl1.AutoZoom = false;
            printPreviewControl1.Dock = DockStyle.Fill;
            printPreviewControl1.Location = new Point(0, 31);
            printPreviewControl1.Name = "printPreviewControl1";
            printPreviewControl1.Size = new Size(1008, 698);
            printPreviewControl1.TabIndex = 56;
            printPreviewControl1.Zoom = 1.0;
            大写图片.BackColor = SystemColors.ControlLightLight;
            大写图片.Image = (Image) resources.GetObject("大写图片.Image");
            大写图片.Location = new Point(12, 34);
            大写图片.Name = "大写图片";
            大写图片.Size = new Size(25, 25);
            大写图片.SizeMode = PictureBoxSizeMode.StretchImage;
            大写图片.TabIndex = 57;
            大写图片.TabStop = false;
            大写图片.Visible = false;
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(1008, 729);
            Controls.Add(大写图片);
            Controls.Add(printPreviewControl1);
            Controls.Add(toolStrip1);
            Icon = (Icon) resources.GetObject("$this.Icon");
            Name = "打印预览";
            StartPosition = FormStartPosition.CenterParent;
            Text = "打印预览";
            Load += new EventHandler(打印预览_Load);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ((ISupportInitialize) 大写图片).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
