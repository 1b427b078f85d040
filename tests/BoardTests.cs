/*
 * Tests Game1's board rules through Play, which runs real frames and reads Game1's private fields
 * by name. Each move follows a repaint with Play.Paint, so every outcome follows from the painted
 * colours and the flood, not from how the grid was first coloured.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Flood.Tests
{
    public class BoardTests
    {
        [Fact]
        public void Starts_on_the_title_with_its_content_and_the_looping_music()
        {
            using (Play play = new Play())
            {
                // A new Play has already run one frame, so these are the values that frame leaves.
                Assert.Equal("Title", play.State);
                Assert.Equal(new[] { "Press Start" }, play.MenuTexts);
                Assert.Equal(1280, play.Game.GraphicsDevice.Viewport.Width);
                Assert.Equal(720, play.Game.GraphicsDevice.Viewport.Height);
                SoundEffectInstance music = play.Get<SoundEffectInstance>("music");
                Assert.Equal(SoundState.Playing, music.State);
                Assert.True(music.IsLooped);
                Assert.Equal(0.75f, music.Volume);
            }
        }

        [Fact]
        public void A_colour_floods_the_whole_region_of_that_colour_joined_to_the_flooded_corner()
        {
            using (Play play = new Play())
            {
                // Starts a game without passing through the menu, so the test can repaint its
                // grid.
                play.Game.StartGame(false);
                Grid grid = play.Get<Grid>("grid");
                // Every cell is red and unflooded except the corner at [0, 0], which is yellow and
                // flooded.
                Play.Paint(grid, Color.Red, Color.Yellow);
                // A blue path that turns back up and left, and a blue cell apart from it.
                int[,] path = { { 1, 0 }, { 2, 0 }, { 2, 1 }, { 2, 2 }, { 1, 2 }, { 0, 2 }, { 0, 3 } };
                for (int i = 0; i < path.GetLength(0); i++)
                {
                    grid.grid[path[i, 0], path[i, 1]].color = Color.Blue;
                }
                // This cell is blue but touches no path cell, so it must stay out of the flood.
                grid.grid[5, 5].color = Color.Blue;

                // The test expects argument 0 to turn the corner blue. One call must flood all
                // seven bending path cells, so the flood keeps spreading from each cell it adds.
                play.Game.UpdateGrid(0);

                for (int i = 0; i < path.GetLength(0); i++)
                {
                    Assert.True(grid.grid[path[i, 0], path[i, 1]].flooded);
                }
                Assert.Equal(Color.Blue, grid.grid[0, 0].color);
                Assert.False(grid.grid[5, 5].flooded);
                // [0, 1] is red and borders both the corner and [0, 2], so only cells of the
                // chosen colour join.
                Assert.False(grid.grid[0, 1].flooded);
                Assert.Equal("Game", play.State);

                // The corner's starting region is flooded to its end as the game starts.
                Play.Paint(grid, Color.Red, Color.Blue);
                for (int i = 0; i < path.GetLength(0); i++)
                {
                    grid.grid[path[i, 0], path[i, 1]].color = Color.Blue;
                }
                // With no argument, the corner's own blue spreads along the joined path.
                play.Game.UpdateGrid();
                for (int i = 0; i < path.GetLength(0); i++)
                {
                    Assert.True(grid.grid[path[i, 0], path[i, 1]].flooded);
                }
            }
        }

        [Fact]
        public void Color_mode_wins_on_a_full_board_only_in_the_target_colour()
        {
            // The game is bought, because the trial locks Color mode.
            using (Play play = Play.AtMenu(true))
            {
                play.Choose(1);
                Assert.Equal("Game", play.State);
                Color target = play.Get<Color>("finalColor");
                Assert.Contains(play.Get<string>("fColor"), new[] { "Blue", "Pink", "Green", "Yellow", "Red" });

                // A full board in another colour loses; one in the target colour wins.
                Color other = target == Color.Green ? Color.Red : Color.Green;
                // For example, with a Green target the board is red around a green corner, and b
                // floods it all red, which is not the target.
                Play.Paint(play.Get<Grid>("grid"), other, target);
                play.Press(1, Play.Button(other));
                Assert.Equal("Lose", play.State);

                // Start on the result screen returns to the main menu. The new game may pick
                // another target, so it is read again.
                play.Press(1, "start");
                play.Choose(1);
                target = play.Get<Color>("finalColor");
                Play.Paint(play.Get<Grid>("grid"), target, target == Color.Green ? Color.Red : Color.Green);
                play.Press(1, Play.Button(target));
                Assert.Equal("Win", play.State);
            }
        }
    }
}
