/*
 * Models a rectangular grid maze in which each cell records whether it has an open passage up,
 * down, left and right, and counts routes from a chosen start cell to a chosen end cell. Callers
 * size the grid, open or close straight runs of passages with SetMazeRow, SetMazeCol, DropMazeRow
 * and DropMazeCol, and mark start and end cells, optionally with an opening through the outer
 * border. Each change that passes validation clears SolCalculated, so the next read of
 * ShowValidPath reruns CalculatePaths. CalculatePaths resets the per-cell counters and runs a
 * recursive depth-first search from the start. Maze and ShowValidPath hand out new MazeElement
 * snapshots rather than the internal cells.
 */
namespace MazeLibrary
{
    public class MazeArray
    {
        /// <summary>
        /// Read-only snapshot of one cell: its grid coordinates and which of its four passages are
        /// open. Instances are also passed in as start, end and span markers, where only XLocation
        /// and YLocation are read.
        /// </summary>
        public class MazeElement
        {
            byte xlocation;
            byte ylocation;
            
            bool lpExists;
            bool rpExists;
            bool upExists;
            bool dpExists;
            
            public MazeElement(byte xl, byte yl, bool lp, bool rp, bool up, bool dp)
            {
                xlocation = xl;
                ylocation = yl;
                
                lpExists = lp;
                rpExists = rp;
                upExists = up;
                dpExists = dp;
            }

            public byte XLocation
            {
                get
                {
                    return xlocation;
                }
            }

            public byte YLocation
            {
                get
                {
                    return ylocation;
                }
            }

            public bool LeftPathExists
            {
                get
                {
                    return lpExists;
                }
            }

            public bool RightPathExists
            {
                get
                {
                    return rpExists;
                }
            }

            public bool UpPathExists
            {
                get
                {
                    return upExists;
                }
            }

            public bool DownPathExists
            {
                get
                {
                    return dpExists;
                }
            }
        }

        /// <summary>
        /// Mutable internal cell carrying the passage flags plus search bookkeeping that
        /// CalculatePaths resets and FindPaths fills in. Being a struct, it is copied on every read
        /// from mze, so any change made to a copy must be written back into the array to last.
        /// </summary>
        struct MazeCell
        {
            public byte xlocation;
            public byte ylocation;

            public bool lpExists;
            public bool rpExists;
            public bool upExists;
            public bool dpExists;

            /// <summary>
            /// Set only on the end cell, when the search reaches it.
            /// </summary>
            public bool IsValidPath;

            /// <summary>
            /// Set by FindPaths for each direction it followed or counted from this cell;
            /// ThisPathUsed is true only while the cell is on the route currently being explored.
            /// </summary>
            public bool UpPathUsed;
            public bool DownPathUsed;
            public bool LeftPathUsed;
            public bool RightPathUsed;
            public bool ThisPathUsed;

            /// <summary>
            /// Totals gathered by FindPaths over all routes explored from this cell onward;
            /// NumValidPaths above zero means some route from here reached the end cell.
            /// </summary>
            public int NumDeadEnds;
            public int NumValidPaths;
            public int NumLoopBacks;

            public MazeCell(byte x, byte y)
            {
                xlocation = x;
                ylocation = y;

                lpExists = false;
                rpExists = false;
                upExists = false;
                dpExists = false;

                IsValidPath = false;

                UpPathUsed = false;
                DownPathUsed = false;
                LeftPathUsed = false;
                RightPathUsed = false;
                ThisPathUsed = false;

                NumDeadEnds = 0;
                NumValidPaths = 0;
                NumLoopBacks = 0;
            }

            /// <summary>
            /// Copies only the coordinates and passage flags into a new MazeElement; the search
            /// counters stay internal.
            /// </summary>
            public MazeElement CreateElement()
            {
                return new MazeElement(xlocation, ylocation, lpExists, rpExists, upExists, dpExists);
            }
        }

        MazeElement[][] SolvedPaths;
        MazeElement[][] BadPaths;
        /// <summary>
        /// Working cells, indexed [x, y]. The initial 1 by 1 array gives SetMaze an old grid to
        /// copy from; after each SetMaze its bounds are xsz by ysz, which the row and column
        /// methods rely on through GetUpperBound.
        /// </summary>
        MazeCell[,] mze = new MazeCell[1, 1];
        /// <summary>
        /// Width and height of the grid; a requested size of zero becomes 9 wherever these are set.
        /// </summary>
        byte xsz = 9;
        byte ysz = 9;
        /// <summary>
        /// True once CalculatePaths has run for the current layout, size, start and end.
        /// </summary>
        bool SolCalculated = false;

        /// <summary>
        /// Zero for either dimension falls back to 9, so new MazeArray(0, 5) gives a 9 by 5 grid.
        /// </summary>
        public MazeArray(byte x, byte y)
        {
            if (x == 0)
                xsz = 9;
            else
                xsz = x;
            if (y == 0)
                ysz = 9;
            else
                ysz = y;
            SetMaze();
        }

        /// <summary>
        /// Keeps the 9 by 9 default from the field initialisers.
        /// </summary>
        public MazeArray()
        {
            SetMaze();
        }

        /// <summary>
        /// Builds a new xsz by ysz grid, keeping each cell that also exists in the old grid and
        /// filling the rest with closed cells. Kept cells keep their passage flags, so a cell on a
        /// new edge may still report a passage leading off the grid; FindPaths checks bounds before
        /// following one.
        /// </summary>
        private void SetMaze()
        {
            // Old dimensions, read from the current array before it is replaced.
            byte xsize = (byte)(1 + mze.GetUpperBound(0));
            byte ysize = (byte)(1 + mze.GetUpperBound(1));
            MazeCell[,] mp = new MazeCell[xsz,ysz];
            for (byte i = 0; i < xsz; ++i)
                for (byte j = 0; j < ysz; ++j)
                {
                    // A fresh cell is made where the index lies beyond the old grid, or where the
                    // old entry's stored coordinates don't match its index, as happens for an
                    // entry never set by the MazeCell constructor, since a default struct holds 0,
                    // 0.
                    if ((xsize <= i) || (ysize <= j))
                        mp[i, j] = new MazeCell(i, j);
                    else if ((mze[i, j].xlocation != i) || (mze[i, j].ylocation != j))
                        mp[i, j] = new MazeCell(i, j);
                    else
                    {
                        // Copying the struct brings over passages and search counters; the
                        // coordinates are then rewritten to the index.
                        mp[i, j] = mze[i, j];
                        mp[i, j].xlocation = i;
                        mp[i, j].ylocation = j;
                    }
                }
            mze = mp;
            // A start or end that the new size leaves outside the grid is dropped, so it must be
            // set again before ShowValidPath finds a route.
            if ((startMaze != null) && ((startMaze.XLocation >= xsz) || (startMaze.YLocation >= ysz)))
                startMaze = null;
            if ((endMaze != null) && ((endMaze.XLocation >= xsz) || (endMaze.YLocation >= ysz)))
                endMaze = null;
        }

        /// <summary>
        /// Returns a new array of snapshots on every read, so changes to it don't reach the maze.
        /// </summary>
        public MazeElement[,] Maze
        {
            get
            {
                MazeElement[,] mz = new MazeElement[xsz, ysz];
                for (byte i = 0; i < xsz; ++i)
                    for (byte j = 0; j < ysz; ++j)
                        mz[i, j] = mze[i, j].CreateElement();
                return mz;
            }
        }

        /// <summary>
        /// Returns the grid with every cell from which the search reached the end replaced by the
        /// endMaze element itself, and every other cell as its own snapshot. If no start or end is
        /// set, the result is a 1 by 1 array whose only entry is null.
        /// </summary>
        public MazeElement[,] ShowValidPath
        {
            get
            {
                // Recalculates only when the cached result has been invalidated.
                if(!SolCalculated)
                    if (!CalculatePaths())
                        return new MazeElement[1, 1];
                
                MazeElement[,] mz = new MazeElement[xsz, ysz];
                for (byte i = 0; i < xsz; ++i)
                    for (byte j = 0; j < ysz; ++j)
                        if(0 < mze[i, j].NumValidPaths)
                            mz[i, j] = endMaze;
                        else
                            mz[i, j] = mze[i, j].CreateElement();
                return mz;
            }
        }

        /// <summary>
        /// Setting the height first removes a downward border opening made for the start or end on
        /// the current bottom row and marks it as no longer on the edge. This runs before the size
        /// comparison, so it happens even when the height is unchanged.
        /// </summary>
        public byte YSize
        {
            set
            {
                SolCalculated = false;
                byte x;
                byte y;

                if (value == 0)
                    value = 9;

                // Index of the bottom row before the resize; with ysz 9 this is row 8.
                y = (byte)(ysz - 1);

                if (endMaze != null)
                    if((endMaze.YLocation == y) && endVertical)
                    {
                        x = endMaze.XLocation;
                        mze[x, y].dpExists = false;
                        endEdge = false;
                    }

                if (startMaze != null)
                    if ((startMaze.YLocation == y) && startVertical)
                    {
                        x = startMaze.XLocation;
                        mze[x, y].dpExists = false;
                        startEdge = false;
                    }

                // SetMaze runs only when the height actually changes.
                if (value != ysz)
                {
                    ysz = value;
                    SetMaze();
                }
            }
            get
            {
                return ysz;
            }
        }

        /// <summary>
        /// Changes only the width; left and right border openings of the start and end are left as
        /// they are, and SetMaze drops a start or end that falls outside.
        /// </summary>
        public byte XSize
        {
            set
            {
                SolCalculated = false;
                if (value == 0)
                    value = 9;
                if (value != xsz)
                {
                    xsz = value;
                    SetMaze();
                }
            }
            get
            {
                return xsz;
            }
        }

        bool startEdge;
        bool startVertical;
        MazeElement startMaze;
        /// <summary>
        /// Marks the start cell. When outside is true and the cell lies on the border, a passage is
        /// opened through the outer wall; vertical asks for that opening in the top or bottom wall
        /// rather than the left or right. Returns false, changing nothing, for a null element or
        /// coordinates outside the grid. An opening made for the previous start is closed first.
        /// </summary>
        public bool SetMazeStart(MazeElement start, bool outside, bool vertical)
        {
            byte x;
            byte y;
            bool edg;
            bool vert;

            if (start == null)
                return false;
            x = start.XLocation;
            y = start.YLocation;
            if (x >= xsz)
                return false;
            if (y >= ysz)
                return false;

            SolCalculated = false;
            edg = false;

            // An outside opening is only possible on a border cell; otherwise the request is
            // quietly turned into an inner start with no opening.
            if (outside)
            {
                if (x == xsz - 1)
                    edg = true;
                if (y == ysz - 1)
                    edg = true;
                if (x == 0)
                    edg = true;
                if (y == 0)
                    edg = true;
                if (!edg)
                    outside = false;
            }
            // Picks the wall. A vertical request holds only on the top or bottom row and a
            // horizontal one only in the outer columns; otherwise the other orientation is used.
            // For example, a horizontal request at x 3, y 0 in a 9 by 9 grid becomes vertical and
            // opens the top wall, while the corner 0, 0 honours either request.
            vert  = false;
            if (outside && vertical)
            {
                if (y == 0)
                    vert = true;
                if (y == ysz - 1)
                    vert = true;
            }
            else if (outside)
            {
                vert = true;
                if (x == 0)
                    vert = false;
                if (x == xsz - 1)
                    vert = false;
            }

            // Undoes the previous start's outer opening, choosing the wall by the same rules used
            // to open it: top for row 0 else bottom, left for column 0 else right.
            if (startMaze != null)
                if (startEdge)
                {
                    x = startMaze.XLocation;
                    y = startMaze.YLocation;

                    if (startVertical)
                    {
                        if (y == 0)
                            mze[x, y].upExists = false;
                        else
                            mze[x, y].dpExists = false;
                    }
                    else
                    {
                        if (x == 0)
                            mze[x, y].lpExists = false;
                        else
                            mze[x, y].rpExists = false;
                    }
                }
            // Coordinates are reloaded from the new element because the block above may have
            // overwritten x and y with the old start's.
            x = start.XLocation;
            y = start.YLocation;
            if (outside)
            {
                if (vert)
                {
                    if (y == 0)
                        mze[x, y].upExists = true;
                    else
                        mze[x, y].dpExists = true;
                }
                else
                {
                    if (x == 0)
                        mze[x, y].lpExists = true;
                    else
                        mze[x, y].rpExists = true;
                }
            }

            // startEdge ends up true exactly when an outer opening was made, which tells the next
            // call and YSize whether there is one to remove.
            startMaze = start;
            startEdge = edg;
            startVertical = vert;
            return true;
        }
        bool endEdge;
        bool endVertical;
        MazeElement endMaze;
        /// <summary>
        /// Same rules as SetMazeStart, applied to the end cell and its own edge and orientation
        /// fields.
        /// </summary>
        public bool SetMazeEnd(MazeElement end, bool outside, bool vertical)
        {
            byte x;
            byte y;
            bool edg;
            bool vert;

            if (end == null)
                return false;
            x = end.XLocation;
            y = end.YLocation;
            if (x >= xsz)
                return false;
            if (y >= ysz)
                return false;

            SolCalculated = false;
            edg = false;

            if (outside)
            {
                if (x == xsz - 1)
                    edg = true;
                if (y == ysz - 1)
                    edg = true;
                if (x == 0)
                    edg = true;
                if (y == 0)
                    edg = true;
                if (!edg)
                    outside = false;
            }
            vert = false;
            if (outside && vertical)
            {
                if (y == 0)
                    vert = true;
                if (y == ysz - 1)
                    vert = true;
            }
            else if (outside)
            {
                vert = true;
                if (x == 0)
                    vert = false;
                if (x == xsz - 1)
                    vert = false;
            }

            if (endMaze != null)
                if (endEdge)
                {
                    x = endMaze.XLocation;
                    y = endMaze.YLocation;

                    if (endVertical)
                    {
                        if (y == 0)
                            mze[x, y].upExists = false;
                        else
                            mze[x, y].dpExists = false;
                    }
                    else
                    {
                        if (x == 0)
                            mze[x, y].lpExists = false;
                        else
                            mze[x, y].rpExists = false;
                    }
                }
            x = end.XLocation;
            y = end.YLocation;
            if (outside)
            {
                if (vert)
                {
                    if (y == 0)
                        mze[x, y].upExists = true;
                    else
                        mze[x, y].dpExists = true;
                }
                else
                {
                    if (x == 0)
                        mze[x, y].lpExists = true;
                    else
                        mze[x, y].rpExists = true;
                }
            }

            endMaze = end;
            endEdge = edg;
            endVertical = vert;
            return true;
        }

        /// <summary>
        /// Opens passages along row start.YLocation between start.XLocation and start.XLocation +
        /// ColLength, setting the right flag of each cell and the left flag of its neighbour so the
        /// passage works from either side. Returns false for a null or outside element, a zero
        /// length, or when clamping leaves no span.
        /// </summary>
        public bool SetMazeRow(MazeElement start, int ColLength)
        {
            int length;
            byte min, max;

            if (start == null)
                return false;
            if (start.XLocation >= xsz)
                return false;
            if (start.YLocation >= ysz)
                return false;
            if (ColLength == 0)
                return false;

            SolCalculated = false;

            // Clamps the far column to 0..xsz-1. For example, x 2 with ColLength 3 gives 5 and
            // opens 2-3, 3-4 and 4-5; x 2 with -3 gives -1, clamped to 0, opening 0-1 and 1-2; x 8
            // in a 9 wide grid with a positive length clamps to 8 and returns false.
            length = start.XLocation + ColLength;
            if (length < 0)
                length = 0;
            else if (length > mze.GetUpperBound(0))
                length = mze.GetUpperBound(0);

            if (start.XLocation == length)
                return false;

            min = start.XLocation;
            max = (byte)length;

            // Orders the span so the loop walks left to right whichever sign ColLength has.
            if (min > max)
            {
                min = max;
                max = start.XLocation;
            }

            // length is reused here as the row index.
            length = start.YLocation;
            // Each pass links cell min to cell min + 1; min is incremented between the two
            // statements, so the loop runs max - min times.
            while (min < max)
            {
                mze[min++, length].rpExists = true;
                mze[min, length].lpExists = true;
            }
            return true;
        }

        /// <summary>
        /// Column counterpart of SetMazeRow: opens passages in column start.XLocation between
        /// start.YLocation and start.YLocation + RowLength, setting down on the upper cell and up
        /// on the lower one, with the same clamping and failure cases.
        /// </summary>
        public bool SetMazeCol(MazeElement start, int RowLength)
        {
            int length;
            byte min, max;

            if (start == null)
                return false;
            if (start.XLocation >= xsz)
                return false;
            if (start.YLocation >= ysz)
                return false;
            if (RowLength == 0)
                return false;

            SolCalculated = false;

            length = start.YLocation + RowLength;
            if (length < 0)
                length = 0;
            else if (length > mze.GetUpperBound(1))
                length = mze.GetUpperBound(1);

            if (start.YLocation == length)
                return false;

            min = start.YLocation;
            max = (byte)length;

            if (min > max)
            {
                min = max;
                max = start.YLocation;
            }

            length = start.XLocation;
            while (min < max)
            {
                mze[length, min++].dpExists = true;
                mze[length, min].upExists = true;
            }
            return true;
        }

        /// <summary>
        /// Closes the passages SetMazeRow would open over the same span, clearing both sides of
        /// each, with the same clamping and failure cases.
        /// </summary>
        public bool DropMazeRow(MazeElement start, int ColLength)
        {
            int length;
            byte min, max;

            if (start == null)
                return false;
            if (start.XLocation >= xsz)
                return false;
            if (start.YLocation >= ysz)
                return false;
            if (ColLength == 0)
                return false;

            SolCalculated = false;

            length = start.XLocation + ColLength;
            if (length < 0)
                length = 0;
            else if (length > mze.GetUpperBound(0))
                length = mze.GetUpperBound(0);

            if (start.XLocation == length)
                return false;

            min = start.XLocation;
            max = (byte)length;

            if (min > max)
            {
                min = max;
                max = start.XLocation;
            }

            length = start.YLocation;
            while (min < max)
            {
                mze[min++, length].rpExists = false;
                mze[min, length].lpExists = false;
            }
            return true;
        }

        /// <summary>
        /// Column counterpart of DropMazeRow, clearing down and up flags between vertically
        /// adjacent cells.
        /// </summary>
        public bool DropMazeCol(MazeElement start, int RowLength)
        {
            int length;
            byte min, max;

            if (start == null)
                return false;
            if (start.XLocation >= xsz)
                return false;
            if (start.YLocation >= ysz)
                return false;
            if (RowLength == 0)
                return false;

            SolCalculated = false;

            length = start.YLocation + RowLength;
            if (length < 0)
                length = 0;
            else if (length > mze.GetUpperBound(1))
                length = mze.GetUpperBound(1);

            if (start.YLocation == length)
                return false;

            min = start.YLocation;
            max = (byte)length;

            if (min > max)
            {
                min = max;
                max = start.YLocation;
            }

            length = start.XLocation;
            while (min < max)
            {
                mze[length, min++].dpExists = false;
                mze[length, min].upExists = false;
            }
            return true;
        }

        /// <summary>
        /// Returns false, leaving SolCalculated unset, until both a start and an end are set.
        /// Otherwise clears every cell's search state so counts from an earlier layout don't carry
        /// over, then runs one search from the start.
        /// </summary>
        private bool CalculatePaths()
        {
            if (startMaze == null)
                return false;
            if (endMaze == null)
                return false;

            for (byte i = 0; i < xsz; ++i)
                for (byte j = 0; j < ysz; ++j)
                {
                    mze[i, j].IsValidPath = false;

                    mze[i, j].UpPathUsed = false;
                    mze[i, j].DownPathUsed = false;
                    mze[i, j].LeftPathUsed = false;
                    mze[i, j].RightPathUsed = false;
                    mze[i, j].ThisPathUsed = false;

                    mze[i, j].NumDeadEnds = 0;
                    mze[i, j].NumValidPaths = 0;
                    mze[i, j].NumLoopBacks = 0;
                }

            FindPaths(startMaze.XLocation, startMaze.YLocation, endMaze.XLocation, endMaze.YLocation);
            SolCalculated = true;
            return true;
        }

        /// <summary>
        /// Depth-first search from stx, sty toward enx, eny that walks every simple route. A cell
        /// is marked ThisPathUsed while on the current route, and stepping into a marked cell
        /// counts as a loop back instead of recursing. Neighbour counts are added to a local copy
        /// that is written back when the cell is unmarked, so it can be explored again from another
        /// route and its totals grow with each visit.
        /// </summary>
        private void FindPaths(byte stx, byte sty, byte enx, byte eny)
        {
            MazeCell start;

            mze[stx, sty].ThisPathUsed = true;
            // start is a copy taken after marking; the array entry is what neighbours see during
            // recursion, while start holds the running totals until the final write-back.
            start = mze[stx, sty];
            // While the cell is on the route a loop back into it adds no valid paths.
            mze[stx, sty].NumValidPaths = 0;

            // The end cell returns here before its mark is cleared, so it stays marked for the
            // rest of the search; every later step into it goes through the loop-back branch,
            // which still adds its single valid path.
            if ((stx == enx) && (sty == eny))
            {
                mze[stx, sty].IsValidPath = true;
                mze[stx, sty].NumValidPaths++;
                // and we're done

                return;
            }
            
            // pathCount counts open passages that stay inside the grid; a border opening fails the
            // bounds checks and isn't counted.
            MazeCell nm;
            byte pathCount = 0;
            if (mze[stx, sty].upExists)
                if (sty > 0)
                {
                    nm = mze[stx, sty - 1];
                    pathCount++;
                    // A marked neighbour is on the current route, including the cell this one was
                    // entered from; its current counters are added along with one loop back.
                    if (nm.ThisPathUsed)
                    {
                        start.NumDeadEnds += nm.NumDeadEnds;
                        start.NumValidPaths += nm.NumValidPaths;
                        start.NumLoopBacks += (nm.NumLoopBacks + 1);
                    }
                    else
                    {
                        FindPaths(stx, (byte)(sty - 1), enx, eny);
                        // Re-read because the recursive call replaced the entry with the totals it
                        // gathered.
                        nm = mze[stx, sty - 1];
                        start.NumDeadEnds += nm.NumDeadEnds;
                        start.NumValidPaths += nm.NumValidPaths;
                        start.NumLoopBacks += nm.NumLoopBacks;
                    }
                    mze[stx, sty].UpPathUsed = true;
                }
            
            if (mze[stx, sty].dpExists)
                if (sty < ysz - 1)
                {
                    pathCount++;
                    nm = mze[stx, sty + 1];
                    if (nm.ThisPathUsed)
                    {
                        start.NumLoopBacks++;
                    }
                    else
                        FindPaths(stx, (byte)(sty + 1), enx, eny);
                    // Here the neighbour's counters are added after either branch, so a loop back
                    // adds them too, giving the same totals as the up case.
                    nm = mze[stx, sty + 1];
                    start.NumDeadEnds += nm.NumDeadEnds;
                    start.NumValidPaths += nm.NumValidPaths;
                    start.NumLoopBacks += nm.NumLoopBacks;
                    mze[stx, sty].DownPathUsed = true;
                }

            if (mze[stx, sty].lpExists)
                if (stx > 0)
                {
                    pathCount++;
                    nm = mze[stx - 1, sty];
                    if (nm.ThisPathUsed)
                    {
                        start.NumLoopBacks++;
                    }
                    else
                        FindPaths((byte)(stx - 1), sty, enx, eny);
                    nm = mze[stx - 1, sty];
                    start.NumDeadEnds += nm.NumDeadEnds;
                    start.NumValidPaths += nm.NumValidPaths;
                    start.NumLoopBacks += nm.NumLoopBacks;
                    mze[stx, sty].LeftPathUsed = true;
                }
            
            if (mze[stx, sty].rpExists)
                if (stx < xsz - 1)
                {
                    pathCount++;
                    nm = mze[stx + 1, sty];
                    if (nm.ThisPathUsed)
                    {
                        start.NumLoopBacks++;
                    }
                    else
                        FindPaths((byte)(stx + 1), sty, enx, eny);
                    nm = mze[stx + 1, sty];
                    start.NumDeadEnds += nm.NumDeadEnds;
                    start.NumValidPaths += nm.NumValidPaths;
                    start.NumLoopBacks += nm.NumLoopBacks;
                    mze[stx, sty].RightPathUsed = true;
                }

            // A cell with at most one in-grid passage counts as a dead end; for example, a cell
            // open only to the left adds one.
            if (pathCount <= 1)
                start.NumDeadEnds++;
            // Takes one off the loop backs: when this cell was entered through a passage open on
            // both sides, the cell it came from is marked and was counted as a loop back above.
            start.NumLoopBacks--;

            // The used-direction flags were set on the array entry during this call, not on start,
            // so they are copied across before start overwrites the entry.
            start.UpPathUsed = mze[stx, sty].UpPathUsed;
            start.DownPathUsed = mze[stx, sty].DownPathUsed;
            start.LeftPathUsed = mze[stx, sty].LeftPathUsed;
            start.RightPathUsed = mze[stx, sty].RightPathUsed;
            // Unmarking lets other routes pass through this cell later; writing start back also
            // replaces the zero NumValidPaths set on entry with this visit's totals.
            start.ThisPathUsed = false;
            mze[stx, sty] = start;
        }
    }
}
