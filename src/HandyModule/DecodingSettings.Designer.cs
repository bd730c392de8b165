using System.Drawing;
using System.Windows.Forms;

namespace HandyModule
{
    partial class DecodingSettings
    {
        private void InitializeComponent()
        {
            this.contentPanel = new Panel();
            this.titleLabel = new Label();
            this.infoLabel = new Label();
            this.logoPictureBox = new PictureBox();
            this.optionsGrid = new PropertyGrid();
            this.OKButton = new Button();
            this.CloseButton = new Button();
            this.ResetButton = new Button();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // contentPanel
            this.contentPanel.Controls.Add(this.logoPictureBox);
            this.contentPanel.Controls.Add(this.titleLabel);
            this.contentPanel.Controls.Add(this.infoLabel);
            this.contentPanel.Dock = DockStyle.Top;
            this.contentPanel.Size = new Size(384, 56);
            // logoPictureBox
            this.logoPictureBox.Location = new Point(8, 8);
            this.logoPictureBox.Size = new Size(40, 40);
            this.logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // titleLabel
            this.titleLabel.Location = new Point(56, 8);
            this.titleLabel.Size = new Size(320, 20);
            this.titleLabel.Text = "解码设置";
            // infoLabel
            this.infoLabel.Location = new Point(56, 30);
            this.infoLabel.Size = new Size(320, 20);
            this.infoLabel.Text = "解码数量、解码类型与解码引擎";
            // optionsGrid
            this.optionsGrid.Location = new Point(8, 64);
            this.optionsGrid.Size = new Size(368, 320);
            // ResetButton
            this.ResetButton.Location = new Point(8, 428);
            this.ResetButton.Size = new Size(80, 28);
            this.ResetButton.Text = "重置";
            // OKButton
            this.OKButton.Location = new Point(208, 428);
            this.OKButton.Size = new Size(80, 28);
            this.OKButton.Text = "确定";
            // CloseButton
            this.CloseButton.Location = new Point(296, 428);
            this.CloseButton.Size = new Size(80, 28);
            this.CloseButton.Text = "关闭";
            // DecodingSettings
            this.ClientSize = new Size(384, 464);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.optionsGrid);
            this.Controls.Add(this.ResetButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DecodingSettings";
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
