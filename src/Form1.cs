/*
 * Loads text into an input box by typing, pasting, opening or dropping a file (.txt read directly,
 * .doc/.docx through Word automation and the clipboard, .xls/.xlsx through OLE DB), then counts
 * its lines. The filter button starts LOC_run on a background thread, which extracts addresses
 * with a regular expression, removes duplicates, keeps those matching the selected radio option,
 * and pushes each result to the list box and progress bar through Invoke. The list for the active
 * option is left in lastlist, which the save button writes out one address per line. Reset and
 * exit abort the worker thread if one was started.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using System.Reflection;

namespace Loc_Email
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox tb_dulieu;
		private System.Windows.Forms.Button bt_Path;
		private System.Windows.Forms.TextBox tb_path;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button bt_reset;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button bt_xuatfile;
		private System.Windows.Forms.Button bt_thoat;
		private System.Windows.Forms.RadioButton radio_gmail;
		private System.Windows.Forms.RadioButton radio_yahoo;
		private System.Windows.Forms.RadioButton radio_khac;
		private System.Windows.Forms.RadioButton radio_tatca;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.GroupBox gb_option;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button bt_LOC;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.ListBox lbx_ketqua;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lb_phantram;
		private System.Windows.Forms.Label lb_gmail;
		private System.Windows.Forms.Label lb_yahoo;
		private System.Windows.Forms.Label lb_khac;
		private System.Windows.Forms.Label lb_tong;
		/// <summary>
		/// Line count of the loaded data, computed as newline count plus one by Path_Click and
		/// tb_dulieu_DragDrop; text typed or pasted by hand does not update it, yet bt_LOC_Click
		/// still uses it as the progress maximum.
		/// </summary>
		private int sodongdata;
		/// <summary>
		/// Worker started by bt_LOC_Click; Thoat_Click and bt_reset_Click call Abort on it whenever
		/// it is non-null, including after it has finished.
		/// </summary>
		private System.Threading.Thread thread_loc;
		/// <summary>
		/// Incremented from the worker thread once per address added to the result list.
		/// </summary>
		private int EmailCount;
		/// <summary>
		/// Copied from sodongdata on each filter run; LOC_run sets the progress bar to it when
		/// done.
		/// </summary>
		private int EmailMaxCount;

		public Form1()
		{
			InitializeComponent();
		}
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

		/// <summary>
		/// Builds the controls and wires their event handlers; the dialog filters set here are
		/// replaced in Form1_Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.tb_dulieu = new System.Windows.Forms.TextBox();
			this.bt_Path = new System.Windows.Forms.Button();
			this.tb_path = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.bt_reset = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.bt_xuatfile = new System.Windows.Forms.Button();
			this.bt_thoat = new System.Windows.Forms.Button();
			this.radio_gmail = new System.Windows.Forms.RadioButton();
			this.radio_yahoo = new System.Windows.Forms.RadioButton();
			this.radio_khac = new System.Windows.Forms.RadioButton();
			this.radio_tatca = new System.Windows.Forms.RadioButton();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.gb_option = new System.Windows.Forms.GroupBox();
			this.lb_gmail = new System.Windows.Forms.Label();
			this.lb_tong = new System.Windows.Forms.Label();
			this.lb_khac = new System.Windows.Forms.Label();
			this.lb_yahoo = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.bt_LOC = new System.Windows.Forms.Button();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.lbx_ketqua = new System.Windows.Forms.ListBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lb_phantram = new System.Windows.Forms.Label();
			this.gb_option.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// tb_dulieu
			// 
			this.tb_dulieu.AllowDrop = true;
			this.tb_dulieu.Location = new System.Drawing.Point(4, 135);
			this.tb_dulieu.MaxLength = 1000000;
			this.tb_dulieu.Multiline = true;
			this.tb_dulieu.Name = "tb_dulieu";
			this.tb_dulieu.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tb_dulieu.Size = new System.Drawing.Size(550, 160);
			this.tb_dulieu.TabIndex = 1;
			this.toolTip1.SetToolTip(this.tb_dulieu, "Nhập thủ công hoặc Copy/Paste");
			this.tb_dulieu.DragDrop += new System.Windows.Forms.DragEventHandler(this.tb_dulieu_DragDrop);
			this.tb_dulieu.DragEnter += new System.Windows.Forms.DragEventHandler(this.tb_dulieu_DragEnter);
			// 
			// bt_Path
			// 
			this.bt_Path.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_Path.ForeColor = System.Drawing.SystemColors.WindowText;
			this.bt_Path.Location = new System.Drawing.Point(560, 80);
			this.bt_Path.Name = "bt_Path";
			this.bt_Path.Size = new System.Drawing.Size(100, 30);
			this.bt_Path.TabIndex = 3;
			this.bt_Path.Text = "Mở File";
			this.bt_Path.UseVisualStyleBackColor = true;
			this.bt_Path.Click += new System.EventHandler(this.Path_Click);
			// 
			// tb_path
			// 
			this.tb_path.AllowDrop = true;
			this.tb_path.BackColor = System.Drawing.Color.White;
			this.tb_path.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tb_path.Location = new System.Drawing.Point(39, 85);
			this.tb_path.Multiline = true;
			this.tb_path.Name = "tb_path";
			this.tb_path.ReadOnly = true;
			this.tb_path.Size = new System.Drawing.Size(515, 20);
			this.tb_path.TabIndex = 4;
			this.tb_path.Text = "Ấn \'Mở File\' để mở một file cần lọc";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 119);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Nhập dữ liệu:";
			// 
			// bt_reset
			// 
			this.bt_reset.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.bt_reset.ImageKey = "(none)";
			this.bt_reset.Location = new System.Drawing.Point(560, 425);
			this.bt_reset.Name = "bt_reset";
			this.bt_reset.Size = new System.Drawing.Size(100, 30);
			this.bt_reset.TabIndex = 6;
			this.bt_reset.Text = "Xóa";
			this.bt_reset.UseVisualStyleBackColor = true;
			this.bt_reset.Click += new System.EventHandler(this.bt_reset_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 305);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(47, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Kết quả:";
			// 
			// bt_xuatfile
			// 
			this.bt_xuatfile.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.bt_xuatfile.Location = new System.Drawing.Point(560, 388);
			this.bt_xuatfile.Name = "bt_xuatfile";
			this.bt_xuatfile.Size = new System.Drawing.Size(100, 30);
			this.bt_xuatfile.TabIndex = 9;
			this.bt_xuatfile.Text = "Lưu";
			this.bt_xuatfile.UseVisualStyleBackColor = true;
			this.bt_xuatfile.Click += new System.EventHandler(this.bt_xuatfile_Click);
			// 
			// bt_thoat
			// 
			this.bt_thoat.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.bt_thoat.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_thoat.Location = new System.Drawing.Point(560, 479);
			this.bt_thoat.Name = "bt_thoat";
			this.bt_thoat.Size = new System.Drawing.Size(100, 30);
			this.bt_thoat.TabIndex = 10;
			this.bt_thoat.Text = "Thoát";
			this.bt_thoat.UseVisualStyleBackColor = true;
			this.bt_thoat.Click += new System.EventHandler(this.Thoat_Click);
			// 
			// radio_gmail
			// 
			this.radio_gmail.AutoSize = true;
			this.radio_gmail.Location = new System.Drawing.Point(11, 17);
			this.radio_gmail.Name = "radio_gmail";
			this.radio_gmail.Size = new System.Drawing.Size(51, 17);
			this.radio_gmail.TabIndex = 11;
			this.radio_gmail.TabStop = true;
			this.radio_gmail.Text = "Gmail";
			this.toolTip1.SetToolTip(this.radio_gmail, "Chỉ lọc gmail");
			this.radio_gmail.UseVisualStyleBackColor = true;
			this.radio_gmail.CheckedChanged += new System.EventHandler(this.radio_gmail_CheckedChanged);
			// 
			// radio_yahoo
			// 
			this.radio_yahoo.AutoSize = true;
			this.radio_yahoo.Location = new System.Drawing.Point(11, 53);
			this.radio_yahoo.Name = "radio_yahoo";
			this.radio_yahoo.Size = new System.Drawing.Size(77, 17);
			this.radio_yahoo.TabIndex = 12;
			this.radio_yahoo.TabStop = true;
			this.radio_yahoo.Text = "Yahoo mail";
			this.toolTip1.SetToolTip(this.radio_yahoo, "Chỉ lọc Yahoo mail");
			this.radio_yahoo.UseVisualStyleBackColor = true;
			this.radio_yahoo.CheckedChanged += new System.EventHandler(this.radio_yahoo_CheckedChanged);
			// 
			// radio_khac
			// 
			this.radio_khac.AutoSize = true;
			this.radio_khac.Location = new System.Drawing.Point(11, 89);
			this.radio_khac.Name = "radio_khac";
			this.radio_khac.Size = new System.Drawing.Size(50, 17);
			this.radio_khac.TabIndex = 13;
			this.radio_khac.TabStop = true;
			this.radio_khac.Text = "Khác";
			this.toolTip1.SetToolTip(this.radio_khac, "Lọc mail khác gmail,yahoo");
			this.radio_khac.UseVisualStyleBackColor = true;
			this.radio_khac.CheckedChanged += new System.EventHandler(this.radio_khac_CheckedChanged);
			// 
			// radio_tatca
			// 
			this.radio_tatca.AutoSize = true;
			this.radio_tatca.Location = new System.Drawing.Point(11, 125);
			this.radio_tatca.Name = "radio_tatca";
			this.radio_tatca.Size = new System.Drawing.Size(56, 17);
			this.radio_tatca.TabIndex = 16;
			this.radio_tatca.TabStop = true;
			this.radio_tatca.Text = "Tất cả";
			this.toolTip1.SetToolTip(this.radio_tatca, "Lọc tất cả các mail");
			this.radio_tatca.UseVisualStyleBackColor = true;
			this.radio_tatca.CheckedChanged += new System.EventHandler(this.radio_tatca_CheckedChanged);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			this.openFileDialog1.Filter = "*.txt|*.xls";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.Filter = "*.txt|*.xls";
			// 
			// gb_option
			// 
			this.gb_option.Controls.Add(this.lb_gmail);
			this.gb_option.Controls.Add(this.radio_gmail);
			this.gb_option.Controls.Add(this.lb_tong);
			this.gb_option.Controls.Add(this.lb_khac);
			this.gb_option.Controls.Add(this.radio_yahoo);
			this.gb_option.Controls.Add(this.radio_khac);
			this.gb_option.Controls.Add(this.lb_yahoo);
			this.gb_option.Controls.Add(this.radio_tatca);
			this.gb_option.Location = new System.Drawing.Point(559, 129);
			this.gb_option.Name = "gb_option";
			this.gb_option.Size = new System.Drawing.Size(100, 166);
			this.gb_option.TabIndex = 18;
			this.gb_option.TabStop = false;
			this.gb_option.Text = "Tùy chọn";
			// 
			// lb_gmail
			// 
			this.lb_gmail.AutoSize = true;
			this.lb_gmail.Location = new System.Drawing.Point(26, 37);
			this.lb_gmail.Name = "lb_gmail";
			this.lb_gmail.Size = new System.Drawing.Size(22, 13);
			this.lb_gmail.TabIndex = 26;
			this.lb_gmail.Text = " ... ";
			this.lb_gmail.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lb_tong
			// 
			this.lb_tong.AutoSize = true;
			this.lb_tong.Location = new System.Drawing.Point(26, 145);
			this.lb_tong.Name = "lb_tong";
			this.lb_tong.Size = new System.Drawing.Size(22, 13);
			this.lb_tong.TabIndex = 29;
			this.lb_tong.Text = " ... ";
			this.lb_tong.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lb_khac
			// 
			this.lb_khac.AutoSize = true;
			this.lb_khac.Location = new System.Drawing.Point(26, 109);
			this.lb_khac.Name = "lb_khac";
			this.lb_khac.Size = new System.Drawing.Size(22, 13);
			this.lb_khac.TabIndex = 28;
			this.lb_khac.Text = " ... ";
			this.lb_khac.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lb_yahoo
			// 
			this.lb_yahoo.AutoSize = true;
			this.lb_yahoo.Location = new System.Drawing.Point(26, 73);
			this.lb_yahoo.Name = "lb_yahoo";
			this.lb_yahoo.Size = new System.Drawing.Size(22, 13);
			this.lb_yahoo.TabIndex = 27;
			this.lb_yahoo.Text = " ... ";
			this.lb_yahoo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(665, 72);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 20;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// bt_LOC
			// 
			this.bt_LOC.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.bt_LOC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bt_LOC.Location = new System.Drawing.Point(560, 321);
			this.bt_LOC.Name = "bt_LOC";
			this.bt_LOC.Size = new System.Drawing.Size(100, 60);
			this.bt_LOC.TabIndex = 21;
			this.bt_LOC.Text = ">> LỌC <<";
			this.bt_LOC.UseVisualStyleBackColor = true;
			this.bt_LOC.Click += new System.EventHandler(this.bt_LOC_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(6, 78);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(30, 30);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 22;
			this.pictureBox2.TabStop = false;
			// 
			// lbx_ketqua
			// 
			this.lbx_ketqua.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.lbx_ketqua.FormattingEnabled = true;
			this.lbx_ketqua.Location = new System.Drawing.Point(4, 322);
			this.lbx_ketqua.MinimumSize = new System.Drawing.Size(550, 180);
			this.lbx_ketqua.Name = "lbx_ketqua";
			this.lbx_ketqua.Size = new System.Drawing.Size(550, 186);
			this.lbx_ketqua.TabIndex = 23;
			// 
			// progressBar1
			// 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.progressBar1.Location = new System.Drawing.Point(5, 525);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(549, 5);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 24;
			// 
			// lb_phantram
			// 
			this.lb_phantram.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lb_phantram.AutoSize = true;
			this.lb_phantram.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lb_phantram.Location = new System.Drawing.Point(563, 520);
			this.lb_phantram.Name = "lb_phantram";
			this.lb_phantram.Size = new System.Drawing.Size(19, 13);
			this.lb_phantram.TabIndex = 25;
			this.lb_phantram.Text = "...";
			// 
			// Form1
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Menu;
			this.CancelButton = this.bt_thoat;
			this.ClientSize = new System.Drawing.Size(664, 536);
			this.Controls.Add(this.lb_phantram);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.bt_LOC);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.bt_thoat);
			this.Controls.Add(this.bt_xuatfile);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.bt_reset);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tb_path);
			this.Controls.Add(this.bt_Path);
			this.Controls.Add(this.tb_dulieu);
			this.Controls.Add(this.lbx_ketqua);
			this.Controls.Add(this.gb_option);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(680, 575);
			this.MinimumSize = new System.Drawing.Size(680, 575);
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Solid Email Filter v1.6.3 - Free Edition";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.gb_option.ResumeLayout(false);
			this.gb_option.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Addresses the save button writes. LOC_run points it at the list of the selected option,
		/// bt_LOC_Click replaces it with an empty list before each run, and a save clears it.
		/// </summary>
		System.Collections.ArrayList lastlist = new System.Collections.ArrayList();

		/// <summary>
		/// Picks a loader by lowercased file extension, then counts lines and clears the previous
		/// results. Any exception from loading is shown by the outer catch.
		/// </summary>
		void Path_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					tb_path.Text = openFileDialog1.FileName;
					string path = tb_path.Text;
					FileInfo fileinfo = new FileInfo(path);
					if (fileinfo.Extension.ToLower() == ".txt")
					{
						tb_dulieu.Text = File.ReadAllText(openFileDialog1.FileName);
						


					}
					else if (fileinfo.Extension.ToLower() == ".doc" || fileinfo.Extension.ToLower() == ".docx")
					{
						// Declared outside the try so the finally block can quit Word even if Open
						// fails.
						Microsoft.Office.Interop.Word._Application oWord = null;
						object oMissing = System.Reflection.Missing.Value;
						try
						{
							oWord = new Microsoft.Office.Interop.Word.ApplicationClass();

							object oFileName = path;
							object oReadOnly = false;
							Microsoft.Office.Interop.Word._Document oDoc = oWord.Documents.Open(
								ref oFileName, ref oMissing, ref oReadOnly, ref oMissing, ref oMissing, ref oMissing,
								ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
								ref oMissing, ref oMissing, ref oMissing, ref oMissing);

							// Selecting the whole story and copying it puts the document text on
							// the clipboard, replacing what the clipboard held; the text is then
							// read back from there.
							oDoc.ActiveWindow.Selection.WholeStory();
							oDoc.ActiveWindow.Selection.Copy();

							IDataObject data = Clipboard.GetDataObject();

							// If the clipboard holds no Unicode text, GetData returns null and
							// ToString throws, which the catch below reports.
							tb_dulieu.Text = data.GetData(DataFormats.UnicodeText).ToString();

							oDoc.Close(ref oMissing, ref oMissing, ref oMissing);

						}
						catch (Exception err)
						{
							// After this message execution continues, so the line count below
							// still runs on whatever text the box holds.
							MessageBox.Show(err.ToString());
						}
						finally
						{
							// Word is quit even when opening or copying fails, so it is not left running.
							if (oWord != null)
								oWord.Quit(ref oMissing, ref oMissing, ref oMissing);
						}

					}
					else
					{
						string cn = string.Empty;
						switch (fileinfo.Extension.ToLower())
						{
							case ".xls":
								// HDR=Yes treats the first sheet row as column names, so it is not
								// among the returned rows; IMEX=1 reads mixed-type columns as
								// text.
								cn = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=1\";", path);
								break;
							case ".xlsx":
								cn = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0 Xml;HDR=YES;IMEX=1\";", path);
								break;
						}
						// Any extension other than .txt, .doc, .docx, .xls or .xlsx (in any letter
						// case) leaves cn empty. Opening the connection then throws, and the outer
						// catch reports it.
						System.Data.OleDb.OleDbConnection ObjCon = new System.Data.OleDb.OleDbConnection(cn);
						// Reads only the sheet named Sheet1; a workbook without it makes Fill
						// throw.
						System.Data.OleDb.OleDbDataAdapter ObjDA = new System.Data.OleDb.OleDbDataAdapter("Select*from[Sheet1$]", ObjCon);
						ObjCon.Open();
						System.Data.DataSet ds = new System.Data.DataSet();
						try
						{
							ObjDA.Fill(ds);
						}
						finally
						{
							ObjCon.Close();
						}

						// The rows replace the text the box held, as a .txt or Word file does.
						tb_dulieu.ResetText();
						// Fill puts the sheet into a single table, index 0.
						foreach (DataRow dr in ds.Tables[0].Rows)
						{
							// Only the first column of each row is used.
							tb_dulieu.AppendText(dr[0].ToString() + "\n");
						}
					}
					{
						// Counts "\n" matches to get lines. Example: "a\nb\nc" has 2 matches, so
						// sodongdata is 3; empty text gives 1; Excel rows each end in "\n", so 4
						// rows give 5.
						Regex newline = new Regex("\n", RegexOptions.Multiline);
						{
							MatchCollection newlines = newline.Matches(tb_dulieu.Text);

							sodongdata = newlines.Count + 1;

							MessageBox.Show("Dữ liệu có: " + sodongdata + " dòng");
							// Old results are cleared so they are not mixed with the new data's
							// output.
							lbx_ketqua.Items.Clear();
							progressBar1.Value = 0;
							lb_gmail.Text = "...";
							lb_yahoo.Text = "...";
							lb_khac.Text = "...";
							lb_tong.Text = "...";
							lb_phantram.Text = "...";


						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Form1", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Closes the form, then aborts the worker if one was started, raising ThreadAbortException
		/// inside it.
		/// </summary>
		void Thoat_Click(object sender, System.EventArgs e)
		{
			this.Close();
			if (thread_loc != null)
				thread_loc.Abort();
		}

		/// <summary>
		/// Runs on the worker thread. Control reads and writes go through Invoke so they execute on
		/// the UI thread that owns the controls.
		/// </summary>
		public void LOC_run()
		{
			lb_phantram.Invoke(new MethodInvoker(delegate { lb_phantram.Text = "Đang xử lý ..."; }));
			progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Value = 0; }));
			System.Collections.ArrayList listgmail = new ArrayList();
			System.Collections.ArrayList listyahoo = new ArrayList();
			System.Collections.ArrayList listkhac = new ArrayList();
			System.Collections.ArrayList listtong = new ArrayList();

			try
			{
				string st = null; // biến lưu tạm chuỗi cần tách
				// Invoke blocks until the delegate has run, so st holds the box text before
				// matching starts.
				tb_dulieu.Invoke(new MethodInvoker(delegate { st = tb_dulieu.Text; }));

				string regex =
				 @"([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})";

				Regex regexer = new Regex(regex);

				// dua ket tach vao mang
				MatchCollection m = regexer.Matches(st);

				System.Collections.ArrayList listmatch = new System.Collections.ArrayList();
				// Trimmed length, so input of only whitespace is treated as empty.
				int tsl = st.Trim().Length;

				if (tsl <= 0)
				{
					MessageBox.Show("Bạn chưa nhập dữ liệu", "Thông báo:");
				}
				else if (tsl > 0)
				{
					// Every match is kept here, duplicates included; its count is the "entered"
					// figure in the summary.
					foreach (Match ma in m) listmatch.Add(ma.ToString());

					System.Collections.ArrayList listunique = new System.Collections.ArrayList();
					int acount = listmatch.Count;
					// Keeps item i only when no later item equals it, so each address survives at
					// its last position. Example: [a, b, a] drops index 0, keeps b, then the final
					// a is appended, giving [b, a]. Comparison is case-sensitive.
					for (int i = 0; i < acount - 1; i++)
					{
						bool flag = true;
						for (int j = i + 1; j < acount; j++)
						{
							if (listmatch[i].ToString() == listmatch[j].ToString())
							{
								flag = false;
							}
						}
						if (flag) listunique.Add(listmatch[i]);
					}
					// The last item has no later duplicate by definition; the check skips an empty
					// match list.
					if (acount > 0) listunique.Add(listmatch[acount - 1]);

					//GET Email
					System.Collections.ArrayList mail = new ArrayList();
					// Every regex match contains "@", so this keeps each unique match.
					foreach (string email in listunique)
					{
						if (email.ToLower().Contains("@"))
						{
							mail.Add(email);
						}
					}
					//Hiện ra kết quả:
					foreach (string email in mail)
					{
						// The option is read per address; substring tests decide membership rather
						// than exact domain comparison.
						if (radio_gmail.Checked)
						{
							if (email.ToLower().Contains("gmail.com"))
							{

								listgmail.Add(email);
								// Invoke is synchronous, so the captured email is added before the
								// loop moves on.
								lbx_ketqua.Invoke(new MethodInvoker(delegate { lbx_ketqua.Items.Add(email); }));
								EmailCount++;
								// Adds the bar's Step of 1 per listed address; the bar stops at
								// its Maximum.
								progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.PerformStep(); }));
							}
							// Set even when this address did not match, so lastlist names the
							// Gmail list once any address is processed.
							lastlist = listgmail;
							lb_gmail.Invoke(new MethodInvoker(delegate { lb_gmail.Text = "( " + listgmail.Count.ToString() + " )"; }));

						}
						else if (radio_yahoo.Checked)
						{
							if (email.ToLower().Contains("yahoo.com"))
							{
								listyahoo.Add(email);
								lbx_ketqua.Invoke(new MethodInvoker(delegate { lbx_ketqua.Items.Add(email); }));
								EmailCount++;
								progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.PerformStep(); }));
							}
							lastlist = listyahoo;
							lb_yahoo.Invoke(new MethodInvoker(delegate { lb_yahoo.Text = "( " + listyahoo.Count.ToString() + " )"; }));

						}

						else if (radio_khac.Checked)
						{
							// Kept when neither "yahoo.com" nor "gmail.com" appears; lastlist and
							// the label change only when one is kept.
							if ((!email.ToLower().Contains("yahoo.com")) && (!email.ToLower().Contains("gmail.com")))
							{
								listkhac.Add(email);
								lbx_ketqua.Invoke(new MethodInvoker(delegate { lbx_ketqua.Items.Add(email); }));
								EmailCount++;
								progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.PerformStep(); }));
								lastlist = listkhac;
								lb_khac.Invoke(new MethodInvoker(delegate { lb_khac.Text = "( " + listkhac.Count.ToString() + " )"; }));
							}
						}
						else
						{
							// Matches always contain "@", so the "all" option lists every unique
							// address.
							if (email.ToLower().Contains("@"))
							{
								listtong.Add(email);
								lbx_ketqua.Invoke(new MethodInvoker(delegate { lbx_ketqua.Items.Add(email); }));
								EmailCount++;
								progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.PerformStep(); }));
								lastlist = listtong;
								lb_tong.Invoke(new MethodInvoker(delegate { lb_tong.Text = "( " + listtong.Count.ToString() + " )"; }));
							}
						}
					}
					progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Value = EmailMaxCount; }));
					lb_phantram.Invoke(new MethodInvoker(delegate { lb_phantram.Text = "Hoàn thành!"; }));
					// The summary reports raw matches, unique addresses and the count kept by the
					// selected option.
					if (radio_khac.Checked)
					{
						MessageBox.Show("Bạn đã nhập: " + listmatch.Count + " emails" + "\n\nTổng số emails thực là: " + mail.Count + " emails" + "\n\nTổng số emails sau khi đã lọc: " + listkhac.Count + " emails", "Kết quả lọc");
					}
					else if (radio_yahoo.Checked)
					{
						MessageBox.Show("Bạn đã nhập: " + listmatch.Count + " emails" + "\n\nTổng số emails thực là: " + mail.Count + " emails" + "\n\nTổng số  YAHOO MAIL sau khi đã lọc: " + listyahoo.Count + " emails", "Kết quả lọc");
					}
					else if (radio_gmail.Checked)
					{
						MessageBox.Show("Bạn đã nhập: " + listmatch.Count + " emails" + "\n\nTổng số emails thực là: " + mail.Count + " emails" + "\n\nTổng số GMAIL sau khi đã lọc: " + listgmail.Count + " emails", "Kết quả lọc");
					}
					else
					{
						MessageBox.Show("Bạn đã nhập: " + listmatch.Count + " emails" + "\n\nTổng số emails thực là: " + mail.Count + " emails" + "\n\nTổng số emails sau khi đã lọc: " + listtong.Count + " emails", "Kết quả lọc");
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Form1", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clears the list and starts LOC_run on a new thread; the progress maximum is taken from
		/// sodongdata.
		/// </summary>
		private void bt_LOC_Click(object sender, System.EventArgs e)
		{
			lbx_ketqua.Items.Clear();
			// A run that lists nothing leaves nothing to save.
			lastlist = new System.Collections.ArrayList();
			thread_loc = new System.Threading.Thread(new System.Threading.ThreadStart(LOC_run));
			thread_loc.Start();
			EmailMaxCount = sodongdata;
			progressBar1.Maximum = EmailMaxCount;
		}

		/// <summary>
		/// Clears the path, input, results and counters, then aborts any worker; sodongdata and
		/// lastlist keep their values.
		/// </summary>
		void bt_reset_Click(object sender, System.EventArgs e)
		{
			tb_path.ResetText();
			tb_dulieu.ResetText();
			lbx_ketqua.Items.Clear();
			progressBar1.Value = 0;
			lb_gmail.Text = "...";
			lb_yahoo.Text = "...";
			lb_khac.Text = "...";
			lb_tong.Text = "...";
			lb_phantram.Text = "...";
			if (thread_loc != null)
				thread_loc.Abort();
		}

		/// <summary>
		/// Writes lastlist to the chosen file, one address per line, replacing any existing file.
		/// </summary>
		void bt_xuatfile_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					StreamWriter sw = new StreamWriter(saveFileDialog1.FileName);
					foreach (string email in lastlist)
					{
						sw.WriteLine(email);
					}
					sw.Close();
					// Cleared after writing, so a second save without a new filter run writes an
					// empty file.
					lastlist.Clear();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Form1", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		void tb_ketqua_TextChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Does nothing; LOC_run reads the radio states directly.
		/// </summary>
		void radio_khac_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		void radio_tatca_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Replaces the designer filters; "All files" is listed first, so it is the default choice.
		/// </summary>
		void Form1_Load(object sender, System.EventArgs e)
		{
			openFileDialog1.Filter = "All files (*.*)|*.*|Text files (*.txt)|*.txt|Excel file(*.xls)|*.xls|Word file (*.doc,*.docx)|*.doc;*.docx";
			saveFileDialog1.Filter = "All files(*.*)|*.*|Text file(*.txt)|*.txt|Excel file (*.xls)|*.xls|Word file (*.doc,*.docx)|*.doc;*.docx";
		}

		/// <summary>
		/// Opens the address in the system's default handler when the banner image is clicked.
		/// </summary>
		void pictureBox1_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://software-vendor.example");
		}

		void radio_gmail_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		void radio_yahoo_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		void tb_dulieu_DragEnter(object sender, DragEventArgs e)
		{
			// Accepts any dragged data; non-file data reaches DragDrop, where GetData returns null
			// and the foreach throws into the catch.
			e.Effect = DragDropEffects.All;
		}

		/// <summary>
		/// Loads a dropped file the same way Path_Click does, but clears the path and results
		/// before loading, so even a failed load leaves them empty.
		/// </summary>
		void tb_dulieu_DragDrop(object sender, DragEventArgs e)
		{
			tb_path.ResetText();
			lbx_ketqua.Items.Clear();
			progressBar1.Value = 0;
			lb_gmail.Text = "...";
			lb_yahoo.Text = "...";
			lb_khac.Text = "...";
			lb_tong.Text = "...";
			lb_phantram.Text = "...";
			try
			{
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
				foreach (string file in files)
				{
					// Only the first dropped file is loaded.
					tb_path.AppendText(file);
					// Only the first dropped file is used.
					break;
				}
				{
					string path = tb_path.Text;
					FileInfo fileinfo = new FileInfo(path);
					if (fileinfo.Extension.ToLower() == ".txt")
					{
						tb_dulieu.Text = File.ReadAllText(path);

					}
					else
					{
						if (fileinfo.Extension.ToLower() == ".doc" || fileinfo.Extension.ToLower() == ".docx")
						{
							Microsoft.Office.Interop.Word._Application oWord = null;
							object oMissing = System.Reflection.Missing.Value;
							try
							{
								oWord = new Microsoft.Office.Interop.Word.ApplicationClass();

								object oFileName = path;
								object oReadOnly = false;
								Microsoft.Office.Interop.Word._Document oDoc = oWord.Documents.Open(
									ref oFileName, ref oMissing, ref oReadOnly, ref oMissing, ref oMissing, ref oMissing,
									ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
									ref oMissing, ref oMissing, ref oMissing, ref oMissing);

								oDoc.ActiveWindow.Selection.WholeStory();
								oDoc.ActiveWindow.Selection.Copy();

								IDataObject data = Clipboard.GetDataObject();

								tb_dulieu.Text = data.GetData(DataFormats.UnicodeText).ToString();

								oDoc.Close(ref oMissing, ref oMissing, ref oMissing);
							}
							catch (Exception err)
							{
								MessageBox.Show(err.ToString());
							}
							finally
							{
								// Word is quit even when opening or copying fails, so it is not left running.
								if (oWord != null)
									oWord.Quit(ref oMissing, ref oMissing, ref oMissing);
							}


						}
						else
						{
							string cn = string.Empty;
							switch (fileinfo.Extension.ToLower())
							{
								case ".xls":
									cn = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=1\";", path);
									break;
								case ".xlsx":
									cn = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0 Xml;HDR=YES;IMEX=1\";", path);
									break;
							}
							// An extension other than those handled above leaves cn empty; Open
							// then throws and the outer catch reports it.
							System.Data.OleDb.OleDbConnection ObjCon = new System.Data.OleDb.OleDbConnection(cn);
							System.Data.OleDb.OleDbDataAdapter ObjDA = new System.Data.OleDb.OleDbDataAdapter("Select*from[Sheet1$]", ObjCon);
							ObjCon.Open();
							System.Data.DataSet ds = new System.Data.DataSet();
							try
							{
								ObjDA.Fill(ds);
							}
							finally
							{
								ObjCon.Close();
							}

							tb_dulieu.ResetText();
							foreach (DataRow dr in ds.Tables[0].Rows)
							{
								tb_dulieu.AppendText(dr[0].ToString() + "\n");
							}
						}

					}
					{
						Regex newline = new Regex("\n", RegexOptions.Multiline);
						{
							MatchCollection newlines = newline.Matches(tb_dulieu.Text);

							// Same count as in Path_Click: newline matches plus one.
							sodongdata = newlines.Count + 1;

							MessageBox.Show("Dữ liệu có: " + sodongdata + " dòng");
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Form1", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

	}
}
