/*
 * Copies the files of a chosen source folder tree into a target folder and renames each copy from
 * a name pattern plus a running counter. The user picks the folders and the pattern on the form,
 * and SetView refreshes the button states and the name preview whenever an input changes. Starting
 * runs Starten on a background thread, which walks the source through ProcessDirectory with one
 * counter shared by every folder and reports progress through ShowText. The flags m_Running and
 * m_Cancel are shared between the UI thread and the worker, and the worker sends its UI updates
 * through BeginInvoke.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;


namespace FileNumerator
{
	public class frmMainForm : System.Windows.Forms.Form
	{
		#region Private Members
		private System.Windows.Forms.TextBox txtQuelle;
		private System.Windows.Forms.TextBox txtZiel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowser;
		private System.Windows.Forms.TextBox txtDateiName;
		private System.Windows.Forms.Label lblDateiName;
		private System.Windows.Forms.Label lblNumerierung;
		private System.Windows.Forms.Button btnQuelle;
		private System.Windows.Forms.Button btnZiel;
		private System.Windows.Forms.Button btnStarten;
		private System.Windows.Forms.Button btnSchliessen;
		private System.Windows.Forms.Label lblDetails;
		private System.Windows.Forms.RichTextBox rtfDetails;
		private System.Windows.Forms.Label lblBeispiel;
		private System.Windows.Forms.NumericUpDown nudNumerierung;
		private System.Windows.Forms.Button btnAbbrechen;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblQuelle;
		private System.Windows.Forms.Label lblZiel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label lblHinweis;
		/// <summary>
		/// Set by the worker while copying runs; SetView reads it to lock the inputs and enable
		/// cancelling.
		/// </summary>
		private bool m_Running = false;
		/// <summary>
		/// Checked by ProcessDirectory before each file and subfolder; the cancel button sets it
		/// and clears it again after the worker ends.
		/// </summary>
		private bool m_Cancel = false;
		/// <summary>
		/// Worker started by btnStarten_Click and joined by btnAbbrechen_Click.
		/// </summary>
		private System.Threading.Thread m_Thread = null;
		#endregion

		public frmMainForm()
		{
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designer
			//
			InitializeComponent();
			// The fields start empty, so this leaves Starten disabled and shows the bare preview
			// text.
			SetView();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMainForm));
			this.lblQuelle = new System.Windows.Forms.Label();
			this.btnQuelle = new System.Windows.Forms.Button();
			this.txtQuelle = new System.Windows.Forms.TextBox();
			this.txtZiel = new System.Windows.Forms.TextBox();
			this.btnZiel = new System.Windows.Forms.Button();
			this.lblZiel = new System.Windows.Forms.Label();
			this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.txtDateiName = new System.Windows.Forms.TextBox();
			this.lblDateiName = new System.Windows.Forms.Label();
			this.lblNumerierung = new System.Windows.Forms.Label();
			this.nudNumerierung = new System.Windows.Forms.NumericUpDown();
			this.btnStarten = new System.Windows.Forms.Button();
			this.btnSchliessen = new System.Windows.Forms.Button();
			this.lblDetails = new System.Windows.Forms.Label();
			this.rtfDetails = new System.Windows.Forms.RichTextBox();
			this.lblBeispiel = new System.Windows.Forms.Label();
			this.btnAbbrechen = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.lblHinweis = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudNumerierung)).BeginInit();
			this.SuspendLayout();
			// 
			// lblQuelle
			// 
			this.lblQuelle.AutoSize = true;
			this.lblQuelle.Location = new System.Drawing.Point(8, 8);
			this.lblQuelle.Name = "lblQuelle";
			this.lblQuelle.Size = new System.Drawing.Size(40, 17);
			this.lblQuelle.TabIndex = 0;
			this.lblQuelle.Text = "Quelle:";
			// 
			// btnQuelle
			// 
			this.btnQuelle.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnQuelle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnQuelle.Location = new System.Drawing.Point(384, 5);
			this.btnQuelle.Name = "btnQuelle";
			this.btnQuelle.TabIndex = 2;
			this.btnQuelle.Text = "Ordner...";
			this.btnQuelle.Click += new System.EventHandler(this.btnQuelle_Click);
			// 
			// txtQuelle
			// 
			this.txtQuelle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtQuelle.BackColor = System.Drawing.Color.White;
			this.txtQuelle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtQuelle.Location = new System.Drawing.Point(88, 6);
			this.txtQuelle.Name = "txtQuelle";
			this.txtQuelle.ReadOnly = true;
			this.txtQuelle.Size = new System.Drawing.Size(292, 21);
			this.txtQuelle.TabIndex = 1;
			this.txtQuelle.Text = "";
			// 
			// txtZiel
			// 
			this.txtZiel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtZiel.BackColor = System.Drawing.Color.White;
			this.txtZiel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtZiel.Location = new System.Drawing.Point(88, 36);
			this.txtZiel.Name = "txtZiel";
			this.txtZiel.ReadOnly = true;
			this.txtZiel.Size = new System.Drawing.Size(292, 21);
			this.txtZiel.TabIndex = 4;
			this.txtZiel.Text = "";
			// 
			// btnZiel
			// 
			this.btnZiel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnZiel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnZiel.Location = new System.Drawing.Point(384, 36);
			this.btnZiel.Name = "btnZiel";
			this.btnZiel.TabIndex = 5;
			this.btnZiel.Text = "Ordner...";
			this.btnZiel.Click += new System.EventHandler(this.btnZiel_Click);
			// 
			// lblZiel
			// 
			this.lblZiel.AutoSize = true;
			this.lblZiel.Location = new System.Drawing.Point(8, 36);
			this.lblZiel.Name = "lblZiel";
			this.lblZiel.Size = new System.Drawing.Size(26, 17);
			this.lblZiel.TabIndex = 3;
			this.lblZiel.Text = "Ziel:";
			// 
			// txtDateiName
			// 
			this.txtDateiName.BackColor = System.Drawing.Color.White;
			this.txtDateiName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDateiName.Location = new System.Drawing.Point(88, 66);
			this.txtDateiName.Name = "txtDateiName";
			this.txtDateiName.Size = new System.Drawing.Size(258, 21);
			this.txtDateiName.TabIndex = 7;
			this.txtDateiName.Text = "";
			this.txtDateiName.TextChanged += new System.EventHandler(this.txtDateiName_TextChanged);
			// 
			// lblDateiName
			// 
			this.lblDateiName.AutoSize = true;
			this.lblDateiName.Location = new System.Drawing.Point(8, 66);
			this.lblDateiName.Name = "lblDateiName";
			this.lblDateiName.Size = new System.Drawing.Size(62, 17);
			this.lblDateiName.TabIndex = 6;
			this.lblDateiName.Text = "Dateiname:";
			// 
			// lblNumerierung
			// 
			this.lblNumerierung.AutoSize = true;
			this.lblNumerierung.Location = new System.Drawing.Point(8, 95);
			this.lblNumerierung.Name = "lblNumerierung";
			this.lblNumerierung.Size = new System.Drawing.Size(73, 17);
			this.lblNumerierung.TabIndex = 9;
			this.lblNumerierung.Text = "Numerierung:";
			// 
			// nudNumerierung
			// 
			this.nudNumerierung.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.nudNumerierung.Location = new System.Drawing.Point(88, 95);
			this.nudNumerierung.Name = "nudNumerierung";
			this.nudNumerierung.Size = new System.Drawing.Size(64, 21);
			this.nudNumerierung.TabIndex = 10;
			this.nudNumerierung.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nudNumerierung.ValueChanged += new System.EventHandler(this.nudNumerierung_ValueChanged);
			// 
			// btnStarten
			// 
			this.btnStarten.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnStarten.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStarten.Location = new System.Drawing.Point(226, 95);
			this.btnStarten.Name = "btnStarten";
			this.btnStarten.TabIndex = 11;
			this.btnStarten.Text = "Starten";
			this.btnStarten.Click += new System.EventHandler(this.btnStarten_Click);
			// 
			// btnSchliessen
			// 
			this.btnSchliessen.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnSchliessen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnSchliessen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSchliessen.Location = new System.Drawing.Point(384, 95);
			this.btnSchliessen.Name = "btnSchliessen";
			this.btnSchliessen.TabIndex = 13;
			this.btnSchliessen.Text = "Schliessen";
			this.btnSchliessen.Click += new System.EventHandler(this.btnSchliessen_Click);
			// 
			// lblDetails
			// 
			this.lblDetails.AutoSize = true;
			this.lblDetails.Location = new System.Drawing.Point(8, 124);
			this.lblDetails.Name = "lblDetails";
			this.lblDetails.Size = new System.Drawing.Size(42, 17);
			this.lblDetails.TabIndex = 14;
			this.lblDetails.Text = "Details:";
			// 
			// rtfDetails
			// 
			this.rtfDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.rtfDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtfDetails.DetectUrls = false;
			this.rtfDetails.HideSelection = false;
			this.rtfDetails.Location = new System.Drawing.Point(8, 148);
			this.rtfDetails.Name = "rtfDetails";
			this.rtfDetails.ReadOnly = true;
			this.rtfDetails.ShowSelectionMargin = true;
			this.rtfDetails.Size = new System.Drawing.Size(448, 272);
			this.rtfDetails.TabIndex = 16;
			this.rtfDetails.Text = "";
			this.rtfDetails.WordWrap = false;
			// 
			// lblBeispiel
			// 
			this.lblBeispiel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblBeispiel.Location = new System.Drawing.Point(88, 120);
			this.lblBeispiel.Name = "lblBeispiel";
			this.lblBeispiel.Size = new System.Drawing.Size(368, 23);
			this.lblBeispiel.TabIndex = 15;
			this.lblBeispiel.Text = "Beispeil:";
			// 
			// btnAbbrechen
			// 
			this.btnAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnAbbrechen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAbbrechen.Location = new System.Drawing.Point(305, 95);
			this.btnAbbrechen.Name = "btnAbbrechen";
			this.btnAbbrechen.TabIndex = 12;
			this.btnAbbrechen.Text = "Abbrechen";
			this.btnAbbrechen.Click += new System.EventHandler(this.btnAbbrechen_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.ShowAlways = true;
			// 
			// lblHinweis
			// 
			this.lblHinweis.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblHinweis.ForeColor = System.Drawing.Color.Blue;
			this.lblHinweis.Location = new System.Drawing.Point(348, 64);
			this.lblHinweis.Name = "lblHinweis";
			this.lblHinweis.Size = new System.Drawing.Size(112, 26);
			this.lblHinweis.TabIndex = 8;
			this.lblHinweis.Text = "Optional: # ist Platzhalter für Zähler";
			// 
			// frmMainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnSchliessen;
			this.ClientSize = new System.Drawing.Size(462, 426);
			this.Controls.Add(this.lblHinweis);
			this.Controls.Add(this.btnAbbrechen);
			this.Controls.Add(this.lblBeispiel);
			this.Controls.Add(this.rtfDetails);
			this.Controls.Add(this.lblDetails);
			this.Controls.Add(this.btnSchliessen);
			this.Controls.Add(this.btnStarten);
			this.Controls.Add(this.nudNumerierung);
			this.Controls.Add(this.lblNumerierung);
			this.Controls.Add(this.txtDateiName);
			this.Controls.Add(this.lblDateiName);
			this.Controls.Add(this.txtZiel);
			this.Controls.Add(this.btnZiel);
			this.Controls.Add(this.lblZiel);
			this.Controls.Add(this.txtQuelle);
			this.Controls.Add(this.btnQuelle);
			this.Controls.Add(this.lblQuelle);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(470, 460);
			this.Name = "frmMainForm";
			this.Text = "File Numerator";
			((System.ComponentModel.ISupportInitialize)(this.nudNumerierung)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmMainForm());
		}



		
		/// <summary>
		/// Appends the message and stack trace to the details box. When called off the UI thread it
		/// posts itself to the UI thread. The empty catch keeps error reporting from throwing.
		/// </summary>
		private void TraceException(Exception ex)
		{
			try
			{
				if (InvokeRequired)
				{
					BeginInvoke(new Action<Exception>(TraceException), ex);
					return;
				}
				string message = string.Format("{0}{1}\n\t{2}", Environment.NewLine, ex.Message, ex.StackTrace);
				Console.Write(message);
				rtfDetails.AppendText(message );
			}
			catch{}
		}

		private void btnQuelle_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (folderBrowser.ShowDialog(this) == DialogResult.OK)
				{
					string sourcepath = folderBrowser.SelectedPath;
					txtQuelle.Text = sourcepath ;
					toolTip1.SetToolTip(txtQuelle, sourcepath);
					// The target is only filled in when it is empty, as the source's parent plus
					// "Bilder vom" and today's short date. For example, C:\Fotos\Urlaub gives
					// C:\Fotos\Bilder vom <date>. For a drive root GetParent returns null, so the
					// folder is placed inside the source.
					if (txtZiel.Text.Length == 0)
					{
						// default target next to the source
						DirectoryInfo di = Directory.GetParent(sourcepath);
						string parentpath = di != null ? di.ToString() : sourcepath;

						txtZiel.Text = System.IO.Path.Combine(parentpath, string.Format("Bilder vom {0}", DateTime.Now.ToShortDateString()));
						toolTip1.SetToolTip(txtZiel, txtZiel.Text);
					}
					if (txtDateiName.Text.Length == 0)
					{
						txtDateiName.Text = "Bild Nummer #";
						toolTip1.SetToolTip(txtDateiName, txtDateiName.Text);
					}
				}
				
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}

		private void btnZiel_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (folderBrowser.ShowDialog(this) == DialogResult.OK)
				{
					txtZiel.Text = folderBrowser.SelectedPath;
					toolTip1.SetToolTip(txtZiel, txtZiel.Text);
				}
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}

		private void txtDateiName_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				SetView();
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}

		/// <summary>
		/// Builds the preview with the same rule ProcessDirectory uses: each # becomes the counter,
		/// and without # the counter is appended after a space. For example, "Bild Nummer #" with a
		/// start of 5 gives "Beispiel: Bild Nummer 5.jpg". A name containing { or } makes
		/// string.Format throw, which is caught and logged.
		/// </summary>
		private void ShowExample()
		{
			try
			{
				string message = "Beispiel:";
				string num = string.Format("{0}", (int)nudNumerierung.Value);
				if (txtDateiName.Text.Length > 0)
				{
					string filename = txtDateiName.Text;
					if (filename.IndexOf("#") >= 0)
					{
						filename = filename.Replace("#", "{0}");
					}
					else
					{
						filename += " {0}";
					}

					filename = string.Format(filename, num);

					message = string.Format("Beispiel: {0}.jpg", filename);
					toolTip1.SetToolTip(txtDateiName, txtDateiName.Text);
				}
				lblBeispiel.Text = message;
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}

		private void nudNumerierung_ValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				SetView();
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}

		/// <summary>
		/// Starting requires source, target and name to be non-empty. While running, only cancel is
		/// enabled, and the preview is refreshed only when idle.
		/// </summary>
		private void SetView()
		{
			try
			{
				if (InvokeRequired)
				{
					BeginInvoke(new MethodInvoker(SetView));
					return;
				}
				bool dataOk = false;
				string sourcepath = txtQuelle.Text;
				string targetpath = txtZiel.Text;
				string filename = txtDateiName.Text;

				dataOk = sourcepath.Length > 0 && targetpath.Length > 0 && filename.Length > 0;

				btnStarten.Enabled		= dataOk && !m_Running;
				btnAbbrechen.Enabled	= m_Running;
				btnSchliessen.Enabled	= !m_Running;
				nudNumerierung.Enabled	= !m_Running;
				btnQuelle.Enabled		= !m_Running;
				btnZiel.Enabled			= !m_Running;

				if (!m_Running)
				{
					ShowExample();
				}
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}
		

		/// <summary>
		/// Appends on a new line and moves the caret to the end so the newest line scrolls into
		/// view.
		/// </summary>
		private void ShowText(string message)
		{
			try
			{
				if (InvokeRequired)
				{
					BeginInvoke(new Action<string>(ShowText), message);
					return;
				}
				Console.Write(message);
				rtfDetails.AppendText("\n"+ message );
				rtfDetails.SelectionStart = rtfDetails.Text.Length;
				rtfDetails.SelectionLength = 0;
				rtfDetails.ScrollToCaret();
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}

		private void btnSchliessen_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnAbbrechen_Click(object sender, System.EventArgs e)
		{
			try
			{
				{
					m_Cancel = true;
					// Blocks the UI thread until the worker stops at its next m_Cancel check. The
					// flag is cleared only afterwards, so Starten still sees it when it picks its
					// final message.
					m_Thread.Join();
					SetView();
					m_Cancel = false;
				}
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}

		private void btnStarten_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Thread		= new Thread(new ThreadStart(Starten));
				m_Thread.IsBackground = true;
				m_Thread.Start();

			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
		}		

		/// <summary>
		/// Copies the matching files of this folder first, then recurses into each subfolder and
		/// creates the matching target subfolder. Because counter is passed by ref, numbering
		/// continues across folders. Returns the number copied here and below. An exception ends
		/// only this folder's work, is logged, and the partial count is returned.
		/// </summary>
		private int ProcessDirectory(string sourcepath, string targetpath, string filename, ref int counter)
		{
			int processed = 0;
			try
			{
				#region copy files from directory
				string[] directories	= Directory.GetDirectories(sourcepath);
				string[] files			= Directory.GetFiles(sourcepath);

				foreach(string filepath in files)
				{
					if (m_Cancel)
						break;

					string extension = System.IO.Path.GetExtension(filepath);

					if (CheckExtension(extension))
					{
						string basefilename = filename;

						if (basefilename.IndexOf("#") >= 0)
						{
							basefilename = basefilename.Replace("#", "{0}");
						}
						else
						{
							basefilename += " {0}";
						}

						// Uses the current value, then increments. With a start of 1, three files
						// get 1, 2 and 3.
						basefilename = string.Format(basefilename, counter++);

						string target = System.IO.Path.Combine(targetpath, string.Format("{0}{1}", basefilename, extension));
						ShowText(string.Format("Copying: '{0}'\n \t to '{1}'", filepath, target));
						// Overwrite is on, so an existing target file with the same name is
						// replaced.
						File.Copy(filepath, target, true);
						processed++;
					}
				}
				#endregion

				#region files recursive
				foreach(string dir in directories)
				{
					if (m_Cancel)
						break;

					string dirname = System.IO.Path.GetFileName(dir);

					string targetdir = System.IO.Path.Combine(targetpath, dirname);
				
					if (!Directory.Exists(targetdir))
					{							
						Directory.CreateDirectory(targetdir);
					}

					processed += ProcessDirectory(dir, targetdir, filename, ref counter);
				}
				#endregion
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
			return processed;
		}

		/// <summary>
		/// Lists the excluded extensions. The comparison is case-sensitive, so ".ZIP" is still
		/// copied.
		/// </summary>
		private bool CheckExtension(string extension)
		{
			return extension != ".db" && extension != ".zip" && extension !=".dat" && extension != ".jbf" && extension != ".lnk" && extension != ".rar";
		}

		/// <summary>
		/// Worker body. The counter starts at the spinner value and the target folder is created if
		/// it is missing.
		/// </summary>
		private void Starten()
		{
			try
			{
				m_Running = true;
				SetView();
				BeginInvoke(new MethodInvoker(rtfDetails.Clear));

				string sourcepath	= txtQuelle.Text;
				string targetpath	= txtZiel.Text;
				string filename		= txtDateiName.Text;
				int num				= (int)nudNumerierung.Value;

				string message = string.Empty;

				//Check for target directory and create if not already there
				if (!Directory.Exists(targetpath))
				{							
					Directory.CreateDirectory(targetpath);
				}

				int processed		= ProcessDirectory(sourcepath, targetpath, filename, ref num);

				// m_Cancel is still set here because the cancel handler clears it only after Join
				// returns.
				if (m_Cancel)
				{
					message = string.Format("Vorgang wurde abgebrochen!\n'{0}' Dateien wurden trozdem nach\n '{1}'\nkopiert und umbennant", processed, targetpath);
				}
				else
				{
					message = string.Format("'{0}' Dateien würden nach\n '{1}'\nkopiert und umbennant", processed, targetpath);
				}
				ShowText(message);
				// Posted to the UI thread so the message box is owned by the UI thread rather than
				// the worker.
				BeginInvoke(new Func<string, DialogResult>(MessageBox.Show), message);
			}
			catch(Exception ex)
			{
				TraceException(ex);
			}
			finally
			{
				// Runs even after an error, so the controls are unlocked again.
				m_Running = false;
				SetView();
			}
		}		
		
		
	}
}
