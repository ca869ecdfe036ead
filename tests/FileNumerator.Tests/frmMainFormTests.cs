using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FileNumerator.Tests
{
	public class frmMainFormTests : IDisposable
	{
		private frmMainForm m_Form = new frmMainForm();
		private string m_Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public void Dispose()
		{
			m_Form.Dispose();
			if (Directory.Exists(m_Root))
				Directory.Delete(m_Root, true);
		}

		private T Get<T>(string name)
		{
			return (T)typeof(frmMainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_Form);
		}

		private int ProcessDirectory(string sourcepath, string targetpath, string filename, ref int counter)
		{
			object[] args = new object[] { sourcepath, targetpath, filename, counter };
			int processed = (int)typeof(frmMainForm).GetMethod("ProcessDirectory", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_Form, args);
			counter = (int)args[3];
			return processed;
		}

		private string Source(params string[] files)
		{
			string source = Path.Combine(m_Root, "src");
			foreach (string file in files)
			{
				string path = Path.Combine(source, file);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, file);
			}
			return source;
		}

		[Fact]
		public void ExampleFollowsPatternAndStartNumber()
		{
			Get<TextBox>("txtDateiName").Text = "#_Urlaub";
			Assert.Equal("Beispiel: 0_Urlaub.jpg", Get<Label>("lblBeispiel").Text);

			Get<TextBox>("txtDateiName").Text = "Urlaub";
			Assert.Equal("Beispiel: Urlaub 0.jpg", Get<Label>("lblBeispiel").Text);

			Get<NumericUpDown>("nudNumerierung").Value = 7;
			Assert.Equal("Beispiel: Urlaub 7.jpg", Get<Label>("lblBeispiel").Text);
		}

		[Fact]
		public void StartenNeedsQuelleZielAndDateiname()
		{
			Get<TextBox>("txtQuelle").Text = "/quelle";
			Get<TextBox>("txtZiel").Text = "/ziel";
			Get<TextBox>("txtDateiName").Text = "Urlaub #";
			Assert.True(Get<Button>("btnStarten").Enabled);

			Get<TextBox>("txtDateiName").Text = "";
			Assert.False(Get<Button>("btnStarten").Enabled);
		}

		[Fact]
		public void ProcessDirectoryCopiesNumberedIntoSubfoldersAndSkipsExtensions()
		{
			string source = Source("a.jpg", "b.db", "c.zip", "d.dat", "e.jbf", "f.lnk", "g.rar", "sub/h.txt");
			string target = Path.Combine(m_Root, "ziel");
			Directory.CreateDirectory(target);
			int counter = 2;

			Assert.Equal(2, ProcessDirectory(source, target, "Urlaub #", ref counter));

			Assert.Equal(4, counter);
			Assert.Equal(new string[] { "Urlaub 2.jpg" }, Directory.GetFiles(target).Select(Path.GetFileName));
			Assert.Equal("sub/h.txt", File.ReadAllText(Path.Combine(target, "sub", "Urlaub 3.txt")));
		}

		[Fact]
		public void CopyThreadLeavesDetailsToWindowThread()
		{
			string source = Source("a.jpg");
			m_Form.Show();
			int counter = 0;
			System.Threading.Thread copy = new System.Threading.Thread(() => ProcessDirectory(source, m_Root, "Urlaub #", ref counter));
			copy.Start();
			copy.Join();

			Assert.Equal("", Get<RichTextBox>("rtfDetails").Text);
			Application.DoEvents();
			Assert.Contains("Urlaub 0.jpg", Get<RichTextBox>("rtfDetails").Text);
		}

		[Fact]
		public void ProcessDirectoryStopsWhenCancelled()
		{
			string source = Source("a.jpg", "sub/b.jpg");
			string target = Path.Combine(m_Root, "ziel");
			Directory.CreateDirectory(target);
			typeof(frmMainForm).GetField("m_Cancel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m_Form, true);
			int counter = 0;

			Assert.Equal(0, ProcessDirectory(source, target, "Urlaub #", ref counter));
			Assert.Empty(Directory.GetFileSystemEntries(target));
		}

		[Fact]
		public void ProcessDirectoryReportsMissingSourceUnderDetails()
		{
			int counter = 0;
			string missing = Path.Combine(m_Root, "fehlt");

			Assert.Equal(0, ProcessDirectory(missing, m_Root, "Urlaub #", ref counter));
			Assert.Contains("fehlt", Get<RichTextBox>("rtfDetails").Text);
		}
	}
}
