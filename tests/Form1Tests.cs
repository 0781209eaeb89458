/*
 * xUnit tests that drive a shown Form1 through its controls, found by name, and through its
 * private fields and dialogs, read by reflection. Each action goes through Answer. A WinForms
 * timer there accepts file dialogs with their preset file name and closes message boxes,
 * collecting their texts. Answer then pumps events until the form's thread_loc worker ends, so
 * results can be checked afterwards. Text files are written beside the test assembly. The
 * mail.docx, mail.xls and mail.xlsx fixtures are expected there already.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Loc_Email.Tests
{
	/// <summary>
	/// Drives the form as a user would: types, chooses, clicks, drops files and answers its dialogs.
	/// </summary>
	public class Form1Tests : IDisposable
	{
		/// <summary>
		/// Holds one yahoo address, one other-domain address and a gmail address twice. A full
		/// filter lists b, c, a: the first gmail copy is dropped and the last one kept.
		/// </summary>
		const string Data = "x a@gmail.com, b@yahoo.com c@foo.org a@gmail.com";
		static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// xUnit builds a new instance for each fact, so every test starts with a fresh form that
		/// Dispose releases.
		/// </summary>
		readonly Form1 form = new Form1();

		public Form1Tests()
		{
			form.Show();
			// Pumping once lets the form finish loading, with its images, icon and dialog filters,
			// before any assertion.
			Application.DoEvents();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		T Get<T>(string name) where T : Control
		{
			// Searches nested controls too. A name that matches nothing throws, because index 0 of
			// an empty array is read.
			return (T)form.Controls.Find(name, true)[0];
		}

		object Field(string name)
		{
			// GetField returns null for an unknown or non-instance name, so a mistyped field name
			// fails here with a NullReferenceException.
			return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		string[] Listed()
		{
			return Get<ListBox>("lbx_ketqua").Items.Cast<string>().ToArray();
		}

		/// <summary>
		/// Does the action and answers each dialog it opens, until the filter thread has ended: a
		/// file dialog takes the file preset in it, a message box is closed. Returns the messages
		/// shown, each as "caption: text".
		/// </summary>
		List<string> Answer(Action act)
		{
			List<string> shown = new List<string>();
			// Remembers every dialog already handled, so one that is still open on a later tick is
			// not clicked or closed twice.
			HashSet<Form> answered = new HashSet<Form>();
			// This timer runs on the UI thread and ticks only while messages are pumped, either
			// inside a modal dialog's loop or in the DoEvents loop below.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && answered.Add(f)).ToList())
				{
					// A dialog with a msgbox_text field is taken as a message box. Any other is
					// treated as a file dialog and accepted.
					FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (text == null)
					{
						// BeginInvoke queues the click, so it runs after this tick returns, inside
						// the dialog's own message loop.
						dialog.BeginInvoke(new MethodInvoker(dialog.AcceptButton.PerformClick));
						continue;
					}
					shown.Add(dialog.Text + ": " + text.GetValue(dialog));
					dialog.BeginInvoke(new MethodInvoker(dialog.Close));
				}
			};
			timer.Start();
			act();
			// The field is read only after the action, so a thread the action started is seen. It
			// stays null if no run ever started one.
			Thread filter = (Thread)Field("thread_loc");
			while (filter != null && filter.IsAlive)
				Application.DoEvents();
			timer.Stop();
			return shown;
		}

		List<string> Filter(string option)
		{
			// A null option keeps whichever radio button is already checked.
			if (option != null)
				Get<RadioButton>(option).Checked = true;
			return Answer(Get<Button>("bt_LOC").PerformClick);
		}

		List<string> Drop(string path)
		{
			DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
			// OnDragDrop is protected, so reflection raises the DragDrop event on the data box as
			// a real drop would.
			MethodInfo onDragDrop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
			return Answer(() => onDragDrop.Invoke(Get<TextBox>("tb_dulieu"), new object[] { drop }));
		}

		List<string> Choose(string dialog, string path, string button)
		{
			// The folder holds no pictures: Mono's dialog can hang closing while it draws them.
			FileDialog fileDialog = (FileDialog)Field(dialog);
			fileDialog.InitialDirectory = Dir;
			// The accept press in Answer takes this preset file name as the user's choice.
			fileDialog.FileName = path;
			return Answer(Get<Button>(button).PerformClick);
		}

		static string Write(string name, string text)
		{
			string path = Path.Combine(Dir, name);
			File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void Start_LoadsPicturesIconAndDialogFilters()
		{
			Assert.NotNull(Get<PictureBox>("pictureBox1").Image);
			Assert.NotNull(Get<PictureBox>("pictureBox2").Image);
			Assert.NotNull(form.Icon);
			Assert.StartsWith("All files (*.*)|*.*|Text files", ((FileDialog)Field("openFileDialog1")).Filter);
			Assert.StartsWith("All files(*.*)|*.*|Text file", ((FileDialog)Field("saveFileDialog1")).Filter);
		}

		[Fact]
		public void Filter_KeepsTheLastOfRepeatsOfTheChosenKind()
		{
			Get<TextBox>("tb_dulieu").Text = Data;
			string[] all = { "b@yahoo.com", "c@foo.org", "a@gmail.com" };
			Assert.Contains(Filter(null), m => m.StartsWith("Kết quả lọc: "));
			Assert.Equal(all, Listed());
			Assert.Equal("( 3 )", Get<Label>("lb_tong").Text);
			Assert.Equal("Hoàn thành!", Get<Label>("lb_phantram").Text);
			Filter("radio_gmail");
			Assert.Equal(new[] { "a@gmail.com" }, Listed());
			Assert.Equal("( 1 )", Get<Label>("lb_gmail").Text);
			Filter("radio_yahoo");
			Assert.Equal(new[] { "b@yahoo.com" }, Listed());
			Assert.Equal("( 1 )", Get<Label>("lb_yahoo").Text);
			Filter("radio_khac");
			Assert.Equal(new[] { "c@foo.org" }, Listed());
			Assert.Equal("( 1 )", Get<Label>("lb_khac").Text);
			Filter("radio_tatca");
			Assert.Equal(all, Listed());

			// Whitespace-only input counts as no data: the expected result is a single notice and
			// an emptied list.
			Get<TextBox>("tb_dulieu").Text = " \r\n ";
			Assert.Equal(new[] { "Thông báo:: Bạn chưa nhập dữ liệu" }, Filter(null));
			Assert.Empty(Listed());
		}

		[Fact]
		public void LoadTxt_ByDropAndByOpenDialog()
		{
			string path = Write("mail.txt", "an@gmail.com\nbinh@yahoo.com\n");
			Assert.Equal(new[] { ": Dữ liệu có: 3 dòng" }, Drop(path));
			Assert.Equal("an@gmail.com\nbinh@yahoo.com\n", Get<TextBox>("tb_dulieu").Text);
			Get<Button>("bt_reset").PerformClick();
			Assert.Equal(new[] { ": Dữ liệu có: 3 dòng" }, Choose("openFileDialog1", path, "bt_Path"));
			Assert.Equal(path, Get<TextBox>("tb_path").Text);
			Filter(null);
			Assert.Equal(new[] { "an@gmail.com", "binh@yahoo.com" }, Listed());

			// An extension in capitals names the same kind of file.
			string upper = Write("MAIL.TXT", "an@gmail.com\n");
			Assert.Equal(new[] { ": Dữ liệu có: 2 dòng" }, Drop(upper));
			Assert.Equal(new[] { ": Dữ liệu có: 2 dòng" }, Choose("openFileDialog1", upper, "bt_Path"));
		}

		[Fact]
		public void Save_WritesTheLastListOneAddressALine()
		{
			Get<TextBox>("tb_dulieu").Text = Data;
			Filter(null);
			string path = Path.Combine(Dir, "saved.txt");
			File.Delete(path);
			Choose("saveFileDialog1", path, "bt_xuatfile");
			Assert.Equal(new[] { "b@yahoo.com", "c@foo.org", "a@gmail.com" }, File.ReadAllLines(path));

			// A run that finds no address leaves nothing of the run before it to save.
			Filter(null);
			Get<TextBox>("tb_dulieu").Text = "không có địa chỉ";
			Filter(null);
			File.Delete(path);
			// Deleting first ensures the assertion reads a file this save wrote.
			Choose("saveFileDialog1", path, "bt_xuatfile");
			Assert.Empty(File.ReadAllLines(path));
		}

		[Fact]
		public void ResetClearsAndExitCloses()
		{
			Get<TextBox>("tb_dulieu").Text = Data;
			Filter(null);
			Get<Button>("bt_reset").PerformClick();
			Assert.Equal("", Get<TextBox>("tb_dulieu").Text);
			Assert.Empty(Listed());
			Assert.Equal("...", Get<Label>("lb_tong").Text);
			Get<Button>("bt_thoat").PerformClick();
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void LoadDocx_GoesThroughWord()
		{
			Assert.Equal(new[] { ": Dữ liệu có: 2 dòng" }, Drop(Path.Combine(Dir, "mail.docx")));
			Assert.Equal("Liên hệ: an@gmail.com\r\nHỗ trợ: binh@yahoo.com, chi@foo.org", Get<TextBox>("tb_dulieu").Text);
			Filter(null);
			Assert.Equal(new[] { "an@gmail.com", "binh@yahoo.com", "chi@foo.org" }, Listed());

			List<string> shown = Drop(Write("damaged.docx", "not a document"));
			// A file that is not a .docx is expected to raise two messages, and the first is not
			// the line count.
			Assert.Equal(2, shown.Count);
			Assert.DoesNotContain("Dữ liệu có", shown[0]);
		}

		[Fact]
		public void LoadExcel_FirstColumnOfSheet1WithoutHeader()
		{
			Assert.Equal(new[] { ": Dữ liệu có: 3 dòng" }, Drop(Path.Combine(Dir, "mail.xls")));
			// Only the first column is loaded, each row followed by a newline.
			Assert.Equal("an@gmail.com\nbinh@yahoo.com\n", Get<TextBox>("tb_dulieu").Text);
			Get<Button>("bt_reset").PerformClick();
			Choose("openFileDialog1", Path.Combine(Dir, "mail.xlsx"), "bt_Path");
			Assert.Equal("an@gmail.com\nbinh@yahoo.com\n", Get<TextBox>("tb_dulieu").Text);
			Filter(null);
			Assert.Equal(new[] { "an@gmail.com", "binh@yahoo.com" }, Listed());

			List<string> shown = Drop(Write("mail.csv", Data));
			Assert.Single(shown);
			Assert.StartsWith("Form1: ", shown[0]);
			// The list still holds the Excel addresses, so the expected behaviour is that the .csv
			// drop leaves the loaded data unchanged.
			Filter(null);
			Assert.Equal(new[] { "an@gmail.com", "binh@yahoo.com" }, Listed());
		}
	}
}
