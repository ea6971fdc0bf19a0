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
            IniFiles iniHelp = new IniFiles(Application.StartupPath + "\\db\\Config.INI");
            string str = iniHelp.IniReadValue("打印机设置", "默认打印机");
            if (str == "")
            {
            }
            else
            {
                printDocument.PrinterSettings.PrinterName = str;
            }
            printDocument.DocumentName = "统一收款收据";
            PaperSize size = new PaperSize("收据纸张", 0x2ec, 400) {
                RawKind = 150
            };
            printDocument.DefaultPageSettings.PaperSize = size;
            Margins margins = new Margins(0x1c, 0x1c, 0x1b, 0x1b);
            printDocument.DefaultPageSettings.Margins = margins;
            PrintDialog dialog = new PrintDialog();
            dialog.Document = printDocument;
            if (DialogResult.OK == dialog.ShowDialog())
            {
                PageSetupDialog dialog2 = new PageSetupDialog();
                dialog2.Document = printDocument;
                dialog2.EnableMetric = true;
                if (DialogResult.OK == dialog2.ShowDialog())
                {
                    printDocument.PrintController = null;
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
            int num;
            int num2;
            num = int.Parse(全局.左边空);
            num2 = int.Parse(全局.顶边空);
            Graphics graphics = e.Graphics;
            Brush brush = new SolidBrush(Color.Black);
            Font font2 = new Font(全局.字体, float.Parse(全局.字号), FontStyle.Regular);
            graphics.PageUnit = GraphicsUnit.Display;
            graphics.PageUnit = GraphicsUnit.Millimeter;
            if (全局.是否打印日期)
            {
                graphics.DrawString(全局.日期, font2, brush, (float) (33 + num), (float) (0x15 + num2));
            }
            if (全局.是否打印二维码 && 全局.是否实时二维码)
            {
                using (Bitmap 二维码 = 全局.生成二维码(全局.公司名称 + "于" + 全局.日期 + "开予" + 全局.客户 + "合计" + 全局.金额 + "元", 300, 300))
                {
                    graphics.DrawImage(二维码, 20 + num + float.Parse(全局.左偏移量), 5 + num2 + float.Parse(全局.顶偏移量), float.Parse(全局.图宽), float.Parse(全局.图高));
                }
            }
            if ((全局.是否打印二维码 && 全局.是否固定图标) && (全局.公司logo != null))
            {
                graphics.DrawImage((Image) 全局.公司logo, 20 + num + float.Parse(全局.左偏移量), 5 + num2 + float.Parse(全局.顶偏移量), float.Parse(全局.图宽), float.Parse(全局.图高));
            }
            if ((全局.是否打印条码 && (全局.编号 != "")))
            {
                using (Bitmap 条码 = 全局.生成条码(全局.编号, 300, 100))
                {
                    graphics.DrawImage(条码, 0x8e + num, 8 + num2, 35f, 10f);
                }
            }
            StringFormat format = new StringFormat {
                LineAlignment = StringAlignment.Center
            };
            Rectangle layoutRectangle = new Rectangle(0x2f + num, 0x1c + num2, 0x80, 12);
            graphics.DrawString(全局.客户, font2, brush, layoutRectangle, format);
            Rectangle rectangle2 = new Rectangle(0x2f + num, 0x28 + num2, 0x51, 12);
            graphics.DrawString(全局.项目, font2, brush, rectangle2, format);
            Rectangle rectangle3 = new Rectangle(0x9a + num, 0x28 + num2, 0x13, 12);
            graphics.DrawString(全局.收款方式, font2, brush, rectangle3, format);
            if (全局.大写金额 != "")
            {
                graphics.DrawImage(this.大写图片.Image, (float) (0x23 + num), (float) (0x3a + num2), 4f, 4f);
                graphics.DrawString(全局.大写金额, font2, brush, (float) (0x27 + num), (float) (0x3a + num2));
            }
            if (全局.金额 != "")
            {
                decimal num3 = decimal.Parse(全局.金额);
                string str = string.Format("{0:C2}", num3);
                graphics.DrawString(str, font2, brush, (float) (0x8b + num), (float) (60 + num2));
            }
            Rectangle rectangle4 = new Rectangle(0x1f + num, 0x45 + num2, 40, 0x1a);
            graphics.DrawString(全局.单位备注, font2, brush, rectangle4);
            Rectangle rectangle5 = new Rectangle(0x58 + num, 0x45 + num2, 0x16, 0x1a);
            graphics.DrawString(全局.收款人, font2, brush, rectangle5, format);
            Rectangle rectangle6 = new Rectangle(0x84 + num, 0x45 + num2, 0x29, 0x1a);
            graphics.DrawString(全局.备注, font2, brush, rectangle6);
            format.Dispose();
            font2.Dispose();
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
