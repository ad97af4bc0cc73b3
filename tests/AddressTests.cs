/*
 * Tests for the address book and the recipient field, working on address.xml and history.xml. They
 * check that people picked from the book or the right-click menu are appended comma-joined, that
 * recent addresses come newest first, that grid edits and deletes are written when the book
 * closes, that a sorted grid acts on the row shown, and that unreadable files stay untouched.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MobileMailService3.Tests
{
	/// <summary>アドレス帳 and the recipient field's recent addresses.</summary>
	public class AddressTests : ProgramFolder
	{
		/// <summary>
		/// Three people: 母's last send time is later than 友達's and 昔 has none, which fixes the
		/// newest-first order mother, friend, old.
		/// </summary>
		private static void WriteBook()
		{
			File.WriteAllText("address.xml", "<NewDataSet>"
				+ "<TableAddress><no>1</no><name>友達</name><mailAddress>friend@mobile.example</mailAddress><lastSendTime>2005-01-01T00:00:00</lastSendTime></TableAddress>"
				+ "<TableAddress><no>2</no><name>母</name><mailAddress>mother@mobile.example</mailAddress><lastSendTime>2006-01-01T00:00:00</lastSendTime></TableAddress>"
				+ "<TableAddress><no>3</no><name>昔</name><mailAddress>old@mobile.example</mailAddress></TableAddress>"
				+ "</NewDataSet>");
		}

		[Fact]
		public void PickedPersonGoesIntoTheRecipientFieldCommaJoined()
		{
			// Each addPerson goes through a separate form, so the row must be stored where the
			// next AddressForm reads it; rows keep the order they were added, which makes index 1
			// 母.
			new AddressForm().addPerson("友達", "friend@mobile.example");
			new AddressForm().addPerson("母", "mother@mobile.example");
			MainForm main = new MainForm();
			// The existing text already ends in a comma; the expected result has no doubled comma
			// and the two picks in click order.
			Field<TextBox>(main, "textBoxToAddress").Text = "me@mobile.example,";
			AddressForm book = new AddressForm();
			book.setMailForm(main);
			book.Show();
			Field<DataGrid>(book, "dataGridAddress").CurrentRowIndex = 1;
			Click(book, "dataGridAddress_Click");

			Assert.Equal("母(mother@mobile.example)", Field<Label>(book, "label3").Text);
			Assert.True(Field<Button>(book, "buttonSend").Enabled);
			Click(book, "buttonSend_Click");
			Field<DataGrid>(book, "dataGridAddress").CurrentRowIndex = 0;
			Click(book, "dataGridAddress_DoubleClick");
			Assert.Equal("me@mobile.example,mother@mobile.example,friend@mobile.example", Field<TextBox>(main, "textBoxToAddress").Text);
			book.Close();
		}

		[Fact]
		public void RecentAddressesComeNewestFirstAndUnknownAddressesAreNotUpdated()
		{
			WriteBook();
			AddressForm book = new AddressForm();

			Assert.Equal(new[] { "mother@mobile.example", "friend@mobile.example", "old@mobile.example" },
				book.getRecentAddress().Select(r => (string)r["mailAddress"]));
			// An address not in the book is reported false. A known one gets a new send time, and
			// a fresh form then lists it first, so the change was saved.
			Assert.False(book.updateLastSendTime("nobody@mobile.example"));
			Assert.True(book.updateLastSendTime("old@mobile.example"));
			Assert.Equal("old@mobile.example", new AddressForm().getRecentAddress()[0]["mailAddress"]);
		}

		[Fact]
		public void GridEditsAreSavedOnClose()
		{
			WriteBook();
			AddressForm book = new AddressForm();
			DataTable table = Field<DataTable>(book, "dataAddressTable");
			table.Rows[0]["name"] = "親友";
			// A row added straight to the table, with no set to null, must still be written on
			// close and read back by a new form.
			table.Rows.Add(null, "新人", "newcomer@mobile.example");
			Call(book, "AddressForm_Closing", null, new CancelEventArgs());

			DataRow[] rows = new AddressForm().getRecentAddress();
			Assert.Equal("親友", rows.Single(r => (string)r["mailAddress"] == "friend@mobile.example")["name"]);
			Assert.Equal("新人", rows.Single(r => (string)r["mailAddress"] == "newcomer@mobile.example")["name"]);
		}

		[Fact]
		public void RightClickListsRecentAddressesAndPickingOneAddsIt()
		{
			WriteBook();
			MainForm main = new MainForm();
			Click(main, "contextMenuAtesaki_Popup");

			// Menu entries read address(name), newest first, the reverse of the book form's
			// name(address) label.
			Assert.Equal("mother@mobile.example(母)", Field<MenuItem>(main, "menuItemPop0").Text);
			Assert.Equal("friend@mobile.example(友達)", Field<MenuItem>(main, "menuItemPop1").Text);
			Click(main, "menuItemPop1_Click");
			Click(main, "menuItemPop0_Click");
			Assert.Equal("friend@mobile.example,mother@mobile.example", Field<TextBox>(main, "textBoxToAddress").Text);
			// Only three addresses exist, so the fourth slot stays hidden.
			Assert.False(Field<MenuItem>(main, "menuItemPop3").Visible);
		}

		[Fact]
		public void SortedBookPicksSendsAndDeletesTheRowShown()
		{
			WriteBook();
			MainForm main = new MainForm();
			AddressForm book = new AddressForm();
			book.setMailForm(main);
			book.Show();
			// As a click on the column header does: old, mother, friend.
			((DataView)((CurrencyManager)book.BindingContext[Field<DataSet>(book, "dataSetAddress"), "TableAddress"]).List).Sort = "mailAddress DESC";
			// Row 0 of the sorted view is 昔, not the first table row, so the label, send and
			// delete must all follow the view.
			Field<DataGrid>(book, "dataGridAddress").CurrentRowIndex = 0;
			Click(book, "dataGridAddress_Click");

			Assert.Equal("昔(old@mobile.example)", Field<Label>(book, "label3").Text);
			Click(book, "buttonSend_Click");
			Assert.Equal("old@mobile.example", Field<TextBox>(main, "textBoxToAddress").Text);
			// Delete asks for confirmation once, and answering Yes removes 昔; the final read after
			// Close shows it gone.
			Assert.Equal(new[] { "アドレス帳の削除" }, ClosingDialogs(null, () => Click(book, "buttonDelete_Click"), DialogResult.Yes));
			book.Close();
			Assert.Equal(new[] { "mother@mobile.example", "friend@mobile.example" },
				new AddressForm().getRecentAddress().Select(r => (string)r["mailAddress"]));
		}

		[Fact]
		public void UnreadableAddressBookAndHistoryAreNotOverwritten()
		{
			// Both files are cut off mid-element and cannot be loaded. Adding a person, closing
			// the book and adding a history entry must leave each file byte for byte as it was.
			File.WriteAllText("address.xml", "<NewDataSet><TableAddress><no>1</no><name>友達</name>");
			File.WriteAllText("history.xml", "<NewDataSet><HistoryTable><No>1</No><To>friend");
			AddressForm book = new AddressForm();
			book.addPerson("母", "mother@mobile.example");
			Call(book, "AddressForm_Closing", null, new CancelEventArgs());
			new HistoryForm().addHistory("friend@mobile.example", "件名", "本文");

			Assert.Equal("<NewDataSet><TableAddress><no>1</no><name>友達</name>", File.ReadAllText("address.xml"));
			Assert.Equal("<NewDataSet><HistoryTable><No>1</No><To>friend", File.ReadAllText("history.xml"));
		}
	}
}
