/*
 * Holds the drawing state of one menu entry: two fonts, text, color, position, origin and a
 * selection flag, all public fields set directly by callers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Flood
{
    class MenuItem
    {
        public SpriteFont font;
        public SpriteFont font2;
        public Vector2 position;
        public string Text;
        public Color Color;
        public Vector2 Origin;
        public bool Selected;

        /// <summary>
        /// Starts with empty text, black color, zero position and origin, unselected.
        /// </summary>
        public MenuItem()
        {
            Text = "";
            position = new Vector2(0, 0);
            Color = Color.Black;
            Origin = new Vector2(0, 0);
            Selected = false;
        }
    }
}
