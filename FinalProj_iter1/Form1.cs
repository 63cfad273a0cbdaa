/*
 * Runs the decryptor window and the threads behind it. A background decrypt thread is started in
 * the constructor and takes problems from a queue that putProblem fills under a lock. Start builds
 * a receiver and gives its getProb loop its own background thread. The receiver and the decryptor
 * report back by checking the static UGotMsg and MsgDec boxes, whose handlers move the received
 * problem onto the queue or rebuild the tree of solved problems. Tree items, the problem number
 * and the key list then query decrypt for the text shown in viewBox.
 */
using System;
using System.Collections;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using Common;
using FinalProj_iter1.components;

namespace Decryptor
{
    //the main window: listens for the problems, hands them to the decryptor
    //and shows the keys which was found.
    public partial class Form1 : Form
    {
        /// <summary>
        /// The order must match the switch in problemsTree_AfterSelect, since each child node's
        /// index picks the view; for example, index 2 is "Key" and calls viewSolution.
        /// </summary>
        private static readonly string[] problemItems = { "Matrix", "Q", "Key", "Time to solve", "Solutions amount" };
        private Queue probQ;
        private Problem.ProgressHandler progressHandler;
        /// <summary>
        /// Internal so the tests can drive the decryptor and join these threads.
        /// </summary>
        internal Decrypt decrypt;
        private Reciever reciever;
        internal Thread decryptThread;
        internal Thread recieveThread;

        public Form1()
        {
            InitializeComponent();
            this.probQ = new Queue();
            this.progressHandler = new Problem.ProgressHandler(this.progressChanged);
            // The queue and the progress handler are passed by ref, so Form1 and the decryptor
            // work on the same queue object that putProblem locks and pulses.
            this.decrypt = new Decrypt(ref this.probQ, ref this.progressHandler);
            this.decryptThread = new Thread(new ThreadStart(this.decrypt.startDec));
            // A background thread does not keep the process alive after the window closes.
            this.decryptThread.IsBackground = true;
            this.decryptThread.Start();
        }

        //put a problem on the decryptor queue and wake it up.
        internal void putProblem(Problem toPut)
        {
            // Monitor.Pulse may only be called while holding the lock on the same object, or it
            // throws SynchronizationLockException.
            lock (this.probQ)
            {
                this.probQ.Enqueue(toPut);
                Monitor.Pulse(this.probQ);
            }
        }

        //called by the solving problem (from the decryptor thread).
        private void progressChanged(object sender)
        {
            // Invoke runs stepProgress on the UI thread, because the progress bar may not be
            // touched from the decryptor thread.
            this.Invoke(new MethodInvoker(this.stepProgress));
        }

        private void stepProgress()
        {
            // This makes the bar cycle rather than stop when full. With the designer's Step of 10
            // and the default Maximum of 100, a value of 100 is reset to 0 and then stepped to 10.
            if (this.progressBar.Value >= this.progressBar.Maximum)
                this.progressBar.Value = 0;
            this.progressBar.PerformStep();
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            // This closes the previous receiver before a new one is bound.
            if (this.reciever != null)
                this.reciever.letsStop();
            try
            {
                //the reciever takes no bad ip or port, so they are told here.
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(this.ipBox.Text.Trim()), int.Parse(this.portBox.Text.Trim()));
                Reciever newReciever = new Reciever(endPoint.Address.ToString(), endPoint.Port);
                newReciever.letsStart();
                // The field is only replaced after letsStart succeeds. On failure the handler
                // returns before initDec, so the earlier results and tree stay as they were.
                this.reciever = newReciever;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            this.decrypt.initDec();
            // Mode 2 is used when the asymmetric radio is checked, and mode 1 otherwise.
            this.decrypt.changeMode(this.version2Radio.Checked ? 2 : 1);
            this.problemsTree.Nodes.Clear();
            this.viewBox.Clear();
            this.keyBox.Items.Clear();
            // Problem numbers cannot be chosen until addTreeItem raises the maximum again.
            this.problemNumber.Maximum = 0;
            this.recieveThread = new Thread(new ThreadStart(this.reciever.getProb));
            this.recieveThread.IsBackground = true;
            this.recieveThread.Start();
            toDisplay.Text = "listening on " + this.ipBox.Text + ":" + this.portBox.Text;
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            // Stop does nothing before Start has ever succeeded.
            if (this.reciever == null)
                return;
            this.reciever.letsStop();
            toDisplay.Text = "stopped listening";
        }

        //the reciever got a problem (from its thread).
        private void UGotMsg_CheckedChanged(object sender, EventArgs e)
        {
            if (!UGotMsg.Checked)
                return;
            // Setting Checked back to false fires this handler again, and the guard above returns
            // at once, so each problem is queued only once.
            putProblem(this.reciever.getCurrentProb());
            UGotMsg.Checked = false;
        }

        //the decryptor solved a problem (from its thread): refill the tree.
        private void MsgDec_CheckedChanged(object sender, EventArgs e)
        {
            if (!MsgDec.Checked)
                return;
            Queue names = this.decrypt.getSolvedProblemNames();
            updateTreeViewCallBack addItem = new updateTreeViewCallBack(this.addTreeItem);
            // Every tree change goes through Invoke, because this handler may run on the decryptor
            // thread.
            this.Invoke(new MethodInvoker(this.problemsTree.Nodes.Clear));
            int index = 0;
            foreach (object name in names)
            {
                // Passing -1 adds a problem node, and the next calls hang the five items under it.
                // The tree was just cleared, so index counts the problem nodes in order: 0, 1, 2
                // for three names.
                this.Invoke(addItem, -1, name);
                foreach (string item in problemItems)
                {
                    this.Invoke(addItem, index, item);
                }
                index++;
            }
            MsgDec.Checked = false;
        }

        private void addTreeItem(int parentIndexNode, Object toIns)
        {
            if (parentIndexNode == -1)
            {
                this.problemsTree.Nodes.Add(toIns.ToString());
                //the solved problems can be browsed by key.
                this.problemNumber.Maximum = this.problemsTree.Nodes.Count;
            }
            else
                this.problemsTree.Nodes[parentIndexNode].Nodes.Add(toIns.ToString());
        }

        private void problemsTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Problem nodes themselves show nothing; only their item nodes do.
            if (e.Node.Parent == null)
                return;
            // Problem numbers start at 1, so the "Key" item under the third node (Index 2) gives
            // level 3 and calls viewSolution(3).
            int level = e.Node.Parent.Index + 1;
            switch (e.Node.Index)
            {
                case 0:
                    this.viewBox.Text = this.decrypt.getMatixString(level);
                    break;
                case 1:
                    this.viewBox.Text = this.decrypt.getQ(level);
                    break;
                case 2:
                    this.viewBox.Text = this.decrypt.viewSolution(level);
                    break;
                case 3:
                    this.viewBox.Text = this.decrypt.getTime2Solve(level);
                    break;
                // Index 4, "Solutions amount", is the last item.
                default:
                    this.viewBox.Text = this.decrypt.getSolutionAmount(level);
                    break;
            }
        }

        private void allKeysButton_Click(object sender, EventArgs e)
        {
            this.viewBox.Text = this.decrypt.getAllKeysList();
        }

        //fill the keys of the problem before the chosen one.
        private void problemNumber_ValueChanged(object sender, EventArgs e)
        {
            this.keyBox.Items.Clear();
            int number = (int)this.problemNumber.Value;
            // Zero, the only value allowed before anything is solved, shows no keys.
            if (number < 1)
                return;
            this.keyBox.Items.AddRange(this.decrypt.getAllKeysList(number).ToArray());
            // The list was just cleared, so selecting index 0 raises SelectedIndexChanged, which
            // calls showByKey. With no keys, showByKey is called directly.
            if (this.keyBox.Items.Count > 0)
                this.keyBox.SelectedIndex = 0;
            else
                showByKey();
        }

        private void keyBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            showByKey();
        }

        //show the chosen problem as decrypted by the chosen key (problem 1 has no key before it).
        private void showByKey()
        {
            int number = (int)this.problemNumber.Value;
            // With no key selected, an empty key is passed.
            string key = this.keyBox.SelectedIndex == -1 ? "" : (string)this.keyBox.SelectedItem;
            this.viewBox.Text = "Matrix:\n" + this.decrypt.getMatixString(key, number) +
                "\nKeys:\n" + this.decrypt.getkeyList(key, number) +
                "\nAmount: " + this.decrypt.getbykeySolAmount(key, number) +
                "\n\nFathers:\n" + this.decrypt.getFathers(key, number);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.recieveThread != null && this.recieveThread.IsAlive)
                this.reciever.shotdown();
            // The stop flag is set before the wake-up problem is queued, so the pulsed decryptor
            // finds it set.
            this.decrypt.letsStop();
            //wake the decryptor so it sees the stop.
            putProblem(new Problem(-1));
        }
    }
}
