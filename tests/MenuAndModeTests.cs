/*
 * Plays Game1 through its menus and modes by pressing buttons on two controllers via Play, then
 * checks the state name, the menu texts and private fields. Choose counts presses down from the
 * top item, so its argument is a position in whichever menu is showing. Tests that wait on the
 * clock skip real time: they read the mode's start time from Game1 and call Update with a chosen
 * GameTime.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Flood.Tests
{
    public class MenuAndModeTests
    {
        /// <summary>
        /// The main menu in trial mode. Choose's indices follow this order, from 0 for Single
        /// Player to 7 for Exit.
        /// </summary>
        static readonly string[] TrialMenu = { "Single Player", "Color Mode", "Timed Mode", "Multiplayer", "Instructions", "Credits", "Buy Full Game", "Exit" };

        [Fact]
        public void Start_on_any_controller_opens_the_menu_whose_selection_wraps()
        {
            using (Play play = new Play())
            {
                // Controller two opens the menu, so player becomes Two, and this test keeps
                // pressing pad 2.
                play.Press(2, "start");
                Assert.Equal("mainMenu", play.State);
                Assert.Equal(PlayerIndex.Two, play.Get<PlayerIndex>("player"));
                Assert.Equal(TrialMenu, play.MenuTexts);

                // Up from item 0 wraps to the last item, 7, and down from 7 wraps back to 0.
                play.Press(2, "up");
                Assert.Equal(7, play.Get<int>("menuNum"));
                Assert.True(play.Get<MenuItem[]>("Menu")[7].Selected);
                play.Press(2, "down");
                Assert.Equal(0, play.Get<int>("menuNum"));
            }
        }

        [Fact]
        public void Single_player_ignores_a_repeated_colour_wins_on_a_full_board_and_loses_on_turn_30()
        {
            using (Play play = Play.AtMenu(false))
            {
                play.Choose(0);
                Assert.Equal("Game", play.State);
                Assert.Equal(12, play.Get<Grid>("grid").size);
                Assert.Equal(SoundState.Playing, play.Get<SoundEffectInstance>("laughSound").State);

                Play.Paint(play.Get<Grid>("grid"), Color.Red, Color.Yellow);
                play.Press(1, "x");
                // Blue is already the corner's colour, so the repeat is ignored and uses no turn.
                play.Press(1, "x");
                Assert.Equal(1, play.Get<int>("turn"));

                // b picks red, which floods the whole red board, and a full board wins single
                // player in any colour.
                play.Press(1, "b");
                Assert.Equal("Win", play.State);
                play.Press(1, "start");
                Assert.Equal("mainMenu", play.State);

                play.Choose(0);
                Play.Paint(play.Get<Grid>("grid"), Color.Red, Color.Yellow);
                // The state is checked before each press, so the game must run through all 30
                // alternating presses and be lost right after the 30th.
                for (int turn = 1; turn <= 30; turn++)
                {
                    Assert.Equal("Game", play.State);
                    play.Press(1, turn % 2 == 0 ? "x" : "lb");
                }
                Assert.Equal("Lose", play.State);
            }
        }

        [Fact]
        public void In_the_trial_locked_modes_open_the_trial_screen_which_closes_once_bought()
        {
            using (Play play = Play.AtMenu(false))
            {
                // Color, Timed, Multiplayer and Buy Full Game each open the trial screen; its item
                // 1, Maybe Later, returns to the menu.
                foreach (int item in new[] { 1, 2, 3, 6 })
                {
                    play.Choose(item);
                    Assert.Equal("Trial", play.State);
                    Assert.Equal(new[] { "Buy", "Maybe Later" }, play.MenuTexts);
                    play.Choose(1);
                    Assert.Equal("mainMenu", play.State);
                }

                play.Choose(6);
                // The Guide calls only write to the console, so the test captures that output to
                // see what was asked.
                TextWriter console = Console.Out;
                StringWriter guide = new StringWriter();
                Console.SetOut(guide);
                try
                {
                    play.Press(1, "a");
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.Contains("sign-in", guide.ToString());
                // With nobody signed in, Buy asks for sign-in and the trial screen stays.
                Assert.Equal("Trial", play.State);

                // Ending trial mode counts as the purchase, and one frame is enough for the game
                // to leave the trial screen.
                Guide.IsTrialMode = false;
                play.Frame();
                Assert.Equal("mainMenu", play.State);
                // Once bought, the menu drops Buy Full Game, so Exit moves up to index 6.
                Assert.Equal(Array.FindAll(TrialMenu, text => text != "Buy Full Game"), play.MenuTexts);
            }
        }

        [Fact]
        public void Timed_mode_counts_down_from_45_and_ends_in_game_over()
        {
            using (Play play = Play.AtMenu(true))
            {
                play.Choose(2);
                Assert.Equal("Game", play.State);
                Assert.Equal(45, play.Get<int>("timeLeft"));

                TimeSpan start = play.Get<TimeSpan>("timeStart");
                // At 44.5 seconds in, half a second remains, and it reads as 1.
                play.UpdateAt(start + TimeSpan.FromSeconds(44.5));
                Assert.Equal(1, play.Get<int>("timeLeft"));
                Assert.Equal("Game", play.State);

                // Ten seconds in the pause menu leave the clock where it stood.
                play.Press(1, "start");
                // A 10-second step while paused moves the deadline from 45 to 55 seconds after the
                // start: 54.5 is still in time after resuming, and 57 is past it.
                play.UpdateAt(start + TimeSpan.FromSeconds(54.5), TimeSpan.FromSeconds(10));
                play.Press(1, "start");
                play.UpdateAt(start + TimeSpan.FromSeconds(54.5));
                Assert.Equal("Game", play.State);
                play.UpdateAt(start + TimeSpan.FromSeconds(57));
                Assert.Equal("Lose", play.State);
            }
        }

        [Fact]
        public void The_race_waits_for_player_two_and_ends_on_a_full_board_or_the_time()
        {
            using (Play play = Play.AtMenu(true))
            {
                // Multiplayer first waits for a second controller, and B on pad 1 cancels back to
                // the menu.
                play.Choose(3);
                Assert.Equal("GetP2", play.State);
                play.Press(1, "b");
                Assert.Equal("mainMenu", play.State);

                play.Choose(3);
                Assert.Equal("GetP2", play.State);
                // Start on pad 2 joins: two boards of size 8, an 18-turn limit, and default names
                // with nobody signed in.
                play.Press(2, "start");
                Assert.Equal("Game", play.State);
                Assert.Equal(8, play.Get<Grid>("grid").size);
                Assert.Equal(8, play.Get<Grid>("grid2").size);
                Assert.Equal(18, play.Get<int>("MAXTURN"));
                Assert.Equal("Player 1", play.Get<string>("p1name"));
                Assert.Equal("Player 2", play.Get<string>("p2name"));

                // Only player two's board is set to fill, so b on pad 2 wins for that player
                // alone.
                Play.Paint(play.Get<Grid>("grid2"), Color.Red, Color.Yellow);
                play.Press(2, "b");
                Assert.Equal("P2Win", play.State);

                // At the time-out the player with more flooded tiles wins.
                play.Press(1, "start");
                play.Choose(3);
                play.Press(2, "start");
                Grid grid = play.Get<Grid>("grid");
                Play.Paint(grid, Color.Red, Color.Yellow);
                // Worked count: x (blue) on pad 1 floods the corner and [1, 0], 2 tiles; on pad 2
                // only the corner floods, 1 tile. At 45 seconds, 2 beats 1.
                grid.grid[1, 0].color = Color.Blue;
                Play.Paint(play.Get<Grid>("grid2"), Color.Red, Color.Yellow);
                play.Press(1, "x");
                play.Press(2, "x");
                play.UpdateAt(play.Get<TimeSpan>("timeStart") + TimeSpan.FromSeconds(45));
                Assert.Equal("P1Win", play.State);

                // Player two's Start leaves the result as player one's does, with the race reset.
                play.Press(2, "start");
                Assert.Equal("mainMenu", play.State);
                // A turn of 0 and timed set to false show that the race was reset.
                Assert.Equal(0, play.Get<int>("turn"));
                Assert.False(play.Get<bool>("timed"));

                // A tie at the time-out has no winner.
                play.Choose(3);
                play.Press(2, "start");
                Play.Paint(play.Get<Grid>("grid"), Color.Red, Color.Yellow);
                Play.Paint(play.Get<Grid>("grid2"), Color.Red, Color.Yellow);
                // Both corners flood alone, 1 tile each, so the time-out finds a tie and ends in
                // Lose.
                play.Press(1, "x");
                play.Press(2, "x");
                play.UpdateAt(play.Get<TimeSpan>("timeStart") + TimeSpan.FromSeconds(45));
                Assert.Equal("Lose", play.State);
            }
        }

        [Fact]
        public void Pause_resumes_the_same_board_restarts_a_new_one_or_exits_to_the_menu()
        {
            using (Play play = Play.AtMenu(false))
            {
                play.Choose(0);
                Grid grid = play.Get<Grid>("grid");
                play.Press(1, "start");
                Assert.Equal("Pause", play.State);
                Assert.Equal(new[] { "Resume", "Restart", "Exit" }, play.MenuTexts);
                // Start resumes from the pause menu and keeps the same Grid object.
                play.Press(1, "start");
                Assert.Equal("Game", play.State);
                Assert.Same(grid, play.Get<Grid>("grid"));

                play.Press(1, "start");
                // A on Resume, item 0, also returns to the same board.
                play.Press(1, "a");
                Assert.Equal("Game", play.State);
                Assert.Same(grid, play.Get<Grid>("grid"));

                play.Press(1, "x");
                play.Press(1, "start");
                // Restart, item 1, builds a new Grid and sets the turn back to 0.
                play.Choose(1);
                Assert.Equal("Game", play.State);
                Assert.NotSame(grid, play.Get<Grid>("grid"));
                Assert.Equal(0, play.Get<int>("turn"));

                play.Press(1, "start");
                play.Choose(2);
                Assert.Equal("mainMenu", play.State);
            }
        }

        [Fact]
        public void Instructions_turn_their_slides_each_second_and_credits_show_until_a_button()
        {
            using (Play play = Play.AtMenu(false))
            {
                play.Choose(4);
                Assert.Equal("Instruct", play.State);
                // instructTime is when the slides started, and the updates below are timed from
                // it.
                TimeSpan start = play.Get<TimeSpan>("instructTime");
                play.UpdateAt(start + TimeSpan.FromSeconds(1.2));
                play.UpdateAt(start + TimeSpan.FromSeconds(2.2));
                Assert.Equal(2, play.Get<int>("instructTimeCount"));
                // Y leaves the instructions and Back leaves the credits, both for the main menu.
                play.Press(1, "y");
                Assert.Equal("mainMenu", play.State);

                play.Choose(5);
                Assert.Equal("Credits", play.State);
                play.Press(1, "back");
                Assert.Equal("mainMenu", play.State);
            }
        }

        [Fact]
        public void Exit_in_the_main_menu_ends_the_program()
        {
            using (Play play = Play.AtMenu(false))
            {
                bool exiting = false;
                // The handler records that Game.Exiting was raised.
                play.Game.Exiting += (sender, args) => exiting = true;
                // Up wraps from Single Player to Exit, the last trial menu item.
                play.Press(1, "up");
                play.Press(1, "a");
                Assert.True(exiting);
            }
        }
    }
}
