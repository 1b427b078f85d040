using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Flood
{
    /// <summary>
    /// One cell of a Grid: a white tile drawn tinted with its colour, flooded once it joins the
    /// corner's region.
    /// </summary>
    public class Square
    {
        public Texture2D sprite;
        public Color color;
        public bool flooded;

        public Square(Game game)
        {
            sprite = game.Content.Load<Texture2D>("Sprites\\square");
        }
    }
}
