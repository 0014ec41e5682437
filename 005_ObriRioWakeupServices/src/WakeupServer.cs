/*
 * Runs a loopback-only TCP listener on a BackgroundWorker and hands each received message to a
 * caller-supplied callback. startListening creates the worker on first use and starts it.
 * listeningOperation accepts one connection at a time, reads text until "<EOF>" or the peer
 * closes, replies "OK<EOF>", stores the text in the shared data field and calls ReportProgress.
 * wakeUpSignalled then strips the marker and invokes the callback. stopListening closes both
 * sockets, which breaks the blocking socket calls, and requests cancellation.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;

namespace ObriRio.WakeupServices
{
    public delegate void WakeUpEvent(string data);

    public class WakeupServer
    {
        private WakeUpEvent eventWakeUp;

        private BackgroundWorker backgroundWorker;
        private Socket socketListener;
        private Socket socketHandler;

        private int serverPort;
        private String data = "";

        public WakeupServer(int serverPort, WakeUpEvent eventWakeUp)
        {
            this.serverPort = serverPort;
            this.eventWakeUp = eventWakeUp;
        }

        public void startListening()
        {
            // The worker is built only once, so the event handlers are never attached twice.
            if (backgroundWorker == null)
            {
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.WorkerReportsProgress = true;

                backgroundWorker.DoWork += new DoWorkEventHandler(doWorkListening);
                backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(wakeUpSignalled);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(runWorkerCompleted);
            }

            // IsBusy blocks a second concurrent listen loop on the same port.
            if (backgroundWorker != null && !backgroundWorker.IsBusy)
                backgroundWorker.RunWorkerAsync(this.serverPort);
        }

        public void stopListening()
        {
            if (socketHandler != null)
            {
                socketHandler.Close();
                socketHandler = null;
            }

            if (socketListener != null)
            {
                socketListener.Close();
                socketListener = null;
            }

            // Cancellation alone cannot interrupt a blocked Accept, so the sockets are closed
            // first.
            backgroundWorker.CancelAsync();
        }

        private void doWorkListening(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            int serverPort = (int)e.Argument;

            listeningOperation(worker, serverPort);

            if (worker.CancellationPending)
                e.Cancel = true;
        }

        private void wakeUpSignalled(object sender, ProgressChangedEventArgs e)
        {
            // Every "<EOF>" is removed, so "job42<EOF>" reaches the callback as "job42".
            data = data.Replace("<EOF>", "");
            eventWakeUp(data);
        }

        private void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Rethrowing here moves a listener failure out of the worker's completion event.
            if (e.Error != null)
                throw e.Error;

            // The worker is disposed only after cancellation, and startListening then builds a
            // fresh one.
            if (e.Cancelled)
            {
                backgroundWorker.Dispose();
                backgroundWorker = null;
            }
        }

        private void listeningOperation(BackgroundWorker bw, int serverPort)
        {
            try
            {
                IPAddress ipAddress = System.Net.IPAddress.Parse("127.0.0.1");
                IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, serverPort);

                socketListener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socketListener.Bind(ipEndPoint);

                socketListener.Listen(10);

                // Cancellation is seen only between connections, not during a read.
                while (!bw.CancellationPending)
                {                    
                    // Program is suspended while waiting for an incoming connection.
                    socketHandler = socketListener.Accept();
                    // If a read waits longer than 2000 ms, it throws a SocketException that the
                    // catch below rethrows.
                    socketHandler.ReceiveTimeout = 2000;
                    data = "";

                    // ISO-8859-1 turns each byte into one character, so chunks can be decoded one
                    // at a time and joined.
                    Encoding encoding = System.Text.Encoding.GetEncoding("iso-8859-1");

                    while (true)
                    {
                        byte[] bytes = new byte[1024];

                        int bytesRec = socketHandler.Receive(bytes);
                        // A zero-byte read means the peer closed its side.
                        if (bytesRec == 0)
                            break;

                        if (encoding != null)
                        {
                            data += encoding.GetString(bytes, 0, bytesRec);

                            // The search runs on the accumulated text, so a marker split across
                            // two chunks is still found.
                            if (data.IndexOf("<EOF>") > -1)
                                break;
                        }
                    }
                        
                    // The plain "wakeup<EOF>" message reaches the callback as an empty string.
                    if (data.Equals("wakeup<EOF>"))
                        data = "";

                    if (encoding != null)
                    {
                        byte[] msg = encoding.GetBytes("OK<EOF>");

                        socketHandler.Send(msg);
                        // The progress value is ignored, and the handler reads the shared data
                        // field instead.
                        bw.ReportProgress(1);
                    }

                    socketHandler.Shutdown(SocketShutdown.Both);
                    socketHandler.Close();
                }
            }
            catch (SocketException ex)
            {
                // Only this one code is treated as a normal stop caused by stopListening closing
                // the socket.
                if (ex.ErrorCode == 10004)
                    return;

                throw ex;
            }
        }
    }
}
