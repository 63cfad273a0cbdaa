// stand-in for the problem server, which is another program: it sends the decryptor a chain
// of problems over udp, each after the first encrypted by the key of the one before,
// and prints every plain matrix and key so they can be compared with the window.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;

using Common;

namespace ProblemServer
{
    class Program
    {
        //small sizes, so the 2^rows combinations solve at once.
        private const int q = 7, rows = 8, cols = 3;

        //usage: ProblemServer ip port version count seed
        static void Main(string[] args)
        {
            IPEndPoint target = new IPEndPoint(IPAddress.Parse(args[0]), int.Parse(args[1]));
            int version = int.Parse(args[2]);
            int count = int.Parse(args[3]);
            int seed = int.Parse(args[4]);
            Socket sendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            send(sendSocket, target, new Problem(-1, "connecting version: " + version));
            int[] prevKey = null;
            for (int k = 1; k <= count; k++)
            {
                Problem plain = new Problem(k, "problem", q, rows, cols, seed + k, version);
                if (version == 1)
                {
                    plain.onProgChanged += delegate(object sender) { };
                    plain.makeSolutions();
                    plain.findMinSol();
                }
                send(sendSocket, target, prevKey == null ? plain : new Problem(k, q, encrypt(plain.getMatrix(), prevKey)));
                prevKey = plain.getMinSol();
                Console.WriteLine("problem " + k + " (Q = " + q + "):\n" + plain.MatrixToString() + "key: " + string.Join("", prevKey) + "\n");
            }
            send(sendSocket, target, new Problem(-1, "disconnecting"));
            sendSocket.Close();
        }

        //row i XOR key[i % key length]: the inverse of the decryptor's decryptMatrix.
        private static int[][] encrypt(int[][] plain, int[] key)
        {
            int[][] toRet = new int[plain.Length][];
            for (int i = 0; i < plain.Length; i++)
            {
                toRet[i] = new int[plain[i].Length];
                for (int j = 0; j < plain[i].Length; j++)
                {
                    toRet[i][j] = plain[i][j] ^ key[i % key.Length];
                }
            }
            return toRet;
        }

        private static void send(Socket sendSocket, IPEndPoint target, Problem toSend)
        {
            MemoryStream mStream = new MemoryStream();
            new BinaryFormatter().Serialize(mStream, toSend);
            sendSocket.SendTo(mStream.ToArray(), target);
        }
    }
}
