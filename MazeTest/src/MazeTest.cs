using System;
using System.Linq;
using MazeLibrary;

namespace MazeTest
{
    class MazeTest
    {
        static void Main(string[] args)
        {
            short[,] MazeLayout = 
                {
                        {0, 0, 0, 3},
                        {0, 1, 1, 1},
                        {0, 3, 1, 1},
                        {0, 5, 0, 1},
                        {0, 6, 1, 3},
                        {0, 7, 1, 1},
                        {0, 8, 0, -1},
                        {1, 0, 1, 9},
                        {1, 1, 0, -1},
                        {1, 3, 0, 2},
                        {1, 4, 1, -1},
                        {1, 5, 1, -1},
                        {2, 1, 0, 1},
                        {2, 2, 1, -1},
                        {2, 3, 0, 2},
                        {2, 3, 1, 3},
                        {2, 5, 1, 1},
                        {2, 6, 0, 2},
                        {2, 8, 1, -2},
                        {3, 0, 0, 1},
                        {3, 1, 1, -1},
                        {3, 2, 0, 1},
                        {3, 4, 1, 1},
                        {3, 5, 0, -1},
                        {3, 6, 0, 2},
                        {3, 8, 1, 3},
                        {4, 0, 0, 1},
                        {4, 1, 1, 9},
                        {4, 4, 0, 3},
                        {4, 7, 1, 1},
                        {5, 3, 0, 2},
                        {5, 6, 1, 9},
                        {5, 7, 0, -1},
                        {6, 2, 1, -3},
                        {6, 5, 0, -3},
                        {6, 7, 1, 1},
                        {6, 8, 0, -1},
                        {7, 1, 0, 1},
                        {7, 3, 0, 2},
                        {7, 5, 1, -1},
                        {7, 7, 0, 1},
                        {8, 1, 0, 4},
                        {8, 3, 1, -1},
                        {8, 6, 0, 2}
                };

            MazeArray MyMaze = new MazeArray(); // build the maze array with the defaults

            // build the matrix from the table
            // first build the row and columns
            MazeArray.MazeElement[,] myMaze = MyMaze.Maze;
            // The counter is a byte, so the table must stay below 255 rows. At 255 or more, i
            // would wrap to 0 before passing the upper bound.
            for (byte i = 0; i <= MazeLayout.GetUpperBound(0); i++)
            {
                // The third table column picks the setter: 0 calls SetMazeCol and anything else
                // calls SetMazeRow. The fourth column is the length passed on, and it may be
                // negative.
                if (MazeLayout[i, 2] == 0) // rows
                    MyMaze.SetMazeCol(myMaze[MazeLayout[i, 0], MazeLayout[i, 1]], MazeLayout[i, 3]);
                else  // Cols
                    MyMaze.SetMazeRow(myMaze[MazeLayout[i, 0], MazeLayout[i, 1]], MazeLayout[i, 3]);
            } // end of for i

            // The order must match the bit sum built below: Up=1, Down=2, Left=4, Right=8. For
            // example, Up+Down=3 gives "vertical", Left+Right=12 gives "accross" and all four (15)
            // give "cross". Index 16 sits past every direction sum, so it can only be reached when
            // it is set explicitly.
            string[] FilenamesArray = 
            {
                    "Dead", "DeadDown", "DeadUp", "vertical",  //  no path, down,  up, vertical path  0-3
                    "DeadRight", "UpLeft", "DownLeft", "TLeft",  // Right, UpLft, DownLeft, TLeft  
                    "DeadLeft", "UpRight", "DownRight", "TRight",  // left, Upright, DownRight, TRight  
                    "accross", "TUp", "TDown", "cross",  // accross, TUp, TDown, cross
                    "Solve"   // Flag for the solution, uses one Solution Symbol Image
                    // skipping the solution symbol with a directional path because that is too computationally overhead for a web page displaying maze
             };

            // Reads Maze again so the start and end are set on the current matrix after the table
            // edits.
            myMaze = MyMaze.Maze;

            // The entrance is the top-left cell, with its outside walls toward Up and Left.
            MyMaze.SetMazeStart(myMaze[0, 0], true, true); // "true" indicates outside wall toward Up and Left
            // The exit is the bottom-right cell of the 9 by 9 grid.
            MyMaze.SetMazeEnd(myMaze[8, 8], true, false); // "true" indicates outside wall toward Down and Right
            // Read again after the start and end are marked, so both the drawing and ShowValidPath
            // see the openings to the outside.
            myMaze = MyMaze.Maze; // update the maze matrix with the new maze

            // We have now built all the rows and columns, now to evaluate valid paths
            MazeArray.MazeElement[,] ValidMaze = MyMaze.ShowValidPath;

            Console.WriteLine("<html><h1> <center> Maze Layout </center> </h1>");
            Console.WriteLine("The following is the image from the original article<br>");
            Console.WriteLine("<img src=\"MazeImages\\xmaze.jpg\"><br>");
            Console.WriteLine("The following is the tabular images built from the maze elements<br>");
            Console.WriteLine("<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            // Rows of the HTML table follow y and cells follow x, because the maze is indexed [x,
            // y]. Swapping the loops would transpose the picture.
            for (byte y = 0; y <= myMaze.GetUpperBound(1); y++)
            {
                Console.Write("<tr>");
                for (byte x = 0; x <= myMaze.GetUpperBound(0); x++)
                {
                    // Each open side adds its own bit, so every combination maps to exactly one
                    // index from 0 to 15. For example, Down+Right = 2+8 = 10 gives "DownRight".
                    byte ImageIndex = 0;
                    if (myMaze[x, y].UpPathExists)
                    {
                        ImageIndex += 1;
                    } // there is a path, 
                    if (myMaze[x, y].DownPathExists)
                    {
                        ImageIndex += 2;
                    } // there is a path, 

                    if (myMaze[x, y].LeftPathExists)
                    {
                        ImageIndex += 4;
                    } // there is a path, 

                    if (myMaze[x, y].RightPathExists)
                    {
                        ImageIndex += 8;
                    } // there is a path, 

                    Console.WriteLine("<td><img src=\"MazeImages\\" + FilenamesArray[ImageIndex] + ".png\"></td>");

                } // for x
                Console.WriteLine("</tr>");
            } // for y
            Console.WriteLine("</table>");

            // An upper bound of 1 in the first dimension is taken as the signal that ShowValidPath
            // could not build a valid maze.
            if (ValidMaze.GetUpperBound(0) == 1)
                Console.WriteLine("Failed to define a valid maze element");
            else
            {
                Console.WriteLine("<br><br>The following shows a solved version of the maze. Every pathway leading to a solution is marked with \"S\" symbol in place of maze element<br><br>");
                Console.WriteLine("<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
                for (byte y = 0; y <= ValidMaze.GetUpperBound(1); y++)
                {
                    Console.Write("<tr>");
                    for (byte x = 0; x <= ValidMaze.GetUpperBound(0); x++)
                    {
                        byte ImageIndex = 0;
                        // This cell matches the end set at myMaze[8, 8] above, so the two
                        // coordinates must change together.
                        if (ValidMaze[x, y].XLocation == 8 && ValidMaze[x, y].YLocation == 8)
                        {
                            // Index 16 replaces the directional tile, so the end cell shows the
                            // solution symbol instead of its openings.
                            ImageIndex = 16;  // maze element at the destination of a valid maze is flaged for Valid Solution
                        }
                        else
                        {
                            if (ValidMaze[x, y].UpPathExists)
                            {
                                ImageIndex += 1;
                            } // there is a path, 
                            if (ValidMaze[x, y].DownPathExists)
                            {
                                ImageIndex += 2;
                            } // there is a path, 

                            if (ValidMaze[x, y].LeftPathExists)
                            {
                                ImageIndex += 4;
                            } // there is a path, 

                            if (ValidMaze[x, y].RightPathExists)
                            {
                                ImageIndex += 8;
                            } // there is a path, 
                        }

                        Console.WriteLine("<td><img src=\"MazeImages\\" + FilenamesArray[ImageIndex] + ".png\"></td>");

                    } // for x
                    Console.WriteLine("</tr>");
                } // for y
                Console.WriteLine("</table>");
            }
            // Lets see how the maze would look like if we increase the size of the maze and add a some future Rows and Columns
            // This change also modifies the ShowValidPath upon calling it
            MyMaze.XSize = 16;
            // The size must be set before Maze is read, otherwise the indexes below up to 15 would
            // fall outside the matrix.
            MyMaze.YSize = 16;
            myMaze = MyMaze.Maze; // update to the new maze size
            // Start and end are set again for the resized grid. The end moves to x=15, so the
            // solved-view check on (8, 8) above no longer matches it.
            MyMaze.SetMazeStart(myMaze[7, 0], true, false); // "true" indicates outside wall toward Up and Left
            MyMaze.SetMazeEnd(myMaze[15, 8], true, true); // "true" indicates outside wall toward Down and Right
            // These calls use the myMaze reference taken right after the resize, and Maze is read
            // again only once every edit is done.
            MyMaze.SetMazeRow(myMaze[8, 0], 9);
            MyMaze.SetMazeRow(myMaze[8, 5], 2);
            MyMaze.SetMazeRow(myMaze[10, 4], -1);
            MyMaze.SetMazeRow(myMaze[9, 3], 1);
            MyMaze.SetMazeRow(myMaze[9, 2], 1);
            MyMaze.SetMazeRow(myMaze[9, 1], 2);
            MyMaze.SetMazeRow(myMaze[8, 8], 1);
            MyMaze.DropMazeRow(myMaze[13, 0], 1); // this overwrites an existing maze element
            
            // The same call on myMaze[9, 6] appears twice. The second one repeats the first with
            // the same length.
            MyMaze.SetMazeCol(myMaze[9, 0], 2);
            MyMaze.SetMazeCol(myMaze[9, 3], 1);
            MyMaze.SetMazeCol(myMaze[9, 6], 2);
            MyMaze.SetMazeCol(myMaze[10, 2], 1);
            MyMaze.SetMazeCol(myMaze[9, 6], 2);

            myMaze = MyMaze.Maze;
            Console.WriteLine("The following is a modified maze<br>");
            Console.WriteLine("<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
            // An empty first cell leaves room for the y labels, so the x labels line up over the
            // image columns.
            Console.Write("<tr><td> <br></td>"); // move the display over to the row displays 
            for (byte x = 0; x <= myMaze.GetUpperBound(0); x++)
            {
                Console.Write("<td>{0}</td>",x); // put the x axis along the top
            } // for x
            Console.WriteLine("</tr>");

            for (byte y = 0; y <= myMaze.GetUpperBound(1); y++)
            {
                // The label takes the first cell of each row, matching the empty corner cell
                // above.
                Console.Write("<tr><td>{0} </td>",y); // put the y axis along the side
                for (byte x = 0; x <= myMaze.GetUpperBound(0); x++)
                {

                    byte ImageIndex = 0;
                    if (myMaze[x, y].UpPathExists)
                    {
                        ImageIndex += 1;
                    } // there is a path, 
                    if (myMaze[x, y].DownPathExists)
                    {
                        ImageIndex += 2;
                    } // there is a path, 

                    if (myMaze[x, y].LeftPathExists)
                    {
                        ImageIndex += 4;
                    } // there is a path, 

                    if (myMaze[x, y].RightPathExists)
                    {
                        ImageIndex += 8;
                    } // there is a path, 

                    Console.WriteLine("<td><img src=\"MazeImages\\" + FilenamesArray[ImageIndex] + ".png\"></td>");

                } // for x
                Console.WriteLine("</tr>");
            } // for y
            Console.WriteLine("</table>");
            Console.Write("</html>");
            // Waits for input so the console stays open after the page is written.
            Console.Read();
        } // end of Main
    }
}
