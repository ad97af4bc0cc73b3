/*
 * Dialog for editing the mail settings kept in mms.xml: SMTP and POP3 servers, login ID and
 * password, the phone's address, the signature and two switches. The constructor copies the stored
 * values into the controls. OK copies them back, saves and closes. Cancel or Esc closes without
 * touching the settings object, so edits are dropped.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MobileMailService3
{
	/// <summary>
	/// mms.xmlの設定を編集する
	/// </summary>
	public class SettingForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelSmtp;
		private System.Windows.Forms.Label labelPop3;
		private System.Windows.Forms.Label labelId;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.Label labelMyMobileAddress;
		private System.Windows.Forms.Label labelSigniture;
		private System.Windows.Forms.TextBox textBoxSmtp;
		private System.Windows.Forms.TextBox textBoxPop3;
		private System.Windows.Forms.TextBox textBoxId;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.TextBox textBoxMyMobileAddress;
		private System.Windows.Forms.TextBox textBoxSigniture;
		private System.Windows.Forms.CheckBox checkBoxUsePop3;
		private System.Windows.Forms.CheckBox checkBoxUseReset;
		private Velsavex.Forms.GradientButton buttonOK;
		private Velsavex.Forms.GradientButton buttonCancel;
		private SettingXML settingXML;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SettingForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			//設定の読み込み
			settingXML=new SettingXML();
			settingXML.filename="mms.xml";
			textBoxSmtp.Text=settingXML.smtpAddress;
			textBoxPop3.Text=settingXML.pop3Address;
			textBoxId.Text=settingXML.id;
			textBoxPassword.Text=settingXML.password;
			textBoxMyMobileAddress.Text=settingXML.myMobileAddress;
			textBoxSigniture.Text=settingXML.signiture;
			// The two switches are POP3 login before sending and clearing the form after sending,
			// as their check box texts say.
			checkBoxUsePop3.Checked=settingXML.usePop3;
			checkBoxUseReset.Checked=settingXML.useReset;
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
			this.labelSmtp = new System.Windows.Forms.Label();
			this.labelPop3 = new System.Windows.Forms.Label();
			this.labelId = new System.Windows.Forms.Label();
			this.labelPassword = new System.Windows.Forms.Label();
			this.labelMyMobileAddress = new System.Windows.Forms.Label();
			this.labelSigniture = new System.Windows.Forms.Label();
			this.textBoxSmtp = new System.Windows.Forms.TextBox();
			this.textBoxPop3 = new System.Windows.Forms.TextBox();
			this.textBoxId = new System.Windows.Forms.TextBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.textBoxMyMobileAddress = new System.Windows.Forms.TextBox();
			this.textBoxSigniture = new System.Windows.Forms.TextBox();
			this.checkBoxUsePop3 = new System.Windows.Forms.CheckBox();
			this.checkBoxUseReset = new System.Windows.Forms.CheckBox();
			this.buttonOK = new Velsavex.Forms.GradientButton();
			this.buttonCancel = new Velsavex.Forms.GradientButton();
			this.SuspendLayout();
			// 
			// labelSmtp
			// 
			this.labelSmtp.Location = new System.Drawing.Point(13, 17);
			this.labelSmtp.Name = "labelSmtp";
			this.labelSmtp.Size = new System.Drawing.Size(110, 21);
			this.labelSmtp.TabIndex = 0;
			this.labelSmtp.Text = "SMTPサーバ";
			// 
			// textBoxSmtp
			// 
			this.textBoxSmtp.Location = new System.Drawing.Point(130, 14);
			this.textBoxSmtp.Name = "textBoxSmtp";
			this.textBoxSmtp.Size = new System.Drawing.Size(220, 19);
			this.textBoxSmtp.TabIndex = 1;
			this.textBoxSmtp.Text = "";
			// 
			// labelPop3
			// 
			this.labelPop3.Location = new System.Drawing.Point(13, 45);
			this.labelPop3.Name = "labelPop3";
			this.labelPop3.Size = new System.Drawing.Size(110, 21);
			this.labelPop3.TabIndex = 2;
			this.labelPop3.Text = "POP3サーバ";
			// 
			// textBoxPop3
			// 
			this.textBoxPop3.Location = new System.Drawing.Point(130, 42);
			this.textBoxPop3.Name = "textBoxPop3";
			this.textBoxPop3.Size = new System.Drawing.Size(220, 19);
			this.textBoxPop3.TabIndex = 3;
			this.textBoxPop3.Text = "";
			// 
			// labelId
			// 
			this.labelId.Location = new System.Drawing.Point(13, 73);
			this.labelId.Name = "labelId";
			this.labelId.Size = new System.Drawing.Size(110, 21);
			this.labelId.TabIndex = 4;
			this.labelId.Text = "ID";
			// 
			// textBoxId
			// 
			this.textBoxId.Location = new System.Drawing.Point(130, 70);
			this.textBoxId.Name = "textBoxId";
			this.textBoxId.Size = new System.Drawing.Size(220, 19);
			this.textBoxId.TabIndex = 5;
			this.textBoxId.Text = "";
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(13, 101);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(110, 21);
			this.labelPassword.TabIndex = 6;
			this.labelPassword.Text = "パスワード";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(130, 98);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(220, 19);
			this.textBoxPassword.TabIndex = 7;
			this.textBoxPassword.Text = "";
			// 
			// labelMyMobileAddress
			// 
			this.labelMyMobileAddress.Location = new System.Drawing.Point(13, 129);
			this.labelMyMobileAddress.Name = "labelMyMobileAddress";
			this.labelMyMobileAddress.Size = new System.Drawing.Size(115, 21);
			this.labelMyMobileAddress.TabIndex = 8;
			this.labelMyMobileAddress.Text = "携帯電話のアドレス";
			// 
			// textBoxMyMobileAddress
			// 
			this.textBoxMyMobileAddress.Location = new System.Drawing.Point(130, 126);
			this.textBoxMyMobileAddress.Name = "textBoxMyMobileAddress";
			this.textBoxMyMobileAddress.Size = new System.Drawing.Size(220, 19);
			this.textBoxMyMobileAddress.TabIndex = 9;
			this.textBoxMyMobileAddress.Text = "";
			// 
			// labelSigniture
			// 
			this.labelSigniture.Location = new System.Drawing.Point(13, 157);
			this.labelSigniture.Name = "labelSigniture";
			this.labelSigniture.Size = new System.Drawing.Size(110, 21);
			this.labelSigniture.TabIndex = 10;
			this.labelSigniture.Text = "署名";
			// 
			// textBoxSigniture
			// 
			this.textBoxSigniture.Location = new System.Drawing.Point(130, 154);
			this.textBoxSigniture.Multiline = true;
			this.textBoxSigniture.Name = "textBoxSigniture";
			this.textBoxSigniture.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxSigniture.Size = new System.Drawing.Size(220, 80);
			this.textBoxSigniture.TabIndex = 11;
			this.textBoxSigniture.Text = "";
			// 
			// checkBoxUsePop3
			// 
			this.checkBoxUsePop3.Location = new System.Drawing.Point(13, 242);
			this.checkBoxUsePop3.Name = "checkBoxUsePop3";
			this.checkBoxUsePop3.Size = new System.Drawing.Size(337, 21);
			this.checkBoxUsePop3.TabIndex = 12;
			this.checkBoxUsePop3.Text = "送信前にPOP3認証をする(POP before SMTP)";
			// 
			// checkBoxUseReset
			// 
			this.checkBoxUseReset.Location = new System.Drawing.Point(13, 266);
			this.checkBoxUseReset.Name = "checkBoxUseReset";
			this.checkBoxUseReset.Size = new System.Drawing.Size(337, 21);
			this.checkBoxUseReset.TabIndex = 13;
			this.checkBoxUseReset.Text = "送信後にフォームをクリアする";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(178, 298);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(83, 28);
			this.buttonOK.TabIndex = 14;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(267, 298);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(83, 28);
			this.buttonCancel.TabIndex = 15;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// SettingForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(366, 340);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.buttonCancel,
			this.buttonOK,
			this.checkBoxUseReset,
			this.checkBoxUsePop3,
			this.textBoxSigniture,
			this.labelSigniture,
			this.textBoxMyMobileAddress,
			this.labelMyMobileAddress,
			this.textBoxPassword,
			this.labelPassword,
			this.textBoxId,
			this.labelId,
			this.textBoxPop3,
			this.labelPop3,
			this.textBoxSmtp,
			this.labelSmtp});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "設定";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs from the OK button and, as AcceptButton, from Enter. Every field is copied before
		/// save(), so one save writes all of them; if save throws, Close is never reached and the
		/// dialog stays open with the entered values.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			//設定の保存
			settingXML.smtpAddress=textBoxSmtp.Text;
			settingXML.pop3Address=textBoxPop3.Text;
			settingXML.id=textBoxId.Text;
			settingXML.password=textBoxPassword.Text;
			settingXML.myMobileAddress=textBoxMyMobileAddress.Text;
			settingXML.signiture=textBoxSigniture.Text;
			settingXML.usePop3=checkBoxUsePop3.Checked;
			settingXML.useReset=checkBoxUseReset.Checked;
			settingXML.save();
			this.Close();
		}

		/// <summary>
		/// Closes without copying anything back, so this form never writes mms.xml on cancel.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
