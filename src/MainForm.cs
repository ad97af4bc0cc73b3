/*
 * Runs the main window of a mail composer that sends a title and body to one or more
 * comma-separated addresses. Main allows only one running instance through a named mutex, and Load
 * rebuilds a tmp folder beside the executable while a splash screen stays up for about five
 * seconds. Sending reads SMTP and POP3 settings through SettingXML, converts the title and body
 * with EmojiConverter, optionally logs in over POP3, sends through Mail, and on success records
 * the mail in HistoryForm and AddressForm. The preview tab writes both texts as HTML to
 * tmp\mail.htm and loads that file into the embedded browser. The tmp folder is deleted again when
 * the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.OleDb;
using POP3Client;
using System.Resources;
using System.Threading;
using System.Security.Cryptography;
using MobileMailService3.com.sun.java;
using Microsoft.VisualBasic;

namespace MobileMailService3
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemEnd;
		private System.Windows.Forms.MenuItem menuItemOption;
		private System.Windows.Forms.MenuItem menuItemSetting;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemVersion;
		private System.Windows.Forms.TextBox textBoxToAddress;
		private System.Windows.Forms.TextBox textBoxTitle;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TextBox textBoxBody;
		private System.Windows.Forms.TabPage tabPageEdit;
		private System.Windows.Forms.TabPage tabPagePreview;
		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		private System.Windows.Forms.ContextMenu contextMenuAtesaki;
		private System.Windows.Forms.MenuItem menuItemTool;
		private System.Windows.Forms.MenuItem menuItemAddress;
		private System.Data.DataSet dataSetAddress;
		private System.Windows.Forms.MenuItem menuItemPop0;
		private System.Windows.Forms.MenuItem menuItemPop1;
		private System.Windows.Forms.MenuItem menuItemPop2;
		private System.Windows.Forms.MenuItem menuItemPop3;
		private System.Windows.Forms.MenuItem menuItemPop4;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.MenuItem menuItemHistory;
		/// <summary>
		/// Rows from AddressForm.getRecentAddress, reloaded each time the context menu opens. The
		/// five menuItemPop handlers index into it, so they depend on the menu having been opened
		/// first.
		/// </summary>
		private DataRow[] recentAddressRows;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Button buttonSend;
		private System.Windows.Forms.Button buttonEmoji;
		private System.Windows.Forms.Button buttonSign;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.Button buttonEnd;
		private System.Windows.Forms.MenuItem menuItemShowHelp;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by the Enter handlers of the title and body boxes and read by addEmojiCode. Until
		/// either box is entered it stays false, so emoji codes go to the title.
		/// </summary>
		private bool b_SubjectOrBoby=false;//false subject true body

		public MainForm()
		{
            
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
			InitializeComponent();
			// The link label starts with the support page. buttonSend_Click later replaces it with
			// the message and link returned by the version query.
			setLinkLabel("モバイルメールサービスサポートページ","http://support.example/");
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
		/// <summary>
		/// The five recent-address menu items start with empty text. contextMenuAtesaki_Popup fills
		/// them in when the menu opens.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemEnd = new System.Windows.Forms.MenuItem();
            this.menuItemTool = new System.Windows.Forms.MenuItem();
            this.menuItemAddress = new System.Windows.Forms.MenuItem();
            this.menuItemHistory = new System.Windows.Forms.MenuItem();
            this.menuItemOption = new System.Windows.Forms.MenuItem();
            this.menuItemSetting = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.menuItemShowHelp = new System.Windows.Forms.MenuItem();
            this.menuItemVersion = new System.Windows.Forms.MenuItem();
            this.textBoxToAddress = new System.Windows.Forms.TextBox();
            this.contextMenuAtesaki = new System.Windows.Forms.ContextMenu();
            this.menuItemPop0 = new System.Windows.Forms.MenuItem();
            this.menuItemPop1 = new System.Windows.Forms.MenuItem();
            this.menuItemPop2 = new System.Windows.Forms.MenuItem();
            this.menuItemPop3 = new System.Windows.Forms.MenuItem();
            this.menuItemPop4 = new System.Windows.Forms.MenuItem();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageEdit = new System.Windows.Forms.TabPage();
            this.textBoxBody = new System.Windows.Forms.TextBox();
            this.tabPagePreview = new System.Windows.Forms.TabPage();
            this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
            this.dataSetAddress = new System.Data.DataSet();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonEmoji = new System.Windows.Forms.Button();
            this.buttonSign = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonEnd = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPageEdit.SuspendLayout();
            this.tabPagePreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSetAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("MS UI Gothic", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.statusBar1.Location = new System.Drawing.Point(0, 375);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(370, 19);
            this.statusBar1.TabIndex = 0;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFile,
            this.menuItemTool,
            this.menuItemOption,
            this.menuItemHelp});
            // 
            // menuItemFile
            // 
            this.menuItemFile.Index = 0;
            this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemEnd});
            this.menuItemFile.Text = "ファイル(&F)";
            // 
            // menuItemEnd
            // 
            this.menuItemEnd.Index = 0;
            this.menuItemEnd.Text = "終了(&E)";
            this.menuItemEnd.Click += new System.EventHandler(this.menuItemEnd_Click);
            // 
            // menuItemTool
            // 
            this.menuItemTool.Index = 1;
            this.menuItemTool.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddress,
            this.menuItemHistory});
            this.menuItemTool.Text = "ツール(&T)";
            // 
            // menuItemAddress
            // 
            this.menuItemAddress.Index = 0;
            this.menuItemAddress.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuItemAddress.Text = "アドレス帳(&A)";
            this.menuItemAddress.Click += new System.EventHandler(this.menuItemAddress_Click);
            // 
            // menuItemHistory
            // 
            this.menuItemHistory.Index = 1;
            this.menuItemHistory.Text = "送信履歴(&H)";
            this.menuItemHistory.Click += new System.EventHandler(this.menuItemHistory_Click);
            // 
            // menuItemOption
            // 
            this.menuItemOption.Index = 2;
            this.menuItemOption.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSetting});
            this.menuItemOption.Text = "オプション(&O)";
            // 
            // menuItemSetting
            // 
            this.menuItemSetting.Index = 0;
            this.menuItemSetting.Text = "設定(&S)";
            this.menuItemSetting.Click += new System.EventHandler(this.menuItemSetting_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Index = 3;
            this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemShowHelp,
            this.menuItemVersion});
            this.menuItemHelp.Text = "ヘルプ(&H)";
            // 
            // menuItemShowHelp
            // 
            this.menuItemShowHelp.Index = 0;
            this.menuItemShowHelp.Text = "ヘルプの表示(&S)";
            this.menuItemShowHelp.Click += new System.EventHandler(this.menuItemShowHelp_Click);
            // 
            // menuItemVersion
            // 
            this.menuItemVersion.Index = 1;
            this.menuItemVersion.Text = "バージョン情報(&V)";
            this.menuItemVersion.Click += new System.EventHandler(this.menuItemVersion_Click);
            // 
            // textBoxToAddress
            // 
            this.textBoxToAddress.ContextMenu = this.contextMenuAtesaki;
            this.textBoxToAddress.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.textBoxToAddress.Location = new System.Drawing.Point(19, 21);
            this.textBoxToAddress.Name = "textBoxToAddress";
            this.textBoxToAddress.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.textBoxToAddress.Size = new System.Drawing.Size(337, 23);
            this.textBoxToAddress.TabIndex = 1;
            this.textBoxToAddress.Text = "";
            this.toolTip1.SetToolTip(this.textBoxToAddress, "右クリックで最近送ったメールアドレスを表示します。");
            // 
            // contextMenuAtesaki
            // 
            this.contextMenuAtesaki.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemPop0,
            this.menuItemPop1,
            this.menuItemPop2,
            this.menuItemPop3,
            this.menuItemPop4});
            this.contextMenuAtesaki.Popup += new System.EventHandler(this.contextMenuAtesaki_Popup);
            // 
            // menuItemPop0
            // 
            this.menuItemPop0.Index = 0;
            this.menuItemPop0.Text = "";
            this.menuItemPop0.Click += new System.EventHandler(this.menuItemPop0_Click);
            // 
            // menuItemPop1
            // 
            this.menuItemPop1.Index = 1;
            this.menuItemPop1.Text = "";
            this.menuItemPop1.Click += new System.EventHandler(this.menuItemPop1_Click);
            // 
            // menuItemPop2
            // 
            this.menuItemPop2.Index = 2;
            this.menuItemPop2.Text = "";
            this.menuItemPop2.Click += new System.EventHandler(this.menuItemPop2_Click);
            // 
            // menuItemPop3
            // 
            this.menuItemPop3.Index = 3;
            this.menuItemPop3.Text = "";
            this.menuItemPop3.Click += new System.EventHandler(this.menuItemPop3_Click);
            // 
            // menuItemPop4
            // 
            this.menuItemPop4.Index = 4;
            this.menuItemPop4.Text = "";
            this.menuItemPop4.Click += new System.EventHandler(this.menuItemPop4_Click);
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.textBoxTitle.Location = new System.Drawing.Point(19, 63);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(337, 23);
            this.textBoxTitle.TabIndex = 3;
            this.textBoxTitle.Text = "";
            this.textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
            this.textBoxTitle.Enter += new System.EventHandler(this.textBoxTitle_Enter);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(197, 21);
            this.label1.TabIndex = 4;
            this.label1.Text = "あて先";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(197, 21);
            this.label2.TabIndex = 5;
            this.label2.Text = "タイトル";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(13, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(197, 21);
            this.label3.TabIndex = 6;
            this.label3.Text = "本文";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabPageEdit,
            this.tabPagePreview});
            this.tabControl1.Location = new System.Drawing.Point(19, 113);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(242, 225);
            this.tabControl1.TabIndex = 25;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageEdit
            // 
            this.tabPageEdit.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.tabPageEdit.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.textBoxBody});
            this.tabPageEdit.Location = new System.Drawing.Point(4, 21);
            this.tabPageEdit.Name = "tabPageEdit";
            this.tabPageEdit.Size = new System.Drawing.Size(234, 200);
            this.tabPageEdit.TabIndex = 0;
            this.tabPageEdit.Text = "メール編集";
            // 
            // textBoxBody
            // 
            this.textBoxBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxBody.Font = new System.Drawing.Font("MS UI Gothic", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.textBoxBody.Multiline = true;
            this.textBoxBody.Name = "textBoxBody";
            this.textBoxBody.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxBody.Size = new System.Drawing.Size(234, 200);
            this.textBoxBody.TabIndex = 20;
            this.textBoxBody.Text = "";
            this.textBoxBody.TextChanged += new System.EventHandler(this.textBoxBody_TextChanged);
            this.textBoxBody.Enter += new System.EventHandler(this.textBoxBody_Enter);
            // 
            // tabPagePreview
            // 
            this.tabPagePreview.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.tabPagePreview.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.axWebBrowser1});
            this.tabPagePreview.Location = new System.Drawing.Point(4, 21);
            this.tabPagePreview.Name = "tabPagePreview";
            this.tabPagePreview.Size = new System.Drawing.Size(234, 200);
            this.tabPagePreview.TabIndex = 1;
            this.tabPagePreview.Text = "メールプレビュー";
            // 
            // axWebBrowser1
            // 
            this.axWebBrowser1.ContainingControl = this;
            this.axWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axWebBrowser1.Enabled = true;
            this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
            this.axWebBrowser1.Size = new System.Drawing.Size(234, 200);
            this.axWebBrowser1.TabIndex = 0;
            // 
            // dataSetAddress
            // 
            this.dataSetAddress.DataSetName = "NewDataSet";
            this.dataSetAddress.Locale = new System.Globalization.CultureInfo("ja-JP");
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(13, 352);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(55, 12);
            this.linkLabel1.TabIndex = 26;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "linkLabel1";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(273, 113);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(83, 35);
            this.buttonSend.TabIndex = 27;
            this.buttonSend.Text = "送信(&S)";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonEmoji
            // 
            this.buttonEmoji.Location = new System.Drawing.Point(273, 162);
            this.buttonEmoji.Name = "buttonEmoji";
            this.buttonEmoji.Size = new System.Drawing.Size(83, 35);
            this.buttonEmoji.TabIndex = 28;
            this.buttonEmoji.Text = "絵文字(&E)";
            this.buttonEmoji.Click += new System.EventHandler(this.buttonEmoji_Click);
            // 
            // buttonSign
            // 
            this.buttonSign.Location = new System.Drawing.Point(273, 211);
            this.buttonSign.Name = "buttonSign";
            this.buttonSign.Size = new System.Drawing.Size(83, 35);
            this.buttonSign.TabIndex = 29;
            this.buttonSign.Text = "署名(&A)";
            this.buttonSign.Click += new System.EventHandler(this.buttonSign_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(273, 260);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(83, 36);
            this.buttonClear.TabIndex = 30;
            this.buttonClear.Text = "クリア(&C)";
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Location = new System.Drawing.Point(273, 310);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(83, 35);
            this.buttonEnd.TabIndex = 31;
            this.buttonEnd.Text = "終了(&E)";
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(370, 394);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.buttonEnd,
            this.buttonClear,
            this.buttonSign,
            this.buttonEmoji,
            this.buttonSend,
            this.linkLabel1,
            this.tabControl1,
            this.label3,
            this.textBoxToAddress,
            this.textBoxTitle,
            this.label2,
            this.label1,
            this.statusBar1});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "モバイルメールサービス";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Closed += new System.EventHandler(this.MainForm_Closed);
            this.tabControl1.ResumeLayout(false);
            this.tabPageEdit.ResumeLayout(false);
            this.tabPagePreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSetAddress)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Every process of this application opens the same named mutex. Because initiallyOwned
			// is false, a process owns it only through WaitOne.
			Mutex mutex=new Mutex(false,"MobileMailService");

			// The zero timeout makes this a non-blocking check. True means no other instance holds
			// the mutex; otherwise the message below is shown and the process ends.
			if(mutex.WaitOne(0,false)==true)
			{
				try
				{
					// Any exception that escapes the form's message loop is swallowed by the empty
					// catch below. mutex.Close still runs afterwards.
					Application.Run(new MainForm());
					mutex.ReleaseMutex();
				}
				catch(Exception ee)
				{}
			}
			else
			{
				MessageBox.Show("既に起動されています。");
			}
			mutex.Close();
		}

		private void menuItemEnd_Click(object sender, System.EventArgs e)
		{
		
			Application.Exit();
		}
		/// <summary>
		/// Every status text passes through here, including the byte count, send progress and error
		/// messages, so each call replaces the previous message.
		/// </summary>
		public void setStatus(string text)
		{
			statusBar1.Text=text;
		}


		private void buttonSend_Click(object sender, System.EventArgs e)
		{
			SettingXML settingXML=new SettingXML();
			settingXML.filename="mms.xml";
			// Sending needs a destination, an SMTP server and the sender's mobile address. If any
			// of them is empty, the form is not locked and nothing is sent.
			if(textBoxToAddress.Text.CompareTo("")==0
				|| settingXML.smtpAddress.Length==0
				|| settingXML.myMobileAddress.Length==0)
			{
				setStatus("あて先，SMTP，携帯電話のアドレスが入力されていません．");
				return;
			}
			// Disables the inputs and buttons while the send runs. Every path below reaches
			// toOnForm again.
			toOffForm();
			//お知らせ読み込み
			MobileMailService3.net.webmatrixhosting.japan.zaltebex2.MmsContact contact;
			MobileMailService3.net.webmatrixhosting.japan.zaltebex2.MmsInfo info;
			try
			{
				contact=new MobileMailService3.net.webmatrixhosting.japan.zaltebex2.MmsContact();
				info=new MobileMailService3.net.webmatrixhosting.japan.zaltebex2.MmsInfo();
				info=contact.getVersionInfo();
				// A newest version above 3.1 shows the new-version message and URL; otherwise the
				// usual message is shown. Any failure of the query is ignored and the label keeps
				// its current text.
				if(info.newestVer>3.1)
				{
					setLinkLabel(info.mesNew,info.urlNew);
				}
				else
				{
					setLinkLabel(info.mesUsu,info.urlUsu);
				}
			}
			catch(Exception e1)
			{
			}

			bool isPopAuthenticationOK=true;
			string smtpAddress=settingXML.smtpAddress;
			string toAddress=textBoxToAddress.Text;
			string fromAddress=settingXML.myMobileAddress;
			string mainText=textBoxBody.Text;

			string mainTextHTML;

			// The body and the title both go through text2Emoji before they are put into the Mail.
			// mainText keeps the raw body for the history entry.
			mainTextHTML=new EmojiConverter().text2Emoji(mainText);
			string subject;
			subject=textBoxTitle.Text;
			string subjectHTML=new EmojiConverter().text2Emoji(subject);
		
			Mail mail=new Mail();
			mail.smtpAddress=smtpAddress;
			mail.fromAddress=fromAddress;
			mail.toAddress=toAddress;
			mail.subject=subjectHTML;
			mail.mainText=mainTextHTML;//設定
			//メール認証
			if(settingXML.usePop3)
			{
				setStatus("pop3認証中");
				// connect reports its outcome as a string. Any reply containing Error counts as a
				// failed login and stops the send.
				POP3client pop3=new POP3client(settingXML.pop3Address,settingXML.id,settingXML.password);
				string res=pop3.connect();
				setStatus(res);
				if(res.IndexOf("Error")>=0)
				{
					isPopAuthenticationOK=false;
					toOnForm();
				}
			}
			
			if(isPopAuthenticationOK)
			{
				//メール送信
				string errorMessage="";
				try
				{
					// An empty return string means success. Any other text becomes the
					// SmtpException caught just below.
					string ok=mail.sendMainUsingBASP21();
					if(ok.Length>0) throw new SmtpException(ok);
				}
				catch(SmtpException e1)
				{
					errorMessage="Error"+e1.ToString();
				}
				// A failed send is recognised by the "Error" prefix added in the catch, where the
				// error text that SendMail returns arrives as an SmtpException. Other exceptions are
				// not caught here.
				if(errorMessage.IndexOf("Error")<0)
				{
					toOnForm();
					//送信履歴
					HistoryForm historyForm=new HistoryForm();
					// History stores the raw title and body, not the emoji-converted versions that
					// were sent.
					historyForm.addHistory(toAddress,textBoxTitle.Text,mainText);
					//アドレス帳へ最終送信日書き込み
					string[] addresses=toAddress.Split(new Char[]{','});//toAddressの中に複数アドレスがあるとき
					// Each comma-separated part gets its last send time updated, and a part the
					// address book does not know is added under the name 未登録. Parts are not
					// trimmed, so "a@x, b@y" passes " b@y" with its leading space.
					AddressForm ad=new AddressForm();
					foreach(string toAddress1 in addresses)
					{
						if(ad.updateLastSendTime(toAddress1)==false)
						{
							//未登録メールアドレスの場合の処理
							ad.addPerson("未登録",toAddress1);
						}
					}
					// With the reset option on, a successful send clears the address, title and
					// body.
					if(settingXML.useReset)
					{
						resetForm();
					}
					setStatus("送信が終了しました!!");
				}
				else
				{
					setStatus("送信できませんでした．");
					MessageBox.Show("smtpサーバの設定を確かめてください．プロバイダによっては携帯電話のアドレスからの送信が不可能な場合があります．プロバイダから与えられたアドレスを携帯電話のアドレスとして設定してみてください");
					setStatus(errorMessage);
					toOnForm();
				}
			}
			else
			{
				setStatus("サーバあるいはパスワードが間違っているため送信を中止しました．");
				toOnForm();
			}
			toOnForm();
		}


		/// <summary>
		/// メールの本文とタイトルを読み込んで文字数(数値)をバイト表示する
		/// </summary>
		public void showByte()
		{
			// Counts the title and body as Shift_JIS bytes. For example, the title "abc" is 3
			// bytes and a body of two full-width characters is 4 bytes, so the status shows
			// 7[バイト]. Each line break counts as 2 bytes.
			int count=0;
			//タイトルを調べて表示
			byte[] byteNum=System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(textBoxTitle.Text);
			count+=byteNum.Length;

			//本文を調べて表示
			byteNum=System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(textBoxBody.Text);
			count+=byteNum.Length;

			setStatus(count+"[バイト]");
		}

		private void buttonSign_Click(object sender, System.EventArgs e)
		{
			SettingXML settingXML=new SettingXML();
			settingXML.filename="mms.xml";
			// The signature is appended on a new line at the end of the body, wherever the caret
			// is.
			textBoxBody.AppendText("\r\n"+settingXML.signiture);
		}


		private void textBoxTitle_TextChanged(object sender, System.EventArgs e)
		{
			showByte();
		}

		private void buttonEnd_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}
		/// <summary>
		/// Rebuilds the preview on every tab switch, including a switch back to the edit tab.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//テキストボックス内の文字をプレビュー内で表示する
			//絵文字対応,

			EmojiConverter emc=new EmojiConverter();
			// The preview uses text2html, not the text2Emoji conversion used for sending.
			string mailTitleHTML=emc.text2html(textBoxTitle.Text);
			string textForMailHTML=emc.text2html(textBoxBody.Text);
		
			//改行を<BR>に
			textForMailHTML=Regex.Replace(textForMailHTML,"\n","<BR>");
			// Puts the title in bold above a rule and the body below it, inside a single bordered
			// table cell. The page declares UTF-8 to match the encoding the file is written in.
			string bodyOfMail="<html "
				+"xmlns:o=\"urn:schemas-microsoft-com:office:office\""
				+"xmlns:w=\"urn:schemas-microsoft-com:office:word\""
				+"xmlns=\"http://www.w3.org/TR/REC-html40\">"

				+"<head>"
				+"<meta http-equiv=\"Content-Type\"content=\"text/html; charset=UTF-8\">"
	
				+"</head>"

				+"<body lang=JA style='tab-interval:42.0pt;text-justify-trim:punctuation'>"

				+"<div class=Section1 style='layout-grid:18.0pt'>"

				+"<table class=MsoTableGrid border=1 cellspacing=0 cellpadding=0 "
				+"style='border-collapse:collapse;border:none;mso-border-alt:solid windowtext .5pt; "
				+"mso-yfti-tbllook:480;mso-padding-alt:0mm 5.4pt 0mm 5.4pt;mso-border-insideh: "
				+".5pt solid windowtext;mso-border-insidev:.5pt solid windowtext'> "
				+"<tr style='mso-yfti-irow:0;mso-yfti-firstrow:yes;mso-yfti-lastrow:yes;  "
				+"height:40.75pt'>  "

				+"<td width=201 valign=top style='width:150.8pt;border:solid windowtext 1.0pt;  "
				+"mso-border-alt:solid windowtext .5pt;padding:0mm 5.4pt 0mm 5.4pt;height:40.75pt'>  "
				+"<p class=MsoNormal><span style='font-family:\"ＭＳ Ｐ明朝\";mso-ascii-font-family:"
				+"Century;mso-hansi-font-family:Century'><B>"

				+mailTitleHTML+"</B><HR>"
				+textForMailHTML

				+"</span></p> "

				+"</td>"
				+"</tr>"
				+"</table>"
				+"</div>"
				+"</body>"
				+"</html>";

			//メール本文をhtmlに変換
			StreamWriter stream=new StreamWriter(@"tmp\mail.htm",false,System.Text.Encoding.UTF8);
			// The file is written relative to the current directory but loaded from the startup
			// folder, so both paths name the same file only when those folders match.
			stream.WriteLine(bodyOfMail);
			stream.Close();
			showBrowser(Application.StartupPath+@"\"+@"tmp\mail.htm");
		}
		/// <summary>
		/// Navigates the embedded browser to a path or URL. The flags argument is passed as 0, and
		/// the target frame, post data and headers as empty strings.
		/// </summary>
		public void showBrowser(String url)
		{
			//プレビュー画面のセット
			object NULL_VALUE = 0;
			object STRING_NULL_VALUE = "";

			axWebBrowser1.Navigate(url,
				ref NULL_VALUE,
				ref STRING_NULL_VALUE,
				ref STRING_NULL_VALUE,
				ref STRING_NULL_VALUE);
		}
		private void menuItemSetting_Click(object sender, System.EventArgs e)
		{
			SettingForm settingForm=new SettingForm();
			settingForm.ShowDialog();
		}

		private void textBoxBody_TextChanged(object sender, System.EventArgs e)
		{
			showByte();
		}

		private void menuItemVersion_Click(object sender, System.EventArgs e)
		{
			VersionForm versionForm=new VersionForm();
			versionForm.ShowDialog();
		}

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			//フォームをクリアする
			resetForm();
		}



		/// <summary>
		/// Used by the Clear button, and after a successful send when the reset option is on.
		/// </summary>
		public void resetForm()
		{
			//フォームをクリアする
			//本文をクリアする
			textBoxBody.Clear();
			//タイトルをクリアする
			textBoxTitle.Clear();
			//宛先をクリアする
			textBoxToAddress.Clear();
		}
		/// <summary>
		/// Opens the address book without blocking and hands it this form through setMailForm. Any
		/// exception from creating or showing the address book is ignored.
		/// </summary>
		private void menuItemAddress_Click(object sender, System.EventArgs e)
		{
			try
			{
				AddressForm addressForm=new AddressForm();
				addressForm.setMailForm(this);
				addressForm.Show();
			}
			catch(Exception eee)
			{

			}
		}
		/// <summary>
		/// If getRecentAddress returns null, the items keep the text and visibility they had the
		/// last time the menu opened.
		/// </summary>
		private void contextMenuAtesaki_Popup(object sender, System.EventArgs e)
		{
			AddressForm addressForm=new AddressForm();
			//アドレス帳データベースのrecentAddress関数
			recentAddressRows=addressForm.getRecentAddress();
			if(recentAddressRows!=null)
			{
				// Only the items that get an address are shown.
				menuItemPop0.Visible=recentAddressRows.Length>0;
				menuItemPop1.Visible=recentAddressRows.Length>1;
				menuItemPop2.Visible=recentAddressRows.Length>2;
				menuItemPop3.Visible=recentAddressRows.Length>3;
				menuItemPop4.Visible=recentAddressRows.Length>4;
				try
				{
					// If fewer than five rows come back, the first missing index throws and is
					// swallowed, and the later items stay hidden.
					menuItemPop0.Text=recentAddressRows[0]["mailAddress"]+"("+recentAddressRows[0]["name"]+")";
					menuItemPop1.Text=recentAddressRows[1]["mailAddress"]+"("+recentAddressRows[1]["name"]+")";
					menuItemPop2.Text=recentAddressRows[2]["mailAddress"]+"("+recentAddressRows[2]["name"]+")";
					menuItemPop3.Text=recentAddressRows[3]["mailAddress"]+"("+recentAddressRows[3]["name"]+")";
					menuItemPop4.Text=recentAddressRows[4]["mailAddress"]+"("+recentAddressRows[4]["name"]+")";
				}
				catch(Exception ee)
				{}
			}
		}
		/// <summary>
		/// Appends an address, adding a comma separator unless the box is empty or already ends
		/// with one. For example, "a@x" plus "b@y" gives "a@x,b@y", and "a@x," plus "b@y" gives the
		/// same result.
		/// </summary>
		public void addToAddress(string address)
		{
			string toAddress=textBoxToAddress.Text;
			if(toAddress.Length!=0 && toAddress.EndsWith(","+"")==false)
			{
				//いっこまえがカンマでないなら
				toAddress+=",";//カンマを追加
			}
			textBoxToAddress.Text=toAddress+address;
		}
		/// <summary>
		/// Each pop handler adds the mailAddress column of its own row. Its menu item is visible
		/// only when that row exists.
		/// </summary>
		private void menuItemPop0_Click(object sender, System.EventArgs e)
		{
			addToAddress((string)recentAddressRows[0]["mailAddress"]);
		}

		private void menuItemPop1_Click(object sender, System.EventArgs e)
		{
			addToAddress((string)recentAddressRows[1]["mailAddress"]);
		}

		private void menuItemPop2_Click(object sender, System.EventArgs e)
		{
			addToAddress((string)recentAddressRows[2]["mailAddress"]);
		}

		private void menuItemPop3_Click(object sender, System.EventArgs e)
		{
			addToAddress((string)recentAddressRows[3]["mailAddress"]);
		}

		private void menuItemPop4_Click(object sender, System.EventArgs e)
		{
			addToAddress((string)recentAddressRows[4]["mailAddress"]);
		}

		private void buttonEmoji_Click(object sender, System.EventArgs e)
		{
			EmojiForm emojiForm=new EmojiForm();
			emojiForm.setMainForm(this);
			emojiForm.Show();
		}
		
		/// <summary>
		/// Assigning SelectedText replaces the current selection, or inserts at the caret, in
		/// whichever box was entered last.
		/// </summary>
		public void addEmojiCode(string code)
		{
			if(b_SubjectOrBoby)//タイトルか本文のどっちが入力されていたか?
			{
				textBoxBody.SelectedText=code;
			}
			else
			{
				textBoxTitle.SelectedText=code;
			}

		}

		private void textBoxTitle_Enter(object sender, System.EventArgs e)
		{
			b_SubjectOrBoby=false;
		}

		private void textBoxBody_Enter(object sender, System.EventArgs e)
		{
			b_SubjectOrBoby=true;
		}

		/// <summary>
		/// Recursively deletes the tmp folder together with the preview files written during the
		/// session.
		/// </summary>
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			string currentDir=Application.StartupPath;
			string tmpDir=currentDir+@"\tmp";

			if(Directory.Exists(tmpDir)==true)
			{
				Directory.Delete(tmpDir,true);
			}
		}

		/// <summary>
		/// The splash screen is shown first and closed at the end, so it covers all of the setup
		/// below, which runs before the main window first appears.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			DateTime dt=DateTime.Now;

			SplashForm splashForm=new SplashForm();
			splashForm.Show();
			splashForm.Update();

			string currentDir=Application.StartupPath;
			string tmpDir=currentDir+@"\tmp";

			//tmpフォルダが存在していたら削除
			if(Directory.Exists(tmpDir)==true)
			{
				Directory.Delete(tmpDir,true);
			}
			//フォルダの作成
			Directory.CreateDirectory(tmpDir);

			//プレビューの初期化
			StreamWriter sw=new StreamWriter(@"tmp\test.html");
			sw.WriteLine("<html><body>test</body></html>");
			sw.Flush();
			sw.Close();

			splashForm.showBrowser(@"tmp\test.html");

			// bssetting2.bat serves as a marker: it is created only after both Shell calls return
			// without an exception, so registration repeats on every start until that copy
			// succeeds. Shell is called with wait set to false, so the copy does not wait for the
			// batch file or regsvr32 to finish.
			if(File.Exists("bssetting2.bat")==false)
			{
				//各マシンのレジストリにインストール
				try
				{
					string bssetting="\""+Application.StartupPath+"\\bssetting.bat"+"\"";
					Microsoft.VisualBasic.Interaction.Shell(bssetting,AppWinStyle.MinimizedNoFocus,false,-1);
					// The -s switch makes regsvr32 register the DLL silently, and the window is
					// hidden.
					Microsoft.VisualBasic.Interaction.Shell(@"regsvr32 -s %windir%\system32\basp21.dll",AppWinStyle.Hide,false,-1);
					File.Copy("bssetting.bat","bssetting2.bat",true);
				}
				catch(System.Exception e1)
				{
				}
			}
			// Keeps the splash screen up for at least five seconds in total. If setup took 1200
			// ms, the thread sleeps 3800 ms; if setup took longer than 5000 ms, there is no sleep.
			TimeSpan ts3=DateTime.Now-dt;
			int span=5000-(int)ts3.TotalMilliseconds;
			if(span>0)
			{
				splashForm.Update();
				System.Threading.Thread.Sleep(span);//5秒
			}
			splashForm.Close();
		}

		private void menuItemHistory_Click(object sender, System.EventArgs e)
		{
			try
			{
			HistoryForm historyForm=new HistoryForm();
			historyForm.Show();
			}
			catch(Exception e1)
			{}
		}
		/// <summary>
		/// Disables the three text boxes and all five buttons, and toOnForm reverses exactly these.
		/// The menus are not touched.
		/// </summary>
		private void toOffForm()
		{
			textBoxToAddress.Enabled=false;
			textBoxBody.Enabled=false;
			textBoxTitle.Enabled=false;
			buttonClear.Enabled=false;
			buttonEmoji.Enabled=false;
			buttonEnd.Enabled=false;
			buttonSend.Enabled=false;
			buttonSign.Enabled=false;
		}
		private void toOnForm()
		{
			textBoxToAddress.Enabled=true;
			textBoxBody.Enabled=true;
			textBoxTitle.Enabled=true;
			buttonClear.Enabled=true;
			buttonEmoji.Enabled=true;
			buttonEnd.Enabled=true;
			buttonSend.Enabled=true;
			buttonSign.Enabled=true;
		}
		/// <summary>
		/// Replaces all existing links with one that covers the whole new text and carries url as
		/// LinkData, which linkLabel1_LinkClicked reads.
		/// </summary>
		private void setLinkLabel(string printString,string url)
		{
			linkLabel1.Text=printString;
			this.linkLabel1.Links.Clear();
			this.linkLabel1.Links.Add(0,this.linkLabel1.Text.Length,url);
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			linkLabel1.Links[linkLabel1.Links.IndexOf(e.Link)].Visited=true;//リンクを開いたら色を変える。
			string url=e.Link.LinkData.ToString();
			// Only http and https links are started through the shell. Any other LinkData, such as
			// an unexpected value from the version query, is ignored.
			if(url.StartsWith("http://") || url.StartsWith("https://"))
			{
				System.Diagnostics.Process.Start(url);//webページを開く。
			}
		}

		/// <summary>
		/// The help file is looked up relative to the current directory. If it is missing, nothing
		/// happens.
		/// </summary>
		private void menuItemShowHelp_Click(object sender, System.EventArgs e)
		{
			string helpFileName = "mmsHTMLHelp.chm";
			if(System.IO.File.Exists(helpFileName)==true)
			{
// HELP メソッドを呼び出して表示する
				Help.ShowHelp(this, helpFileName);
			}
		}
	}
}
