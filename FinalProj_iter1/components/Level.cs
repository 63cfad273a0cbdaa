using System.Collections;

namespace Decryptor
{
    //this is the object which hold some informations (serial.q and the EncyptedMatrix) of the
    //Level and the Nodes which in the Query.
    class Level
    {
        private int levelNum;
        private int[][] encryptedMatrix;
        private int problemQ;
        private int problemSerialNumber;
        private ArrayList levelNodes;
        private bool levelWasSolved;

        //contractor
        public Level(int levelNum, int[][] encryptedMatrix, int serial, int q)
        {
            this.levelNum = levelNum;
            this.encryptedMatrix = encryptedMatrix;
            this.levelNodes = new ArrayList();
            this.problemQ = q;
            this.problemSerialNumber = serial;
            this.levelWasSolved = false;
        }

        
        //when fineshed to update the solutions, this function will be called.
        //important for debug, make all the data was updated.
        public void updateFinishSolving()
        {
            this.levelWasSolved = true;
        }
        
        //return if all the levelSolutions filled yet.
        public bool wasSolved()
        {
            return this.levelWasSolved;
        }

        //this function add node to level queue
        public void addNode(Node toAdd)
        {
            this.levelNodes.Add(toAdd);
        }
        //this function delete node by id from level queue
        public Node removeNode(int NodeID)
        {
            Node removed = null;
            foreach (Node n in this.levelNodes)
            {
                if (n.getNodeID() == NodeID)
                {
                    removed = n;
                    break;
                }
            }
            // Removal waits until after the loop because changing an ArrayList during foreach
            // throws. If no node has this id, the list is unchanged and null is returned.
            if (removed != null)
                this.levelNodes.Remove(removed);
            return removed;
        }
        //return all the nodes in the level as an ArrayList
        public ArrayList getLevelNodes()
        {
            // Shallow copy, so callers can walk it while removeNode changes the level's list. The
            // Node objects themselves are still shared.
            return (ArrayList)this.levelNodes.Clone();
        }
        //return the EncryptedMatrix of all the Query
        public int[][] getEncryptedMatrix()
        {
            // The array itself is returned, not a copy. Level 0 holds null here.
            return this.encryptedMatrix;
        }
        //thos function return the serial number of all the query in the level
        public int getSerial()
        {
            return this.problemSerialNumber;
        }
        //this function return the Q-value of the all the Query.
        public int getQ()
        {
            return this.problemQ;
        }
        
        //this retun the level number
        public int getLevelNum()
        {
            return this.levelNum;
        }
    }
}
