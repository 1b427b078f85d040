using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Flood.Tests
{
    /// <summary>
    /// One started Game1, run a frame at a time as Game.Run runs it, played with the controller
    /// stand-in. MonoGame keeps one sound system a process, which disposing or finalizing a game
    /// ends, so every game is kept; the two controllers are attached once and serve every game.
    /// </summary>
    sealed class Play : IDisposable
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly List<Game1> games = new List<Game1>();
        static VirtualControllers pads;
        public readonly Game1 Game = new Game1();

        public Play()
        {
            games.Add(Game);
            if (pads == null)
            {
                pads = new VirtualControllers(2);
            }
            Frame();
        }

        /// <summary>
        /// A new game, past the title screen on controller one, in the trial's or the bought menu.
        /// </summary>
        public static Play AtMenu(bool bought)
        {
            Guide.IsTrialMode = !bought;
            Play play = new Play();
            play.Press(1, "start");
            return play;
        }

        public void Frame()
        {
            object platform = typeof(Game).GetField("Platform", Private).GetValue(Game);
            platform.GetType().GetMethod("SdlRunLoop", Private).Invoke(platform, null);
            Game.RunOneFrame();
        }

        /// <summary>
        /// Runs Game1's Update once at a given game time and frame step, for what waits on the clock.
        /// </summary>
        public void UpdateAt(TimeSpan total, TimeSpan elapsed = default(TimeSpan))
        {
            typeof(Game1).GetMethod("Update", Private).Invoke(Game, new object[] { new GameTime(total, elapsed) });
        }

        public void Press(int pad, string button)
        {
            pads.Set(pad, button, true);
            Frame();
            pads.Set(pad, button, false);
            Frame();
        }

        /// <summary>
        /// Picks the main menu's item by its index, moving down to it and pressing A.
        /// </summary>
        public void Choose(int item)
        {
            for (int i = 0; i < item; i++)
            {
                Press(1, "down");
            }
            Press(1, "a");
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Game1).GetField(field, Private).GetValue(Game);
        }

        public string State
        {
            get { return Get<object>("gameState").ToString(); }
        }

        public string[] MenuTexts
        {
            get { return Array.ConvertAll(Get<MenuItem[]>("Menu"), item => item.Text); }
        }

        /// <summary>
        /// Paints a board in one colour with the corner in another, only the corner flooded.
        /// </summary>
        public static void Paint(Grid grid, Color fill, Color corner)
        {
            foreach (Square square in grid.grid)
            {
                square.color = fill;
                square.flooded = false;
            }
            grid.grid[0, 0].color = corner;
            grid.grid[0, 0].flooded = true;
        }

        /// <summary>
        /// The button that picks a colour, as Controls maps them.
        /// </summary>
        public static string Button(Color color)
        {
            Color[] colors = { Color.Blue, Color.Pink, Color.Green, Color.Yellow, Color.Red };
            return new[] { "x", "rb", "a", "y", "b" }[Array.IndexOf(colors, color)];
        }

        public void Dispose()
        {
            Guide.IsTrialMode = true;
        }
    }
}
