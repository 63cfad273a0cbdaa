/*
 * Listens for UDP datagrams that each hold a binary-serialized Problem, and passes ordinary
 * problems to the rest of the program through getCurrentProb, but only after a connect message has
 * arrived. letsStart binds a fresh socket to the configured endpoint and must run before getProb,
 * whose loop calls recieve until stop is set. A problem with serial -1 is a control message, and
 * gotSysMsg handles it by turning the connect flag on or off or by stopping the loop. shotdown
 * sends such a message to the same endpoint so that a blocked receive wakes up and the loop ends.
 * letsStop closes the socket directly.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

using Common;
using Decryptor;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace FinalProj_iter1.components
{
    public class Reciever
    {
        /// <summary>
        /// False only while getProb is inside a receive call; isReadyToRecieve reports it.
        /// </summary>
        private bool isReady;
        private bool stop;
        private IPEndPoint ipsource;
        private Socket recieveSocket;
        private Problem currentProblem;
        /// <summary>
        /// Set by a connect control message and cleared by a disconnect message; while it is false,
        /// ordinary problems are still read but then dropped.
        /// </summary>
        private bool connect;
        
        public Reciever(string broadCastIp, int port)
        {
            initReciever();
            isReady = true;
            stop = false;
            connect = false;

            try
            {
                // If parsing the address fails, the exception is swallowed and ipsource stays
                // null.
                ipsource = new IPEndPoint(IPAddress.Parse(broadCastIp), port);
                recieveSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            }
            catch (Exception)
            {
            }
        }
        //ready to recive...
        private void initReciever()
        {
            isReady = false;
        }
        //function that updates this reciver after getting a problem, and making an ack...
        private void reciveAck()
        {
            isReady = true;
        }
        private bool recieve()
        {
            Problem newProblem;
            try
            {
                //make an empty-vector
                EndPoint emptyPoint = new IPEndPoint(IPAddress.Any, 0);
                // A 1 MiB buffer holds one datagram; larger datagrams do not fit.
                byte[] prob = new byte[1048576];
                //no buff...it for receiveFrom...From where came the packets
                int bytes = recieveSocket.ReceiveFrom(prob, ref emptyPoint);
                if (bytes <= 0)
                {
                    currentProblem = new Problem(0, "Reciver: error while reciecving problem.");
                }
                //new memory stream with the buffer
                MemoryStream mStream = new MemoryStream(prob);
                // The binder below accepts only the Problem type name, so any other payload throws
                // SerializationException; the catch turns that into an error Problem and a false
                // result.
                BinaryFormatter bdf = new BinaryFormatter();
                //only a problem may be built from the packet
                bdf.Binder = new ProblemBinder();
                //now insert the object as prob
                newProblem = (Problem)bdf.Deserialize(mStream);
                //if systemMessage
                if (newProblem.getSerial() == -1)
                {
                    // After a control message the method recurses to wait for the next datagram,
                    // unless that message set stop; in that case it returns true without a new
                    // problem.
                    gotSysMsg(newProblem);
                    if(!stop)
                        return recieve();
                    return true;
                }

                if (connect)
                {
                    currentProblem = newProblem;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : " + ex.ToString());
                // Exceptions also reach this catch when letsStop closes the socket during a
                // blocking ReceiveFrom; getProb then sees stop and exits.
                currentProblem = new Problem(0, ex.ToString());
                return false;
            }
            
        }
        private void gotSysMsg(Problem p)
        {
          

            if (p.viewMsg().Contains("connecting version"))
            {
                if (!connect)
                {
                    // The number is read after the prefix, so "connecting version: 2" gives 2; a
                    // repeated connect while already connected is ignored.
                    int version = Convert.ToInt32(p.viewMsg().Substring("connecting version: ".Length).Trim());
                    Form1.toDisplay.Text = "got connect request, which was accepted under version - " + version;
                    connect = true;
                }
            }
            else if (p.viewMsg().Contains("disconnecting"))
            {
                connect = false;
                Form1.toDisplay.Text = "got disconnect request which was accepted";
            }
            else
                this.stop = true;
        }

        public void getProb()
        {
            while (!stop)
            {
                initReciever();
                bool madeLegalProblem = recieve();
                if (madeLegalProblem)
                {
                    if(!stop)
                        Form1.UGotMsg.Checked = true;
                }
                isReady = true;
            }
        }
        public bool isReadyToRecieve()
        {
            return isReady;
        }
        public Problem getCurrentProb()
        {
            return currentProblem;
        }
        public void letsStart()
        {
            this.stop = false;
            this.recieveSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            recieveSocket.Bind(ipsource);
        }
        public void letsStop()
        {
            this.stop = true;
            this.recieveSocket.Close();
        }
        /// <summary>
        /// Sends a serial -1 "shotdown" message to the bound endpoint; it matches neither known
        /// message, so gotSysMsg sets stop and getProb ends after that datagram.
        /// </summary>
        public void shotdown()
        {
            Problem sysMsg = new Problem(-1, "shotdown");
            IPEndPoint toSendTo = new IPEndPoint(ipsource.Address, ipsource.Port);
            Socket sendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                
                //serialize our srtuct
                MemoryStream mStream = new MemoryStream();
                BinaryFormatter bdf = new BinaryFormatter();
                bdf.Serialize(mStream, sysMsg);
                //get the serialized byte[]
                byte[] data = mStream.GetBuffer();
                sendSocket.SendTo(data, data.Length, SocketFlags.None, toSendTo);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : " + ex.ToString());
            }

            

        }


        private class ProblemBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Problem).FullName)
                    return typeof(Problem);
                throw new SerializationException("Reciever: not a problem - " + typeName);
            }
        }
    }
}
