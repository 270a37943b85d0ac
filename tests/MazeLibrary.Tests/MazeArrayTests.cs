/*
 * These tests cover MazeArray's grid construction, the calls that open and close walls, start and
 * end placement, resizing, and the route marking in ShowValidPath. One further test runs the
 * MazeTest program's entry point through reflection and checks the HTML page it writes. Edits are
 * passed cells taken from an earlier Maze read, but the assertions use a fresh m.Maze read. The
 * Route helper flattens ShowValidPath into a string so that a whole route can be checked with one
 * assertion.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MazeLibrary;
using Xunit;

namespace MazeLibrary.Tests
{
    public class MazeArrayTests
    {
        // Row by row, "S" where ShowValidPath gives the end cell's element, "." elsewhere.
        static string Route(MazeArray m, MazeArray.MazeElement end)
        {
            // ShowValidPath is indexed [x, y], with columns in dimension 0 and rows in dimension
            // 1. The outer loop walks y and the inner loop walks x, so each "/"-separated segment
            // is one row. For example, a route along the top of a 3 by 2 grid and down its right
            // column reads "SSS/..S".
            var v = m.ShowValidPath;
            return string.Join("/", Enumerable.Range(0, v.GetLength(1)).Select(y =>
                string.Concat(Enumerable.Range(0, v.GetLength(0)).Select(x => v[x, y] == end ? 'S' : '.'))));
        }

        [Fact]
        public void ProgramWritesThePageWithEveryTileInMazeImages()
        {
            // Output is captured for parsing, and input is an empty reader so that any console
            // read in Main returns at once instead of waiting on the test runner.
            var output = new StringWriter();
            var oldOut = Console.Out;
            var oldIn = Console.In;
            Console.SetOut(output);
            Console.SetIn(new StringReader(""));
            try
            {
                // Main is static and non-public, so BindingFlags.NonPublic is needed to find it.
                // It is given an empty argument array.
                Assembly.Load("MazeTest").GetType("MazeTest.MazeTest")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Restoring in finally keeps a throwing Main from leaving later tests writing into
                // this StringWriter or reading the empty input.
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
            string page = output.ToString();
            // Skip(1) drops the text before the first table, so each element runs from one
            // "<table" to the next and the image counts are taken per table.
            string[] tables = page.Split("<table").Skip(1).ToArray();

            Assert.Equal(3, tables.Length);
            Assert.Equal(81, Regex.Matches(tables[0], "<img").Count);
            Assert.Equal(41, Regex.Matches(tables[1], @"MazeImages\\Solve\.png").Count);
            Assert.Equal(256, Regex.Matches(tables[2], "<img").Count);
            Assert.Contains("<tr><td> <br></td><td>0</td>", tables[2]);
            Assert.Contains("<tr><td>15 </td>", tables[2]);
            Assert.EndsWith("</html>", page);

            // The loop climbs from the test's output folder to the folder holding Maze.slnx. Each
            // src path is then resolved under MazeTest, with backslashes turned into slashes so
            // the path also resolves where '/' is the separator.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Maze.slnx")))
                root = Path.GetDirectoryName(root);
            foreach (Match image in Regex.Matches(page, "src=\"([^\"]+)\""))
                Assert.True(File.Exists(Path.Combine(root, "MazeTest", image.Groups[1].Value.Replace('\\', '/'))), image.Value);
        }

        [Fact]
        public void MazeIsAClosedGridOfTheGivenSizeWithZeroMeaningNine()
        {
            // A y size of 0 becomes 9, and the parameterless constructor gives 9 columns. Each
            // cell records its own x and y, and every wall checked here starts closed.
            var g = new MazeArray(4, 0).Maze;

            Assert.Equal(4, g.GetLength(0));
            Assert.Equal(9, g.GetLength(1));
            Assert.Equal(9, new MazeArray().Maze.GetLength(0));
            Assert.Equal(3, g[3, 2].XLocation);
            Assert.Equal(2, g[3, 2].YLocation);
            Assert.False(g[3, 2].LeftPathExists || g[3, 2].UpPathExists || g[0, 0].RightPathExists || g[0, 0].DownPathExists);
        }

        [Fact]
        public void SetMazeRowOpensBothSidesOfEachWallAndClampsNegativeLengths()
        {
            var m = new MazeArray(6, 3);
            var g = m.Maze;

            // A positive length runs right. From x=2, a length of 3 opens 2-3, 3-4 and 4-5 on both
            // sides of each wall, and the right wall of column 5 stays shut.
            Assert.True(m.SetMazeRow(g[2, 1], 3));
            // A negative length runs left and clamps at column 0. From x=1, -5 opens only the 0-1
            // wall.
            Assert.True(m.SetMazeRow(g[1, 2], -5));
            var n = m.Maze;

            Assert.False(n[2, 1].LeftPathExists);
            Assert.True(n[2, 1].RightPathExists && n[3, 1].LeftPathExists && n[4, 1].RightPathExists && n[5, 1].LeftPathExists);
            Assert.False(n[5, 1].RightPathExists);
            Assert.True(n[0, 2].RightPathExists && n[1, 2].LeftPathExists);
            Assert.False(n[1, 2].RightPathExists || n[0, 2].LeftPathExists);
        }

        [Fact]
        public void SetMazeColOpensDownAndUpAndClampsAtTheBottom()
        {
            var m = new MazeArray(3, 4);
            var g = m.Maze;

            // From row 2 in a 4-row grid, a length of 7 clamps to the single 2-3 wall. From row 2,
            // -1 opens the 1-2 wall.
            Assert.True(m.SetMazeCol(g[1, 2], 7));
            Assert.True(m.SetMazeCol(g[0, 2], -1));
            var n = m.Maze;

            Assert.True(n[1, 2].DownPathExists && n[1, 3].UpPathExists);
            Assert.False(n[1, 2].UpPathExists || n[1, 3].DownPathExists);
            Assert.True(n[0, 1].DownPathExists && n[0, 2].UpPathExists);
            Assert.False(n[0, 1].UpPathExists);
        }

        [Fact]
        public void SetAndDropCallsRefuseNullOutOfRangeZeroAndClampedBackSpans()
        {
            var m = new MazeArray(3, 3);
            var g = m.Maze;
            var outside = new MazeArray(4, 4).Maze[3, 0];

            // All four calls return false, and open or close nothing asserted, for a null cell,
            // for a cell at x=3 from a wider grid, for a length of 0, and for a span that clamps
            // to nothing from the far corner or from the origin.
            foreach (Func<MazeArray.MazeElement, int, bool> call in new Func<MazeArray.MazeElement, int, bool>[] { m.SetMazeRow, m.SetMazeCol, m.DropMazeRow, m.DropMazeCol })
            {
                Assert.False(call(null, 1));
                Assert.False(call(outside, -1));
                Assert.False(call(g[1, 1], 0));
                Assert.False(call(g[2, 2], 1));
                Assert.False(call(g[0, 0], -1));
            }
        }

        [Fact]
        public void DropCallsCloseWhatTheMatchingSetOpened()
        {
            var m = new MazeArray(4, 4);
            var g = m.Maze;
            // This opens row 0 across columns 0 to 3 and column 1 across rows 0 to 3, so the drops
            // below can be checked against known open walls.
            m.SetMazeRow(g[0, 0], 3);
            m.SetMazeCol(g[1, 0], 3);

            // From x=3, -2 closes 2-3 and then 1-2, leaving 0-1 open. From y=3, -1 closes only 2-3
            // in column 1.
            Assert.True(m.DropMazeRow(g[3, 0], -2));
            Assert.True(m.DropMazeCol(g[1, 3], -1));
            var n = m.Maze;

            Assert.True(n[0, 0].RightPathExists && n[1, 0].LeftPathExists);
            Assert.False(n[1, 0].RightPathExists || n[2, 0].LeftPathExists || n[2, 0].RightPathExists || n[3, 0].LeftPathExists);
            Assert.True(n[1, 1].DownPathExists && n[1, 2].UpPathExists);
            Assert.False(n[1, 2].DownPathExists || n[1, 3].UpPathExists);
        }

        [Fact]
        public void StartOpensTheAskedBorderWallAndPlacingAgainClosesIt()
        {
            var m = new MazeArray(4, 4);
            var g = m.Maze;

            // On a corner, the third argument picks the top or bottom wall when true and the side
            // wall when false. Where a cell touches only one border, that wall opens whichever
            // value is passed.
            Assert.True(m.SetMazeStart(g[0, 0], true, true));
            Assert.True(m.Maze[0, 0].UpPathExists);
            Assert.False(m.Maze[0, 0].LeftPathExists);

            Assert.True(m.SetMazeStart(g[0, 2], true, true)); // a side cell has no top or bottom wall
            // Placing a new start closes the opening made for the previous one.
            Assert.False(m.Maze[0, 0].UpPathExists);
            Assert.True(m.Maze[0, 2].LeftPathExists);

            Assert.True(m.SetMazeStart(g[2, 3], true, false)); // a bottom cell has no side wall
            Assert.False(m.Maze[0, 2].LeftPathExists);
            Assert.True(m.Maze[2, 3].DownPathExists);

            // The return value of an interior placement is not checked, but the previous start's
            // opening still closes.
            m.SetMazeStart(g[1, 1], true, false); // not on the border: nothing opens
            Assert.False(m.Maze[2, 3].DownPathExists);
            Assert.False(m.SetMazeStart(null, true, true));
            Assert.False(m.SetMazeStart(new MazeArray(5, 5).Maze[4, 4], true, true));
        }

        [Fact]
        public void EndFollowsTheSameRulesWithItsOwnOpening()
        {
            var m = new MazeArray(4, 4);
            var g = m.Maze;
            m.SetMazeStart(g[0, 0], true, false);

            // The corner (3,3) with false opens the right wall, and moving the end to (3,0) with
            // true swaps it for the top wall. The start's left opening at (0,0) is left alone.
            Assert.True(m.SetMazeEnd(g[3, 3], true, false));
            Assert.True(m.Maze[3, 3].RightPathExists);
            Assert.True(m.SetMazeEnd(g[3, 0], true, true));
            Assert.False(m.Maze[3, 3].RightPathExists);
            Assert.True(m.Maze[3, 0].UpPathExists);
            Assert.True(m.Maze[0, 0].LeftPathExists);
            Assert.False(m.SetMazeEnd(null, true, true));
            Assert.False(m.SetMazeEnd(new MazeArray(5, 5).Maze[4, 4], true, true));
        }

        [Fact]
        public void ResizingKeepsTheCellsThatStayAndDropsABottomOpening()
        {
            var m = new MazeArray(3, 3);
            var g = m.Maze;
            m.SetMazeRow(g[0, 2], 2);
            m.SetMazeEnd(g[1, 2], true, true);

            // Growing keeps the cells' walls, and the new column 3 begins with its left wall
            // closed.
            m.XSize = 5;
            var n = m.Maze;
            Assert.Equal(5, n.GetLength(0));
            Assert.True(n[1, 2].DownPathExists && n[1, 2].RightPathExists && n[2, 2].LeftPathExists);
            Assert.False(n[3, 2].LeftPathExists);

            // A size of 0 again means 9 rows. Row 2 is then no longer the bottom, so the end's
            // down opening is removed, while inside walls stay.
            m.YSize = 0;
            n = m.Maze;
            Assert.Equal(9, n.GetLength(1));
            Assert.False(n[1, 2].DownPathExists);
            Assert.True(n[1, 2].RightPathExists);
            Assert.False(n[1, 3].UpPathExists);

            m.XSize = 2;
            Assert.Equal(2, m.Maze.GetLength(0));
            Assert.True(m.Maze[0, 2].RightPathExists);

            m.SetMazeStart(m.Maze[0, 8], false, false);
            m.YSize = 3; // the start falls outside the grid and is dropped
            // With the start cut off, ShowValidPath yields a single null element, the same result
            // it gives with no start or no end.
            Assert.Null(Assert.Single(m.ShowValidPath));
        }

        [Fact]
        public void ShowValidPathMarksTheRouteAndComputesAgainAfterAnEdit()
        {
            var m = new MazeArray(3, 2);
            var g = m.Maze;
            Assert.Null(Assert.Single(m.ShowValidPath));

            m.SetMazeRow(g[0, 0], 2);
            m.SetMazeCol(g[2, 0], 1);
            m.SetMazeCol(g[0, 0], 1); // a dead end below the start
            m.SetMazeStart(g[0, 0], true, false);
            Assert.Null(Assert.Single(m.ShowValidPath));
            m.SetMazeEnd(g[2, 1], true, false);

            // The route is (0,0), (1,0), (2,0), (2,1). The dead end at (0,1) is not marked, yet
            // its cell in the result still carries its open up wall.
            Assert.Equal("SSS/..S", Route(m, g[2, 1]));
            Assert.True(m.ShowValidPath[0, 1].UpPathExists);

            // Closing 1-2 in row 0 cuts the only route, and the recomputed result marks no cell.
            m.DropMazeRow(g[1, 0], 1);
            Assert.Equal(".../...", Route(m, g[2, 1]));
        }

        [Fact]
        public void ShowValidPathLeavesOutADeadEndHangingOffALoop()
        {
            var m = new MazeArray(3, 3);
            var g = m.Maze;
            // Four cells at the top left form a loop. From (1,1) the way runs right to (2,1) and
            // down to (2,2), and (1,2) below (1,1) is a dead end.
            m.SetMazeRow(g[0, 0], 1); m.SetMazeRow(g[0, 1], 1); m.SetMazeCol(g[0, 0], 1); m.SetMazeCol(g[1, 0], 1);
            m.SetMazeRow(g[1, 1], 1); m.SetMazeCol(g[2, 1], 1);
            m.SetMazeCol(g[1, 1], 1);
            m.SetMazeStart(g[0, 0], false, false);
            m.SetMazeEnd(g[2, 2], false, false);

            // Both branches of the loop are marked, because each one links the start to the exit
            // at (1,1). The dead-end cell (1,2) stays unmarked.
            Assert.Equal("SS./SSS/..S", Route(m, g[2, 2]));
        }
    }
}
