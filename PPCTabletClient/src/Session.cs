/*
 * Runs one client connection to a host over a Transport.Messenger. The constructor connects, sends
 * an init byte and logs in, either with an RSA-encrypted credential string carrying a fresh
 * session key or with a plain credential string. After log-in, command packets drive remote
 * directory and drive listing, file download and remote execution. Command packets are
 * stream-encrypted when Global.Encrypted is set. A background loop repeatedly requests JPEG frames
 * and repaints the active workspace's feedback areas. A failed send marks the session
 * disconnected, then closes it once and opens a new Login dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using PPCTablet.Client.Devices;

namespace PPCTablet.Client
{
    /// <summary>
    /// One instance owns one connection; SessionConnected tells callers whether log-in succeeded,
    /// and ErrorMsg holds the reason when it did not.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Protocol codes written or read as single bytes; M_INIT and M_FILE share a value but are
        /// used in opposite directions, one sent at start and one expected before file data.
        /// </summary>
        const byte M_INIT = 2;
        const byte M_USERNAME_PASSWORD = 91;
        const byte M_RSA = 93;
        const byte M_ACCEPT = 11;
        const byte M_ACK = 191;
        const byte M_FILE = 2;
        /// <summary>
        /// Joins user name, password and session key in the credential string sent at log-in.
        /// </summary>
        const char M_UP_CONCAT = '\u0002';
        /// <summary>
        /// Separates the fields of directory and drive listings received from the host.
        /// </summary>
        const char Sep = '\u0001';

        /// <summary>
        /// Command codes sent as the first byte of a command packet; F_SEND_FEEDBACK_JPEG is
        /// instead the header byte the host answers a frame request with.
        /// </summary>
        const byte FT_EXECUTE_FILE = 34;
        const byte FT_FETCH_FILE = 38;
        const byte FT_GET_DRIVE_LIST = 39;
        const byte FT_GET_DIR_LIST = 40;
        const byte F_GET_FEEDBACK_JPEG = 41;
        const byte F_SEND_FEEDBACK_JPEG = 1;

        Transport.Messenger SessionMessenger = null;
        /// <summary>
        /// Keyed first with the password, then rekeyed with the session key in Authenticate; its
        /// state advances with each encrypted packet, which is why SendCommandPacket locks it.
        /// </summary>
        StreamCryptoService StreamCrypto = null;
        RSAService rsa = null;

        string Username = "";
        string Password = "";

        public bool SessionConnected = false;
        /// <summary>
        /// Set by the first disconnect handling, so closing the session and showing a new Login
        /// dialog happens at most once per instance, whichever of SendPath, SendCommandPacket or
        /// ReadJPEGImage sees the failure first.
        /// </summary>
        private bool disconnectBugFix = false;
        public String ErrorMsg = "";
        /// <summary>
        /// Incremented once per feedback area on each pass of FeedbackProc, whether or not a frame
        /// arrived.
        /// </summary>
        public int FramesNumber = 0;

        public String DebugString = "";
        /// <summary>
        /// Last frame decoded by the feedback thread; left unchanged when a request returns null,
        /// so areas repaint the previous image.
        /// </summary>
        public Image FeedbackImage = null;

        public System.Threading.Timer FeedbackTimer = null;
        public Thread FeedbackThread = null;

        /// <summary>
        /// FeedbackThreadRunning is the loop's stop flag, cleared by StopFeedback;
        /// FeedbackThreadExited is set by the thread on leaving the loop and polled by
        /// StopFeedback.
        /// </summary>
        bool FeedbackThreadRunning = false;
        bool FeedbackThreadExited = false;

        /// <summary>
        /// Each pass requests one frame per feedback area of the active workspace in turn and
        /// invalidates that area, so N areas cost N round trips per pass; the stop flag is checked
        /// only between passes.
        /// </summary>
        public void FeedbackProc()
        {
            FeedbackThreadExited = false;

            while (FeedbackThreadRunning)
            {
                // A copy: a new log-in from this thread puts other areas in the list.
                foreach (FeedbackDisplay area in Global.ActiveWorkSpace.FeedbackAreas.ToArray())
                {
                    Application.DoEvents();

                    // Null when the session monitor could not be taken within 100 ms or the
                    // exchange failed.
                    Image buffer = this.ReadJPEGImage();
                    if (buffer != null)
                        FeedbackImage = buffer;

                    Application.DoEvents();

                    area.thisArea.Invalidate();

                    // busy wait to force repaint
                    for (int c = 0; c < 200; c++)
                        Application.DoEvents();

                    Application.DoEvents();
                    FramesNumber++;
                }
            }

            FeedbackThreadExited = true;
        }


        /// <summary>
        /// The stream cipher is keyed with the password first, and the encrypted path rekeys it
        /// with a fresh 5-character session key before any packet is sent. Both log-in paths leave
        /// ErrorMsg as "Rejected by server." after any answer, so it is cleared here on success.
        /// </summary>
        public Session(String hostname, int port, String user, String pass)
        {
            Username = user;
            Password = pass;

            StreamCrypto = new StreamCryptoService(StreamCryptoServiceMode.Encrypt);
            StreamCrypto.SetKey(pass);
            InitSession(hostname, port);

            // False when InitSession could not connect, in which case no init byte was sent.
            if (SessionMessenger.Connected)
            {
                if (Global.Encrypted)
                {
                    if (this.Authenticate(user, pass, this.GenRandomString(5)))
                    {
                        SessionConnected = true;
                        ErrorMsg = "";
                    }
                    else
                        SessionConnected = false;
                }
                else
                {
                    if (this.LinuxAuthentication(user, pass))
                    {
                        SessionConnected = true;
                        ErrorMsg = "";
                    }
                    else
                        SessionConnected = false;
                }
            }
            else
            {
                SessionConnected = false;
                ErrorMsg = "Unable to connect!";
            }

            if (SessionConnected)
                OnSessionConnected();
        }

        void OnSessionConnected()
        {
        }

        /// <summary>
        /// Does nothing while a feedback thread is flagged running, so repeated calls start no
        /// second thread.
        /// </summary>
        public void StartFeedback()
        {
            if (!FeedbackThreadRunning)
            {
                this.FeedbackThread = new Thread(this.FeedbackProc);
                FeedbackThread.Priority = ThreadPriority.Normal;
                FeedbackThreadRunning = true;
                FeedbackThread.Start();
            }         
        }

        /// <summary>
        /// Blocks the caller, pumping UI messages, until the loop finishes its current pass. When
        /// called on the feedback thread it clears the flag and returns at once.
        /// </summary>
        public void StopFeedback()
        {
            if (FeedbackThreadRunning)
            {
                FeedbackThreadRunning = false;

                // The feedback thread itself stops here when it finds the connection lost.
                while (!FeedbackThreadExited && Thread.CurrentThread != FeedbackThread)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
            }
        }

        public void ResumeFeedback()
        {
            // The stop let the thread end, so a new one starts.
            StartFeedback();
        }

        /// <summary>
        /// After M_INIT, the log-in methods expect two length-prefixed blocks from the host.
        /// </summary>
        void InitSession(string hostname, int port)
        {
            rsa = new RSAService();
            SessionMessenger = new Transport.Messenger(hostname, port);
			if (SessionMessenger.Connected)
				SessionMessenger.SendByte(M_INIT);
        }

        /// <summary>
        /// Each random byte becomes 1 or 2 lowercase hex digits with no padding, e.g. 0x0A gives
        /// "a" and 0xFF gives "ff", so the string has between length and 2*length characters; the
        /// first 5 are kept.
        /// </summary>
        private string GenRandomString(int length)
        {
            byte[] randombytes = new byte[length];
            string retStr = "";
            RandomNumberGenerator r = new RNGCryptoServiceProvider();
            
            r.GetBytes(randombytes);

            for (int i = 0; i < length; ++i)
            {
                retStr += Convert.ToString(randombytes[i], 16);
            }
            return retStr.Substring(0,5);
        }

        /// <summary>
        /// Reads and discards the first two length-prefixed blocks, then sends user and password
        /// joined by M_UP_CONCAT as ASCII after a one-byte length, so only credentials up to 255
        /// bytes get a correct length. Returns true only when the host answers M_ACCEPT; any stream
        /// error returns false with "Unable to connect!".
        /// </summary>
        private bool LinuxAuthentication(string user, string pass)
        {
            bool retval = false;

            try
            {
                // Each block is one length byte (0 to 255) followed by that many bytes.
                int rlen = SessionMessenger.ReadByte();
                byte[] buffer = new byte[rlen];
                SessionMessenger.Read(buffer);
                rlen = SessionMessenger.ReadByte();
                byte[] buffer2 = new byte[rlen];
                SessionMessenger.Read(buffer2);

				String UPStr = user + M_UP_CONCAT + pass;
                byte[] plain = System.Text.Encoding.ASCII.GetBytes(UPStr);

                if (!Global.Encrypted)
					SessionMessenger.SendByte(M_RSA);

				SessionMessenger.SendByte(M_USERNAME_PASSWORD);
                SessionMessenger.SendByte((byte)plain.Length);
                SessionMessenger.Send(plain);

				/* Respond with server */
                int ack = SessionMessenger.ReadByte();

                if (ack == M_ACCEPT)
					retval = true;
                else
                    retval = false;

				// Sent for accept and reject alike, before the result is returned.
				SessionMessenger.SendByte(M_ACK);
                ErrorMsg = "Rejected by server.";

                return retval;
            }
            catch
            {
                retval = false;
                ErrorMsg = "Unable to connect!";
            }
            return retval;
        }

        /// <summary>
        /// Reads the two blocks as the RSA public key parts and encrypts the credential string,
        /// with the session key appended, under that key. The stream cipher is switched to the
        /// session key before the exchange, and the host receives the same key inside the
        /// credential string.
        /// </summary>
        bool Authenticate(string user, string pass, string sessionkey)
        {
            bool retval = false;
            StreamCrypto.SetKey(sessionkey);

            try
            {
                int rlen = SessionMessenger.ReadByte();
                byte[] buffer = new byte[rlen];
                SessionMessenger.Read(buffer);
                rlen = SessionMessenger.ReadByte();
                byte[] buffer2 = new byte[rlen];
                SessionMessenger.Read(buffer2);

                rsa.ImportPublicKey(new BigInteger(buffer), new BigInteger(buffer2));

				// Example with user u, pass p and key 3fa0c: u, M_UP_CONCAT, p, M_UP_CONCAT,
				// 3fa0c.
				String UPStr = user + M_UP_CONCAT + pass + M_UP_CONCAT + sessionkey;
				byte[] encrypted = rsa.Encrypt(UPStr);					/* Send user information encrypted */
				SessionMessenger.SendByte(M_USERNAME_PASSWORD);
				// The length goes out as one byte, so the RSA output must be at most 255 bytes
				// long.
				SessionMessenger.SendByte((byte)encrypted.Length);
				SessionMessenger.Send(encrypted);

				/* Respond with server */
                int ack = SessionMessenger.ReadByte();

				if (ack == M_ACCEPT)
					retval = true;
				else
					retval = false;

				SessionMessenger.SendByte(M_ACK);
				ErrorMsg = "Rejected by server.";
				return retval;
            }
            catch
            {
                retval = false;
                ErrorMsg = "Unable to connect!";
			}
			return retval;
        }

        delegate Image AsyncUIDelegate();

        /// <summary>
        /// Sends a path as a 4-byte length followed by its UTF-8 bytes, unencrypted, right after
        /// the command packet. A send failure marks the session disconnected and, once per
        /// instance, closes it and shows a new Login dialog.
        /// </summary>
        void SendPath(string root)
        {
            byte[] pathstr = System.Text.Encoding.UTF8.GetBytes(root);
            
            try
            {
                this.SendInt(pathstr.Length);          
                SessionMessenger.Send(pathstr);
            }
            catch
            {
                SessionConnected = false;
            }

            if (!SessionConnected && !disconnectBugFix)
            {
                disconnectBugFix = true;
                Close();
                Login myLogin = new Login(false);
                myLogin.ShowDialog();
            }
        }

        /// <summary>
        /// Reinterprets 4 read bytes as an int in the platform's byte order; SendInt writes in the
        /// same order, so both ends must agree on it.
        /// </summary>
        unsafe int GetInt()
        {
            int ret = 0;
            byte[] one = new byte[4];
            SessionMessenger.Read(one);
            fixed (byte* cp = &one[0])
            {
                int* oneone = (int*)cp;
                ret = *oneone;
            }
            return ret;
        }

        unsafe void SendInt(int integer)
        {
            byte[] one = new byte[4];
            fixed (byte* cp = &one[0])
            {
                int* oneone = (int*)cp;
                *oneone = integer;
            }
            SessionMessenger.Send(one);
        }

        /// <summary>
        /// Reads a GetInt length and then that many UTF-8 bytes. A length above 5,000,000 or below
        /// zero is replaced by 20, so a length of -1 reads 20 bytes instead of failing on a
        /// negative array size.
        /// </summary>
        string RecvString()
        {
            int len = this.GetInt();
            if (len > 5000000 || len < 0)
                len = 20;
            byte[] dirStr = new byte[len];
            SessionMessenger.Read(dirStr);
            string directory = System.Text.Encoding.UTF8.GetString(dirStr, 0, dirStr.Length);

            return directory;
        }

        // Synchronized: a request and its answer hold the session, so no feedback frame comes
        // between them on the one connection (ReadJPEGImage waits its turn).
        [MethodImpl(MethodImplOptions.Synchronized)]
        public object[] GetFileList(string root)
        {
            ArrayList retfiles = new ArrayList();

            try
            {
				/* Pack and send instruction to get filelist */
				this.SendCommandPacket(FT_GET_DIR_LIST, 0, 0);
				this.SendPath(root);

				/* Recieve return value of filelist */
                string userData = RecvString();

                char[] charArr = new char[1];
                charArr[0] = Sep;
                string[] fileList = userData.Split(charArr);

				// The reply alternates directory and name fields, and each pair is joined with a
				// backslash, e.g. C: Sep a.txt gives C:\a.txt. An odd trailing field is dropped,
				// and an empty reply gives an empty list.
				for (int c = 0; c < fileList.Length / 2; c++)
                    retfiles.Add(fileList[2 * c] + "\\" + fileList[2 * c + 1]);
            }
            catch (ArgumentException)
            {
                // Pairs added before the exception are still returned.
                DebugString = "Arg exception";
            }
            return retfiles.ToArray();
        }

		/// <summary>
		/// Returns the host's drive names split on Sep. An empty reply shows a warning and yields
		/// the single entry "Access Denied". If an ArgumentException is caught before the split,
		/// null is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public string[] GetDriveList()
		{
			string[] retstr = null;

			/* Send request to host for file listing, response contains names of partitions */
			try
			{
				this.SendCommandPacket(FT_GET_DRIVE_LIST, 0, 0);

				/* We expect buffer to contain paritition names */
				string buffer = this.RecvString();
				char[] charArr = new char[1];
				charArr[0] = Sep;
				retstr = buffer.Split(charArr);

				if (buffer == "")
				{
					System.Windows.Forms.MessageBox.Show("Remote file system access denied by the host computer. The file system browser will not be availabe.", "Access Denied", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return new string[] {"Access Denied"};
				}
			}
			catch (ArgumentException)
			{
				DebugString = "Arg exception";
			}

			return retstr;
		}

        public delegate void StatusDelegate(object sender, StatusUpdateArgs args); 

        /// <summary>
        /// Occurs when file download status updates.
        /// </summary>
        public event StatusDelegate FileDownloadStatusUpdate;

        /// <summary>
        /// Download a file
        /// </summary>
        /// <param name="filepath">Full path of the target file</param>
        /// <param name="localdirectory">Full path of the destination folder</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public unsafe void DownloadFile(string filepath, string localdirectory)
        {
            // Reply layout: bytes before the M_FILE header are skipped one at a time, then come a
            // 4-byte length and that many bytes of file data.
            this.SendCommandPacket(FT_FETCH_FILE, 0, 0);
            this.SendPath(filepath);

            byte numType = 0;

            do
            {
                numType = SessionMessenger.ReadByte();
            }
			while (numType != M_FILE);

			if (numType == M_FILE)
            {
                int fileLen = 0;
                byte[] one = new byte[4];
                SessionMessenger.Read(one);

                fixed (byte* cp = &one[0])
                {
                    int* oneone = (int*)cp;
                    fileLen = *oneone;
                }

                DebugString = fileLen.ToString() + " bytes";

                // The local name is the last non-empty backslash segment, so C:\docs\a.txt and
                // C:\docs\a.txt\ both give a.txt. It is appended to localdirectory as is, so
                // localdirectory needs its trailing separator.
                string[] toks = filepath.Split('\\');
                string file = "";
                for (int c = toks.Length - 1; c >= 0; --c)
                {
                    if (toks[c] != "")
                    {
                        file = toks[c];
                        break;
                    }
                }

                if (file != "")
                {
                    // FileMode.Create overwrites an existing file of that name.
                    using (Stream destination = new FileStream(localdirectory + file, FileMode.Create))
                    {
                        int BufferSize = 8192;
                        int TotalToRead = fileLen;
                        byte[] buffer = null;
                        bool ErrorWritingLocal = false;

                        while (TotalToRead > 0)
                        {

                            for (int c = 0; c < 10; c++)
                                Application.DoEvents();

                            // Raised before each chunk, so the first report is 0% and 100% is
                            // never reported. With fileLen 20000 the reports are 0%, 40.96% after
                            // 8192 bytes and 81.92% after 16384; SecondsLeft is the remaining
                            // bytes divided by 20 in integer arithmetic.
                            StatusUpdateArgs args = new StatusUpdateArgs(100.0 - ((double)TotalToRead / (double)fileLen) * 100.0,
                                TotalToRead / 20, fileLen, TotalToRead);

                            // Copied to a local so that the null test and the call use the same
                            // handler list.
                            StatusDelegate handler = FileDownloadStatusUpdate;
                            if (handler != null)
                                handler(this, args);

                            int readNow = Math.Min(BufferSize, TotalToRead);
                            buffer = new byte[readNow];
                            SessionMessenger.Read(buffer);

                            try
                            {
                                // After a write error the remaining chunks are still read and
                                // discarded, keeping the stream aligned for the next reply.
                                if (!ErrorWritingLocal)
                                    destination.Write(buffer, 0, buffer.Length);
                            }
                            catch (Exception e)
                            {
                                ErrorWritingLocal = true;
                                MessageBox.Show("Error writing to destination folder!" + e.Message);
                            }

                            TotalToRead -= readNow;

                            destination.Flush();


                            for (int c = 0; c < 10; c++)
                                Application.DoEvents();
                        }
                    }

                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();
                }
            }
            else
            {
                this.DebugString = "Invalid Header";
            }
        }

        /// <summary>
        /// Instructs the host device to execute a file.
        /// </summary>
        /// <param name="filepath">The target file</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ExecuteFile(string filepath)
        {
            this.SendCommandPacket(FT_EXECUTE_FILE, 0, 0);
            this.SendPath(filepath);
        }
        
        /// <summary>
        /// Requests one frame: skips bytes until the F_SEND_FEEDBACK_JPEG header, reads a 4-byte
        /// length and that many JPEG bytes, and returns a decoded copy. Returns null when the
        /// monitor stays busy for 100 ms or on any exception.
        /// </summary>
        public unsafe Image ReadJPEGImage()
        {
            byte numType = 0;            
            bool exchanging = false;

            try
            {
                // While the file browser holds the session the frame waits, a while only, so that
                // a stop of the feedback never waits on a browser request that waits on it.
                Monitor.TryEnter(this, 100, ref exchanging);
                if (!exchanging)
                    return null;
                // TryEnter on this takes the same monitor as the Synchronized instance methods, so
                // browser requests wait here until this frame has been read.
                this.SendCommandPacket(F_GET_FEEDBACK_JPEG, 0, 0);
                    
                do
                {
                    numType = SessionMessenger.ReadByte();
                }
				while (numType != F_SEND_FEEDBACK_JPEG);

				if (numType == F_SEND_FEEDBACK_JPEG)
                {
                    int bLen = 0;
                    byte[] one = new byte[4];
                    SessionMessenger.Read(one);
                    fixed (byte* cp = &one[0])
                    {
                        int* oneone = (int*)cp;
                        bLen = *oneone;
                    }
                    byte[] buffer = new byte[bLen];
                    SessionMessenger.Read(buffer);
                    MemoryStream mStream = new MemoryStream(buffer);
                    DateTime start = DateTime.Now;
                    // A copy, since a bitmap read from a stream needs the stream for its lifetime.
                    Bitmap decoded = new Bitmap(mStream);
                    Bitmap img = new Bitmap(decoded);
                    decoded.Dispose();
                    TimeSpan renderTime = DateTime.Now - start;
                    mStream.Close();
                    mStream = null;
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();

                    return img;
                }
                else
                {
                    this.DebugString = "Invalid Header";
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (ArgumentException)
            {
                this.DebugString = "Arg exception";
            }
            catch (System.Exception)
            {
                // Reached on stream errors. Close and log-in happen only when a send has already
                // marked the session disconnected, and only once.
                if (!SessionConnected && !disconnectBugFix)
                {
                    disconnectBugFix = true;
                    Close();
                    Login myLogin = new Login(false);
                    myLogin.ShowDialog();
                }
            }
            finally
            {
                // Exits only when TryEnter succeeded, since exiting a monitor the thread does not
                // hold throws.
                if (exchanging)
                    Monitor.Exit(this);
            }
            return null;
        }

        /// <summary>
        /// Sends a command packet, used internally to standardize error handling
        /// for all command packets.  Layout is 1 byte indicating command code, and 2X2 bytes
        /// of extra command specific data where appropriate.
        /// </summary>
        /// <param name="code">Command code, indicates command type.</param>
        /// <param name="one">Command specific data (two byte value)</param>
        /// <param name="two">Command specific data (two byte value)</param>
        public void SendCommandPacket(byte code, int one, int two)
        {
			// Only the low 16 bits of one and two are sent, high byte first: one = 0x1234 gives
			// bytes 0x12 and 0x34, and 0x12345 would arrive as 0x2345.
			byte[] command = new byte[5];
			command[0] = code;
			command[1] = (byte)((one >> 8) & 255);
			command[2] = (byte)((one >> 0) & 255);
			command[3] = (byte)((two >> 8) & 255);
			command[4] = (byte)((two >> 0) & 255);
           
            byte[] ready;

            // Locked: the feedback thread and the UI thread both send, and the cipher keeps its
            // place in the key between bytes.
            if (Global.Encrypted)
                lock (StreamCrypto) ready = StreamCrypto.EncryptArray(command);
            else
                ready = command;

            // A failed send only marks the session disconnected here. The test below then closes
            // it and shows a new Login dialog, once per instance, and the method returns normally.
            try
            {
                SessionMessenger.Send(ready);
            }
            catch
            {
                SessionConnected = false;
            }  

            if (!SessionConnected && !disconnectBugFix)
            {
                disconnectBugFix = true;
                Close();
                Login myLogin = new Login(false);
                myLogin.ShowDialog();
            }
        }

        /// <summary>
        /// Close and cleanup resources
        /// </summary>
        public void Close()
        {
            // When called from another thread, StopFeedback waits for the frame loop to end before
            // the messenger is closed.
            StopFeedback();
            SessionMessenger.Close();
        }
    }


    /// <summary>
    /// Provides status updates to class users
    /// </summary>
    public class StatusUpdateArgs : EventArgs
    {
        /// <summary>
        /// PercentsComplete runs from 0 to 100; DownloadFile fills SecondsLeft with remaining bytes
        /// divided by 20 rather than a timed estimate.
        /// </summary>
        public double PercentsComplete;
        public double SecondsLeft;
        public int BytesTotal;
        public int BytesLeft;

        public StatusUpdateArgs(double p, double s, int t, int l)
        {
            PercentsComplete = p;
            SecondsLeft = s;
            BytesTotal = t;
            BytesLeft = l;
        }
    }

}
