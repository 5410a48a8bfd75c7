/*
 * Builds the level for the game scene and drives its play loop. Awake picks the level by
 * levelEditor.levelMode: it either loads it through LevelLoader, or generates it with AutoLevel
 * and writes it out with PrintFile, then hands its bubble grid to GameGrid. AutoLevel fills a
 * 9-column grid row by row from random colors and from the colors of the row above, adds brick,
 * random and void cells, can mirror the grid, and then places toys through the GetBubble searches;
 * each search draws random cells until its rules hold or the attempt cap runs out. Start sets
 * boosters and the win value by level number and reads the goal from GameGrid, Update calls
 * NextLevel once the goal is met, and LoadLevel turns StarBar's percentage into stars.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Chooses in Awake where currentLevel comes from: the level data, a fresh AutoLevel run (saved
    /// under a fixed or a numbered file name), the saved auto level file, or a fixed test level.
    /// </summary>
    public enum LevelMode
    {
        GENERATE,
        PLAYGENERATED,
        GENERATEANDSAVE,
        TESTLEVEL,
        GAMEMODE
    }
    [System.Serializable]
    public class LevelEditor
    {
        /// <summary>
        /// GAMEMODE loads the level GameManager points at; the other modes are for building and
        /// trying levels.
        /// </summary>
        public LevelMode levelMode = LevelMode.GAMEMODE;        
        /// <summary>
        /// One-based level number: TESTLEVEL loads wave testLevelNumber - 1 and GENERATEANDSAVE
        /// writes Level_&lt;testLevelNumber&gt;.txt.
        /// </summary>
        public int testLevelNumber = 1;
        /// <summary>
        /// Becomes the generated grid's row count.
        /// </summary>
        [Range(5, 100)]
        public int maxLines = 20;
        [Range(5, 100)]
        public int BubbleNum = 30;
        /// <summary>
        /// Chance per filled cell below the first row of taking a random color instead of the color
        /// of a cell above it; 0 copies colors from above wherever possible.
        /// </summary>
        [Range(0, 1)]
        public float entropy;
        /// <summary>
        /// Chance per cell of holding a bubble at all; the rest start as None.
        /// </summary>
        [Range(0.5f, 1)]
        public float density;
        
        /// <summary>
        /// How many times AutoLevel tries to turn a plain bubble into a Brick; randomNum and
        /// voidNum do the same for RandomColor and Void cells.
        /// </summary>
        [Range(0, 100)]
        public int bricksNum = 0;
        [Range(0, 100)]
        public int randomNum = 0;
        [Range(0, 100)]
        public int voidNum = 0;

        /// <summary>
        /// Read directly by AutoLevel to mirror the grid left to right before toys are placed.
        /// </summary>
        public bool symH;
        /// <summary>
        /// BubbleType numbers that AutoLevel draws colors from; it must not be empty, because
        /// Random.Range(0, 0) returns 0 and indexing an empty array throws.
        /// </summary>
        public int[] bubbles ;
        /// <summary>
        /// BubbleType numbers of toys to place; each entry of a toy type gives one placement
        /// attempt of that type.
        /// </summary>
        public int[] toys ;
        
        

        [HideInInspector]
        public string booster = "1,2,3,4";
        /// <summary>
        /// PrintFile uses these two flags after writing the file.
        /// </summary>
        public bool copyToClipBoard = true;
        public bool openFileAfterGeneration = true;
    }
    /// <summary>
    /// Column count of every generated grid; MakeSymmetricalHorizontal mirrors around it with the
    /// fixed values 8 and 7.
    /// </summary>
    private const int MAXCOLS = 9;
    public Level currentLevel;
    /// <summary>
    /// Set in Awake; Instance() returns null before that.
    /// </summary>
    public static LevelManager _instance;
    public LevelState levelState;
    [HideInInspector]
    public int bubblesLeft = 0;
    [HideInInspector]
    public int goal = 0;
    [HideInInspector]
    public int currentGoal = 0;
    [HideInInspector]
    public int score=0;
    public int realscore = 0;
    public GameObject[] characters;
    public LevelEditor levelEditor;
    [HideInInspector]
    public int currentSong;
    /// <summary>
    /// Attempt cap for each random search; a search breaks after saveCountNum + 1 draws and logs
    /// which search gave up.
    /// </summary>
    private int saveCountNum = 150000;
    public static LevelManager Instance()
    {
        return _instance;
    }
    /// <summary>
    /// Losing focus during play opens the pause popup and sets the state to PAUSE; in any other
    /// state nothing changes.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus && LevelManager.Instance().levelState == LevelState.PLAY)
        {
            PopUpManager.Instance().SetPopUp(PopUpState.PAUSE);
            LevelManager.Instance().levelState = LevelState.PAUSE;
        }
    }
    /// <summary>
    /// Runs before Start, so currentLevel, the grid and the instance are ready when Start and other
    /// scripts read them.
    /// </summary>
    void Awake()
    {
        _instance = this;

        // GameManager is initialised first because GAMEMODE and the character choice below read
        // its currentLevel and characterNumber.
        GameManager.Instance().Init();

        

        // Wave indexes are one-based level numbers minus one, so a currentLevel of 0 would index
        // -1.
        switch (levelEditor.levelMode)
        {
            // Loads the wave named at index currentLevel - 1; level 3, for example, uses Waves[2].
            case LevelMode.GAMEMODE:
                {
                    //load level from data where tap
                    currentLevel = LevelLoader.LoadLevel(Singleton<LevelData>.Instance.Waves[GameManager.Instance().currentLevel - 1].name);
                }
                break;
            case LevelMode.GENERATE:
                {
                    //autlevel and don't save
                    currentLevel = AutoLevel(levelEditor.maxLines,levelEditor.bubbles,levelEditor.entropy, levelEditor.toys, levelEditor.symH, levelEditor.density,levelEditor.bricksNum,levelEditor.randomNum,levelEditor.voidNum);
                    PrintFile(currentLevel, "00_autolevel.txt");
                }
                break;
            case LevelMode.GENERATEANDSAVE:
                {
                    //autlevel and save in Level_TestLevelNumberX
                    currentLevel = AutoLevel(levelEditor.maxLines, levelEditor.bubbles, levelEditor.entropy, levelEditor.toys, levelEditor.symH, levelEditor.density, levelEditor.bricksNum, levelEditor.randomNum, levelEditor.voidNum);
                    PrintFile(currentLevel, "Level_" + levelEditor.testLevelNumber + ".txt");
                }
                break;
            // Loads the file GENERATE writes, so a generated level can be played again without
            // changing it.
            case LevelMode.PLAYGENERATED:
                {
                    //load authlevel from file
                    currentLevel = LevelLoader.LoadLevel("00_autolevel");
                }
                break;       
            // Also writes the number into GameManager, so Start's booster and win rules and the
            // star code use the test level's number.
            case LevelMode.TESTLEVEL:
                {
                    //load test level
                    GameManager.Instance().currentLevel = levelEditor.testLevelNumber;
                    currentLevel = LevelLoader.LoadLevel(Singleton<LevelData>.Instance.Waves[levelEditor.testLevelNumber - 1].name);
                }
                break;
            default:
                break;
        }

        // The grid is set, placed under the top of the screen, and then asked to position itself,
        // in that order.
        GameGrid.Instance().SetLevel(currentLevel.bubbleGrid);
        CenterGameGrid();
        GameGrid.Instance().InitPosition();
        //show characters
        for (int i = 0; i < characters.Length; i++)
        {
            // characterNumber is one-based: value 1 shows characters[0] and hides the rest; a
            // value outside the array hides all of them.
            if (i == (GameManager.Instance().characterNumber - 1))
            {
                characters[i].SetActive(true);

            }
            else
            {
                characters[i].SetActive(false);
            }
        }

        // The bubble supply for the level starts at the level's own bubbleNum.
        bubblesLeft = Instance().currentLevel.bubbleNum;
        
    }
    /// <summary>
    /// Returns a level with fixed settings and a random grid of pLines rows and 9 columns. The grid
    /// is indexed [col, row], while Index is built as (row, col). pSymH is not read; the mirror
    /// follows levelEditor.symH. Start later replaces win for any level number of 0 or more, and
    /// replaces booster from level 4 on.
    /// </summary>
    private Level AutoLevel(int pLines,int[] pColors,float pEntropy,int[] pToys,bool pSymH,float pDensity,int pBlock,int pRandom,int pVoid)
    {
        Level level = new Level();

        // The settings below are constant for every generated level; only the grid changes from
        // run to run.
        level.booster = new int[0];

        level.scoreGoal = 10000;
        level.levelName = "Level Auto";
        level.leveltype = LevelType.Normal;

        level.colorScheme = 1;

        level.moving = false;
        level.minSpeed = 0.05f;
        level.maxSpeed = 0.2f;
        level.bubbleNum = 20;
        level.bubbleColors = new int[0];
        level.infos = new int[1] { 1 };

        level.win = 5;

        // grid.grid is indexed [column, row], so the array is sized cols by rows.
        BubbleGrid grid = new BubbleGrid();

        grid.cols = MAXCOLS;
        grid.rows = pLines;

        grid.grid = new Bubble[grid.cols, grid.rows];

        grid.ResetGrid();
        // Rows are filled top to bottom, so a cell's top neighbours are already final when it
        // copies a color from them.
        for (int i = 0; i < grid.rows; i++)
        {
            for (int j = 0; j < grid.cols; j++)
            {
                Index bi = new Index(i, j);
                // Cells that Misc.IsIndexValid rejects for this row are left as ResetGrid set
                // them.
                if (Misc.IsIndexValid(bi, MAXCOLS))
                {
                    // The first row has nothing above it, so each cell is only a density roll
                    // followed by a random color.
                    if (i == 0)
                    {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) <= pDensity)
                        {
                            //bubble
                            grid.grid[j, i].bubbleType = (BubbleType)(pColors[UnityEngine.Random.Range(0, pColors.Length)]);
                        }
                        else
                        {
                            //none
                            grid.grid[j, i].bubbleType = BubbleType.None;
                        }
                    }
                    else
                    {
                        // Example with density 0.8 and entropy 0.2: about 80% of cells get a
                        // bubble, and about 20% of those take a random color; the rest copy one
                        // from above.
                        if (UnityEngine.Random.Range(0.0f, 1.0f) <= pDensity)
                        {
                            // GetRandom runs before the entropy roll, so its search is paid even
                            // when a random color is chosen; with every top neighbour empty it
                            // runs its full cap and logs.
                            Index[] neighboursTop = Misc.GetNeighboursTop(bi);

                            BubbleType ran = GetRandom(neighboursTop, grid);

                            if (UnityEngine.Random.Range(0.0f, 1.0f) <= pEntropy)
                            {
                                grid.grid[j, i].bubbleType = (BubbleType)(pColors[UnityEngine.Random.Range(0, pColors.Length)]);
                            }
                            else
                            {
                                // GetRandom returns None when it found no colored neighbour, so a
                                // random color is used instead.
                                if (ran == BubbleType.None)
                                {
                                    //random color
                                    ran = (BubbleType)(pColors[UnityEngine.Random.Range(0, pColors.Length)]);
                                }

                                grid.grid[j, i].bubbleType = ran;
                            }
                        }
                        else
                        {
                            //none
                            grid.grid[j, i].bubbleType = BubbleType.None;
                        }
                        //Dont allow blocks so other bubbles of the grid
                        for (int col = 0; col < MAXCOLS; col++)
                        {
                            // This sweep runs after every cell of the row, clearing any cell in
                            // row i whose top neighbours are all empty; the pass after the last
                            // column leaves the whole row supported.
                            Index bii = new Index(i, col);
                            Index[] neighboursTop = Misc.GetNeighboursTop(bii);

                            if (Misc.IsEmptyBubbleGrid(neighboursTop,grid))
                            {
                                grid.grid[col, i].bubbleType = BubbleType.None;
                            }
                        }
                    }
                }
                
            }
        }
        //blocks
        //brick
        for (int i = 0; i < pBlock; i++)
        {
            // GetBubbleOne never returns a cell that is None, Missing, Helper or a toy, but Brick,
            // RandomColor and Void are not excluded, so a later draw can land on an earlier block
            // and the counts act as upper bounds.
            Index ri = GetBubbleOne(grid);
            if (Misc.IsIndexValid(ri, MAXCOLS))
            {
                grid.grid[ri.col, ri.row].bubbleType = BubbleType.Brick;
            }
        }
        //random color block
        for (int i = 0; i < pRandom; i++)
        {
            Index ri = GetBubbleOne(grid);
            if (Misc.IsIndexValid(ri, MAXCOLS))
            {
                grid.grid[ri.col, ri.row].bubbleType = BubbleType.RandomColor;
            }
        }
        //void block
        for (int i = 0; i < pVoid; i++)
        {
            Index ri = GetBubbleOne(grid);
            if (Misc.IsIndexValid(ri, MAXCOLS))
            {
                grid.grid[ri.col, ri.row].bubbleType = BubbleType.Void;
            }
        }
        

        //symmetrical horizontal pre grid
        if (levelEditor.symH)
            MakeSymmetricalHorizontal(ref grid);

        //toys toys
        for (int i = 0; i < pToys.Length; i++)
        {
            // Toys go in after the mirror, so they are not mirrored. Each toy type has its own
            // pass over pToys: One, Line4, TriangleDown, TriangleUp, Big01. Since every search
            // rejects cells that already hold a toy or a Helper, earlier types get first pick.
            BubbleType type = (BubbleType)pToys[i];
            switch (type)
            {
                case BubbleType.One:
                    Index t1 = GetBubbleOne(grid);
                    if (Misc.IsIndexValid(t1,MAXCOLS))
                    {
                        grid.grid[t1.col, t1.row].bubbleType = BubbleType.One;
                    }
                    break;               
            }
        }

        //toys line
        for (int i = 0; i < pToys.Length; i++)
        {
            BubbleType type = (BubbleType)pToys[i];
            switch (type)
            {
                case BubbleType.Line4:
                    // A Line4 takes the anchor plus the next three columns of the same row, which
                    // become Helper cells; GetBubbleFour keeps col + 3 inside the row.
                    Index t1 = GetBubbleFour(grid);
                    if (Misc.IsIndexValid(t1,MAXCOLS))
                    {
                        grid.grid[t1.col, t1.row].bubbleType = BubbleType.Line4;
                        grid.grid[t1.col+1, t1.row].bubbleType = BubbleType.Helper;
                        grid.grid[t1.col+2, t1.row].bubbleType = BubbleType.Helper;
                        grid.grid[t1.col+3, t1.row].bubbleType = BubbleType.Helper;
                    }
                    break;

               
            }
        }
        //triangle down
        for (int i = 0; i < pToys.Length; i++)
        {
            BubbleType type = (BubbleType)pToys[i];
            switch (type)
            {
                case BubbleType.TriangleDown:
                    // TriangleDown's two Helper cells are its neighbours one row up, at column
                    // offsets -1 and 0, the same cells GetBubbleTriangleDown checked.
                    Index t1 = GetBubbleTriangleDown(grid);
                    if (Misc.IsIndexValid(t1,MAXCOLS))
                    {
                        grid.grid[t1.col, t1.row].bubbleType = BubbleType.TriangleDown;
                        Index[] helper = new Index[2];
                        helper[0] = Misc.GetNeighbour(t1, -1, -1);
                        helper[1] = Misc.GetNeighbour(t1, -1, 0);

                        grid.grid[helper[0].col, helper[0].row].bubbleType = BubbleType.Helper;
                        grid.grid[helper[1].col, helper[1].row].bubbleType = BubbleType.Helper;
                    }


                    break;
               
            }
        }
        //triangle up
        for (int i = 0; i < pToys.Length; i++)
        {
            BubbleType type = (BubbleType)pToys[i];
            switch (type)
            {
                
                case BubbleType.TriangleUp:
                    // TriangleUp's Helper cells are its neighbours one row down, matching the two
                    // cells GetBubbleTriangleUp checked.
                    Index t1 = GetBubbleTriangleUp(grid);
                    if (Misc.IsIndexValid(t1,MAXCOLS))
                    {
                        grid.grid[t1.col, t1.row].bubbleType = BubbleType.TriangleUp;
                        Index[] helper = new Index[2];
                        helper[0] = Misc.GetNeighbour(t1, +1, 0);
                        helper[1] = Misc.GetNeighbour(t1, +1, -1);

                        grid.grid[helper[0].col, helper[0].row].bubbleType = BubbleType.Helper;
                        grid.grid[helper[1].col, helper[1].row].bubbleType = BubbleType.Helper;
                    }

                    break;
                
            }
        }
        for (int i = 0; i < pToys.Length; i++)
        {
            BubbleType type = (BubbleType)pToys[i];
            switch (type)
            {
                
                case BubbleType.Big01:
                    // A Big01 turns every cell that Misc.GetNeighbours returns for it into a
                    // Helper, so it takes the anchor and its whole ring.
                    Index t1 = GetBubbleBig(grid);
                    if (Misc.IsIndexValid(t1,MAXCOLS))
                    {
                        //big bby
                        grid.grid[t1.col, t1.row].bubbleType = BubbleType.Big01;
                        //helper
                        Index[] neighbours = Misc.GetNeighbours(t1);
                        for (int j = 0; j < neighbours.Length; j++)
                        {
                            grid.grid[neighbours[j].col, neighbours[j].row].bubbleType = BubbleType.Helper;
                        }
                    }
                    break;
               
            }
        }

        


        // The grid is stored only after all toys are placed; PrintFile and GameGrid read it from
        // here.
        level.bubbleGrid = grid;









        return level;
    }
    /// <summary>
    /// Copies the right half of each row onto the left half, so the right side survives and the
    /// middle cell of even rows stays as it is. Even rows pair column c with 8 - c: column 0 takes
    /// 8 and column 3 takes 5. Odd rows pair c with 7 - c: column 0 takes 7 and column 3 takes 4.
    /// </summary>
    private void MakeSymmetricalHorizontal(ref BubbleGrid pGrid)
    {
        for (int row = 0; row < pGrid.rows; row = row + 2)
        {
            for (int col = 0; col < 4; col++)
            {
                // Only columns 0 to 3 are written, so the cells being read, 5 to 8 or 4 to 7, are
                // never changed during the copy.
                if(Misc.IsIndexValid(new Index(row, col), MAXCOLS))
                    pGrid.grid[col, row].bubbleType = pGrid.grid[8 - col, row].bubbleType;
            }
        }

        for (int row = 1; row < pGrid.rows; row = row + 2)
        {
            for (int col = 0; col < 4; col++)
            {
                if (Misc.IsIndexValid(new Index(row, col), MAXCOLS))
                    pGrid.grid[col, row].bubbleType = pGrid.grid[7 - col, row].bubbleType;
            }
        }

        // The mirror replaces the left neighbours of an even row's middle cell, which may have been
        // its only support, so cells with no support above are cleared again from the top down.
        for (int row = 1; row < pGrid.rows; row++)
        {
            for (int col = 0; col < MAXCOLS; col++)
            {
                if (Misc.IsIndexValid(new Index(row, col), MAXCOLS) && Misc.IsEmptyBubbleGrid(Misc.GetNeighboursTop(new Index(row, col)), pGrid))
                    pGrid.grid[col, row].bubbleType = BubbleType.None;
            }
        }
     }
    /// <summary>
    /// Picks random entries of pIndex until one lies on the grid and holds a type other than None,
    /// Missing or Helper, then returns that type. A toy or block type can be returned as well.
    /// After the cap it returns None, which AutoLevel replaces with a random color.
    /// </summary>
    private BubbleType GetRandom(Index[] pIndex, BubbleGrid pGrid)
    {
        BubbleType returnType = BubbleType.None;
        bool found = false;
        int saveCount = 0;

        while (!found)
        {
            // The draw is with replacement, so the same neighbour can come up many times; with all
            // neighbours unusable only the cap ends the loop.
            Index util = pIndex[UnityEngine.Random.Range(0, pIndex.Length)];
            if (Misc.IsIndexValid(util, pGrid.cols) &&
                ((pGrid.grid[util.col, util.row].bubbleType != BubbleType.None) &&
                (pGrid.grid[util.col, util.row].bubbleType != BubbleType.Missing) &&
                (pGrid.grid[util.col, util.row].bubbleType != BubbleType.Helper)))
            {
                returnType = pGrid.grid[util.col, util.row].bubbleType;
                found = true;
            }
            

            saveCount += 1;
            if (saveCount > saveCountNum)
            {
                Debug.Log("saveCount GetRandom");
                break;
            }
        }


        return returnType;
        
    }
    /// <summary>
    /// Searches for a cell where a Big01 can sit: the cell itself and every neighbour must be plain
    /// bubbles, and each neighbour must have a non-empty ring of its own. Returns the last index
    /// drawn, which is (-1, -1) when that draw was rejected by the first two checks.
    /// </summary>
    private Index GetBubbleBig(BubbleGrid pGrid)
    {
        bool found = false;
        Index randomI = new Index(-1, -1);
        int saveCount = 0;

        while (!found)
        {
            // Random.Range with ints excludes the upper bound. Rows run 2..rows-2, so the lower
            // neighbours stay on the grid; columns run 1..cols-3 on even rows and 1..cols-4 on odd rows.
            randomI.row = UnityEngine.Random.Range(2, pGrid.rows - 1);
            if (randomI.row % 2 == 0)
                randomI.col = UnityEngine.Random.Range(1, pGrid.cols - 2);
            else
                randomI.col = UnityEngine.Random.Range(1, pGrid.cols - 3);

            // These eight types mark cells that are empty or already used by a toy or helper; the
            // same list is checked in every GetBubble search.
            if (pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Missing ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.None ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Helper||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Big01 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Line4 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleUp ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleDown ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.One)
            {
                randomI.col = -1;
                randomI.row = -1;
                
            }
            else
            {
                // accepted only records the helper space check; a bad neighbour shows through
                // randomI.row being -1 instead.
                bool accepted = true;
                BubbleType type;
                //safety
                Index[] neighbourBig = Misc.GetNeighbours(randomI);
                for (int i = 0; i < neighbourBig.Length; i++)
                {
                    type = pGrid.grid[neighbourBig[i].col, neighbourBig[i].row].bubbleType;
                    if (type == BubbleType.Missing ||
                            type == BubbleType.None ||
                            type == BubbleType.Helper ||
                            type == BubbleType.Big01 ||
                            type == BubbleType.Line4 ||
                            type == BubbleType.TriangleUp ||
                            type == BubbleType.TriangleDown ||
                            type == BubbleType.One)
                    {
                        // A bad neighbour marks the index as (-1, -1), which the draw then never
                        // accepts, so the search goes on.
                        randomI.col = -1;
                        randomI.row = -1;
                    }
                }
                //helper space
                for (int i = 0; i < neighbourBig.Length; i++)
                {
                    // Each neighbour will become a Helper, so each must have some non-empty cell
                    // around it; a single empty ring rejects the draw.
                    if(Misc.IsEmptyBubbleGrid(Misc.GetNeighbours(neighbourBig[i]),pGrid))
                    {
                        accepted = false;
                    }

                }

                // Both checks must pass: the neighbour check left the row at 0 or more, and every
                // neighbour had support.
                if (accepted && randomI.row >= 0)
                {
                    //finish WE GOT ONE BBY
                    found = true;
                }

            }
            // Every draw counts toward the attempt cap, so a grid with no room ends the search.
            saveCount += 1;
            if (saveCount > saveCountNum)
            {
                Debug.Log("saveCount Big");
                break;
            }


        }


        return randomI;
    }

    /// <summary>
    /// Searches for a TriangleUp anchor whose two lower neighbours, (+1, 0) and (+1, -1), hold
    /// plain bubbles with support around them. Rows run 1..rows-2, so those neighbours stay on the grid.
    /// </summary>
    private Index GetBubbleTriangleUp(BubbleGrid pGrid)
    {
        bool found = false;
        Index randomI = new Index(-1, -1);
        int saveCount = 0;

        while (!found)
        {
            // Rows start at 1, so the two lower neighbours lie in rows 2 up to rows - 1. Columns
            // run 1 to 6 on even rows and 1 to 5 on odd rows when cols is 9.
            randomI.row = UnityEngine.Random.Range(1, pGrid.rows - 1);
            if (randomI.row % 2 == 0)
                randomI.col = UnityEngine.Random.Range(1, pGrid.cols - 2);
            else
                randomI.col = UnityEngine.Random.Range(1, pGrid.cols - 3);

            if (pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Missing ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.None ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Helper||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Big01 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Line4 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleUp ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleDown ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.One)
            {
                randomI.col = -1;
                randomI.row = -1;
            }
            else
            {
                //check if real
                Index[] neighbourTri = new Index[2];
                // Row offset first, column offset second, as the Line4 search shows with (0, 1)
                // for the next cell of the same row.
                neighbourTri[0] = Misc.GetNeighbour(randomI, 1, 0);
                neighbourTri[1] = Misc.GetNeighbour(randomI, 1, -1);

                for (int i = 0; i < neighbourTri.Length; i++)
                {
                    BubbleType type = pGrid.grid[neighbourTri[i].col, neighbourTri[i].row].bubbleType;
                    if (type == BubbleType.Missing ||
                            type == BubbleType.None ||
                            type == BubbleType.Helper ||
                            type == BubbleType.Big01 ||
                            type == BubbleType.Line4 ||
                            type == BubbleType.TriangleUp ||
                            type == BubbleType.TriangleDown ||
                            type == BubbleType.One)
                    {
                        randomI.col = -1;
                        randomI.row = -1;
                    }

                }
                //check if placement ok

                if (randomI.row >= 0 && !Misc.IsEmptyBubbleGrid(Misc.GetNeighbours(neighbourTri[0]), pGrid) &&
                   !Misc.IsEmptyBubbleGrid(Misc.GetNeighbours(neighbourTri[1]), pGrid))
                {
                    // Reached only when both lower cells hold plain bubbles and each has a
                    // non-empty ring, since a rejected cell left the row at -1.
                    found = true;
                }

            }
            // Every draw counts toward the attempt cap, so a grid with no room ends the search.
            saveCount += 1;
            if (saveCount > saveCountNum)
            {

                Debug.Log("saveCount Triangle Up");
                break;
            }

        }


        return randomI;
    }
    /// <summary>
    /// Searches for a TriangleDown anchor whose two upper neighbours, at (-1, -1) and (-1, 0), hold
    /// plain bubbles with support around them. Rows run 2 to rows - 1, so the Helper cells land in
    /// row 1 or lower.
    /// </summary>
    private Index GetBubbleTriangleDown(BubbleGrid pGrid)
    {
        bool found = false;
        Index randomI = new Index(-1, -1);
        int saveCount = 0;

        while (!found)
        {
            // The upper bound of the integer Random.Range is exclusive, so the last row can be
            // drawn here, unlike in the TriangleUp and Big01 searches.
            randomI.row = UnityEngine.Random.Range(2, pGrid.rows);
            if (randomI.row % 2 == 0)
                randomI.col = UnityEngine.Random.Range(1, pGrid.cols - 2);
            else
                randomI.col = UnityEngine.Random.Range(1, pGrid.cols - 3);

            if (pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Missing ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.None ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Helper||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Big01 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Line4 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleUp ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleDown||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.One)
            {
                randomI.col = -1;
                randomI.row = -1;
            }
            else
            {
                //check if real
                Index[] neighbourTri = new Index[2];
                // These are the cells AutoLevel turns into Helpers, so both must pass the same
                // eight-type check as the anchor.
                neighbourTri[0] = Misc.GetNeighbour(randomI, -1, -1);
                neighbourTri[1] = Misc.GetNeighbour(randomI, -1, 0);

                for (int i = 0; i < neighbourTri.Length; i++)
                {
                    BubbleType type = pGrid.grid[neighbourTri[i].col, neighbourTri[i].row].bubbleType;
                    if (type == BubbleType.Missing ||
                            type == BubbleType.None ||
                            type == BubbleType.Helper ||
                            type == BubbleType.Big01 ||
                            type == BubbleType.Line4 ||
                            type == BubbleType.TriangleUp ||
                            type == BubbleType.TriangleDown ||
                            type == BubbleType.One)
                    {
                        randomI.col = -1;
                        randomI.row = -1;
                    }

                }
                //check if placement ok

                if (randomI.row >= 0 && !Misc.IsEmptyBubbleGrid(Misc.GetNeighbours(neighbourTri[0]), pGrid) &&
                   !Misc.IsEmptyBubbleGrid(Misc.GetNeighbours(neighbourTri[1]), pGrid))
                {
                    found = true;
                }

            }
            // Every draw counts toward the attempt cap, so a grid with no room ends the search.
            saveCount += 1;
            if (saveCount > saveCountNum)
            {

                Debug.Log("saveCount Triangle Down"); break;
            }

        }


        return randomI;
    }


    /// <summary>
    /// Searches for the left end of a Line4: the anchor and the three cells to its right must hold
    /// plain bubbles, and each of those three must have a non-empty ring. Rows run 1 to rows - 1.
    /// </summary>
    private Index GetBubbleFour(BubbleGrid pGrid)
    {
        bool found = false;
        Index randomI = new Index(-1, -1);
        int saveCount = 0;

        while (!found)
        {
            randomI.row = UnityEngine.Random.Range(1, pGrid.rows);
            // With 9 columns, even rows draw columns 0 to 4 and odd rows 0 to 3, so col + 3
            // reaches at most 7 on even rows and 6 on odd rows.
            if (randomI.row % 2 == 0)
                randomI.col = UnityEngine.Random.Range(0, pGrid.cols - 4);
            else
                randomI.col = UnityEngine.Random.Range(0, pGrid.cols - 5);

            if (pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Missing ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.None ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Helper||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Big01 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Line4 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleUp ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleDown||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.One)
            {
                randomI.col = -1;
                randomI.row = -1;
            }
            else
            {
                //check if real
                Index[] neighbourBig = new Index[3];
                // The three cells to the right of the anchor, which AutoLevel turns into Helpers.
                neighbourBig[0] = Misc.GetNeighbour(randomI, 0, 1);
                neighbourBig[1] = Misc.GetNeighbour(randomI, 0, 2);
                neighbourBig[2] = Misc.GetNeighbour(randomI, 0, 3);

                for (int i = 0; i < neighbourBig.Length; i++)
                {
                    BubbleType type = pGrid.grid[neighbourBig[i].col, neighbourBig[i].row].bubbleType;
                    if (type == BubbleType.Missing ||
                            type == BubbleType.None ||
                            type == BubbleType.Helper ||
                            type == BubbleType.Big01 ||
                            type == BubbleType.Line4 ||
                            type == BubbleType.TriangleUp ||
                            type == BubbleType.TriangleDown ||
                            type == BubbleType.One)
                    {
                        randomI.col = -1;
                        randomI.row = -1;
                    }

                }
                //check if placement ok

                if (randomI.row >= 0 && !Misc.IsEmptyBubbleGrid(Misc.GetNeighbours(neighbourBig[0]), pGrid) &&
                   !Misc.IsEmptyBubbleGrid(Misc.GetNeighbours(neighbourBig[1]), pGrid) &&
                   !Misc.IsEmptyBubbleGrid(Misc.GetNeighbours(neighbourBig[2]), pGrid))
                {
                    found = true;
                }

            }
            // Every draw counts toward the attempt cap, so a grid with no room ends the search.
            saveCount += 1;
            if (saveCount > saveCountNum)
            {

                Debug.Log("saveCount Line");
                break;
            }

        }


        return randomI;
    }
    /// <summary>
    /// Returns a random cell of row 1 or lower that holds any type outside the eight excluded ones,
    /// with no check on its neighbours. AutoLevel uses it for the One toy and for bricks,
    /// random-color cells and void cells.
    /// </summary>
    private Index GetBubbleOne(BubbleGrid pGrid)
    {
        bool found = false;
        Index randomI = new Index(-1, -1);
        int saveCount = 0;

        while (!found)
        {
            randomI.row = UnityEngine.Random.Range(1, pGrid.rows);
            // With 9 columns, even rows draw columns 0 to 7 and odd rows 0 to 6, so the last
            // column of each row is never chosen.
            if (randomI.row % 2 == 0)
                randomI.col = UnityEngine.Random.Range(0, pGrid.cols - 1);
            else
                randomI.col = UnityEngine.Random.Range(0, pGrid.cols - 2);

            if (pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Missing ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.None ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Helper||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Big01 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.Line4 ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleUp ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.TriangleDown ||
                pGrid.grid[randomI.col, randomI.row].bubbleType == BubbleType.One)
            {
                randomI.col = -1;
                randomI.row = -1;

            }
            else
            {
                found = true;
            }
            // Every draw counts toward the attempt cap, so a grid with no room ends the search.
            saveCount += 1;
            if (saveCount > saveCountNum)
            {
               Debug.Log("saveCount One");
                break;
            }


        }


        return randomI;
    }
    /// <summary>
    /// Writes the level to Application.dataPath/Resources/fileName in the text form LevelLoader
    /// reads: one key=value line per Level field, arrays comma separated, then one line per grid
    /// row of BubbleType numbers.
    /// </summary>
    private void PrintFile(Level pLevel, string fileName)
    {
        // Public fields of Level are read through reflection, so a field added to Level is written
        // out without changes here.
        StringBuilder text = new StringBuilder();
        foreach (FieldInfo field in typeof(Level).GetFields())
        {
            object value = field.GetValue(pLevel);
            // int arrays are joined with commas, for example booster {0, 1} becomes booster=0,1.
            // The BubbleGrid field is skipped and written below as rows.
            if (value is int[])
                text.AppendLine(field.Name + "=" + string.Join(",", (int[])value));
            else if (!(value is BubbleGrid))
                text.AppendLine(field.Name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        // Each grid row becomes one line of BubbleType numbers separated by spaces; with 9 columns
        // that is 9 numbers, 8 spaces and a newline.
        for (int row = 0; row < pLevel.bubbleGrid.rows; row++)
        {
            for (int col = 0; col < pLevel.bubbleGrid.cols; col++)
            {
                text.Append((int)pLevel.bubbleGrid.grid[col, row].bubbleType);
                text.Append(col < pLevel.bubbleGrid.cols - 1 ? " " : "\n");
            }
        }

        // The file goes into the project's Resources folder; an existing file of that name is
        // replaced.
        string path = Path.Combine(Application.dataPath, "Resources", fileName);
        File.WriteAllText(path, text.ToString());
        if (levelEditor.copyToClipBoard)
            ClipboardHelper.clipBoard = text.ToString();
        // Application.OpenURL with a file path asks the system to open the file in its default
        // program.
        if (levelEditor.openFileAfterGeneration)
            Application.OpenURL(path);
    }


    //#######################################
    // Use this for initialization
    void Start()
    {
        // Sends a start event to analytics with the level number as its value.
        GoogleAnalyticsV3.getInstance().LogEvent("Game", "Started", "Started", GameManager.Instance().currentLevel);
        // A played game is counted once by the menu's AdChecker when the player returns.
        GameManager.Instance().returnFromGame = true;

        // Boosters are granted by level: levels 4 to 9 get {0}, 10 to 19 get {0, 1}, and so on up
        // to six boosters from 50. Below 4 the loaded booster list stays.
        if (GameManager.Instance().currentLevel >= 4 && GameManager.Instance().currentLevel < 10)
            currentLevel.booster = new int[1];
        if (GameManager.Instance().currentLevel >= 10 && GameManager.Instance().currentLevel < 20)
            currentLevel.booster = new int[2] { 0, 1 };
        if (GameManager.Instance().currentLevel >= 20 && GameManager.Instance().currentLevel < 30)
            currentLevel.booster = new int[3] { 0, 1, 2 };
        if (GameManager.Instance().currentLevel >= 30 && GameManager.Instance().currentLevel < 40)
            currentLevel.booster = new int[4] { 0, 1, 2, 3 };
        if (GameManager.Instance().currentLevel >= 40 && GameManager.Instance().currentLevel < 50)
            currentLevel.booster = new int[5] { 0, 1, 2, 3, 4 };
        if (GameManager.Instance().currentLevel >= 50)
            currentLevel.booster = new int[6] { 0, 1, 2, 3, 4, 5 };
       
        

        // win is replaced for every level number of 0 or more: 1 up to 14, then 2, 3, 5 and 8 for
        // each further band of 15, and 10 from 75. Level 47, for example, gets 5.
        if (GameManager.Instance().currentLevel >= 0 && GameManager.Instance().currentLevel < 15)
            currentLevel.win = 1;
        if (GameManager.Instance().currentLevel >= 15 && GameManager.Instance().currentLevel < 30)
            currentLevel.win = 2;
        if (GameManager.Instance().currentLevel >= 30 && GameManager.Instance().currentLevel < 45)
            currentLevel.win = 3;
        if (GameManager.Instance().currentLevel >= 45 && GameManager.Instance().currentLevel < 60)
            currentLevel.win = 5;
        if (GameManager.Instance().currentLevel >= 60 && GameManager.Instance().currentLevel < 75)
            currentLevel.win = 8;
        if (GameManager.Instance().currentLevel >= 75)
            currentLevel.win = 10;

        //TESTLEVEL
        if (levelEditor.levelMode == LevelMode.TESTLEVEL)
        {
            //booster
            GameManager.Instance().SetBoosterAll(10);
            // Together with SetBoosterAll above, a test level starts with 10 of each of these
            // booster kinds.
            GameManager.Instance().SetBoosterAtom(10);
            GameManager.Instance().SetBoosterBomb(10);
            GameManager.Instance().SetBoosterLine(10);
            GameManager.Instance().SetBoosterPack(10);
            GameManager.Instance().SetBoosterTraj(10);
        }

        // Runs after the level-based booster list is set, so the GUI shows the final list.
        GUIManager.Instance().SetBoosters(currentLevel.booster);

        // A goal of 0 means the level is won by clearing bubbles: currentGoal starts at the grid's
        // bubble count and Update waits for it to reach 0.
        goal = GameGrid.Instance().goalNumber;
        if (goal == 0)
            currentGoal = GameGrid.Instance().bubbleNumber;


        // Starting movement comes last, after the goal values are read from the grid.
        GameGrid.Instance().MakeStartMovement();

        // The integer Random.Range excludes its upper bound, so the song is 1 or 2.
        currentSong = UnityEngine.Random.Range(1, 3);
    }
    void Update()
    {
        // Escape pauses only when no popup is open, so pressing it over another popup does nothing
        // here.
        if (Input.GetKeyDown(KeyCode.Escape) && PopUpManager.Instance().currentPopUpState == PopUpState.NONE)
        {

            PopUpManager.Instance().SetPopUp(PopUpState.PAUSE);
            LevelManager.Instance().levelState = LevelState.PAUSE;
        }

        // The check runs every frame; NextLevel's PLAY guard makes the finish steps happen once.
        if (goal == 0)
        {
            if (currentGoal <= 0)
            {
                NextLevel();
            }
        }
        else
        {
            // With a goal set, the level ends only when currentGoal equals goal exactly; a value
            // that passes goal without equalling it does not end the level here.
            if (currentGoal == goal)
            {
                NextLevel();
            }

        }

    }
    /// <summary>
    /// Ends the level once: the state moves from PLAY to FINISH before anything else, so later
    /// calls from Update skip the body.
    /// </summary>
    public void NextLevel()
    {
        if (levelState == LevelState.PLAY)
        {
            levelState = LevelState.FINISH;

            // Remaining bubbles are popped before the heart reward and the analytics event.
            GameGrid.Instance().PopAllBubblesLeft();

            //Heart
            GameManager.Instance().heart += 1;
            // One heart is granted per won level, capped at 5, and then saved through SetHeart.
            if (GameManager.Instance().heart > 5)
                GameManager.Instance().heart = 5;

            GameManager.Instance().SetHeart();

            GoogleAnalyticsV3.getInstance().LogEvent("Game", "Won", "Won", GameManager.Instance().currentLevel);
        }

    }
    public bool moreAvailable = true;
    /// <summary>
    /// Converts the star bar percentage into 0 to 3 stars, plays the success sound, opens the
    /// finished popup, and stores the stars for the current one-based level.
    /// </summary>
    public void LoadLevel()
    {
        float stars = StarBar.Instance().shouldPercent;

        bool highscore = false;
        // A stored star value of -1 for this level sets characterMove.
        if (GameManager.Instance().levelStars[GameManager.Instance().currentLevel - 1] == -1)
            GameManager.Instance().characterMove = true;


        

        // Thresholds are strict: above 0.9 gives 3 stars, above 0.6 gives 2, and above 0.3 gives
        // 1. Example: 0.75 gives 2 stars, and highscore is true if the stored stars were below 2.
        if (stars > 0.9f)
        {
            //3 stars
            if (GameManager.Instance().GetLevelStars(GameManager.Instance().currentLevel) < 3)
                highscore = true;

            MasterAudio.PlaySoundAndForget("Success");
            PopUpManager.Instance().SetPopUp(PopUpState.FINISHED);
            MySingleton<PopUpSuccess>.Instance.SetStars(3, highscore);
            GameManager.Instance().SetStars(GameManager.Instance().currentLevel, 3);
        }
        else
        if (stars > 0.6f)
        {
            //2stars
            if (GameManager.Instance().GetLevelStars(GameManager.Instance().currentLevel) < 2)
                highscore = true;

            MasterAudio.PlaySoundAndForget("Success");
            PopUpManager.Instance().SetPopUp(PopUpState.FINISHED);
            MySingleton<PopUpSuccess>.Instance.SetStars(2, highscore);
            GameManager.Instance().SetStars(GameManager.Instance().currentLevel, 2);
        }
        else
        if (stars > 0.3f)
        {
            //1star
            if (GameManager.Instance().GetLevelStars(GameManager.Instance().currentLevel) < 1)
                highscore = true;

            MasterAudio.PlaySoundAndForget("Success");
            PopUpManager.Instance().SetPopUp(PopUpState.FINISHED);
            MySingleton<PopUpSuccess>.Instance.SetStars(1, highscore);
            GameManager.Instance().SetStars(GameManager.Instance().currentLevel, 1);
        }
        else
        {
            //0star
            MasterAudio.PlaySoundAndForget("Success");
            // Zero stars never count as a highscore, since highscore stays false on this path.
            PopUpManager.Instance().SetPopUp(PopUpState.FINISHED);
            MySingleton<PopUpSuccess>.Instance.SetStars(0, highscore);
            GameManager.Instance().SetStars(GameManager.Instance().currentLevel, 0);
        }
    }
    /// <summary>
    /// LeanTween.reset cancels every running tween, not only those of this scene.
    /// </summary>
    public void ShutDownAll()
    {
        LeanTween.reset();
    }
    /// <summary>
    /// Places the grid's origin at the top edge of the screen, shifted left by half of boundRight.
    /// </summary>
    void CenterGameGrid()
    {
        // The world point at the top center of the screen, at the camera's near clip plane;
        // Screen.width / 2 is integer division.
        Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, Camera.main.nearClipPlane));
        Vector3 tmp = GameGrid.Instance().transform.position;
        // For a grid whose right bound is boundRight from its origin, taking half of it away
        // centers the grid horizontally.
        tmp.x = target.x - GameGrid.Instance().boundRight / 2f;
        tmp.y = target.y;
        GameGrid.Instance().transform.position = tmp;
    }
}
