/*
 * Sends a text message to a host and port over TCP, encoded as ISO-8859-1, and reads the reply in
 * chunks until the peer closes or the text "<EOF>" appears. It returns 1 only when the whole reply
 * is exactly "OK<EOF>", and 0 otherwise. Every exception is swallowed, so connection, send or
 * receive failures all come back as 0.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace WakeupUdf
{
    public static class MessageSender
    {
        public static int wakeUp(string ipAddress, int port, string message)
        {
            // Stays 0 unless the full reply matches, so each failure path returns this default.
            int retCode = 0;

            // This outer handler also absorbs exceptions thrown from the finally block, such as
            // Shutdown on a socket whose Connect failed.
            try
            {
                // Create a TCP/IP  socket.  
                Socket sender = new Socket(AddressFamily.InterNetwork,
                    SocketType.Stream, ProtocolType.Tcp);

                try
                {
                    // Connect to Remote EndPoint  
                    sender.Connect(ipAddress, port);

                    // The value is in milliseconds and is set after Connect, so it bounds only the
                    // send.
                    sender.SendTimeout = 2000;

                    Encoding iso88591Encoding = Encoding.GetEncoding("iso-8859-1");

                    if (iso88591Encoding != null)
                    {
                        // Encode a string to a Byte Array.
                        Byte[] ByteArray = iso88591Encoding.GetBytes(message);
                        // Send the Byte Array.
                        Int32 bytesSent = sender.Send(ByteArray);
                        if (bytesSent > 0)
                        {
                            // Receive the response from the host.
                            String responseMessage = null;
                            while (true)
                            {
                                //Ricezione intervallata
                                Byte[] ByteMessage = new Byte[1024];
                                // Receive blocks until data arrives, and a result of 0 means the
                                // peer closed its side.
                                Int32 bytesReceive = sender.Receive(ByteMessage);
                                if (bytesReceive == 0)
                                {
                                    break;
                                }
                                // Convert the Byte Array to a String.
                                if (iso88591Encoding != null)
                                {
                                    // Chunks are appended because the marker may be split across
                                    // two reads; appending to null starts from an empty string.
                                    responseMessage += iso88591Encoding.GetString(ByteMessage, 0, bytesReceive);
                                    //L'invio è terminato se gli ultimi byte ricevuti corrispondo con il tappo di chiusura
                                    if (responseMessage.IndexOf("<EOF>") > -1)
                                    {
                                        break;
                                    }
                                }
                            }
                            // The match is exact: "OK<EOF>" gives 1, but "ERR<EOF>" or "OK<EOF>\n"
                            // gives 0.
                            if (responseMessage != null && responseMessage.Equals("OK<EOF>"))
                            {
                                retCode = 1;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (sender != null)
                    {
                        sender.Shutdown(SocketShutdown.Both);
                        sender.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
            return retCode;
        }
    }
}
