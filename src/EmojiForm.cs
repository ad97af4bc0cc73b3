/*
 * Builds a palette window of 166 picture buttons, one per pictogram code, with images read from
 * the emoji folder as 1.gif to 166.gif. A click copies that gif into tmp, where the preview page
 * can load it, and then passes the text code {#n} to the main form given by setMainForm.
 * setMainForm must be called before the first click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace MobileMailService3
{
	/// <summary>
	/// 絵文字パレット。選んだ絵文字のコード{#n}をメインフォームに入れる
	/// </summary>
	public class EmojiForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelEmoji;
		private System.Windows.Forms.ToolTip toolTip1;
		private MainForm mf;
		private System.ComponentModel.IContainer components;

		public EmojiForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			makeButtons();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelEmoji = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// panelEmoji
			// 
			this.panelEmoji.AutoScroll = true;
			this.panelEmoji.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelEmoji.Name = "panelEmoji";
			this.panelEmoji.TabIndex = 0;
			// 
			// EmojiForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(340, 396);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.panelEmoji});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "EmojiForm";
			this.ShowInTaskbar = false;
			this.Text = "絵文字";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 絵文字1から166のボタンを並べる
		/// </summary>
		private void makeButtons()
		{
			for(int i=1;i<=166;i++)
			{
				Button button=new Button();
				// Twelve buttons per row on a 28-pixel grid: i=13 goes to (0,28) and i=166 to
				// (252,364), so all 14 rows fit the 340 by 396 client area.
				button.Location=new Point(((i-1)%12)*28,((i-1)/12)*28);
				button.Size=new Size(28,28);
				button.Tag=i.ToString();
				button.Image=Image.FromFile(imagePath(i.ToString()));
				button.Click+=new System.EventHandler(this.buttonEmoji_Click);
				this.toolTip1.SetToolTip(button,"{#"+i+"}");
				this.panelEmoji.Controls.Add(button);
			}
		}

		private static string imagePath(string n)
		{
			return Path.Combine("emoji",n+".gif");
		}

		public void setMainForm(MainForm mf)
		{
			this.mf=mf;
		}

		/// <summary>
		/// 絵文字n.gifをプレビューページのあるtmpフォルダにコピーする
		/// </summary>
		public void getImage(string n)
		{
			// Overwrites any earlier copy; the tmp folder must already exist.
			File.Copy(imagePath(n),@"tmp\"+n+".gif",true);
		}

		private void buttonEmoji_Click(object sender, System.EventArgs e)
		{
			string n=(string)((Button)sender).Tag;
			getImage(n);
			mf.addEmojiCode("{#"+n+"}");
		}
	}
}
