/*
 * Uploads the generated sitemap to the configured FTP server and shows the FTP dialogue in colour.
 * The constructor first queues five steps: connect, login, change directory, upload and
 * disconnect. It then writes the sitemap to a temp file and, if gzip is on, compresses it. The
 * background worker is started either straight away or when compression finishes. It runs the
 * queued steps off the UI thread. FTP events arrive on that thread and are marshalled back to
 * update the text box and progress bar.
 */
using System;
using EnterpriseDT.Net.Ftp;
using Dordetro.Common.Diagnostics;
using System.IO;
using System.Drawing;
using Dordetro.SitemapGen.Data;

namespace Dordetro.SitemapGen
{
	public class FtpForm : BaseForm
	{
		#region Controls Initialization
		private System.Windows.Forms.RichTextBox richTxtOut;
		private System.Windows.Forms.ProgressBar progressBar;
		#endregion

		#region Members
		
		private EnterpriseDT.Net.Ftp.FTPConnection _ftpConnection;
		private Storage _storage;

		/// <summary>
		/// Every ColorLine printed so far, newest at index 0.
		/// </summary>
		private System.Collections.ArrayList _lines = new System.Collections.ArrayList();
		private System.ComponentModel.BackgroundWorker _bkgWorker = new System.ComponentModel.BackgroundWorker();
		private Dordetro.Common.Diagnostics.LogWrapper _Log = new LogWrapper(typeof(FtpForm));
		private string _UploadFileName = string.Empty;
		private string _TempFileName = string.Empty;
		private string remotePath = string.Empty;

		/// <summary>
		/// The FTP steps in execution order. The worker empties this queue, so each step runs once
		/// per form.
		/// </summary>
		private System.Collections.Queue _cmdQueue = new System.Collections.Queue();
		/// <summary>
		/// Counts BytesTransferred events. Each one adds ten percent to the bar.
		/// </summary>
		private int _TransferCount = 0;
		#endregion

		/// <summary>
		/// FillCommandQueue must come before PrepareFileForUpload, because on the plain path that
		/// method starts the worker immediately.
		/// </summary>
		public FtpForm(Storage storage)
		{
			InitializeComponent();
			_storage = storage;

			_ftpConnection = new FTPConnection();
			_ftpConnection.Uploaded += new EnterpriseDT.Net.Ftp.FTPFileTransferEventHandler(_ftpConnection_Uploaded);
			_ftpConnection.BytesTransferred += new BytesTransferredHandler(_ftpConnection_BytesTransferred);
			_ftpConnection.CommandSent += new EnterpriseDT.Net.Ftp.FTPMessageHandler(this._ftpConnection_CommandSent);
			_ftpConnection.ReplyReceived += new EnterpriseDT.Net.Ftp.FTPMessageHandler(this._ftpConnection_ReplyReceived);
			_ftpConnection.UserName = storage.FtpItem.LoginName;
			_ftpConnection.Password = storage.FtpItem.Password;
			_ftpConnection.ServerAddress = storage.FtpItem.Host;
			_ftpConnection.ConnectMode = FTPConnectMode.PASV;
			// ASCII suits the plain XML file. Gzip output is switched to BINARY because ASCII
			// line-ending conversion would corrupt compressed bytes.
			_ftpConnection.TransferType = FTPTransferType.ASCII;
			if (_storage.EnableGzip)
				_ftpConnection.TransferType = FTPTransferType.BINARY;


			_bkgWorker.WorkerReportsProgress = true;
			_bkgWorker.WorkerSupportsCancellation = true;
			_bkgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_bkgWorker_DoWork);
			_bkgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(_bkgWorker_RunWorkerCompleted);
			_bkgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(_bkgWorker_ProgressChanged);

			progressBar.Visible = false;

			FillCommandQueue();	
			PrepareFileForUpload();
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FtpForm));
			this.richTxtOut = new System.Windows.Forms.RichTextBox();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.panelMain.SuspendLayout();
			this.panelControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.richTxtOut);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(400, 229);
			// 
			// panelControls
			// 
			this.panelControls.Controls.Add(this.progressBar);
			this.panelControls.Name = "panelControls";
			this.panelControls.Size = new System.Drawing.Size(400, 40);
			this.panelControls.Controls.SetChildIndex(this.progressBar, 0);
			// 
			// richTxtOut
			// 
			this.richTxtOut.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTxtOut.Location = new System.Drawing.Point(0, 0);
			this.richTxtOut.Name = "richTxtOut";
			this.richTxtOut.Size = new System.Drawing.Size(400, 229);
			this.richTxtOut.TabIndex = 0;
			this.richTxtOut.Text = "";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(16, 8);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(240, 23);
			this.progressBar.TabIndex = 2;
			// 
			// OutConsoleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 269);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "OutConsoleForm";
			this.Text = "FTP Upload";
			this.panelMain.ResumeLayout(false);
			this.panelControls.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private delegate void PrintMessageHandler(string message, Color color);
		/// <summary>
		/// Rebuilds the whole box on every call, then recolours each line at the first place its
		/// text occurs in the box.
		/// </summary>
		private void PrintMessage(string message, Color color)
		{
			_lines.Insert(0, new ColorLine(message, color));
			string[] lines = new string[_lines.Count];
			for (int i = 0; i < _lines.Count; i++)
				lines [i] = ((ColorLine )_lines[i]).Text;

			this.richTxtOut.Lines = lines;

			foreach(ColorLine line in _lines)
			{
				int idx = richTxtOut.Find(line.Text);
				richTxtOut.Select(idx, line.Text.Length);
				richTxtOut.SelectionColor =  line.Color;
			}
		}
		/// <summary>
		/// FTP events fire on the worker thread, so the call is marshalled with Invoke when the
		/// text box needs it.
		/// </summary>
		private void SafePrintMessage(string message, Color color)
		{
			if (this.richTxtOut.InvokeRequired)
				this.richTxtOut.Invoke(new PrintMessageHandler(PrintMessage), new object[] {message, color});
			else
				PrintMessage(message, color);
		}

		private delegate void ChangeProgressHandler(int percent);
		private void ChangeProgress(int percent)
		{
			progressBar.Value = percent;
		}
		private void SafeChangeProgress(int percent)
		{
			if (this.progressBar.InvokeRequired)
				this.progressBar.Invoke(new ChangeProgressHandler(ChangeProgress), new object [] {percent});
			else
				ChangeProgress(percent);
		}

		private delegate void CommandHandler();

		private void FtpConnect()
		{
			_ftpConnection.Connect();
		}
		private void FtpLogin()
		{
			_ftpConnection.Login();
		}
		/// <summary>
		/// Appends the configured directory to the server's current directory. For example,
		/// "/home/" and "web" give "/home/web", and with file name "sitemap.xml" the remote path
		/// becomes "/home/web/sitemap.xml".
		/// </summary>
		private void FtpChangeWorkingDirectory()
		{
			string wd = _ftpConnection.GetWorkingDirectory();
			
			wd = wd.TrimEnd('/') + "/" + _storage.FtpItem.Directory;
			
			_ftpConnection.ChangeWorkingDirectory(wd);

			remotePath = wd.TrimEnd('/') + "/" + _storage.FtpItem.FileName;
		}
		private void FtpUpload()
		{
			_ftpConnection.UploadFile(_UploadFileName, remotePath);
		}
		/// <summary>
		/// Runs both as the last queued step and again from the worker's finally block. The
		/// IsConnected check makes the second call do nothing once closed. Close errors are logged,
		/// not rethrown.
		/// </summary>
		private void FtpDisconnect()
		{
			if (_ftpConnection.IsConnected)
			{
				try
				{
					_ftpConnection.Close(false);
				}
				catch(Exception e)
				{
					if (_Log.IsErrorEnabled)
						_Log.Error(e.GetBaseException().Message);
				}
			}
		}
		/// <summary>
		/// The gzip file sits in the temp folder under the remote file name, and the upload starts
		/// from archivator_CommpressFinished. The plain path uploads the temp file itself.
		/// </summary>
		private void PrepareFileForUpload()
		{
			string tempFile = _TempFileName = Path.GetTempFileName();
			
			SitemapGenerator sgen = new SitemapGenerator(tempFile, _storage);
			sgen.Save();

			if (_storage.EnableGzip)
			{
				string gzipFile = Path.Combine(Path.GetTempPath(), _storage.FtpItem.FileName);
				Archivator archivator = new Archivator(tempFile, gzipFile, true);
				archivator.CommpressFinished += new Archivator.CommpressFinishedHandler(archivator_CommpressFinished);
				archivator.ProgressChanged += new Archivator.ProgressChangedHandler(archivator_ProgressChanged);
				_UploadFileName = gzipFile;
				archivator.Compress();
				progressBar.Visible = true;
			}
			else
			{
				_UploadFileName = tempFile;
				int size = (int) new FileInfo(_UploadFileName).Length;

				// Aims for about ten BytesTransferred events per upload. A 5000-byte file gives an
				// interval of 500.
				_ftpConnection.TransferNotifyInterval = size / 10;
				_bkgWorker.RunWorkerAsync();
			}
		}
		private void FillCommandQueue()
		{
         _cmdQueue.Enqueue(new CommandHandler(FtpConnect));
			_cmdQueue.Enqueue(new CommandHandler(FtpLogin));
			_cmdQueue.Enqueue(new CommandHandler(FtpChangeWorkingDirectory));
			_cmdQueue.Enqueue(new CommandHandler(FtpUpload));
			_cmdQueue.Enqueue(new CommandHandler(FtpDisconnect));
		}

		#region BackGroundWorker Event Handlers

		/// <summary>
		/// A step that throws leaves the rest queued. The exception reaches RunWorkerCompleted as
		/// e.Error.
		/// </summary>
		private void _bkgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				while (!_bkgWorker.CancellationPending && _cmdQueue.Count > 0)
				{
					CommandHandler cmd = (CommandHandler )_cmdQueue.Dequeue();
					cmd();
				}
			}
			finally
			{
				// Also after a failed command, so the control connection does not stay open
				FtpDisconnect();
			}
		}
		/// <summary>
		/// On the plain path both names are the same file. File.Delete does not throw when the file
		/// is already gone.
		/// </summary>
		private void _bkgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			progressBar.Visible = false;
			File.Delete(_TempFileName);
			File.Delete(_UploadFileName);
			if (e.Error != null)
				PrintMessage(e.Error.Message, Color.Red);
		}
		private void _bkgWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
		}

		#endregion
		#region ftpConnecion Event Handlers
		private void _ftpConnection_Uploaded(object sender, FTPFileTransferEventArgs e)
		{
			SafeChangeProgress(100);
		}
		
		private void _ftpConnection_BytesTransferred(object sender, BytesTransferredEventArgs e)
		{
			// Shows 0 on the first event and 90 on the tenth. Uploaded then sets 100.
			this.SafeChangeProgress(_TransferCount * 10);
			_TransferCount ++;
		}
		#endregion
		#region Achivator Event Handlers

		/// <summary>
		/// Same start as the plain path, but sizes the interval from the compressed file.
		/// </summary>
		private void archivator_CommpressFinished(System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			int size = (int) new FileInfo(this._UploadFileName).Length;
			
			_ftpConnection.TransferNotifyInterval = size / 10;
			_bkgWorker.RunWorkerAsync();
		}

		private void archivator_ProgressChanged(System.ComponentModel.ProgressChangedEventArgs e)
		{
		}

		#endregion

		private void _ftpConnection_CommandSent(object sender, EnterpriseDT.Net.Ftp.FTPMessageEventArgs e)
		{
			SafePrintMessage(e.Message, Color.Black);
		}

		/// <summary>
		/// Reads the first three characters as the reply code. A non-numeric code prints black.
		/// Codes above 400, such as 550, print red, and others, such as 226, print green, including
		/// 400 itself.
		/// </summary>
		private void _ftpConnection_ReplyReceived(object sender, EnterpriseDT.Net.Ftp.FTPMessageEventArgs e)
		{
			string strCode = e.Message.Substring(0, 3);
			int respCode = -1;
			Color c = Color.Green;

			try
			{
				respCode = Convert.ToInt32(strCode);
			}
			catch
			{
				c = Color.Black;
			}
			
			if (respCode > 400)
				c = Color.Red;

			SafePrintMessage(e.Message, c);
		}
	}
}
