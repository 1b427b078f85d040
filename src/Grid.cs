/*
 * Builds a square board of Square objects, gives each cell one of five random colors, and marks
 * the corner cell [0, 0] as flooded so play starts from there. Every Grid draws its colors from
 * one static Random, and getAdjacent reports a cell's in-bounds orthogonal neighbours against the
 * same size.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Flood
{
    public class Grid
    {
        /// <summary>
        /// Static, so all Grid instances share one random sequence instead of each creating its
        /// own.
        /// </summary>
        private static readonly Random randNum = new Random();

        public Square[, ] grid;
        public int size;

        public Grid(Game game, int size)
        {
            this.size = size;
            grid = new Square[size, size];
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    grid[i, j] = new Square(game);
                }
            }
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    grid[i, j].color = randColor();
                }
            }
            // Only this corner starts flooded; every other cell keeps its default.
            grid[0, 0].flooded = true;
        }
        public Color randColor()
        {
            Color value = new Color();
            // Next(5) yields 0 to 4 and each value has a case, so the empty Color is never
            // returned.
            int r = randNum.Next(5);
            switch (r)
            {
                case 0:
                    value = Color.Blue;
                    break;
                case 1:
                    value = Color.Pink;
                    break;
                case 2:
                    value = Color.Green;
                    break;
                case 3:
                    value = Color.Yellow;
                    break;
                case 4:
                    value = Color.Red;
                    break;

            }
            return value;
        }
        /// <summary>
        /// Neighbours come in the order y-1, y+1, x-1, x+1, skipping any outside 0..size-1; for (0,
        /// 0) with size 3 the result is (0, 1) then (1, 0).
        /// </summary>
        public List<Coordinate> getAdjacent(int x, int y)
        {
            List<Coordinate> list = new List<Coordinate>();
            if (y > 0)
            {
                list.Add(new Coordinate(x, y - 1));
            }
            if (y < size - 1)
            {
                list.Add(new Coordinate(x, y + 1));
            }
            if (x > 0)
            {
                list.Add(new Coordinate(x - 1, y));
            }
            if (x < size - 1)
            {
                list.Add(new Coordinate(x + 1, y));
            }
            return list;
        }
    }
}
