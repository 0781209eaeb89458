// A plain stand-in for Word, with only the members the form calls: it reads a .docx with
// DocumentFormat.OpenXml and copies its text to the clipboard, as Word's whole-story copy does.
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;

namespace Microsoft.Office.Interop.Word
{
	public interface _Application
	{
		Documents Documents { get; }
		void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
	}

	public class ApplicationClass : _Application
	{
		public Documents Documents { get; } = new Documents();

		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
		}
	}

	public class Documents
	{
		/// <summary>
		/// Reads the document's paragraphs, one a line. A file that is not a .docx throws.
		/// </summary>
		public _Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
			ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
		{
			using (WordprocessingDocument doc = WordprocessingDocument.Open((string)FileName, false))
			{
				string text = string.Join("\r\n", doc.MainDocumentPart.Document.Body
					.Descendants<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText));
				return new _Document { ActiveWindow = new Window { Selection = new Selection(text) } };
			}
		}
	}

	public class _Document
	{
		public Window ActiveWindow { get; set; }

		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
		}
	}

	public class Window
	{
		public Selection Selection { get; set; }
	}

	public class Selection
	{
		private readonly string story;
		private string text = "";

		public Selection(string story)
		{
			this.story = story;
		}

		public void WholeStory()
		{
			text = story;
		}

		public void Copy()
		{
			Clipboard.SetText(text);
		}
	}
}
