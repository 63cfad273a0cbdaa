using System.Collections;

using Common;
namespace Decryptor

{
    //this is the object which mannage the entire level-tree.
    //it holds all the Problems which was invited under the decrypting process.
    // every level holds the nodes (keys) and all the useful informations which
    // generated from the decryptint (tiem, key, amount of solutions,isOneLevel)
    class solutionsDB
    {
        private ArrayList theExistsLevels; //or HashTable
        private int LevelsNum; //current exsits levels.
        private Node root;

        //constractor
        public solutionsDB()
        {
            theExistsLevels = new ArrayList();
            //Creation of the root.
            init();
        }

        //reset this DB
        public void init()
        {
            this.theExistsLevels.Clear();
            LevelsNum = 0;
            // Level 0 holds only the root, with no matrix and serial and q of -1.
            this.theExistsLevels.Add(new Level(LevelsNum, null, -1, -1));
            this.root = new Node(LevelsNum, null, null, null, null, 0);
            ((Level)this.theExistsLevels[0]).addNode(this.root);
        }

        //return the Level-object of a specific level.
        //if not exists i return null
        public Level getLevel(int levelNum)
        {
            // Levels are numbered 0..LevelsNum without gaps, so a higher number returns null at
            // once. A negative number finds no match and also gives null.
            if (LevelsNum < levelNum)
                return null;
            
            Level wanted = null;
            foreach (Level l in this.theExistsLevels)
            {
                if (l.getLevelNum() == levelNum)
                {
                    wanted = l;
                    break;
                }
            }
            return wanted;
        }

        //return the last Level-object.
        //if not exists i return null
        public Level getCurrentLevel()
        {
            return getLevel(LevelsNum);
        }

        //this create new Level and return it.
        public Level createNextLevel(int[][] encryptedMatrix, int serial, int q)
        {
            // Pre-increment: the first call after init creates level 1.
            Level toReturn = new Level(++LevelsNum, encryptedMatrix, serial, q);
            this.theExistsLevels.Add(toReturn);
            return toReturn;
        }

        // this function check the node if it have childs. if not:
        // 1. delete it from it level.
        // 2. goto all it fathers, if one of them have no childs. DELETE him.
        // 3. call recursive this step and so on.
        public void checkAndRemoveTillRoot(Node start)
        {
            // The root and any node with children are kept, so level 0 always keeps the root.
            if (start.haveChilds() || isRoot(start))
                return;
            int sLevel = start.getNodeLevelNum();
            // The node's level must exist, or sonLevel is null and the next line throws.
            Level sonLevel = getLevel(sLevel);
            sonLevel.removeNode(start.getNodeID());

            // removeChild changes the father's child list, not this fathers list, so the loop
            // stays valid. A father reached twice is found already removed, and removeNode just
            // returns null.
            foreach (Node n in start.getFathers())
            {
                n.removeChild(start.getNodeID());
                checkAndRemoveTillRoot(n);
            }
        }

        //check if Node is the root
        private bool isRoot(Node toCheck)
        {
            return (toCheck.getNodeID() == this.root.getNodeID());
        }
    }
}
