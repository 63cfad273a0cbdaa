/*
 * Checks the decryptor through a live Form1 hosted by FormHost. Chains of small problems are
 * queued, each problem after the first XOR-encrypted by the minimal key of the one before. The
 * tests then read the tree items, the all-keys view and the browse-by-key view, and check that
 * closing the form ends both worker threads.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Common;
using Xunit;

namespace Decryptor.Tests
{
    public class DecryptTests
    {
        /// <summary>
        /// These sizes match the problem server's, so each chain solves quickly.
        /// </summary>
        private const int q = 7, rows = 8, cols = 3;

        [Fact]
        public void version1ChainShowsTheMinimalKeysAndDecryptedMatricesInTheViews()
        {
            Problem[] plain = new Problem[3];
            string[] keys = new string[3];
            using (FormHost host = new FormHost())
            {
                host.form.decrypt.initDec();
                host.form.decrypt.changeMode(1);
                int[] prevKey = null;
                for (int k = 0; k < 3; k++)
                {
                    plain[k] = new Problem(k + 1, "", q, rows, cols, 100 + k, 1);
                    // The first problem goes in plain. Each later one is encrypted by the previous
                    // key, and showing it as plain proves the decryptor chose that key.
                    host.form.putProblem(prevKey == null ? plain[k] : Chain.encrypt(plain[k], prevKey));
                    // The expected key comes from a solved copy, so plain[k] itself is left
                    // unsolved.
                    prevKey = Chain.solved(plain[k]).getMinSol();
                    keys[k] = Chain.keyString(prevKey);
                }
                // This waits until three problem nodes exist, each holding all five items.
                TreeView tree = host.waitForSolved(3);

                Assert.Equal("problem 3", host.onUi(() => tree.Nodes[2].Text));
                for (int k = 0; k < 3; k++)
                {
                    // Item 0 is the matrix after decryption and item 2 is the key, so each must
                    // match the plain chain.
                    Assert.Equal(plain[k].MatrixToString(), host.select(k + 1, 0));
                    Assert.Equal(keys[k], host.select(k + 1, 2));
                }
                Assert.Equal("" + q, host.select(2, 1));
                Assert.Equal("" + Chain.solved(plain[1]).getSolutionAmount(), host.select(2, 4));
                // Each line of the all-keys list has the form "n.\tkey\n", in problem order.
                Assert.Equal("1.\t" + keys[0] + "\n2.\t" + keys[1] + "\n3.\t" + keys[2] + "\n", host.click("allKeysButton"));

                //problem 3 by the key of problem 2, and problem 1 which has no key before it.
                Assert.Equal("Matrix:\n" + plain[2].MatrixToString() + "\nKeys:\n1.\t" + keys[2] + "\n\nAmount: 1\n\nFathers:\n" +
                    "1. Problem 2 decrypt by key : " + keys[0] + "\n", browse(host, 3, keys[1]));
                // Problem 1 has no key before it, so no key is chosen and its fathers list ends at
                // "Problem 0".
                Assert.Equal("Matrix:\n" + plain[0].MatrixToString() + "\nKeys:\n1.\t" + keys[0] + "\n\nAmount: 1\n\nFathers:\n1. Problem 0",
                    browse(host, 1, null));
            }
        }

        //seed 9: two wrong keys decrypt the next problem out of range; seed 5: one to a problem with no solution.
        [Theory]
        [InlineData(9)]
        [InlineData(5)]
        public void version2ChainPrunesTheWrongKeys(int seed)
        {
            // In version 2 the constructor plants the solution that getMinSol returns, so trueKey
            // is known without solving.
            Problem first = new Problem(1, "", q, rows, cols, seed, 2);
            Problem second = new Problem(2, "", q, rows, cols, seed + 1, 2);
            string trueKey = Chain.keyString(first.getMinSol());
            // More than one solution is needed so that there are wrong keys to prune.
            Assert.True(Chain.solved(first).getSolutionAmount() > 1);
            using (FormHost host = new FormHost())
            {
                host.form.decrypt.initDec();
                host.form.decrypt.changeMode(2);
                host.form.putProblem(first);
                host.form.putProblem(Chain.encrypt(second, first.getMinSol()));
                host.waitForSolved(2);

                // After pruning, only the true key of problem 1 may remain in the list for problem
                // 2, and decrypting by it must give back the plain second matrix.
                string view = browse(host, 2, trueKey);
                Assert.Equal(new[] { trueKey }, host.onUi(() => host.control<ComboBox>("keyBox").Items.Cast<string>().ToArray()));
                Assert.StartsWith("Matrix:\n" + second.MatrixToString() + "\nKeys:\n", view);
                Assert.Contains("\t" + Chain.keyString(second.getMinSol()) + "\n", view);
            }
        }

        [Fact]
        public void closingEndsTheDecryptAndRecieveThreads()
        {
            Thread decrypting, recieving;
            using (FormHost host = new FormHost())
            {
                host.onUi(() => host.control<TextBox>("portBox").Text = "5103");
                host.click("startButton");
                decrypting = host.form.decryptThread;
                recieving = host.form.recieveThread;
                Assert.True(recieving.IsAlive);
            }
            // The joins run after Dispose has closed the form, and each thread has five seconds to
            // end.
            Assert.True(recieving.Join(5000));
            Assert.True(decrypting.Join(5000));
        }

        //the view box after choosing a problem number and a key of the problem before (null: none).
        private static string browse(FormHost host, int number, string key)
        {
            // Setting Value fires ValueChanged. If key is already the selected first item, no
            // selection event fires, but the view was already filled when index 0 was selected.
            return host.onUi(() =>
            {
                host.control<NumericUpDown>("problemNumber").Value = number;
                if (key != null)
                    host.control<ComboBox>("keyBox").SelectedItem = key;
                return host.control<RichTextBox>("viewBox").Text;
            });
        }
    }
}
