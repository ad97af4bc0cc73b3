/*
 * Borderless, screen-centred startup window with the program title over an embedded web browser.
 * showBrowser points the browser at a url and then lets pending window messages run, so the splash
 * paints while the page loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MobileMailService3
{
	/// <summary>
	/// 起動時に表示するスプラッシュ画面
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTitle;
		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SplashForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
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
			this.labelTitle = new System.Windows.Forms.Label();
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.labelTitle.Location = new System.Drawing.Point(12, 12);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(336, 36);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "モバイルメールサービス";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// axWebBrowser1
			// 
			this.axWebBrowser1.ContainingControl = this;
			this.axWebBrowser1.Enabled = true;
			this.axWebBrowser1.Location = new System.Drawing.Point(12, 56);
			this.axWebBrowser1.Size = new System.Drawing.Size(336, 132);
			this.axWebBrowser1.TabIndex = 1;
			// 
			// SplashForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(360, 200);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.axWebBrowser1,
			this.labelTitle});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "モバイルメールサービス";
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void showBrowser(String url)
		{
			//プレビュー画面のセット
			object NULL_VALUE = 0;
			// Navigate takes its optional arguments as ref object, so locals are needed; zero goes
			// in as the flags and empty strings as frame, post data and headers.
			object STRING_NULL_VALUE = "";

			axWebBrowser1.Navigate(url,
				ref NULL_VALUE,
				ref STRING_NULL_VALUE,
				ref STRING_NULL_VALUE,
				ref STRING_NULL_VALUE);
			//読み込み中はメッセージが処理されないので、ここで描画する
			Application.DoEvents();
		}
	}
}
