/*
 * Opens a TCP connection, sends the message as ISO-8859-1 bytes and collects the reply in
 * 1024-byte reads until the peer closes or <EOF> appears. Returns 1 only for a reply of exactly
 * OK<EOF>. Exceptions are swallowed, returning result as it stood, 0 unless OK was already
 * matched.
 */
using System;
using System.Text;
using System.Net.Sockets;

namespace WakeupUdf
{
    public static class MessageSender
    {
        public static Int32 wakeUp(String ipAddress, Int32 port, String message)
        {
            int result = 0;
            try
            {
                // Create a TCP/IP socket.
                Socket sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    // Connect to the remote endpoint.  
                    sender.Connect(ipAddress, port);
                    // The 2000 ms limit covers later Send calls only; set after Connect, it does
                    // not bound the connection attempt.
                    sender.SendTimeout = 2000;

                    // Encode the data string into a byte array.  
                    Encoding encoding = Encoding.GetEncoding("iso-8859-1");
                    if (encoding != null)
                    {
                        byte[] msg = encoding.GetBytes(message);

                        int bytesSent = sender.Send(msg);
                        if (bytesSent > 0)
                        {
                            String resultTXN = null;
                            // Receive until the connection is closed or <EOF> is found within buffer
                            while (true)
                            {
                                // On vient lire le buffer qu'on attend (offset 0 and specifié avant)
                                byte[] bytes = new byte[1024];
                                int bytesRec = sender.Receive(bytes);
                                // Zero bytes means the peer closed its side, so no more data will
                                // come.
                                if (bytesRec == 0)
                                {
                                    break;
                                }
                                if (encoding != null)
                                {
                                    // Concatenating onto null gives just the new text; searching
                                    // the whole accumulated string catches an <EOF> split across
                                    // reads.
                                    resultTXN += encoding.GetString(bytes, 0, bytesRec);
                                    // Check <EOF>
                                    if (resultTXN.IndexOf("<EOF>") > -1)
                                    {
                                        break;
                                    }
                                }
                            }

                            // Check if send was accepted by remote computer
                            if (resultTXN.Equals("OK<EOF>"))
                            {
                                // Extra bytes after the marker fail this exact match. If the peer
                                // closed before sending anything, resultTXN is null and Equals
                                // throws, giving 0.
                                result = 1;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Nothing to do
                    ;
                }
                finally
                {
                    // Release the socket.  
                    if (sender != null)
                    {
                        // Shutdown ends both directions before Close frees the socket; an
                        // exception here reaches the outer catch.
                        sender.Shutdown(SocketShutdown.Both);
                        sender.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Nothing to do
                ;
            }
            // Return code
            return result;
        }
    }
}
