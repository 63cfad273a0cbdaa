using System.Collections;

namespace Decryptor
{
    class Node
    {
        /// <summary>
        /// One counter shared by all nodes, so the first id is 1. Ids keep rising and are not reset
        /// by solutionsDB.init.
        /// </summary>
        private static int IDpool;
        private ArrayList childs;
        private int myLevel;
        private int myID;
        private ArrayList myFathers;
        private int[] mySolution;
        private int[][] myProblemMatrix;
        private string mySolvingTime;
        private int mySolutionsNumber;


        //contractor
        public Node(int level, int[] solution, int[][] problemMatrix, Node father,string solvingTime, int solutionsNumber)
        {
            this.childs = new ArrayList();
            this.myID = ++IDpool;
            this.myFathers = new ArrayList();
            // The root passes a null father, so its list holds one null entry. This is never
            // walked, because checkAndRemoveTillRoot stops at the root.
            this.myFathers.Add(father);
            this.myLevel = level;
            this.myProblemMatrix = problemMatrix;
            this.mySolution = solution;
            this.mySolvingTime = solvingTime;
            this.mySolutionsNumber = solutionsNumber;
     
        }

        //add children to node and return him
        public Node addChild(int[] solution, int[][] problemMatrix, string solvingTime,int solutionsNumber)
        {
            // The child sits one level below this node, e.g. a father at level 2 gives a child at
            // level 3.
            Node toRet = new Node(this.myLevel + 1, solution, problemMatrix, this, solvingTime,solutionsNumber);
            this.childs.Add(toRet);
            return toRet;
        }
        //added existing child to node
        public void addExistChild(Node child)
        {
            // This links only one way; the child's fathers need addFather too.
            // checkAndRemoveTillRoot relies on both lists matching.
            this.childs.Add(child);
        }
        //added existing Father to node
        public void addFather(Node father)
        {
            this.myFathers.Add(father);
        }
        //delete exising child from node
        public Node removeChild(int childID)
        {
            Node removed = null;
            foreach (Node node in this.childs)
            {
                if (node.getNodeID() == childID)
                {
                    removed = node;
                    break;
                }
            }
            if(removed != null)
                this.childs.Remove(removed);
            return removed;
        }
        //check if node have childrens
        public bool haveChilds()
        {
            return (this.childs.Count > 0);
        }

        //return the node fathers.
        public ArrayList getFathers()
        {
            // The live list is returned, unlike getChilds, which returns a copy.
            return this.myFathers;
        }
        //return this solution Matrix
        public int[] getNodeSolution()
        {
            return this.mySolution;
        }
        //return this node Matrix (the problem with the solution)
        public int[][] getNodeProblemMatrix()
        {
            return this.myProblemMatrix;
        }
        //get this level of the node
        public int getNodeLevelNum()
        {
            return this.myLevel;
        }
        //get the id of this node
        public int getNodeID()
        {
            return this.myID;
        }
        //get the childre(s) of this node
        public ArrayList getChilds()
        {
            return (ArrayList)this.childs.Clone();
        }
        //get the solving time
        public string getSolvingTime()
        {
            return this.mySolvingTime;
        }
        //get the amount of the solutions
        public int getMySolutionNumber()
        {
            return this.mySolutionsNumber;
        }


        //check if the node is with the given key.
        internal bool keyEqual(string key)
        {
            // Only the node's side is trimmed, and Equals is case-sensitive, so the given key must
            // already be trimmed to match.
            string nodeKey = Decrypt.getKeyString(this.mySolution).Trim();
            return nodeKey.Equals(key);

        }
    }
}
