/*
 * Keeps a list of sent mail messages in a data table. The table is loaded from an XML file when
 * the form is built, and written back after each added row and when the form closes. addHistory
 * appends a row with the recipient, subject, body and a timestamp, then saves. Clicking the grid
 * turns the current row into an HTML page, writes it to a temp file and shows it in the embedded
 * browser. The Delete key removes the current row after a prompt, and that removal reaches the
 * file only at the next save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Text;
using System.IO;

namespace MobileMailService3
{
	public class HistoryForm : System.Windows.Forms.Form
	{
		private System.Data.DataSet dataSetHistory;
		private System.Windows.Forms.DataGrid dataGridHistory;
		private System.Data.DataTable dataTableHistory;
		private System.Data.DataColumn dataColumnNo;
		private System.Data.DataColumn dataColumnTo;
		private System.Data.DataColumn dataColumnSubject;
		private System.Data.DataColumn dataColumnBody;
		private System.Data.DataColumn dataColumnDate;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnNo;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnTo;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnSubject;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnBody;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnDate;
		/// <summary>
		/// A relative path, so it resolves against the process's current directory.
		/// </summary>
		private string filename = "history.xml";
		/// <summary>
		/// Set only by load when reading fails. Once it is true, save returns at once, so a file
		/// that could not be read is not overwritten with a partial list.
		/// </summary>
		private bool readError = false;
		private System.Windows.Forms.Panel panel1;
		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public HistoryForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// Must follow InitializeComponent, because load fills the data set and table that
			// method creates.
			load();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HistoryForm));
			this.dataSetHistory = new System.Data.DataSet();
			this.dataTableHistory = new System.Data.DataTable();
			this.dataColumnNo = new System.Data.DataColumn();
			this.dataColumnTo = new System.Data.DataColumn();
			this.dataColumnSubject = new System.Data.DataColumn();
			this.dataColumnBody = new System.Data.DataColumn();
			this.dataColumnDate = new System.Data.DataColumn();
			this.dataGridHistory = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumnNo = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnTo = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnSubject = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnBody = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnDate = new System.Windows.Forms.DataGridTextBoxColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.dataSetHistory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableHistory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridHistory)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataSetHistory
			// 
			this.dataSetHistory.DataSetName = "NewDataSet";
			this.dataSetHistory.Locale = new System.Globalization.CultureInfo("ja-JP");
			this.dataSetHistory.Tables.AddRange(new System.Data.DataTable[] {
																				this.dataTableHistory});
			// 
			// dataTableHistory
			// 
			this.dataTableHistory.Columns.AddRange(new System.Data.DataColumn[] {
																					this.dataColumnNo,
																					this.dataColumnTo,
																					this.dataColumnSubject,
																					this.dataColumnBody,
																					this.dataColumnDate});
			this.dataTableHistory.TableName = "HistoryTable";
			// 
			// dataColumnNo
			// 
			this.dataColumnNo.AllowDBNull = false;
			this.dataColumnNo.AutoIncrement = true;
			this.dataColumnNo.AutoIncrementSeed = 1;
			this.dataColumnNo.ColumnName = "No";
			this.dataColumnNo.DataType = typeof(int);
			// 
			// dataColumnTo
			// 
			this.dataColumnTo.ColumnName = "To";
			// 
			// dataColumnSubject
			// 
			this.dataColumnSubject.ColumnName = "Subject";
			// 
			// dataColumnBody
			// 
			this.dataColumnBody.ColumnName = "Body";
			// 
			// dataColumnDate
			// 
			this.dataColumnDate.ColumnName = "Date";
			this.dataColumnDate.DataType = typeof(System.DateTime);
			// 
			// dataGridHistory
			// 
			this.dataGridHistory.AlternatingBackColor = System.Drawing.Color.GhostWhite;
			this.dataGridHistory.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.dataGridHistory.BackColor = System.Drawing.Color.GhostWhite;
			this.dataGridHistory.BackgroundColor = System.Drawing.Color.Lavender;
			this.dataGridHistory.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridHistory.CaptionBackColor = System.Drawing.Color.RoyalBlue;
			this.dataGridHistory.CaptionForeColor = System.Drawing.Color.White;
			this.dataGridHistory.DataMember = "HistoryTable";
			this.dataGridHistory.DataSource = this.dataSetHistory;
			this.dataGridHistory.FlatMode = true;
			this.dataGridHistory.Font = new System.Drawing.Font("Tahoma", 8F);
			this.dataGridHistory.ForeColor = System.Drawing.Color.MidnightBlue;
			this.dataGridHistory.GridLineColor = System.Drawing.Color.RoyalBlue;
			this.dataGridHistory.HeaderBackColor = System.Drawing.Color.MidnightBlue;
			this.dataGridHistory.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.dataGridHistory.HeaderForeColor = System.Drawing.Color.Lavender;
			this.dataGridHistory.LinkColor = System.Drawing.Color.Teal;
			this.dataGridHistory.Name = "dataGridHistory";
			this.dataGridHistory.ParentRowsBackColor = System.Drawing.Color.Lavender;
			this.dataGridHistory.ParentRowsForeColor = System.Drawing.Color.MidnightBlue;
			this.dataGridHistory.ReadOnly = true;
			this.dataGridHistory.SelectionBackColor = System.Drawing.Color.Teal;
			this.dataGridHistory.SelectionForeColor = System.Drawing.Color.PaleGreen;
			this.dataGridHistory.Size = new System.Drawing.Size(416, 317);
			this.dataGridHistory.TabIndex = 0;
			this.dataGridHistory.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										this.dataGridTableStyle1});
			this.dataGridHistory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridHistory_KeyDown);
			this.dataGridHistory.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridHistory_MouseDown);
			this.dataGridHistory.Click += new System.EventHandler(this.dataGridHistory_Click);
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.dataGridHistory;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												 this.dataGridTextBoxColumnNo,
																												 this.dataGridTextBoxColumnTo,
																												 this.dataGridTextBoxColumnSubject,
																												 this.dataGridTextBoxColumnBody,
																												 this.dataGridTextBoxColumnDate});
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "HistoryTable";
			this.dataGridTableStyle1.ReadOnly = true;
			// 
			// dataGridTextBoxColumnNo
			// 
			this.dataGridTextBoxColumnNo.Format = "";
			this.dataGridTextBoxColumnNo.FormatInfo = null;
			this.dataGridTextBoxColumnNo.HeaderText = "No";
			this.dataGridTextBoxColumnNo.MappingName = "No";
			this.dataGridTextBoxColumnNo.ReadOnly = true;
			this.dataGridTextBoxColumnNo.Width = 75;
			// 
			// dataGridTextBoxColumnTo
			// 
			this.dataGridTextBoxColumnTo.Format = "";
			this.dataGridTextBoxColumnTo.FormatInfo = null;
			this.dataGridTextBoxColumnTo.HeaderText = "あて先";
			this.dataGridTextBoxColumnTo.MappingName = "To";
			this.dataGridTextBoxColumnTo.ReadOnly = true;
			this.dataGridTextBoxColumnTo.Width = 75;
			// 
			// dataGridTextBoxColumnSubject
			// 
			this.dataGridTextBoxColumnSubject.Format = "";
			this.dataGridTextBoxColumnSubject.FormatInfo = null;
			this.dataGridTextBoxColumnSubject.HeaderText = "タイトル";
			this.dataGridTextBoxColumnSubject.MappingName = "Subject";
			this.dataGridTextBoxColumnSubject.ReadOnly = true;
			this.dataGridTextBoxColumnSubject.Width = 75;
			// 
			// dataGridTextBoxColumnBody
			// 
			this.dataGridTextBoxColumnBody.Format = "";
			this.dataGridTextBoxColumnBody.FormatInfo = null;
			this.dataGridTextBoxColumnBody.HeaderText = "本文";
			this.dataGridTextBoxColumnBody.MappingName = "Body";
			this.dataGridTextBoxColumnBody.ReadOnly = true;
			this.dataGridTextBoxColumnBody.Width = 75;
			// 
			// dataGridTextBoxColumnDate
			// 
			this.dataGridTextBoxColumnDate.Format = "";
			this.dataGridTextBoxColumnDate.FormatInfo = null;
			this.dataGridTextBoxColumnDate.HeaderText = "送信日時";
			this.dataGridTextBoxColumnDate.MappingName = "Date";
			this.dataGridTextBoxColumnDate.ReadOnly = true;
			this.dataGridTextBoxColumnDate.Width = 75;
			// 
			// panel1
			// 
			this.panel1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.axWebBrowser1});
			this.panel1.Location = new System.Drawing.Point(0, 317);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(416, 141);
			this.panel1.TabIndex = 2;
			// 
			// axWebBrowser1
			// 
			this.axWebBrowser1.ContainingControl = this;
			this.axWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axWebBrowser1.Enabled = true;
			this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			this.axWebBrowser1.Size = new System.Drawing.Size(416, 141);
			this.axWebBrowser1.TabIndex = 2;
			// 
			// HistoryForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(416, 450);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.dataGridHistory});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "HistoryForm";
			this.Text = "送信履歴ウインドウ";
			this.Resize += new System.EventHandler(this.HistoryForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.HistoryForm_Closing);
			this.Load += new System.EventHandler(this.HistoryForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataSetHistory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableHistory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridHistory)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		private void save()
		{
			if (readError) return;
			// FileMode.Create truncates an existing file, so the file holds only what this write
			// produces.
			using (FileStream fs = new FileStream(filename,FileMode.Create)){
			XmlTextWriter xw = new XmlTextWriter(fs,System.Text.Encoding.UTF8);
			xw.Formatting = Formatting.Indented;
			dataSetHistory.WriteXml(xw);
			xw.Close();
			}
		}

		private void load()
		{
			// A missing file leaves the list empty. A read error keeps whatever rows were read, and
			// save then leaves the file as it is.
			try
			{
				System.IO.FileInfo fInfo = new System.IO.FileInfo(filename);
				if (fInfo.Exists){
					using (FileStream fs = new FileStream(filename,FileMode.Open)){
					XmlTextReader xr = new XmlTextReader(fs);
					// With no resolver, the reader does not fetch external DTDs or entities named
					// in the file.
					xr.XmlResolver = null;
					dataSetHistory.ReadXml(xr);
					xr.Close();
					}
				}
			} 
			catch 
			{
				readError = true;
			}
		}

		public void addHistory(string to,string subject,string body)
		{
			DataRow dr = dataSetHistory.Tables["HistoryTable"].NewRow();
			dr["To"] = to;
			dr["Subject"] = subject;
			dr["Body"] = body;
			// Stored as a sortable "yyyy-MM-ddTHH:mm:ss" string. The Date column is typed
			// DateTime, so the table converts it back on assignment.
			dr["Date"] = DateTime.Now.ToString("s");

			// No is filled by auto-increment starting at 1. Every added row is saved to disk at
			// once.
			dataSetHistory.Tables["HistoryTable"].Rows.Add(dr);
			save();
		}

		private void HistoryForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			save();
		}

		private void HistoryForm_Resize(object sender, System.EventArgs e)
		{
			try
			{
				int w;
				// Columns are split by fixed shares of the width minus 40. For a 416-pixel grid, w
				// is 376: No gets 0 and is hidden, To, Subject and Date get 75 each, and Body gets
				// 150.
				w = dataGridHistory.Width - 40;
				dataGridTextBoxColumnNo.Width = (int)(w*0.0);
				dataGridTextBoxColumnTo.Width = (int)(w*0.2);
				dataGridTextBoxColumnSubject.Width = (int)(w*0.2);
				dataGridTextBoxColumnBody.Width = (int)(w*0.4);
				dataGridTextBoxColumnDate.Width = (int)(w*0.2); 
			} 
			catch 
			{
			}
		}

		private void HistoryForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Sizes the columns once at first show, before any Resize event has fired.
				HistoryForm_Resize(sender ,e);
			}
			catch
			{
			}
		}

		private void dataGridHistory_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void showPreview()
		{
			// Only IndexOutOfRangeException is caught, which Current raises when the table has no
			// rows. Any other error propagates to the caller.
			try{
			// Column lookup by name ignores case when only one column matches, so "subject" finds
			// the Subject column. The row is the grid's current one, as sorted and shown.
			DataRowView row = (DataRowView)BindingContext[dataSetHistory, "HistoryTable"].Current;
			string subject = (string)row["subject"];
			string body = (string)row["body"];
			// 全てのモバイルメールに共通な表記で表現されたファイルを取り出す
			string text = subject + body;
			EmojiForm ef = new EmojiForm();
			// Looks for markers {#1} through {#166} in the subject and body together. For example,
			// text containing {#12} leads to getImage("12"), which runs before text2html builds
			// the HTML.
			for(int i=1;i<=166;i++){
				string symbol = "{#"+i.ToString()+"}" ;
				if(text.IndexOf(symbol) >= 0) {
					ef.getImage(i.ToString());
				}
			}

			EmojiConverter ecv = new EmojiConverter();
			string subject2 = ecv.text2html(subject);
			string body2 = ecv.text2html(body);
			// Only the body's newlines become <BR>; the subject is used as converted.
			body2 = System.Text.RegularExpressions.Regex.Replace(body2,"\n","<BR>");

			string html;
			html = 
				"<html xmlns:o=\"urn:schemas-microsoft-com:office:office\"" +
				"xmlns:w=\"urn:schemas-microsoft-com:office:word\"" +
				"xmlns=\"http://www.w3.org/TR/REC-html40\">" +
				"<head><meta http-equiv=\"Content-Type\"" +
				"content=\"text/html; charset=UTF-8\"></head>" +
				"<body lang=JA style='tab-interval:42.0pt;text-justify-trim:punctuation'>" +
				"<div class=Section1 style='layout-grid:18.0pt'>" +
				"<table class=MsoTableGrid border=1 cellspacing=0 cellpadding=0 " +
				"style='border-collapse:collapse;border:none;mso-border-alt:solid windowtext .5pt; " +
				"mso-yfti-tbllook:480;mso-padding-alt:0mm 5.4pt 0mm 5.4pt;mso-border-insideh: " +
				".5pt solid windowtext;mso-border-insidev:.5pt solid windowtext'> " +
				"<tr style='mso-yfti-irow:0;mso-yfti-firstrow:yes;mso-yfti-lastrow:yes; " +
				" height:40.75pt'> " +
				" <td width=201 valign=top style='width:150.8pt;border:solid windowtext 1.0pt; " +
				" mso-border-alt:solid windowtext .5pt;padding:0mm 5.4pt 0mm 5.4pt;height:40.75pt'> " +
				" <p class=MsoNormal><span style='font-family:\"ＭＳ Ｐ明朝\";mso-ascii-font-family:Century;mso-hansi-font-family:Century'>" +
				"<B>" + subject2 + "</B>" +
				"<HR>" + 
				body2 +
				"</span></p> " +
				"</td></tr></table></div></body></html>";

			// Written relative to the current directory but opened from the startup folder. The
			// preview therefore needs a tmp folder there and the two folders to be the same.
			StreamWriter sw = new StreamWriter("tmp\\his.htm");
			sw.WriteLine(html);
			sw.Close();
			showBrowser(Application.StartupPath+"\\tmp\\his.htm");
			}catch(System.IndexOutOfRangeException){
			} 

		}

		public void showBrowser(String url) {
			// Flags are passed as 0, and the target frame, post data and headers are passed as
			// empty strings.
			object missing = 0;
			object obj = "";
			axWebBrowser1.Navigate(url, ref missing, ref obj, ref obj, ref obj);
		}

		private void deleteHistory()
		{
			try{
			DataRowView row = (DataRowView)BindingContext[dataSetHistory, "HistoryTable"].Current;
			DialogResult dr = MessageBox.Show((string)row["subject"]+"を削除しますか?","送信履歴の削除",MessageBoxButtons.YesNo, MessageBoxIcon.Question );
			if(dr == DialogResult.Yes){
				// Only marks the row deleted in memory. The file changes at the next addHistory or
				// when the form closes.
				row.Delete();
			}
			}catch(System.IndexOutOfRangeException){
			}
		}

		private void dataGridHistory_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the preview from whichever row is current after the click.
			showPreview();
		}

		private void dataGridHistory_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only the Delete key is handled; all other keys fall through with no action here.
			switch(e.KeyCode){
				case Keys.Delete:
					this.deleteHistory();
					break;
				default:
					break;
			}
		}
	}
}
