// Stand-in for EnterpriseDT's FTP client (EnterpriseDT.Net.Ftp), which no package registry serves.
// Written from SitemapGen's calls alone; NuGet's FluentFTP speaks the protocol, and its log of each
// command sent and reply received is handed on as CommandSent and ReplyReceived.
using System;
using System.IO;
using FluentFTP;
using FluentFTP.Exceptions;

namespace EnterpriseDT.Net.Ftp
{
    public enum FTPConnectMode
    {
        ACTIVE,
        PASV
    }

    public enum FTPTransferType
    {
        ASCII,
        BINARY
    }

    public delegate void FTPMessageHandler(object sender, FTPMessageEventArgs e);
    public delegate void BytesTransferredHandler(object sender, BytesTransferredEventArgs e);
    public delegate void FTPFileTransferEventHandler(object sender, FTPFileTransferEventArgs e);

    public class FTPMessageEventArgs : EventArgs
    {
        private string _Message;

        public FTPMessageEventArgs(string message)
        {
            _Message = message;
        }

        public string Message
        {
            get { return _Message; }
        }
    }

    public class BytesTransferredEventArgs : EventArgs
    {
    }

    public class FTPFileTransferEventArgs : EventArgs
    {
    }

    public class FTPConnection
    {
        private const string COMMAND_PREFIX = "Command: ";
        private const string REPLY_PREFIX = "Response: ";

        private FtpClient _Client;
        private string _ServerAddress;
        private string _UserName;
        private string _Password;
        private FTPConnectMode _ConnectMode = FTPConnectMode.PASV;
        private FTPTransferType _TransferType = FTPTransferType.BINARY;
        private long _TransferNotifyInterval = 4096;

        public event FTPMessageHandler CommandSent;
        public event FTPMessageHandler ReplyReceived;
        public event BytesTransferredHandler BytesTransferred;
        public event FTPFileTransferEventHandler Uploaded;

        public string ServerAddress
        {
            get { return _ServerAddress; }
            set { _ServerAddress = value; }
        }

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        public FTPConnectMode ConnectMode
        {
            get { return _ConnectMode; }
            set { _ConnectMode = value; }
        }

        public FTPTransferType TransferType
        {
            get { return _TransferType; }
            set { _TransferType = value; }
        }

        /// <summary>
        /// BytesTransferred is raised once for every so many bytes sent; 0 raises it never.
        /// </summary>
        public long TransferNotifyInterval
        {
            get { return _TransferNotifyInterval; }
            set { _TransferNotifyInterval = value; }
        }

        public bool IsConnected
        {
            get { return _Client != null && _Client.IsConnected; }
        }

        /// <summary>
        /// Opens the control connection on port 21 and logs in: FluentFTP's connect ends with a PWD,
        /// which the server answers only after the login.
        /// </summary>
        public void Connect()
        {
            _Client = new FtpClient(_ServerAddress, _UserName, _Password);
            _Client.LegacyLogger = Log;
            _Client.Config.LogDurations = false;
            _Client.Config.DataConnectionType = _ConnectMode == FTPConnectMode.PASV
                ? FtpDataConnectionType.PASV : FtpDataConnectionType.PORT;
            _Client.Connect();
        }

        /// <summary>
        /// Connect has logged in already.
        /// </summary>
        public void Login()
        {
        }

        public string GetWorkingDirectory()
        {
            return _Client.GetWorkingDirectory();
        }

        public void ChangeWorkingDirectory(string dir)
        {
            _Client.SetWorkingDirectory(dir);
        }

        public void UploadFile(string localPath, string remoteFile)
        {
            FtpDataType dataType = _TransferType == FTPTransferType.ASCII ? FtpDataType.ASCII : FtpDataType.Binary;
            using (FileStream input = File.OpenRead(localPath))
            using (Stream output = _Client.OpenWrite(remoteFile, dataType, false))
            {
                byte[] buffer = new byte[4096];
                long sent = 0;
                long notified = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    sent += read;
                    while (_TransferNotifyInterval > 0 && sent - notified >= _TransferNotifyInterval)
                    {
                        notified += _TransferNotifyInterval;
                        // These event args carry nothing in this stub, while edtFTPnet's report
                        // the number of bytes transferred.
                        if (BytesTransferred != null) BytesTransferred(this, new BytesTransferredEventArgs());
                    }
                }
            }
            FtpReply reply = _Client.GetReply();
            if (!reply.Success)
                throw new FtpCommandException(reply);
            // The upload event args here are empty, while edtFTPnet's name the files transferred.
            if (Uploaded != null) Uploaded(this, new FTPFileTransferEventArgs());
        }

        /// <summary>
        /// Sends QUIT, or drops the connection without it when abruptly is true.
        /// </summary>
        public void Close(bool abruptly)
        {
            if (!abruptly) _Client.Disconnect();
            _Client.Dispose();
        }

        private void Log(FtpTraceLevel level, string message)
        {
            if (message.StartsWith(COMMAND_PREFIX) && CommandSent != null)
                CommandSent(this, new FTPMessageEventArgs(message.Substring(COMMAND_PREFIX.Length).Trim()));
            else if (message.StartsWith(REPLY_PREFIX) && ReplyReceived != null)
                ReplyReceived(this, new FTPMessageEventArgs(message.Replace("\n" + REPLY_PREFIX, "\n").Substring(REPLY_PREFIX.Length).Trim()));
        }
    }
}
