using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

using Common;
using FinalProj_iter1.components;
using Xunit;

namespace Decryptor.Tests
{
    public class RecieverTests
    {
        [Fact]
        public void problemsAreTakenOnlyBetweenConnectAndDisconnect()
        {
            // Problem 2 arrives between the first connect and the disconnect, so it should be
            // solved; its minimum solution later encrypts problem 4.
            Problem taken = new Problem(2, "", 7, 8, 3, 21, 1);
            using (FormHost host = new FormHost())
            using (Socket sendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // The port is set on the UI thread before Start is clicked.
                host.onUi(() => host.control<TextBox>("portBox").Text = "5101");
                host.click("startButton");
                IPEndPoint to = new IPEndPoint(IPAddress.Loopback, 5101);
                // Sent before any connect message, so it should be ignored.
                send(sendSocket, to, new Problem(1, "", 7, 8, 3, 20, 1));
                send(sendSocket, to, new Problem(-1, "connecting version: 1"));
                send(sendSocket, to, new NotAProblem());
                send(sendSocket, to, taken);
                send(sendSocket, to, new Problem(-1, "disconnecting"));
                // Sent after the disconnect, so problem 3 should be dropped.
                send(sendSocket, to, new Problem(3, "", 7, 8, 3, 22, 1));
                send(sendSocket, to, new Problem(-1, "connecting version: 1"));
                // Problem 4 is encrypted with problem 2's minimum solution and is still expected
                // among the solved.
                send(sendSocket, to, Chain.encrypt(new Problem(4, "", 7, 8, 3, 23, 1), Chain.solved(taken).getMinSol()));

                // The node order confirms that only problems 2 and 4 got through, in sending
                // order.
                TreeView tree = host.waitForSolved(2);
                Assert.Equal("problem 2", host.onUi(() => tree.Nodes[0].Text));
                Assert.Equal("problem 4", host.onUi(() => tree.Nodes[1].Text));
                Assert.False(NotAProblem.made);
            }
        }

        [Fact]
        public void letsStopEndsTheRecievingThreadAndTheEndpointBindsAgain()
        {
            Reciever reciever = new Reciever("127.0.0.1", 5102);
            reciever.letsStart();
            Thread recieving = new Thread(reciever.getProb);
            recieving.Start();
            // Gives the thread time to block in getProb. Join then fails the test if the thread
            // still runs after five seconds.
            Thread.Sleep(200);
            reciever.letsStop();
            Assert.True(recieving.Join(5000));
            // Starting again on the same port confirms that letsStop released the endpoint.
            reciever.letsStart();
            reciever.letsStop();
        }

        /// <summary>
        /// Each object goes out as one UDP datagram holding its BinaryFormatter bytes.
        /// </summary>
        private static void send(Socket sendSocket, IPEndPoint to, object toSend)
        {
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, toSend);
            sendSocket.SendTo(stream.ToArray(), to);
        }
    }

    // any other type that comes to the port
    [Serializable]
    public class NotAProblem : ISerializable
    {
        /// <summary>
        /// Only the deserializing constructor sets this flag, so it stays false unless a
        /// NotAProblem was deserialized.
        /// </summary>
        public static bool made;

        public NotAProblem()
        {
        }
        protected NotAProblem(SerializationInfo info, StreamingContext ctxt)
        {
            made = true;
        }
        /// <summary>
        /// Writes no fields, so only the type information is serialized.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
        }
    }
}
