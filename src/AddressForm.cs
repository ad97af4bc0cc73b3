/*
 * Keeps an address book of names and mail addresses in a DataSet, shows it in a grid, and stores
 * it in address.xml in the working directory. The constructor builds the controls and the table
 * schema, then reads the file. The file is rewritten when a person is added, when a send time is
 * updated, or when the form closes, unless reading failed. Clicking a row shows that person and
 * enables the buttons. Double-click, Enter or the send button passes the current row's address to
 * the MainForm given through setMailForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace MobileMailService3
{
	public class AddressForm : System.Windows.Forms.Form{
		/// <summary>
		/// メールアドレスのデータが入る
		/// </summary>
		private System.Data.DataSet dataSetAddress;

		/// <summary>
		/// メールアドレスのデータが入る
		/// </summary>
		private System.Data.DataTable dataAddressTable;

		/// <summary>
		/// データを表示するフォーム
		/// </summary>
		private System.Windows.Forms.DataGrid dataGridAddress;

		private System.Data.DataColumn dataColumnNo;
		private System.Data.DataColumn dataColumnName;
		private System.Data.DataColumn dataColumnAddress;
		private System.Data.DataColumn dataColumnLastSend;

		/// <summary>
		/// DataGridでデータを表示するための設定
		/// </summary>
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn4;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private MainForm mf;
		/// <summary>
		/// Set when reading address.xml throws. While it is true, save returns at once, so a list
		/// that was only partly read never replaces the file on disk.
		/// </summary>
		private bool readError=false;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonSend,buttonDelete;

		private System.ComponentModel.Container components = null;

		public AddressForm()
		{
			// InitializeComponent must run first, because load fills the DataSet and table that it
			// creates.
			InitializeComponent();
			// アドレスを読み込む
			this.load();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if (components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent(){
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddressForm));
			this.dataSetAddress = new System.Data.DataSet();
			this.dataAddressTable = new System.Data.DataTable();
			this.dataColumnNo = new System.Data.DataColumn();
			this.dataColumnName = new System.Data.DataColumn();
			this.dataColumnAddress = new System.Data.DataColumn();
			this.dataColumnLastSend = new System.Data.DataColumn();
			this.dataGridAddress = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonSend = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataSetAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataAddressTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridAddress)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			//
			// dataSetAddress
			//
			this.dataSetAddress.DataSetName = "NewDataSet";
			this.dataSetAddress.Locale = new System.Globalization.CultureInfo("ja-JP");
			this.dataSetAddress.Tables.AddRange(new System.Data.DataTable[] {this.dataAddressTable});
			//
			// dataAddressTable
			//
			this.dataAddressTable.Columns.AddRange(new System.Data.DataColumn[] {
																					this.dataColumnNo,
																					this.dataColumnName,
																					this.dataColumnAddress,
																					this.dataColumnLastSend});
			this.dataAddressTable.Constraints.AddRange(new System.Data.Constraint[] {
																						 new System.Data.UniqueConstraint("Constraint1", new string[] {
																																						   "no"}, false)});
			this.dataAddressTable.TableName = "TableAddress";
			//
			// dataColumnNo
			//
			this.dataColumnNo.AutoIncrement = true;
			this.dataColumnNo.AutoIncrementSeed = 1;
			this.dataColumnNo.Caption = "No";
			this.dataColumnNo.ColumnName = "no";
			this.dataColumnNo.DataType = typeof(int);
			//
			// dataColumnName
			//
			this.dataColumnName.Caption = "columnName";
			this.dataColumnName.ColumnName = "name";
			//
			// dataColumnAddress
			//
			this.dataColumnAddress.Caption = "ColumnAddress";
			this.dataColumnAddress.ColumnName = "mailAddress";
			//
			// dataColumnLastSend
			//
			this.dataColumnLastSend.Caption = "ColumnLastSend";
			this.dataColumnLastSend.ColumnName = "lastSendTime";
			this.dataColumnLastSend.DataType = typeof(System.DateTime);
			this.dataColumnLastSend.DefaultValue = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			//
			// dataGridAddress
			//
			this.dataGridAddress.AlternatingBackColor = System.Drawing.Color.GhostWhite;
			this.dataGridAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridAddress.BackColor = System.Drawing.Color.GhostWhite;
			this.dataGridAddress.BackgroundColor = System.Drawing.Color.Lavender;
			this.dataGridAddress.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridAddress.CaptionBackColor = System.Drawing.Color.RoyalBlue;
			this.dataGridAddress.CaptionForeColor = System.Drawing.Color.White;
			this.dataGridAddress.DataMember = "TableAddress";
			this.dataGridAddress.DataSource = this.dataSetAddress;
			this.dataGridAddress.FlatMode = true;
			this.dataGridAddress.Font = new System.Drawing.Font("Tahoma", 8F);
			this.dataGridAddress.ForeColor = System.Drawing.Color.MidnightBlue;
			this.dataGridAddress.GridLineColor = System.Drawing.Color.RoyalBlue;
			this.dataGridAddress.HeaderBackColor = System.Drawing.Color.MidnightBlue;
			this.dataGridAddress.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.dataGridAddress.HeaderForeColor = System.Drawing.Color.Lavender;
			this.dataGridAddress.LinkColor = System.Drawing.Color.Teal;
			this.dataGridAddress.Location = new System.Drawing.Point(0, 35);
			this.dataGridAddress.Name = "dataGridAddress";
			this.dataGridAddress.ParentRowsBackColor = System.Drawing.Color.Lavender;
			this.dataGridAddress.ParentRowsForeColor = System.Drawing.Color.MidnightBlue;
			this.dataGridAddress.SelectionBackColor = System.Drawing.Color.Teal;
			this.dataGridAddress.SelectionForeColor = System.Drawing.Color.PaleGreen;
			this.dataGridAddress.Size = new System.Drawing.Size(438, 345);
			this.dataGridAddress.TabIndex = 0;
			this.dataGridAddress.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										this.dataGridTableStyle1});
			this.dataGridAddress.Click += new System.EventHandler(this.dataGridAddress_Click);
			this.dataGridAddress.DoubleClick += new System.EventHandler(this.dataGridAddress_DoubleClick);
			this.dataGridAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridAddress_KeyDown);
			this.dataGridAddress.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridAddress_MouseDown);
			//
			// dataGridTableStyle1
			//
			this.dataGridTableStyle1.DataGrid = this.dataGridAddress;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												   this.dataGridTextBoxColumn1,
																												   this.dataGridTextBoxColumn2,
																												   this.dataGridTextBoxColumn3,
																												   this.dataGridTextBoxColumn4});
			this.dataGridTableStyle1.HeaderFont = new System.Drawing.Font("MS UI Gothic", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "TableAddress";
			//
			// dataGridTextBoxColumn1
			//
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.HeaderText = "No";
			this.dataGridTextBoxColumn1.MappingName = "no";
			this.dataGridTextBoxColumn1.NullText = "Needless to input";
			this.dataGridTextBoxColumn1.ReadOnly = true;
			this.dataGridTextBoxColumn1.Width = 0;
			//
			// dataGridTextBoxColumn2
			//
			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			this.dataGridTextBoxColumn2.HeaderText = "Name";
			this.dataGridTextBoxColumn2.MappingName = "name";
			this.dataGridTextBoxColumn2.NullText = "Input name Here";
			this.dataGridTextBoxColumn2.Width = 150;
			//
			// dataGridTextBoxColumn3
			//
			this.dataGridTextBoxColumn3.Format = "";
			this.dataGridTextBoxColumn3.FormatInfo = null;
			this.dataGridTextBoxColumn3.HeaderText = "Mail Address";
			this.dataGridTextBoxColumn3.MappingName = "mailAddress";
			this.dataGridTextBoxColumn3.NullText = "Imput MailAddress Here";
			this.dataGridTextBoxColumn3.Width = 260;
			//
			// dataGridTextBoxColumn4
			//
			this.dataGridTextBoxColumn4.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumn4.Format = "";
			this.dataGridTextBoxColumn4.FormatInfo = null;
			this.dataGridTextBoxColumn4.HeaderText = "Time";
			this.dataGridTextBoxColumn4.MappingName = "lastSendTime";
			this.dataGridTextBoxColumn4.NullText = "";
			this.dataGridTextBoxColumn4.ReadOnly = true;
			this.dataGridTextBoxColumn4.Width = 75;
			//
			// panel1
			//
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label1});
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(438, 35);
			this.panel1.TabIndex = 1;
			//
			// label1
			//
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label1.Location = new System.Drawing.Point(0, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(235, 28);
			this.label1.TabIndex = 0;
			this.label1.Text = "送信→左側のグレー列をダブルクリック";
			//
			// panel2
			//
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.buttonDelete,
																				 this.buttonSend,
																				 this.label3});
			this.panel2.Location = new System.Drawing.Point(0, 387);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(438, 42);
			this.panel2.TabIndex = 2;
			//
			// buttonDelete
			//
			this.buttonDelete.Enabled = false;
			this.buttonDelete.Location = new System.Drawing.Point(369, 7);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(57, 28);
			this.buttonDelete.TabIndex = 2;
			this.buttonDelete.Text = "削除する";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			//
			// buttonSend
			//
			this.buttonSend.Enabled = false;
			this.buttonSend.Location = new System.Drawing.Point(305, 7);
			this.buttonSend.Name = "buttonSend";
			this.buttonSend.Size = new System.Drawing.Size(57, 28);
			this.buttonSend.TabIndex = 1;
			this.buttonSend.Text = "送信する";
			this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(6, 14);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(293, 14);
			this.label3.TabIndex = 0;
			//
			// AddressForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(438, 429);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel2,
																		  this.panel1,
																		  this.dataGridAddress});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AddressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "アドレス帳";
			this.Load += new System.EventHandler(this.AddressForm_Load);
			this.Resize += new System.EventHandler(this.AddressForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AddressForm_Closing);
			((System.ComponentModel.ISupportInitialize)(this.dataSetAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataAddressTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridAddress)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		// アドレスの保存先決定
		private void save(){
			string filename = "address.xml";
			if(readError) return;
			// FileMode.Create truncates any existing file, so the file ends up holding just the
			// rows the DataSet has now. Rows marked deleted are not written.
			using(FileStream fs=new FileStream(filename,FileMode.Create)){
			XmlTextWriter xw=new XmlTextWriter(fs,System.Text.Encoding.UTF8);
			xw.Formatting=Formatting.Indented;
			dataSetAddress.WriteXml(xw);
			xw.Close();
			}
		}
		//アドレスの読み込み。
		private void load(){
			try{		
				string filename="address.xml";
				if(File.Exists(filename)){
					using(FileStream fs=new FileStream(filename,FileMode.Open)){
					XmlTextReader xr=new XmlTextReader(fs);
					dataSetAddress.ReadXml(xr);
					xr.Close();
					}
				}
			}catch(Exception e){
				// The form opens with whatever rows were read, and save leaves the file as it is.
				readError=true;
				return;
			}
		}

		/* =============================================================================
		 *   メールアドレスを入力できる最近使った順のアドレス帳を表示する。
		 * =============================================================================
		 */
		/// <summary>
		/// 最近使った人のリストを返す。
		/// </summary>
		/// <returns></returns>
		public System.Data.DataRow[] getRecentAddress(){
			DataRow[] dr;
			string filter="";
			string sort="lastSendTime DESC";
			try{
				// The empty filter selects every row. Rows with no stored time keep the 2000-01-01
				// default, so they sort after any later send time.
				dr=dataSetAddress.Tables[0].Select(filter,sort);
				return dr;
			}catch(Exception e){
				return null;
			}
		}
		/// <summary>
		/// 送信時間の更新
		/// </summary>
		/// <param name="address"></param>
		/// <returns></returns>
		public bool updateLastSendTime(string address){
			bool ret=false;
			try{
				// Single quotes are doubled so the address can sit inside the quoted filter, for
				// example a'b@x becomes mailAddress='a''b@x'. A null address becomes an
				// empty-string filter.
				DataRow[] dr=dataSetAddress.Tables[0].Select("mailAddress='" + (address ?? "").Replace("'", "''") + "'");
				foreach(DataRow row in dr) {
					// The DateTime column converts this sortable string. save runs once for each
					// matching row.
					row["lastSendTime"]=System.DateTime.Now.ToString("s");
					ret=true;
					this.save();
				}
				return ret;
			}catch(Exception e){
				return ret;
			}
		}

		/// <summary>
		/// 人の追加
		/// </summary>
		/// <param name="name"></param>
		/// <param name="address"></param>
		public void addPerson(string name,string address){
			try{
				DataRow row=dataSetAddress.Tables[0].NewRow();
				row["name"]=name;
				row["mailAddress"]=address;
				row["lastSendTime"]=System.DateTime.Now.ToString("s");
				// Adding the row gives it the next value of the auto-increment no column, which
				// starts at 1.
				dataSetAddress.Tables[0].Rows.Add(row);
				this.save();
			}catch(Exception e){

			}
		}
		private void dataGridAddress_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete) {
				return;
			}else if (e.KeyCode == Keys.Enter) {
				// Enter does the same as a double-click: it sends the current row's address to the
				// main form.
				this.dataGridAddress_DoubleClick(sender, e);
			}
		}
		private void AddressForm_Resize(object sender, System.EventArgs e){
			try{
				// The 40 pixels are kept back, and the rest is split 0/40/40/20 percent. For a
				// grid 438 wide, w is 398, giving widths 0, 159, 159 and 79, so the No column
				// stays hidden.
				int w=this.dataGridAddress.Width-40;
				this.dataGridTextBoxColumn1.Width=(int)(w*0.0);
				this.dataGridTextBoxColumn2.Width=(int)(w*0.4);
				this.dataGridTextBoxColumn3.Width=(int)(w*0.4);
				this.dataGridTextBoxColumn4.Width=(int)(w*0.2);
			}catch(Exception ex){
			}
		}
		private void AddressForm_Load(object sender, System.EventArgs e) {
			try{
				// Applies the proportional widths once at startup, replacing the fixed designer
				// widths.
				AddressForm_Resize(sender, e);
			}catch(Exception ex){
			}
		}
		private void AddressForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Saves on every close, which also keeps edits typed into the grid.
			this.save();
		}
		public void setMailForm(MainForm mf){
			this.mf=mf;
		}
		/// <summary>
		/// 選択した人を宛先欄に入れる
		/// </summary>
		private void addMainFormTo() {
			try {
				// Current is the row at the grid's binding position for TableAddress. If mf was
				// never set, or the address is null, the exception is caught and nothing happens.
				string address=(string)((DataRowView)this.BindingContext[this.dataSetAddress,"TableAddress"].Current)["mailAddress"];
				mf.addToAddress(address);
				this.mf.Activate();
			} catch (System.Exception ex) {
			}
		}

		/// <summary>
		/// 選択した人を削除する。
		/// </summary>
		private void deletePerson() {
			try {
				DataRowView row=(DataRowView)this.BindingContext[this.dataSetAddress,"TableAddress"].Current;
				if (MessageBox.Show(
					(string)row["name"]+ "を削除しますか?",
					"アドレス帳の削除",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question)== DialogResult.Yes) {
					// Delete only marks the row, and it leaves the file at the next save. Clearing
					// the label and the buttons returns the form to its state with nothing
					// selected.
					row.Delete();
					this.label3.Text="";
					this.buttonSend.Enabled=false;
					this.buttonDelete.Enabled=false;
				}
			} catch (System.Exception e) {
			}
		}

		/// <summary>
		/// 選択した人と対応したメールアドレス表示する。
		/// </summary>
		private void showSelectedPerson() {
			try {
				DataRowView row=(DataRowView)this.BindingContext[this.dataSetAddress,"TableAddress"].Current;
				// If the name or the address is null, the cast fails and the label and buttons
				// keep their previous state.
				string name=(string)row["name"];
				string mailAddress=(string)row["mailAddress"];
				this.label3.Text=name + "(" +  mailAddress+ ")";
				this.buttonSend.Enabled=true;
				this.buttonDelete.Enabled=true;
			} catch (System.Exception e) {
			}
		}

		private void dataGridAddress_DoubleClick(object sender, System.EventArgs e) {
			this.addMainFormTo();
		}

		private void dataGridAddress_Click(object sender, System.EventArgs e) {
			this.showSelectedPerson();
		}
		private void buttonSend_Click(object sender, System.EventArgs e) {
			this.addMainFormTo();
		} 

		private void buttonDelete_Click(object sender, System.EventArgs e) {
			this.deletePerson();
		} 

		private void dataGridAddress_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.showSelectedPerson();
		}
	}
}
