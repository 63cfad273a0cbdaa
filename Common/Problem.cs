/*
 * Models a modular subset-sum problem: a matrix of m rows of n values modulo q, where a solution
 * is a 0/1 vector over the rows whose selected rows add up to the zero vector mod q. A problem is
 * either supplied directly or generated from a seed so that at least one nonzero solution exists.
 * makeSolutions enumerates every nonzero 0/1 vector into the shared solution list, and findMinSol
 * then picks the shortest entry and stores its index, which the view and getter methods read. Both
 * solving steps add their elapsed ticks to one timer and raise onProgChanged. Serialization
 * carries only the id, message, matrix and q.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace Common
{
    /// -------------------------------------------------------------------
    /// Description: 
    /// all server side information is contained here:
    /// also contain data about the matrix of evaluation, 
    /// the sollution and time to solve.
    /// every problem has an ID so when one solves a problem it can pass
    /// his ID and to be recognized between all the secondary servers
    /// -------------------------------------------------------------------
    [Serializable]
    public class Problem : ISerializable
    {
        public static DateTime endDate = new DateTime(2008, 1, 1);
        /// <summary>
        /// q is the modulus for all row arithmetic; matrix entries are expected to lie in 0..q-1.
        /// </summary>
        private int serial, q;
        private string msg;
        /// <summary>
        /// Holds int[] vectors of length m with one 0/1 entry per matrix row, each selecting rows
        /// that sum to zero mod q.
        /// </summary>
        private ArrayList solutionQ;
        /// <summary>
        /// -1 means no minimal solution has been chosen; every view and getter of the minimal
        /// solution checks for it.
        /// </summary>
        private int minSolIndex = -1;
        private int[][] matrix;
        /// <summary>
        /// Accumulated DateTime ticks spent in makeSolutions and findMinSol; getTime2Solve formats
        /// it.
        /// </summary>
        private Int64 solving_timer;

        public delegate void ProgressHandler(object sender);

        #region Events
        public event ProgressHandler onProgChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// build default problem for testing
        /// </summary>
        public Problem(int num)
        {
            serial = num;
            msg = "Default Problem:";
            matrix = null;
            solutionQ = new ArrayList();
        }
        public Problem(int num, string _msg)
        {
            serial = num;
            msg = _msg;
            matrix = null;
            solutionQ = new ArrayList();
        }
        public Problem(int num, int _q, int[][] _mat)
        {
            solutionQ = new ArrayList();
            serial = num;
            q = _q;
            matrix = _mat;
            msg = "";
        }

        /// <summary>
        /// Builds a random m-by-n problem with a planted solution: m-1 random rows, then a last row
        /// chosen so that some subset of rows plus the last row sums to zero mod q. The same seed
        /// always gives the same matrix.
        /// </summary>
        public Problem(int num, string _msg, int _q, int m, int n, int RandomSeed, int version)
        {
            solutionQ = new ArrayList();
            serial = num;
            q = _q;
            msg = _msg;
            Random random = new Random(RandomSeed);
            matrix = new int[m][];

            // Fills rows 0..m-2 with values in 0..q-1; a row that comes out all zero is redrawn by
            // stepping i back, so no generated row is the zero vector.
            for (int i = 0; i < m - 1; i++)
            {
                matrix[i] = new int[n];
                Int64 test = 0;
                int tmp = 0;
                for (int j = 0; j < n; j++)
                {
                    tmp = random.Next(q);
                    matrix[i][j] = tmp;
                    test += tmp;
                }
                if (test == 0)
                    i--;
            }

            int[] pMat = new int[m - 1];
            bool pass = false;
            
            /// this is for sollution that is not 00000..0
            int[] vectorCopy = new int[n];
            // Draws a random 0/1 selector over the first m-1 rows and sets vectorCopy to the
            // negated sum of the selected rows mod q, retrying while the result is all zero (for
            // example when no row was selected).
            while (!pass)
            {
                for (int j = 0; j < m - 1; j++)
                {
                    pMat[j] = random.Next(2);
                }
                for (int i = 0; i < m - 1; i++)
                {
                    if (pMat[i] != 0)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            vectorCopy[j] = vectorCopy[j] - matrix[i][j];
                            // C# % keeps the sign, so each entry stays in the range -(q-1)..0 here
                            // and is moved into 0..q-1 below.
                            vectorCopy[j] = vectorCopy[j] % q;
                        }
                    }
                }
                int sum = 0;
                for (int j = 0; j < n; j++)
                {
                    if (vectorCopy[j] < 0)
                        vectorCopy[j] += q;
                    sum += vectorCopy[j];
                }
                // After the shift every entry is non-negative, so a sum of zero means the whole
                // vector is zero; in that case vectorCopy is already all zeros for the next
                // attempt.
                if (sum > 0)
                    pass = true;
            }
            // With this last row, the selected rows plus row m-1 add to zero mod q; e.g. q=5,
            // selected row sum 3 gives last entry 2, and 3+2=5≡0.
            matrix[m - 1] = vectorCopy;
            
            
            // Version 2 records the planted selector, with a 1 for the last row, as the known
            // minimal solution without running makeSolutions.
            if (version == 2)
            {
                int[] sol = new int[m];
                for (int i = 0; i < pMat.Length; i++)
                {
                    sol[i] = pMat[i];
                }
                sol[m - 1] = 1;
                minSolIndex = solutionQ.Add(sol);
            }
        }

        /// <summary>
        /// serialization constructor for problem objects
        /// </summary>
        public Problem(SerializationInfo info, StreamingContext ctxt)
        {
            serial = (Int32)info.GetValue("ProblemId", typeof(Int32));
            msg = (String)info.GetValue("ProblemMsg", typeof(String));
            matrix = (int[][])info.GetValue("ProblemMatrix", typeof(int[][]));
            q = (Int32)info.GetValue("ProblemQ", typeof(Int32));
            solutionQ = new ArrayList();
        }

        /// <summary>
        /// serialization data insertion
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("ProblemId", serial);
            info.AddValue("ProblemMsg", msg);
            info.AddValue("ProblemMatrix", matrix);
            info.AddValue("ProblemQ", q);
        }
        #endregion

        #region Methods
        public string viewString()
        {
            String res = "";
            res += "Serial : " + serial + "\n";
            res += "Q       : " + q + "\n\n";
            res += "Matrix : \n\n" + MatrixToString();
            res += "\nminimal solution :\t" + viewMinSol() + "\n";
            res += "\nsolutions amount:\t" + getSolutionAmount() + "\n";
            return res;
        }

        /// <summary>
        /// Prints the minimal solution as its digits run together, e.g. {1,0,1} becomes "101".
        /// </summary>
        public string viewMinSol()
        {
            if (minSolIndex != -1)
            {
                int[] ar = (int[])solutionQ[minSolIndex];
                string res = "";
                foreach (int a in ar)
                {
                    res += a;
                }
                return res;
            }
            return "none exist";
        }

        /// <summary>
        /// Numbers the listed solutions from 1, skipping the minimal one, so numbering is not the
        /// index in solutionQ.
        /// </summary>
        public string viewOtherSol()
        {
            if (minSolIndex != -1)
            {
                String res = "";
                int counter = 1;
                for (int i = 0; i < solutionQ.Count; i++)
                {
                    if (i != minSolIndex)
                    {
                        res += counter + ". \t";
                        int[] ar = (int[])solutionQ[i];
                        foreach (int a in ar)
                        {
                            res += a;
                        }
                        res += "\n";
                        counter++;
                    }

                }
                return res;
            }
            return "none exist";
        }

        /// <summary>
        /// Returns "none exist" whenever no minimal solution is set, even if solutionQ already
        /// holds solutions.
        /// </summary>
        public string viewAllSolutions()
        {
            if (minSolIndex != -1)
            {
                String res = "";
                int counter = 1;
                for (int i = 0; i < solutionQ.Count; i++)
                {
                    res += counter + ". \t";
                    int[] ar = (int[])solutionQ[i];
                    foreach (int a in ar)
                    {
                        res += a;
                    }
                    res += "\n";
                    counter++;

                }
                return res;
            }
            return "none exist";
        }

        public override string ToString()
        {
            return msg + " " + serial;
        }

        public string viewMsg()
        {
            return msg;
        }

        public string MatrixToString()
        {
            string res = "";
            if (matrix == null)
            {
                res = "empty matrix";
            }
            else
            {
                for (int i = 0; i < matrix.Length; i++)
                {
                    res += (i + 1) + ". \t";
                    for (int j = 0; j < matrix[i].Length; j++)
                    {
                        res += matrix[i][j] + " ";
                    }
                    res += "\n";
                }
            }
            return res;
        }

        public int getSolutionAmount()
        {
            return solutionQ.Count;
        }

        public ArrayList getSolutions()
        {
            return solutionQ;
        }

        public int[] getMinSol()
        {
            if (minSolIndex != -1)
                return (int[])solutionQ[minSolIndex];
            else return null;
        }

        public int getQ()
        {
            return q;
        }

        public int getSerial()
        {
            return serial;
        }

        public int[][] getMatrix()
        {
            return matrix;
        }

        public int getM()
        {
            // Row count m; getN reads the length of row 0 and assumes every row is that long.
            return matrix.Length;
        }

        public int getN()
        {
            return matrix[0].Length;
        }

        /// <summary>
        /// Formats the accumulated ticks as an optional day count followed by zero-padded hours,
        /// minutes and seconds, e.g. 3,725,000 ms gives "01:02:05." with no fraction after the
        /// period.
        /// </summary>
        public string getTime2Solve()
        {
            string s = "";
            int mili = (int)(solving_timer / TimeSpan.TicksPerMillisecond);
            int sec = mili / 1000;
            int min = sec / 60;
            int hour = min / 60;
            int day = hour / 24;
            if (day != 0)
            {
                s += day + " Days ";
            }
            hour = hour % 24;
            if (hour < 10)
                s += 0;
            s += hour + ":";

            min = min % 60;
            if (min < 10)
                s += 0;
            s += min + ":";

            sec = sec % 60;
            if (sec < 10)
                s += 0;
            s += sec + ".";

            return s;
        }

        public void addSolution(int[] possibleSol)
        {
            solutionQ.Add(possibleSol);
        }

        public void setMinSolution(int index)
        {
            minSolIndex = index;
        }

        // return true if big is lexicaly bigger than small
        private bool lexicalBigger(int[] big, int[] small)
        {
            bool res = true;
            for (int i = 0; i < big.Length; i++)
            {
                if (big[i] > small[i])
                    return true;
                else if (big[i] < small[i])
                    return false;
            }
            return res;
        }

        /// <summary>
        /// Euclidean length of the vector; for 0/1 solutions this is the square root of how many
        /// rows are selected.
        /// </summary>
        private double calcLength(int[] vec)
        {
            double sum = 0;
            for (int i = 0; i < vec.Length; i++)
            {
                sum += (vec[i] * vec[i]);
            }
            return Math.Sqrt(sum);
        }

        //calculates the minmal sol from solutionsQ (if exist)
        public void findMinSol()
        {
            Int64 st = DateTime.Now.Ticks;

            int resIndex = -1;
            int currentIndex = 0;
            int[] resArr = null;
            double resLength = 99999999;
            double currentLength;

            foreach (int[] pSol in solutionQ)
            {
                currentLength = calcLength(pSol);
                // The starting length of 99999999 makes the first vector win on length alone, so
                // resArr is non-null before lexicalBigger is reached. On a tie the candidate
                // replaces the current best only if it is strictly smaller, because lexicalBigger
                // returns true for equal vectors.
                if ((resLength > currentLength) ||
                   (resLength == currentLength && !lexicalBigger(pSol, resArr)))
                {
                    resIndex = currentIndex;
                    resLength = currentLength;
                    resArr = pSol;
                }
                currentIndex++;
            }
            setMinSolution(resIndex);
            Int64 end = DateTime.Now.Ticks;
            solving_timer += (end - st);
            {
                onProgChanged(this);
            }
        }

        /// <summary>
        /// Tries every nonzero 0/1 selector over the m rows (2^m - 1 of them) and adds each one
        /// whose selected rows sum to zero mod q. The time is therefore exponential in m.
        /// </summary>
        public void makeSolutions()
        {
            Int64 st = DateTime.Now.Ticks;
            int[][] mat = getMatrix();
            int m = mat.Length;
            int n = mat[0].Length;
            int q = getQ();
            double limit = Math.Pow(2, m);
            double progress = 0;
            double tmp = 0;

            for (int i = 1; i < limit; i++)
            {
                int[] pMat = new int[m];
                int number = i;
                // Writes the bits of i with the least significant bit at index m-1; e.g. m=3, i=6
                // gives pMat {1,1,0}.
                for (int j = m - 1; j != -1 && number != 0; number /= 2, j--)
                {
                    pMat[j] = number % 2;
                }

                int[] tmpMat = new int[n];
                // multiplying pMat by the matrix and putting result in tmpMat
                for (int j = 0; j < m; j++)
                {
                    if (pMat[j] == 1)
                    {
                        for (int k = 0; k < n; k++)
                        {
                            tmpMat[k] += mat[j][k];
                            // Entries start at 0 and the matrix values are non-negative, so each
                            // entry stays in 0..q-1 and a total of zero below means every entry is
                            // zero.
                            tmpMat[k] = tmpMat[k] % q;
                        }
                    }
                }
                int res = 0;
                for (int j = 0; j < n; j++)
                {
                    res += tmpMat[j];
                }
                if (res == 0)
                {
                    addSolution(pMat);
                }

                // Raises onProgChanged each time the completed share reaches the next 10% step;
                // e.g. m=4 (limit 16) fires at i=2 (12.5%) and again at i=4 (25%), and progress
                // moves by only 10 per call.
                tmp = ((i / limit) * 100.0);
                if ((tmp - progress) >= 10)
                {
                    progress += 10;
                    onProgChanged(this);
                }
            }
            Int64 end = DateTime.Now.Ticks;
            solving_timer += (end - st);
            progress += 10;
            // One final notification is sent after the loop, along with the time added to
            // solving_timer.
            onProgChanged(this);

        }

        /// <summary>
        /// Accepts the matrix only if every entry lies in 0..modlo-1 and no row is all zeros,
        /// stopping at the first failure; an empty matrix passes. Every row is scanned for
        /// mat[0].Length columns.
        /// </summary>
        public static bool validateProblem(int modlo, int[][] mat)
        {
            bool res = true;
            for (int i = 0; i < mat.Length && res != false; i++)
            {
                int zerosum = 0;
                for (int j = 0; j < mat[0].Length && res != false; j++)
                {
                    if (mat[i][j] < 0 || mat[i][j] > modlo - 1)
                    {
                        res = false;
                    }
                    else if (mat[i][j] == 0)
                    {
                        zerosum++;
                    }
                }
                if (zerosum == mat[0].Length)
                {
                    res = false;
                }
            }
            return res;
        }

        #endregion

    }

}
