using System;
using System.Threading;
using System.Windows.Forms;

using Common;
using Xunit;

//the tests share Form1's static controls.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Decryptor.Tests
{
    //runs a Form1 on its own thread with its message loop, as the program does.
    internal class FormHost : IDisposable
    {
        internal Form1 form;
        private Thread uiThread;

        /// <summary>
        /// The form is created on the thread that runs its loop, because controls belong to the
        /// thread that made them.
        /// </summary>
        internal FormHost()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            this.uiThread = new Thread(delegate ()
            {
                this.form = new Form1();
                this.form.Shown += delegate (object sender, EventArgs e) { shown.Set(); };
                Application.Run(this.form);
            });
            // Windows Forms needs a single-threaded apartment, as [STAThread] gives Main.
            this.uiThread.SetApartmentState(ApartmentState.STA);
            this.uiThread.Start();
            // Waiting for Shown makes sure the handle exists, so Invoke works.
            Assert.True(shown.WaitOne(30000));
        }

        internal T control<T>(string name) where T : Control
        {
            // Searches nested controls too. A missing name throws IndexOutOfRangeException.
            return (T)this.form.Controls.Find(name, true)[0];
        }

        internal T onUi<T>(Func<T> call)
        {
            // Runs the call on the UI thread and blocks until it returns.
            return (T)this.form.Invoke(call);
        }

        //waits until the tree shows the solved problems with their items.
        internal TreeView waitForSolved(int amount)
        {
            TreeView tree = control<TreeView>("problemsTree");
            Func<bool> filled = () => tree.Nodes.Count == amount && tree.Nodes[amount - 1].Nodes.Count == 5;
            // Polls up to 600 times 100 ms, which is 60 seconds. A problem counts once its tree
            // node has the 5 items that select reads.
            for (int i = 0; i < 600 && !onUi(filled); i++)
                Thread.Sleep(100);
            Assert.True(onUi(filled));
            return tree;
        }

        //the text the view box shows after choosing a tree item of a problem.
        internal string select(int problem, int item)
        {
            TreeView tree = control<TreeView>("problemsTree");
            return onUi(() =>
            {
                tree.SelectedNode = tree.Nodes[problem - 1].Nodes[item];
                return control<RichTextBox>("viewBox").Text;
            });
        }

        internal string click(string button)
        {
            return onUi(() =>
            {
                control<Button>(button).PerformClick();
                return control<RichTextBox>("viewBox").Text;
            });
        }

        public void Dispose()
        {
            // Close ends Application.Run, so the UI thread can be joined.
            this.form.Invoke(new MethodInvoker(this.form.Close));
            Assert.True(this.uiThread.Join(10000));
        }
    }

    //the server side of a chain: each problem after the first is encrypted by the key before.
    internal static class Chain
    {
        //a copy of the problem with all its solutions and the minimal one.
        internal static Problem solved(Problem plain)
        {
            Problem copy = new Problem(plain.getSerial(), plain.getQ(), plain.getMatrix());
            // A no-op handler, as the decryptor attaches one before makeSolutions.
            copy.onProgChanged += delegate (object sender) { };
            copy.makeSolutions();
            copy.findMinSol();
            return copy;
        }

        internal static Problem encrypt(Problem plain, int[] key)
        {
            int[][] mat = plain.getMatrix();
            int[][] encrypted = new int[mat.Length][];
            for (int i = 0; i < mat.Length; i++)
            {
                encrypted[i] = new int[mat[i].Length];
                for (int j = 0; j < mat[i].Length; j++)
                {
                    // Same XOR as Decrypt.decryptMatrix, and applying it twice restores the
                    // matrix: 5 ^ 3 = 6, 6 ^ 3 = 5.
                    encrypted[i][j] = mat[i][j] ^ key[i % key.Length];
                }
            }
            return new Problem(plain.getSerial(), plain.getQ(), encrypted);
        }

        internal static string keyString(int[] key)
        {
            // Same format as Decrypt.getKeyString: digits with no separator.
            return string.Join("", key);
        }
    }
}
