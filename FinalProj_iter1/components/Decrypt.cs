using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Common;

namespace Decryptor
{
    //the decryption object...
    public class Decrypt
    {
        /// <summary>
        /// ph is attached to the onProgChanged event of every Problem this object solves, so
        /// solving progress reaches the caller.
        /// </summary>
        private Problem.ProgressHandler ph;
        /// <summary>
        /// probQ is shared with the thread that fills it. Every access here is under lock (probQ),
        /// and a waiting consumer wakes only when that thread pulses probQ.
        /// </summary>
        private Queue probQ;
        private solutionsDB DB;
        private Problem currentProb;
        private bool stop;
        /// <summary>
        /// Mode 1 uses the symmetric handler and 2 the asymmetric one. Any other value, including
        /// the 0 set here and by initDec, makes newProblemHandler return false.
        /// </summary>
        private int workingMode;


        //Constuctor.
        public Decrypt(ref Queue inQ, 
            ref Problem.ProgressHandler ph2)
        {
            this.ph = ph2;
            this.currentProb = null;
            this.probQ = inQ;
            this.DB = new solutionsDB();
            this.stop = false;
            this.workingMode = 0;
        }
        #region Functions

        //compare two matrixes. 
        private bool compareMatrix(int[][] left, int[][] right)
        {
            // Only the lengths of row 0 are compared, so both matrices must be non-empty and
            // rectangular.
            if (left.Length != right.Length)
                return false;
            if (left[0].Length != right[0].Length)
                return false;
            int rows = left.Length;
            int cols = left[0].Length;
            bool toRet = true;
            for (int i = 0; (toRet) && (i < rows); i++)
            {
                for (int j = 0; (toRet) && (j < cols); j++)
                {
                    if (left[i][j] != right[i][j])
                        toRet = false;
                }
            }
            return toRet;
        }

        //decrypt the Encrypted Matrix by the previous key...
        private int[][] decryptMatrix(int[][] encMatrix, int[] prevKey)
        {
            // Row i is XORed with prevKey[i % keyLen], so with a key of length 3, row 4 uses
            // prevKey[1]. XOR undoes itself, so the same step encrypts and decrypts. An empty key
            // throws DivideByZeroException.
            int keyLen = prevKey.Length;
            int[][] toRet = new int[encMatrix.Length][];
            for (int i = 0; i < encMatrix.Length; i++)
            {
                // Every row takes the length of row 0.
                toRet[i] = new int[encMatrix[0].Length];
            }
            for (int i = 0; i < encMatrix.Length; i++)
            {
                for (int j = 0; j < encMatrix[0].Length; j++)
                {
                    toRet[i][j] = (encMatrix[i][j] ^ (prevKey[i % keyLen]));

                }
            }
            return toRet;
        }
        //the decrypting by the symetric problem.
        private bool symetricProblemHandler(Problem toHandle)
        {
            int[][] mat = toHandle.getMatrix();
            int[][] decryptedMat;
            // Only the first node of the previous level is used as the key, so this mode keeps one
            // node per level.
            Level lastLevel = DB.getCurrentLevel();
            // The next level is created before solving. If no minimal solution is found, the level
            // is left with no node and is never marked finished.
            Level toAdd = DB.createNextLevel(toHandle.getMatrix(), toHandle.getSerial(), toHandle.getQ());
            Node lastKey = (Node)lastLevel.getLevelNodes()[0];
            int[] prev;
            // Level 0 holds no key, so the first problem is solved as it was received.
            if (lastLevel.getLevelNum() != 0)
            {
                prev = lastKey.getNodeSolution();
                decryptedMat = decryptMatrix(mat, prev);
            }
            else
                decryptedMat = mat;
            currentProb = new Problem(toHandle.getSerial(), toHandle.getQ(), decryptedMat);
            // Attached before makeSolutions so that the progress of this solve is reported.
            currentProb.onProgChanged += ph;
            Form1.toDisplay.Text = "Solving Problem " + currentProb.getSerial();
            currentProb.makeSolutions();
            currentProb.findMinSol();
            int[] solution = currentProb.getMinSol();
            if (solution == null)
                return false;
            // The new node hangs under the key that decrypted its matrix, which keeps the chain of
            // keys traceable from the root.
            Node minNode = lastKey.addChild(solution, decryptedMat, currentProb.getTime2Solve(), currentProb.getSolutionAmount());
            toAdd.addNode(minNode);
            toAdd.updateFinishSolving();
            Form1.toDisplay.Text = "Solve Nothing ...";
            return true;
        }

        //the decrypting by the asymetric problem.
        private bool asymetricProblemHandler(Problem toHandle)
        {
            int[][] mat = toHandle.getMatrix();
            int[][] decryptedMat;
            Level lastLevel = DB.getCurrentLevel();
            Level toAdd = DB.createNextLevel(toHandle.getMatrix(), toHandle.getSerial(), toHandle.getQ());

            // Every node of the previous level is a candidate key. A wrong one is pruned below
            // instead of failing the whole problem.
            foreach (Node lastKey in lastLevel.getLevelNodes())
            {
                int[] prev;
                if (lastLevel.getLevelNum() != 0)
                {

                    #region DecryptMatrix
                    prev = lastKey.getNodeSolution();
                    decryptedMat = decryptMatrix(mat, prev);
                    #endregion
                }
                else
                    decryptedMat = mat;
                #region Solving

                #region Here we check if the problem is outside the Q valid range
                // A decryption that falls outside the Q range marks this key as wrong, so its
                // branch is removed back toward the root.
                if (Problem.validateProblem(toHandle.getQ(), decryptedMat) == false)
                {
                    DB.checkAndRemoveTillRoot(lastKey);
                    continue;
                }
                #endregion

                #region this is the checking of the Multi-Common-Child. if true dont do task
                #region checkMCChild
                // Two keys can decrypt to the same matrix. The existing node then gets lastKey as
                // another father instead of being solved again.
                bool haveMCChild = false;
                foreach (Node pb in toAdd.getLevelNodes())
                {
                    if (compareMatrix(pb.getNodeProblemMatrix(), decryptedMat))
                    {
                        haveMCChild = true;
                        pb.addFather(lastKey);
                        lastKey.addExistChild(pb);
                    }
                }

                #endregion

                #region ifMchChild=false:
                if (haveMCChild == false)
                {
                    #region solving

                    currentProb = new Problem(toHandle.getSerial(), toHandle.getQ(), decryptedMat);
                    currentProb.onProgChanged += ph;
                    Form1.toDisplay.Text = "Solving Problem " + currentProb.getSerial();
                    currentProb.makeSolutions();
                    ArrayList solutions = currentProb.getSolutions();
                    // Having no solution also marks the key as wrong, so the branch is pruned.
                    if (solutions.Count < 1)
                    {
                        DB.checkAndRemoveTillRoot(lastKey);
                        continue;
                    }
                    // All solutions become children, not only the minimal one, and the next
                    // problem prunes the wrong ones.
                    foreach (int[] sol in solutions)
                    {
                        Node toAddNode = lastKey.addChild(sol, decryptedMat, currentProb.getTime2Solve(), currentProb.getSolutionAmount());
                        toAdd.addNode(toAddNode);
                    }
                    #endregion
                }
                #endregion

                #endregion

                #endregion
            }
            // This handler returns true even when every branch was pruned.
            toAdd.updateFinishSolving();
            Form1.toDisplay.Text = "Solve Nothing ...";
            return true;
        }

        //this is the function which handle all the type of the problems...
        //if its symetrix or asymetric then call the function to do it.
        //if something wrong, than return false on the main function
        private bool newProblemHandler(Problem toHandle)
        {
            bool subFunctionRetVal = true;
            if (workingMode == 1)
                subFunctionRetVal = symetricProblemHandler(toHandle);
            else if (workingMode == 2)
                subFunctionRetVal = asymetricProblemHandler(toHandle);
            else
                return false;
            // MsgDec is checked only after a successful solve.
            if (subFunctionRetVal)
                Form1.MsgDec.Checked = true;
            return subFunctionRetVal;
        }

        #endregion

        #region stuff
        //the running function, every set of time tickets.
        //1. take a problem, if not valid, do while next problems is valid, (and wait for a new one if empty)
        //2. pass the info to the handler1.
        //3. if there is solution back to while true, else wait until a problem will be avalable. (and take it)...
        public void startDec()
        {
            // stop is read only between problems. letsStop therefore takes effect after the
            // current solve, and a thread blocked in Wait stays there until probQ is pulsed.
            while (!this.stop)
            {
                Problem toHandle;
                lock (probQ)
                {
                    //wait while there is consumes, otherwise take an element.
                    if (this.probQ.Count == 0)
                    {
                        try
                        {
                            // Wait releases the lock until another thread pulses probQ, then takes
                            // it back before Dequeue.
                            Monitor.Wait(probQ);
                        }
                        catch (SynchronizationLockException sle)
                        {
                            MessageBox.Show(sle.ToString());
                        }
                        catch (ThreadInterruptedException te)
                        {
                            MessageBox.Show(te.ToString());
                        }

                    }
                    toHandle = (Problem)this.probQ.Dequeue();

                }
                // Serial -1 marks a system message, not a problem to solve.
                if (toHandle.getSerial() == -1)
                    continue;
                //this function return false if some error happened. else handle the new problem..
                bool ret = newProblemHandler(toHandle);
                if(!ret)
                    MessageBox.Show("Error: error uccur while handling the new problem!");
      
            }


        }
        public void letsStop()
        {
            this.stop = true;
        }
		#endregion

        //init all the Decryptor variables
        internal void initDec()
        {
            this.currentProb = null;
            // Clearing the queue drops problems not yet taken. With mode 0, the next problem is
            // rejected until changeMode is called.
            this.probQ.Clear();
            this.DB.init();
            this.workingMode = 0;
        }

        //change the wokring mode of the decryption...
        internal void changeMode(int version)
        {
            this.workingMode = version;
        }

        //Gui Functions -- Real-Time GUI!!!
        //this function return an Queue with all the names of the problems which was sybmited
        //under the decryption process
        internal Queue getSolvedProblemNames()
        {
            Queue toRet = new Queue();
            // Level 0 is the root and holds no problem, so only levels 1 up to the current one are
            // listed: with current level 3, that is problems 1, 2 and 3.
            int levels = DB.getCurrentLevel().getLevelNum() + 1;
            for (int i = 1; i < levels; i++) //start from the second level (by the definition)...
            {
                Level temp = DB.getLevel(i);
                if (temp.wasSolved())
                    toRet.Enqueue("problem " + temp.getSerial());
            }
            return toRet;
        }
        //this function return String with the matrix in the nest TreeView item
        internal string getMatixString(int nodeId)
        {
            Level toGetMatrix = DB.getLevel(nodeId);
            ArrayList toGetFrom = toGetMatrix.getLevelNodes();
            return matrix2string(((Node)toGetFrom[0]).getNodeProblemMatrix());
        }
        //this function return the solutions amount which was made during node -Nodeid- decryption...
        internal string getSolutionAmount(int nodeId)
        {
            Level toGetMatrix = DB.getLevel(nodeId);
            ArrayList toGetFrom = toGetMatrix.getLevelNodes();
            return "" + ((Node)toGetFrom[0]).getMySolutionNumber();
        }
        //this function return String with all the Problem keys
        internal string getAllKeysList()
        {
            string toRet = "";
            int levels = DB.getCurrentLevel().getLevelNum() + 1;
            for (int i = 1; i < levels; i++)//start from the second level (by the definition)...
            {
                toRet += i + ".\t";
                Level temp = DB.getLevel(i);
                // An unsolved level still writes its number and tab, but no key and no line break.
                if (temp.wasSolved())
                {
                    Node toGetKey = (Node)temp.getLevelNodes()[0];
                    toRet += getKeyString(toGetKey.getNodeSolution())+"\n";
                }
            }
            return toRet;
        }



        //this function return String with the Q value in the nest TreeView item
        internal string getQ(int nodeId)
        {
            return "" + DB.getLevel(nodeId).getQ();
        }

        //this function return String with the solution in the nest TreeView item
        internal string viewSolution(int nodeId)
        {
            Level toGetMatrix = DB.getLevel(nodeId);
            ArrayList toGetFrom = toGetMatrix.getLevelNodes();
            return getKeyString(((Node)toGetFrom[0]).getNodeSolution());
        }

        //this function return String with the time2solve in the nest TreeView item
        internal string getTime2Solve(int nodeId)
        {
            Level toGetMatrix = DB.getLevel(nodeId);
            ArrayList toGetFrom = toGetMatrix.getLevelNodes();
            return ((Node)toGetFrom[0]).getSolvingTime();
        }

        //this function return String with the matrix in a one move left UI
        internal string getMatixString(string key, int probIndex)
        {
            // The father of level 1 is the root, which has no key, so the matrix of level 1 is
            // returned directly.
            if (probIndex != 1)//if 1, needs to return the father-matrix.
            {
                Level toGetMatrix = DB.getLevel(probIndex);
                ArrayList toGetFrom = toGetMatrix.getLevelNodes();
                foreach (Node toCheck in toGetFrom)
                {
                    foreach (Node checkFather in toCheck.getFathers())
                    {
                        // Keys are compared as digit strings, so [1,23] and [12,3] both read 123
                        // and match the same father.
                        string checkFatherKey = getKeyString(checkFather.getNodeSolution()).Trim();
                        if ((checkFatherKey.Equals(key)))
                        {
                            return matrix2string(toCheck.getNodeProblemMatrix());
                        }
                    }
                }
                // If no node was decrypted by that key, the result is an empty string.
                return "";

            }
            else
                return getMatixString(1);
        }
        
        //this function return an ArrayList with the node which made by the key
        private ArrayList getNodes(string key, int probIndex)
        {
            // Nodes are keyed by node ID, so a node reached through more than one matching father
            // is listed once.
            Dictionary<int, Node> nodes2return = new Dictionary<int, Node>();
            if (probIndex != 1)//if 1, needs to return the father-node.
            {
                Level toThisLevel = DB.getLevel(probIndex);
                ArrayList toGetFrom = toThisLevel.getLevelNodes();
                foreach (Node toCheck in toGetFrom)
                {
                    foreach (Node checkFather in toCheck.getFathers())
                    {
                        string checkFatherKey = getKeyString(checkFather.getNodeSolution()).Trim();
                        if ((checkFatherKey.Equals(key)))
                        {
                            if (nodes2return.ContainsKey(toCheck.getNodeID()) == false)
                                nodes2return.Add(toCheck.getNodeID(), toCheck);
                        }
                    }
                }
                ArrayList toRet = new ArrayList();
                foreach (Node n in nodes2return.Values)
                {
                    toRet.Add(n);
                }
                return toRet;
            }
            else
                return DB.getLevel(probIndex).getLevelNodes();
        }


        //this function return String with all the keys of the nodes in this level
        internal string getkeyList(string key, int probIndex)
        {
            ArrayList nodes2tolook = getNodes(key, probIndex);
            
            string toRet = "";
            for(int i = 0; i < nodes2tolook.Count; i++)
            {
                toRet += ((i + 1) + ".\t" + getKeyString(((Node)nodes2tolook[i]).getNodeSolution())+"\n");
            }
            return toRet;
        }
        //this function return String with the solutions amount which was genrated by decrypting the nodes
        //by the key...
        internal string getbykeySolAmount(string key, int probIndex)
        {
            return "" + ((getNodes(key, probIndex)).Count);
        }
        //this function return String with the fathers of the nodes which was genrated by decrypting
        //by the key...
        internal string getFathers(string key, int probIndex)
        {
            ArrayList nodes2tolook = getNodes(key, probIndex);
            // Only the first matched node and its fathers are shown, and an empty list throws
            // here. nodeLevel is the level number of the first father.
            int nodeLevel = ((Node)((Node)nodes2tolook[0]).getFathers()[0]).getNodeLevelNum();
            string toRet = "";
            int counter = 0;
            foreach (Node fathers in ((Node)nodes2tolook[0]).getFathers())
            {
                counter++;
                // For problems 1 and 2, only the first father is written, with no key and no line
                // break, as in "1. Problem 0".
                if (probIndex > 2)
                {
                    // For later problems, each father is shown with the key that decrypted it,
                    // which is the solution of its own first father.
                    toRet += counter + ". Problem " +
                        nodeLevel + " decrypt by key : " + getKeyString(((Node)fathers.getFathers()[0]).getNodeSolution())+"\n";

                }
                else
                {
                    toRet +=counter + ". Problem " +
                        nodeLevel;
                    return toRet;
                }
                
            }

            return toRet;
        }



        //tranfer an int[] key to pritty String
        public static string getKeyString(int[] key)
        {
            // Values are joined with no separator: [0,1,1] gives 011.
            string toRet = "";
            foreach (int i in key)
            {
                toRet += "" + i;
            }
            return toRet;
        }


        private string matrix2string(int[][] matrix)
        {
            // A first row [3,5] gives "1. " then a tab, then "3 5 " and a line break.
            string toRet = "";
            for (int i = 0; i < matrix.Length; i++)
            {
                toRet += ("" + (i + 1) + ". \t");
                for (int k = 0; k < matrix[i].Length; k++)
                {
                    toRet += ("" + matrix[i][k] + " ");
                }
                toRet += "\n";
            }
            return toRet;
        }


        internal ArrayList getAllKeysList(int problemIndex)
        {
            // Problem 1 has no previous key, so its list is empty.
            if (problemIndex == 1)
                return new ArrayList();
            {
                // Takes the keys of the previous level, each distinct string once, in first-seen
                // order.
                Level toThisLevel = DB.getLevel(problemIndex - 1);
                ArrayList toGetFrom = toThisLevel.getLevelNodes();
                ArrayList toRet = new ArrayList();
                string checksKey;
                foreach (Node n in toGetFrom)
                {
                    checksKey = getKeyString(n.getNodeSolution());
                    if (toRet.Contains(checksKey) == false)
                        toRet.Add(checksKey);
                }
                return toRet;
            }

        }
    }

    public delegate void updateTreeViewCallBack(int parentIndexNode, Object toIns);

}
