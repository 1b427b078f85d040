/*
 * Runs a color flood puzzle on XNA, driven by a GameState machine that decides what each frame's
 * input does and which screen Draw paints. Update binds controllers, then Controls and, in
 * multiplayer, Controls2 turn fresh button presses into colors. UpdateGrid and UpdateGrid2 repaint
 * each board's flooded tiles, CheckTiles and CheckTiles2 grow the flooded region, and UpdateScore
 * and UpdateScore2 count tiles to pick a win or loss screen. Most changes of gameState are
 * followed by CheckMenu, which rebuilds the Menu array that Controls navigates and Draw renders.
 * Reset clears per-game counters and calls LoadContent again, so content loading must tolerate
 * repeat calls.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Flood
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Screen or phase the game is in; Update, Controls, Controls2 and Draw all branch on it,
        /// and CheckMenu builds a different Menu for several values. Title, Win, Lose, P1Win and
        /// P2Win share the single Press Start menu, while Game takes color presses instead of menu
        /// input.
        /// </summary>
        enum GameState
        {
            Title,
            mainMenu,
            Pause,
            Game,
            Over,
            Instruct,
            Trial,
            Win,
            Lose,
            GetP2,
            P1Win,
            P2Win,
            Credits
        }

        /// <summary>
        /// Mode picked on the main menu, kept until another is picked because Reset leaves it
        /// alone. Multi adds a second board and Controls2, Timed and Multi both run the 45-second
        /// clock in Update, and Color makes a full board a win only on finalColor.
        /// </summary>
        enum GameType
        {
        Single,
        Multi,
        Timed,
        Color,
        Attack
        }

        //Graphics & Fonts Declarations
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Recreated on every LoadContent call, which Reset triggers, so drawing code must read
        /// this field rather than hold on to an older batch.
        /// </summary>
        SpriteBatch spriteBatch;
        SpriteFont font, scoreFont, menuFont, menuFont2, smallMenuFont, smallMenuFont2;
        /// <summary>
        /// viewportRect covers the whole screen for full-screen images. safeRect starts 10% in and
        /// spans 90% of each side; positions use only its Width and Height times a fraction, not
        /// its X or Y.
        /// </summary>
        Rectangle viewportRect, safeRect;

        //Objects
        GameState gameState;
        /// <summary>
        /// Outlives each game, and Update calls Controls2 whenever this is Multi.
        /// </summary>
        GameType gameType;
        /// <summary>
        /// Pad that pressed Start first; Controls reads all of player one's input from it, and
        /// before any pad is bound it holds the enum default, PlayerIndex.One.
        /// </summary>
        PlayerIndex player;
        PlayerIndex player2;
        /// <summary>
        /// Last and current pad snapshots. A press counts only when State shows Pressed and
        /// Previous shows Released, so holding a button acts once. Controls and assignCont2 both
        /// write Previous; p2Previous and p2State belong to Controls2.
        /// </summary>
        GamePadState Previous, State, p2Previous, p2State;
        /// <summary>
        /// Current menu items, replaced wholesale by CheckMenu; menuNum indexes into it, and
        /// Controls sets each item's Selected flag to match.
        /// </summary>
        MenuItem[] Menu = new MenuItem[1];
        MenuItem[] Menu2 = new MenuItem[1];
        /// <summary>
        /// assigned is only ever set, so player one's pad stays bound for the session; Reset clears
        /// assigned2, so player two binds again through the GetP2 screen before a race started from
        /// the main menu.
        /// </summary>
        bool assigned, assigned2;
        /// <summary>
        /// Filled from the signed-in gamertag, or "Player 1" and "Player 2" when no profile is
        /// signed in on that pad; Draw shows them under the gamer pictures in a race.
        /// </summary>
        string p1name, p2name;
        Microsoft.Xna.Framework.Graphics.Texture2D gamerPic1;
        Microsoft.Xna.Framework.Graphics.Texture2D gamerPic2;
        Texture2D defaultPic;
        /// <summary>
        /// Index of the highlighted item in Menu. CheckMenu sets it to 0 and Controls wraps it
        /// within Menu's length, so a shorter rebuilt menu cannot leave it out of range.
        /// </summary>
        int menuNum;
        /// <summary>
        /// Moves made by each player in the current game; raised before the board update, so
        /// UpdateScore and UpdateScore2 compare the new count with MAXTURN.
        /// </summary>
        int turn, turn2;
        /// <summary>
        /// Turn limit, set by StartGame: 30 for the one-board modes and 18 per player in a race.
        /// </summary>
        int MAXTURN = 30;
        /// <summary>
        /// Game time when the clock started; Update moves it forward while paused so elapsed play
        /// time does not grow.
        /// </summary>
        TimeSpan timeStart;
        /// <summary>
        /// True once timeStart has been taken for the current game; Reset clears it so the next
        /// game captures a fresh start.
        /// </summary>
        bool timed;
        /// <summary>
        /// Flooded tile counts for each board, recounted from scratch on every UpdateScore and
        /// UpdateScore2 call; Update compares them when a race times out.
        /// </summary>
        int flooded1, flooded2;

        /// <summary>
        /// Last color each player picked. A press of that same color again is ignored and costs no
        /// turn. Reset sets Black, which no button maps to, so the first press of a game is never
        /// blocked.
        /// </summary>
        Color lastTapped1, lastTapped2;
        /// <summary>
        /// Set by each pass of CheckTiles and CheckTiles2 to whether that pass flooded any tile;
        /// true sends the spread into another pass.
        /// </summary>
        bool more, more2;

        //Textures
        Texture2D title;
        Texture2D pause;
        Texture2D background;
        Texture2D background2;
        Texture2D win;
        Texture2D lose;
        Texture2D p1Win;
        Texture2D p2Win;
        Texture2D get2;
        Texture2D instruct;
        Texture2D trial;
        Texture2D credits;

        //Grids
        Grid grid, grid2;

        //Trial
        Texture2D shadow;
        /// <summary>
        /// Five slides cycled on the instructions screen; Update keeps instructTimeCount between 0
        /// and 4 before Draw indexes this array.
        /// </summary>
        Texture2D[] trialImages;
        /// <summary>
        /// instructTime is when the current slide cycle began, instructTimed says whether it has
        /// been taken, and instructTimeCount is the slide Draw shows.
        /// </summary>
        TimeSpan instructTime;
        bool instructTimed;
        int instructTimeCount;

        //color mode
        Color finalColor = new Color();
        /// <summary>
        /// Display name of finalColor for the Color mode goal; Controls sets both together.
        /// </summary>
        string fColor = "";

        //timed mode
        int timeLeft = 30;

        //trial mode
        bool check, previousCheck;

        //audio
        SoundEffect laughS;
        SoundEffect glassS;
        SoundEffect waterS;
        SoundEffect screamS;
        SoundEffect demo;
        SoundEffect login;
        SoundEffect Music;
        /// <summary>
        /// The short sounds play through instances, which LoadContent rebuilds on each call.
        /// </summary>
        SoundEffectInstance laughSound;
        SoundEffectInstance glassSound;
        SoundEffectInstance waterSound;
        SoundEffectInstance screamSound;
        SoundEffectInstance music;
        /// <summary>
        /// Guards LoadContent so the looping music is loaded, started and kept only once; without
        /// it each Reset would create and play a new music instance.
        /// </summary>
        bool musicLoaded;

        /// <summary>
        /// Constructor of the game
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            //Setting Resolution
            graphics.PreferredBackBufferWidth = 1280;
            // Requests a 1280x720 back buffer; layout elsewhere is computed from the viewport size
            // that results.
            graphics.PreferredBackBufferHeight = 720;

            //Setting file directory
            Content.RootDirectory = "Content";

            //Initializating the GamerServices component
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            //Goes to Load Content Method
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            //Loading Sprites
            defaultPic = Content.Load<Texture2D>("Sprites\\unknown");
            // Reset calls LoadContent again, so the previous batch is disposed first.
            if (spriteBatch != null)
            {
                spriteBatch.Dispose();
            }
            spriteBatch = new SpriteBatch(GraphicsDevice); //Create a new SpriteBatch, which 
                                                           //can be used to draw textures.
            //Loading Fonts
            font = Content.Load<SpriteFont>("Fonts\\GameFont");
            scoreFont = Content.Load<SpriteFont>("Fonts\\ScoreFont");
            // The menu fonts come in pairs: Draw paints the second font of each pair in black
            // first as a shadow, then the first font paints the colored text on top.
            menuFont = Content.Load<SpriteFont>("Fonts\\MenuFont");
            menuFont2 = Content.Load<SpriteFont>("Fonts\\MenuFont2");
            smallMenuFont = Content.Load<SpriteFont>("Fonts\\smallMenuFont");
            smallMenuFont2 = Content.Load<SpriteFont>("Fonts\\smallMenuFont2");

            //Setup Screen & Rectangles used for text positioning
            viewportRect = new Rectangle(0, 0,
            GraphicsDevice.Viewport.Width,
            GraphicsDevice.Viewport.Height);
            // For the 1280x720 viewport this gives X 128, Y 72, width 1152 and height 648, so a
            // position at 0.55 of the width lands at x 633.
            safeRect = new Rectangle(
            (int)(viewportRect.Width * 0.1),
            (int)(viewportRect.Height * 0.1),
            (int)(viewportRect.Width * 0.9),
            (int)(viewportRect.Height * 0.9));

            //Loading Textures
            title = Content.Load<Texture2D>("Sprites\\titleScreen");
            // One full-screen image per screen state, stretched by Draw over viewportRect.
            pause = Content.Load<Texture2D>("Sprites\\pause");
            background = Content.Load<Texture2D>("Sprites\\background");
            background2 = Content.Load<Texture2D>("Sprites\\background2");
            win = Content.Load<Texture2D>("Sprites\\win");
            lose = Content.Load<Texture2D>("Sprites\\gameover");
            p1Win = Content.Load<Texture2D>("Sprites\\player1win");
            p2Win = Content.Load<Texture2D>("Sprites\\player2win");
            get2 = Content.Load<Texture2D>("Sprites\\get2");
            instruct = Content.Load<Texture2D>("Sprites\\instructions");
            trial = Content.Load<Texture2D>("Sprites\\trial");
            credits = Content.Load<Texture2D>("Sprites\\credits");

            //Loading Trial
            trialImages = new Texture2D[5];
            // Slide order here is the order the instructions screen shows them in, indexed 0 to 4
            // by instructTimeCount.
            trialImages[0] = Content.Load<Texture2D>("Sprites\\trial1");
            trialImages[1] = Content.Load<Texture2D>("Sprites\\trial2");
            trialImages[2] = Content.Load<Texture2D>("Sprites\\trial3");
            trialImages[3] = Content.Load<Texture2D>("Sprites\\trial4");
            trialImages[4] = Content.Load<Texture2D>("Sprites\\trial5");
            shadow = Content.Load<Texture2D>("Sprites\\shadowinstruct");

            //Loading Audio
            laughS = Content.Load<SoundEffect>("Sounds\\evillaugh");
            glassS = Content.Load<SoundEffect>("Sounds\\glass");
            waterS = Content.Load<SoundEffect>("Sounds\\pour");
            screamS = Content.Load<SoundEffect>("Sounds\\scream");
            demo = Content.Load<SoundEffect>("Sounds\\demo");
            login = Content.Load<SoundEffect>("Sounds\\login");
            // Only the first call loads and starts the music; later calls through Reset leave the
            // running loop alone.
            if (!musicLoaded)
            {
                Music = Content.Load<SoundEffect>("Sounds\\music");
            music = Music.CreateInstance();
            music.IsLooped = true;
            music.Volume = 0.75f;
            music.Play();
                musicLoaded = true;
            }

            // Each call replaces these fields with fresh, stopped instances; StartGame,
            // UpdateScore, UpdateScore2 and Update play them.
            laughSound = laughS.CreateInstance();
            laughSound.Stop();
            glassSound = glassS.CreateInstance();
            glassSound.Stop();
            waterSound = waterS.CreateInstance();
            waterSound.Stop();
            screamSound = screamS.CreateInstance();
            screamSound.Stop();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Assigns controller one to the player
        /// </summary>
        public void assignCont1()
        {
            // Check for controllers
            for (int i = 0; i <= (int)PlayerIndex.Four; i++)
            {
                // Polls all four pads; a pad holding Start binds as player one. If several hold
                // Start in the same frame, the highest index wins, because each later match
                // overwrites player and the profile fields.
                PlayerIndex possible = (PlayerIndex)i;

                // Assign controller if there is input
                if (GamePad.GetState(possible).IsButtonDown(Buttons.Start))
                {
                    player = possible;
                    assigned = true;
                    // A signed-in profile on that pad supplies picture and gamertag; otherwise the
                    // default picture and a fixed name are used.
                    if (Gamer.SignedInGamers[player] != null)
                    {
                        gamerPic1 = Gamer.SignedInGamers[player].GetProfile().GamerPicture;
                        p1name = Gamer.SignedInGamers[player].Gamertag;
                    }
                    else
                    {
                        gamerPic1 = defaultPic;
                        p1name = "Player 1";
                    }
                }
            }
        }

        /// <summary>
        /// Assigns controller two to the player
        /// </summary>
        public bool assignCont2()
        {
            // This is checked once a frame, as the pads' states refresh only between frames. The
            // wait goes on until another controller presses Start or player one presses B.
            if (!assigned2)
            {
                // Check for the B button
                State = GamePad.GetState(player);

                // B needs a fresh press against Previous, which this check keeps updating itself. A
                // B held from the menu does not cancel at once.
                if (State.Buttons.B == ButtonState.Pressed &&
                Previous.Buttons.B == ButtonState.Released)
                {
                    // Reset clears assigned2 and the counters but not gameState, so the state and
                    // menu are set right after it; false tells Update not to start the race.
                    Reset();
                    gameState = GameState.mainMenu;
                    CheckMenu();
                    return false;
                }
                // Keeps the B edge check working across frames while this screen is up; Controls
                // overwrites Previous again later in the same frame.
                Previous = State;

                // Check for controllers
                for (int i = 0; i <= (int)PlayerIndex.Four; i++)
                {
                    // Player one's pad is skipped so one controller cannot take both seats.
                    if (i == (int)player)
                    {
                        continue;
                    }

                    PlayerIndex possible = (PlayerIndex)i;

                    // Assign controller if there is input
                    if (GamePad.GetState(possible).IsButtonDown(Buttons.Start))
                    {
                        // As with player one, the last pad in index order holding Start wins when
                        // several press at once.
                        this.player2 = possible;
                        assigned2 = true;
                        if (Gamer.SignedInGamers[player2] != null)
                        {
                            gamerPic2 = Gamer.SignedInGamers[player2].GetProfile().GamerPicture;
                            p2name = Gamer.SignedInGamers[player2].Gamertag;
                        }
                        else
                        {
                            gamerPic2 = defaultPic;
                            p2name = "Player 2";
                        }
                    }
                }
            }
            // Returns true whenever a second pad is bound, whether this call bound it or an
            // earlier one did.
            if (assigned2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Update the values of the score and grid when the game starts
        /// </summary>
        public void StartGame(bool multi)
        {
            // One-board modes (Single, Color, Timed) get one grid built with 12 and a 30-turn
            // limit; a race gets two grids built with 8 and 18 turns each. laughSound plays at the
            // start of either.
            if (!multi)
            {
                laughSound.Play();
                grid = new Grid(this,12);
                // Runs the colorless update once, so tiles already flagged flooded take tile
                // [0,0]'s color and pull in same-colored neighbors before the first move.
                UpdateGrid();
                MAXTURN = 30;
                // gameState is set after UpdateGrid, so the board opens in Game; CheckMenu then
                // swaps in the one-item fallback menu.
                gameState = GameState.Game;
                CheckMenu();
            }
            else
            {
                laughSound.Play();
                grid = new Grid(this,8);
                grid2 = new Grid(this, 8);
                UpdateGrid();
                MAXTURN = 18;
                gameState = GameState.Game;
                CheckMenu();
            }
        }

        /// <summary>
        /// Update the values of the score when the score changes
        /// </summary>
        public void UpdateScore(Color newColor)
        {
            //checks if all the tiles are filled
            flooded1 = 0;
            // Counts flooded tiles on player one's board from scratch; grid.size bounds both
            // loops, so a full board means size times size tiles, 144 when size is 12.
            for (int i = 0; i < grid.size; i++)
            {
                for (int j = 0; j < grid.size; j++)
                {
                    if (grid.grid[i, j].flooded)
                    {
                        flooded1++;
                    }
                }
            }
            // A full board outside Color mode wins: Win with one board, P1Win in a race.
            if (flooded1 == (grid.size * grid.size) && gameType != GameType.Color)
            {
                if (gameType != GameType.Multi)
                {
                    gameState = GameState.Win;
                laughSound.Play();
                }
                else
                {
                    gameState = GameState.P1Win;
                    screamSound.Play();
                    laughSound.Play();
                }
                // CheckMenu runs for the new end screen first; Reset then clears counters and
                // reloads content but keeps gameState and Menu, so the end screen stays up.
                CheckMenu();
                Reset();
            }
            else if (flooded1 == (grid.size * grid.size) && gameType == GameType.Color)
            {
                // In Color mode a full board is not enough: the color just chosen must equal
                // finalColor. With finalColor Red, a Blue move that fills the board gives Lose.
                if (newColor == finalColor)
                {
                    laughSound.Play();
                    gameState = GameState.Win;
                    CheckMenu();
                    Reset();
                }
                else
                {
                    screamSound.Play();
                    gameState = GameState.Lose;
                    CheckMenu();
                    Reset();
                }
            }
            // checks if the turns are out
            else if (turn == MAXTURN && flooded1 != (grid.size*grid.size))
            {
                if (gameType != GameType.Multi)
                {
                    gameState = GameState.Lose;
                    screamSound.Play();
                }
                else
                {
                    gameState = GameState.P2Win;
                    screamSound.Play();
                    laughSound.Play();
                }
                CheckMenu();
                Reset();
            }
        }

        /// <summary>
        /// Mirror of UpdateScore for player two's board, with no Color mode branch because only
        /// races use grid2. A full grid2 gives P2Win; turn2 reaching MAXTURN gives P1Win.
        /// </summary>
        public void UpdateScore2()
        {
            //checks if all the tiles are filled
            flooded2 = 0;
            for (int i = 0; i < grid2.size; i++)
            {
                for (int j = 0; j < grid2.size; j++)
                {
                    if (grid2.grid[i, j].flooded)
                    {
                        flooded2++;
                    }
                }
            }
            // The full-board test comes first, so a move that fills the board on the final turn
            // wins rather than loses.
            if (flooded2 == (grid2.size * grid2.size))
            {
                screamSound.Play();
                laughSound.Play();
                gameState = GameState.P2Win;
                CheckMenu();
                Reset();
            }
            // checks if the turns are out
            else if (turn2 == MAXTURN && flooded2 != (grid.size * grid.size))
            {
                screamSound.Play();
                laughSound.Play();
                gameState = GameState.P1Win;
                CheckMenu();
                Reset();
            }
        }

        /// <summary>
        /// Update the values of the grid when the grid changes without a specified color
        /// </summary>
        public void UpdateGrid()
        {
            // The colorless form takes its color from tile [0,0] and paints every flooded tile
            // with it, so it changes no colors of its own choosing; its work is pulling in
            // neighbors already of that color. StartGame calls it once per new game.
            Color newColor = grid.grid[0, 0].color;
            for (int i = 0; i < grid.size; i++)
            {
                for (int j = 0; j < grid.size; j++)
                {
                    if (grid.grid[i,j].flooded)
                    {
                        grid.grid[i, j].color = newColor;

                        // Direct neighbors of each flooded tile that share its color are flagged
                        // here, and the same neighbor list then seeds CheckTiles, which spreads
                        // further from the ones that match.
                        List<Coordinate> flooded = grid.getAdjacent(i, j);
                        foreach (Coordinate c in flooded)
                        {
                            if (grid.grid[i, j].color == grid.grid[c.x, c.y].color)
                            {
                                grid.grid[c.x, c.y].flooded = true;
                            }
                        }
                        // a region that turns back up or left is followed to its end
                        CheckTiles(flooded, newColor);
                    }
                }
            }
            // In a race the second board gets the same treatment with its own [0,0] color.
            if (gameType == GameType.Multi)
            {
                Color newColor2 = grid2.grid[0, 0].color;
                for (int i = 0; i < grid2.size; i++)
                {
                    for (int j = 0; j < grid2.size; j++)
                    {
                        if (grid2.grid[i, j].flooded)
                        {
                            grid2.grid[i, j].color = newColor2;

                            List<Coordinate> flooded = grid2.getAdjacent(i, j);
                            foreach (Coordinate c in flooded)
                            {
                                if (grid2.grid[i, j].color == grid2.grid[c.x, c.y].color)
                                {
                                    grid2.grid[c.x, c.y].flooded = true;
                                }
                            }
                            CheckTiles2(flooded, newColor2);
                        }
                    }
                }
            }
            // UpdateScore receives the [0,0] color, which Color mode compares with finalColor if
            // the board is already full.
            UpdateScore(newColor);

            // Player two's board is judged after player one's, so if both calls pick an end
            // screen, the one UpdateScore2 sets is the one left.
            if (gameType == GameType.Multi)
            {
                UpdateScore2();
            }
        }

        /// <summary>
        /// Update the values of the grid when the grid changes with a specified color
        /// </summary>
        public void UpdateGrid(int color)
        {
            Color newColor = new Color();

            // Determines color
            switch (color)
            {
                // Color codes: 0 Blue, 1 Pink, 2 Green, 3 Yellow, 4 Red, the same order Controls
                // uses for a random finalColor. A code outside 0 to 4 leaves newColor at the
                // default Color value.
                case 0:
                    newColor = Color.Blue;
                    break;
                case 1:
                    newColor = Color.Pink;
                    break;
                case 2:
                    newColor = Color.Green;
                    break;
                case 3:
                    newColor = Color.Yellow;
                    break;
                case 4:
                    newColor = Color.Red;
                    break;
            }

            // Repaints every flooded tile of player one's board with the chosen color, then hands
            // its neighbors to CheckTiles, which floods any that already have that color. With a
            // flooded corner turned Blue, a Blue neighbor at [1,0] joins and its own unflooded
            // neighbors are tried next.
            for (int i = 0; i < grid.size; i++)
            {
                for (int j = 0; j < grid.size; j++)
                {
                    if (grid.grid[i,j].flooded)
                    {
                        grid.grid[i, j].color = newColor;

                        List<Coordinate> flooded = grid.getAdjacent(i,j);

                        CheckTiles(flooded, newColor);
                    }
                }
            }
            // The chosen color goes to UpdateScore so Color mode can compare it with finalColor.
            // Only grid is touched here; player two's moves go through UpdateGrid2.
            UpdateScore(newColor);
        }

        /// <summary>
        /// Check if there are adjacent flood tiles thats need changed from an origin
        /// </summary>
        public List<Coordinate> CheckTiles(List<Coordinate> flooded, Color color)
        {
            // to know if another tile is flooded
            int numberFlood = 0;
            // to know if we need to check another tile
            List<Coordinate> newFlooded = new List<Coordinate>();

            // Each pass looks at a list of candidate tiles: one of the target color is flagged
            // flooded and counted, and its still unflooded neighbors become candidates for the
            // next pass. No tile is repainted here; a tile joins only if it already has the color.
            foreach (Coordinate c in flooded)
            {
                // change the color of adjacent tile
                if (grid.grid[c.x, c.y].color == color)
                {
                    grid.grid[c.x, c.y].flooded = true;
                    // Two matches can share an unflooded neighbor, so a tile may be listed and
                    // counted twice in a pass; only whether the count is above zero matters.
                    numberFlood++;

                    List<Coordinate> notFlooded = grid.getAdjacent(c.x, c.y);

                    // see if we need to check the tiles of a newly flooded tile
                    foreach (Coordinate d in notFlooded)
                    {
                        if (grid.grid[d.x, d.y].flooded == false)
                        {
                            newFlooded.Add(d);
                        }
                    }
                }
            }
            // if a new tile is flooded
            if (numberFlood > 0)
            {
                more = true;
            }
            else
            {
                more = false;
            }

            // if we have to check more go recursive
            if (more)
            {
               // Each pass adds one nested call, so a long winding region means deep recursion. A
               // pass that matches nothing adds no candidates, so the list handed back out through
               // every call is empty; the result lies in the flooded flags.
               return CheckTiles(newFlooded, color);
            }

            // if we don't have to check more return last
            return newFlooded;
        }

        /// <summary>
        /// Same pass-by-pass spread as CheckTiles, run on grid2 and writing more2, so the two
        /// boards keep separate flags.
        /// </summary>
        public List<Coordinate> CheckTiles2(List<Coordinate> flooded, Color color)
        {
            // to know if another tile is flooded
            int numberFlood = 0;
            // to know if we need to check another tile
            List<Coordinate> newFlooded = new List<Coordinate>();

            foreach (Coordinate c in flooded)
            {
                // change the color of adjacent tile
                if (grid2.grid[c.x, c.y].color == color)
                {
                    grid2.grid[c.x, c.y].flooded = true;
                    numberFlood++;

                    List<Coordinate> notFlooded = grid2.getAdjacent(c.x, c.y);

                    // see if we need to check the tiles of a newly flooded tile
                    foreach (Coordinate d in notFlooded)
                    {
                        if (grid2.grid[d.x, d.y].flooded == false)
                        {
                            newFlooded.Add(d);
                        }
                    }
                }
            }
            // if a new tile is flooded
            if (numberFlood > 0)
            {
                more2 = true;
            }
            else
            {
                more2 = false;
            }

            // if we have to check more go recursive
            if (more2)
            {
                return CheckTiles2(newFlooded, color);
            }

            // if we don't have to check more return last
            return newFlooded;
        }

        /// <summary>
        /// Player two's move: the same color codes as UpdateGrid(int), applied to grid2 through
        /// CheckTiles2 and followed by UpdateScore2 only.
        /// </summary>
        public void UpdateGrid2(int color)
        {
            Color newColor = new Color();

            // Determines color
            switch (color)
            {
                case 0:
                    newColor = Color.Blue;
                    break;
                case 1:
                    newColor = Color.Pink;
                    break;
                case 2:
                    newColor = Color.Green;
                    break;
                case 3:
                    newColor = Color.Yellow;
                    break;
                case 4:
                    newColor = Color.Red;
                    break;
            }

            for (int i = 0; i < grid2.size; i++)
            {
                for (int j = 0; j < grid2.size; j++)
                {
                    if (grid2.grid[i, j].flooded)
                    {
                        grid2.grid[i, j].color = newColor;

                        List<Coordinate> flooded = grid2.getAdjacent(i, j);

                        CheckTiles2(flooded, newColor);
                    }
                }
            }
            UpdateScore2();
        }


        /// <summary>
        /// Updates the main or pause menu
        /// </summary>
        public void CheckMenu()
        {
            // Selection restarts at the first item whenever a menu is rebuilt, which keeps menuNum
            // inside the new array.
            menuNum = 0;
            // Title and every end screen share one Press Start item; it alone is marked Selected
            // here, while the other menus wait for Controls to set the flags.
            if (gameState == GameState.Title || gameState == GameState.Win || gameState == GameState.Lose || gameState == GameState.P1Win || gameState == GameState.P2Win)
            {
                Menu = new MenuItem[1];

                Menu[0] = new MenuItem();
                Menu[0].Text = "Press Start";
                // x is half the safe width plus a quarter of the text width, with the origin at
                // the text's center; for 1280x720 that is 576 plus a quarter of the measured
                // width, and y is 0.9 times 648, giving 583.
                Menu[0].position = new Vector2((int)(safeRect.Width * 0.50 + menuFont.MeasureString(Menu[0].Text).X / 4), (int)(safeRect.Height * 0.90));
                Menu[0].Origin = new Vector2(menuFont.MeasureString(Menu[0].Text).X / 2, menuFont.MeasureString(Menu[0].Text).Y / 2);
                Menu[0].Selected = true;
                Menu[0].font = menuFont;
                Menu[0].font2 = menuFont2;
            }
            else if (gameState == GameState.mainMenu && Guide.IsTrialMode)
            {
                // A trial license adds "Buy Full Game" at index 6 and moves Exit to 7; items step
                // down by 0.06 of the safe height from 0.54 to 0.96. Controls' main menu switch
                // relies on this order.
                Menu = new MenuItem[8];

                Menu[0] = new MenuItem();
                Menu[0].font = smallMenuFont;
                Menu[0].font2 = smallMenuFont2;
                Menu[0].Text = "Single Player";
                Menu[0].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.54));
                // An origin at the text's center makes Draw's pulsing scale grow the text around
                // its middle.
                Menu[0].Origin = new Vector2(Menu[0].font.MeasureString(Menu[0].Text).X / 2, Menu[0].font.MeasureString(Menu[0].Text).Y / 2);

                Menu[1] = new MenuItem();
                Menu[1].font = smallMenuFont;
                Menu[1].font2 = smallMenuFont2;
                Menu[1].Text = "Color Mode";
                Menu[1].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.6));
                Menu[1].Origin = new Vector2(Menu[1].font.MeasureString(Menu[1].Text).X / 2, Menu[1].font.MeasureString(Menu[1].Text).Y / 2);

                Menu[2] = new MenuItem();
                Menu[2].font = smallMenuFont;
                Menu[2].font2 = smallMenuFont2;
                Menu[2].Text = "Timed Mode";
                Menu[2].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.66));
                Menu[2].Origin = new Vector2(Menu[2].font.MeasureString(Menu[2].Text).X / 2, Menu[2].font.MeasureString(Menu[2].Text).Y / 2);

                Menu[3] = new MenuItem();
                Menu[3].font = smallMenuFont;
                Menu[3].font2 = smallMenuFont2;
                Menu[3].Text = "Multiplayer";
                Menu[3].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.72));
                Menu[3].Origin = new Vector2(Menu[3].font.MeasureString(Menu[3].Text).X / 2, Menu[3].font.MeasureString(Menu[3].Text).Y / 2);

                Menu[4] = new MenuItem();
                Menu[4].font = smallMenuFont;
                Menu[4].font2 = smallMenuFont2;
                Menu[4].Text = "Instructions";
                Menu[4].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.78));
                Menu[4].Origin = new Vector2(Menu[4].font.MeasureString(Menu[4].Text).X / 2, Menu[4].font.MeasureString(Menu[4].Text).Y / 2);

                Menu[5] = new MenuItem();
                Menu[5].font = smallMenuFont;
                Menu[5].font2 = smallMenuFont2;
                Menu[5].Text = "Credits";
                Menu[5].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.84));
                Menu[5].Origin = new Vector2(Menu[5].font.MeasureString(Menu[5].Text).X / 2, Menu[5].font.MeasureString(Menu[5].Text).Y / 2);

                Menu[6] = new MenuItem();
                Menu[6].font = smallMenuFont;
                Menu[6].font2 = smallMenuFont2;
                Menu[6].Text = "Buy Full Game";
                Menu[6].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.9));
                Menu[6].Origin = new Vector2(Menu[6].font.MeasureString(Menu[6].Text).X / 2, Menu[6].font.MeasureString(Menu[6].Text).Y / 2);

                Menu[7] = new MenuItem();
                Menu[7].font = smallMenuFont;
                Menu[7].font2 = smallMenuFont2;
                Menu[7].Text = "Exit";
                Menu[7].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.96));
                Menu[7].Origin = new Vector2(Menu[7].font.MeasureString(Menu[7].Text).X / 2, Menu[7].font.MeasureString(Menu[7].Text).Y / 2);
            }
            else if (gameState == GameState.mainMenu)
            {
                // Full version: seven items from 0.6 to 0.96 of the safe height, with Exit at
                // index 6, which Controls treats as Exit only outside trial mode.
                Menu = new MenuItem[7];

                Menu[0] = new MenuItem();
                Menu[0].font = smallMenuFont;
                Menu[0].font2 = smallMenuFont2;
                Menu[0].Text = "Single Player";
                Menu[0].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.6));
                Menu[0].Origin = new Vector2(Menu[0].font.MeasureString(Menu[0].Text).X / 2, Menu[0].font.MeasureString(Menu[0].Text).Y / 2);

                Menu[1] = new MenuItem();
                Menu[1].font = smallMenuFont;
                Menu[1].font2 = smallMenuFont2;
                Menu[1].Text = "Color Mode";
                Menu[1].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.66));
                Menu[1].Origin = new Vector2(Menu[1].font.MeasureString(Menu[1].Text).X / 2, Menu[1].font.MeasureString(Menu[1].Text).Y / 2);

                Menu[2] = new MenuItem();
                Menu[2].font = smallMenuFont;
                Menu[2].font2 = smallMenuFont2;
                Menu[2].Text = "Timed Mode";
                Menu[2].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.72));
                Menu[2].Origin = new Vector2(Menu[2].font.MeasureString(Menu[2].Text).X / 2, Menu[2].font.MeasureString(Menu[2].Text).Y / 2);

                Menu[3] = new MenuItem();
                Menu[3].font = smallMenuFont;
                Menu[3].font2 = smallMenuFont2;
                Menu[3].Text = "Multiplayer";
                Menu[3].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.78));
                Menu[3].Origin = new Vector2(Menu[3].font.MeasureString(Menu[3].Text).X / 2, Menu[3].font.MeasureString(Menu[3].Text).Y / 2);

                Menu[4] = new MenuItem();
                Menu[4].font = smallMenuFont;
                Menu[4].font2 = smallMenuFont2;
                Menu[4].Text = "Instructions";
                Menu[4].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.84));
                Menu[4].Origin = new Vector2(Menu[4].font.MeasureString(Menu[4].Text).X / 2, Menu[4].font.MeasureString(Menu[4].Text).Y / 2);

                Menu[5] = new MenuItem();
                Menu[5].font = smallMenuFont;
                Menu[5].font2 = smallMenuFont2;
                Menu[5].Text = "Credits";
                Menu[5].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.9));
                Menu[5].Origin = new Vector2(Menu[5].font.MeasureString(Menu[5].Text).X / 2, Menu[5].font.MeasureString(Menu[5].Text).Y / 2);

                Menu[6] = new MenuItem();
                Menu[6].font = smallMenuFont;
                Menu[6].font2 = smallMenuFont2;
                Menu[6].Text = "Exit";
                Menu[6].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.96));
                Menu[6].Origin = new Vector2(Menu[6].font.MeasureString(Menu[6].Text).X / 2, Menu[6].font.MeasureString(Menu[6].Text).Y / 2);
            }
            else if (gameState == GameState.Pause)
            {
                //Create menu with new options
                Menu = new MenuItem[3];

                Menu[0] = new MenuItem();
                Menu[0].Text = "Resume";
                Menu[0].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.5));
                Menu[0].Origin = new Vector2(menuFont.MeasureString(Menu[0].Text).X / 2, menuFont.MeasureString(Menu[0].Text).Y / 2);
                Menu[0].font = menuFont;
                Menu[0].font2 = menuFont2;

                Menu[1] = new MenuItem();
                Menu[1].Text = "Restart";
                Menu[1].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.65));
                Menu[1].Origin = new Vector2(menuFont.MeasureString(Menu[1].Text).X / 2, menuFont.MeasureString(Menu[1].Text).Y / 2);
                Menu[1].font = menuFont;
                Menu[1].font2 = menuFont2;

                Menu[2] = new MenuItem();
                Menu[2].Text = "Exit";
                Menu[2].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.8));
                Menu[2].Origin = new Vector2(menuFont.MeasureString(Menu[2].Text).X / 2, menuFont.MeasureString(Menu[2].Text).Y / 2);
                Menu[2].font = menuFont;
                Menu[2].font2 = menuFont2;
            }
            else if (gameState == GameState.Trial)
            {
                //Create menu with new options
                Menu = new MenuItem[2];

                Menu[0] = new MenuItem();
                Menu[0].Text = "Buy";
                Menu[0].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.8));
                Menu[0].Origin = new Vector2(menuFont.MeasureString(Menu[0].Text).X / 2, menuFont.MeasureString(Menu[0].Text).Y / 2);
                Menu[0].font = menuFont;
                Menu[0].font2 = menuFont2;

                Menu[1] = new MenuItem();
                Menu[1].Text = "Maybe Later";
                Menu[1].position = new Vector2((int)(safeRect.Width * 0.55), (int)(safeRect.Height * 0.9));
                Menu[1].Origin = new Vector2(menuFont.MeasureString(Menu[1].Text).X / 2, menuFont.MeasureString(Menu[1].Text).Y / 2);
                Menu[1].font = menuFont;
                Menu[1].font2 = menuFont2;
            }
            else
            {
                // Every other state, such as Game, GetP2, Instruct and Credits, gets a one-item
                // menu carrying only fonts, so the selection and draw loops still find an entry;
                // Menu2 is built only here.
                Menu = new MenuItem[1];
                Menu[0] = new MenuItem();
                Menu[0].font = menuFont;
                Menu[0].font2 = menuFont2;

                Menu2 = new MenuItem[1];
                Menu2[0] = new MenuItem();
                Menu2[0].font = menuFont;
                Menu2[0].font2 = menuFont2;
            }
        }

        /// <summary>
        /// Reload values of grid and score
        /// </summary>
        public void Reset()
        {
            // Clears per-game counters and player two's binding, then reloads content, which
            // rebuilds the sprite batch and sound instances. It leaves gameState, gameType, the
            // grids and player one's binding untouched, so each caller sets the next state itself.
            timed = false;
            turn = 0;
            turn2 = 0;
            LoadContent();
            timed = false;
            flooded1 = 0;
            flooded2 = 0;
            assigned2 = false;
            // Black matches no button color, so the next game's first press is never taken for a
            // repeat.
            lastTapped1 = Color.Black;
            lastTapped2 = Color.Black;
        }

        /// <summary>
        /// Accept input from player
        /// </summary>
        public void Controls()
        {
            // Read once per frame; every press below is an edge against Previous, which is saved
            // at the end so each press acts once.
            State = GamePad.GetState(player);

            // First Pass Group of Controls: Press Start to continue
            if (gameState == GameState.Title || gameState == GameState.Win || gameState == GameState.Lose || gameState == GameState.P1Win || gameState == GameState.P2Win)
            {
                // Title and end screens: a fresh Start returns to the main menu through Reset,
                // clearing the finished game's counters.
                if (State.Buttons.Start == ButtonState.Pressed)
                {
                    if (Previous.Buttons.Start == ButtonState.Released)
                    {
                        Reset();
                        gameState = GameState.mainMenu;
                        CheckMenu();
                    }
                }
            }
            else
            {
                // Next Pass : Controls Main Menu
                if (gameState == GameState.mainMenu)
                {
                    // A picks the highlighted item; the case numbers follow the item order
                    // CheckMenu builds for the main menu.
                    if (State.Buttons.A == ButtonState.Pressed && Previous.Buttons.A == ButtonState.Released)
                    {
                        // Button A is used to go through the Main Menu
                        switch (menuNum)
                        {
                            // Start the single player flood game
                            case 0:
                                gameType = GameType.Single;
                                StartGame(false);
                                break;
                            case 1:
                                // In trial mode Color, Timed and Multiplayer open the Trial
                                // purchase screen instead of a game.
                                if (!Guide.IsTrialMode)
                                {
                                    // Start the color game
                                    gameType = GameType.Color;
                                    // Next(0, 5) yields 0 to 4, mapped in the same color order as
                                    // the UpdateGrid codes; fColor holds the name for the
                                    // on-screen goal.
                                    Random randomGenerator = new Random();
                                    int final = randomGenerator.Next(0, 5);
                                    switch (final)
                                    {
                                        case 0: 
                                            finalColor = Color.Blue;
                                            fColor = "Blue";
                                            break;
                                        case 1: 
                                            finalColor = Color.Pink;
                                            fColor = "Pink";
                                            break;
                                        case 2: 
                                            finalColor = Color.Green;
                                            fColor = "Green";
                                            break;
                                        case 3: 
                                            finalColor = Color.Yellow;
                                            fColor = "Yellow";
                                            break;
                                        case 4: 
                                            finalColor = Color.Red;
                                            fColor = "Red";
                                            break;
                                    }
                                    StartGame(false);
                                }
                                else
                                {
                                    gameState = GameState.Trial;
                                    CheckMenu();
                                }
                                break;
                            case 2:
                                if (!Guide.IsTrialMode)
                                {
                                    // start the timed game
                                    gameType = GameType.Timed;
                                    StartGame(false);
                                    break;
                                }
                                else
                                {
                                    gameState = GameState.Trial;
                                    CheckMenu();
                                }
                                break;
                            case 3:
                                if (!Guide.IsTrialMode)
                                {
                                    // start the multiplayer game
                                    gameType = GameType.Multi;
                                    // Without a bound second pad the GetP2 screen comes up, and
                                    // Update polls assignCont2 each frame until another pad
                                    // presses Start.
                                    if (!assigned2)
                                    {
                                        gameState = GameState.GetP2;
                                    }
                                    else
                                    {
                                        StartGame(true);
                                    }
                                    CheckMenu();
                                }
                                else
                                {
                                    gameState = GameState.Trial;
                                    CheckMenu();
                                }
                                break;
                            case 4:
                                gameState = GameState.Instruct;
                                CheckMenu();
                                break;
                            case 5:
                                // see the credits
                                gameState = GameState.Credits;
                                CheckMenu();
                                break;
                            // Index 6 is Exit in the full menu but "Buy Full Game" in the trial
                            // menu, so there it opens the Trial screen.
                            case 6:
                                if (!Guide.IsTrialMode)
                                {
                                    // Exit
                                    this.Exit();
                                }
                                else
                                {
                                    gameState = GameState.Trial;
                                    CheckMenu();
                                }
                                break;
                            // Reached only with the eight-item trial menu, where index 7 is Exit.
                            case 7:
                                this.Exit();
                                break;
                        }
                    }
                }
                // instructions and credits have their own back button
                else if (gameState == GameState.Instruct || gameState == GameState.Credits)
                {
                    // Any fresh face, Start or Back press leaves these screens; clearing
                    // instructTimed makes Update take a new start time for the slideshow on the
                    // next visit.
                    if ((State.Buttons.A == ButtonState.Pressed && Previous.Buttons.A == ButtonState.Released) ||
                    (State.Buttons.B == ButtonState.Pressed && Previous.Buttons.B == ButtonState.Released) ||
                    (State.Buttons.X == ButtonState.Pressed && Previous.Buttons.X == ButtonState.Released) ||
                    (State.Buttons.Y == ButtonState.Pressed && Previous.Buttons.Y == ButtonState.Released) ||
                    (State.Buttons.Start == ButtonState.Pressed && Previous.Buttons.Start == ButtonState.Released) ||
                    (State.Buttons.Back == ButtonState.Pressed && Previous.Buttons.Back == ButtonState.Released))
                    {
                        // Back is used to go back
                        gameState = GameState.mainMenu;
                        CheckMenu();
                        instructTimed = false;
                    }
                }
                else if (gameState == GameState.Pause)
                {
                    if (State.Buttons.A == ButtonState.Pressed && Previous.Buttons.A == ButtonState.Released)
                    {
                        // Button A is used to go through the Pause Menu
                        switch (menuNum)
                        {
                            // Pause choices: Resume returns to play, Restart resets and starts a
                            // new game of the same type, Exit resets and goes to the main menu.
                            case 0:
                                gameState = GameState.Game;
                                CheckMenu();
                                break;
                            case 1:
                                // Reload the values of grid and score
                                Reset();
                                // Reset has cleared timed, so the clock of a Timed or Multi game
                                // starts over with the restart.
                                gameState = GameState.Game;
                                if (gameType != GameType.Multi)
                                {
                                    StartGame(false);
                                }
                                else
                                {
                                    StartGame(true);
                                }
                                CheckMenu();
                                break;
                            case 2:
                                Reset();
                                gameState = GameState.mainMenu;
                                CheckMenu();
                                break;
                        }
                    }
                    // Start also resumes, alongside choosing Resume.
                    if (State.Buttons.Start == ButtonState.Pressed && Previous.Buttons.Start == ButtonState.Released)
                    {
                        gameState = GameState.Game;
                        CheckMenu();
                    }
                }
                else if (gameState == GameState.Trial)
                {
                    // Button A is used to go through the Trial Menu
                    if (State.Buttons.A == ButtonState.Pressed && Previous.Buttons.A == ButtonState.Released)
                    {
                        switch (menuNum)
                        {
                            case 0:
                                // A signed-in profile allowed to buy content goes to the
                                // marketplace; otherwise a sign-in prompt opens with one pane and
                                // online profiles only. Once the license changes, Update sees
                                // Guide.IsTrialMode switch and rebuilds the menus.
                                if (Gamer.SignedInGamers[player] != null)
                                {
                                    if (Gamer.SignedInGamers[player].Privileges.AllowPurchaseContent)
                                    {
                                        Guide.ShowMarketplace(player);
                                    }
                                    else
                                    {
                                        // login plays as a cue only when the signed-in profile
                                        // lacks purchase rights.
                                        login.Play();
                                        Guide.ShowSignIn(1, true);
                                    }
                                }
                                else
                                {
                                    Guide.ShowSignIn(1, true);
                                }
                                break;
                            case 1:
                                Reset();
                                gameState = GameState.mainMenu;
                                CheckMenu();
                                break;
                        }
                    }
                }
                else if (gameState == GameState.Game)
                {
                    // Start takes you to Pause
                    if (State.Buttons.Start == ButtonState.Pressed && Previous.Buttons.Start == ButtonState.Released && gameState != GameState.Pause)
                    {
                        // Once gameState becomes Pause, the color checks below fail, so no move is
                        // made in the frame the game pauses.
                        gameState = GameState.Pause;
                        CheckMenu();
                    }
                    // Button colors: A Green, B Red, X Blue, Y Yellow, either shoulder Pink. turn
                    // rises before UpdateGrid so UpdateScore counts this move against the limit; a
                    // press of the color just used is ignored.
                    if (State.Buttons.A == ButtonState.Pressed && Previous.Buttons.A == ButtonState.Released && gameState != GameState.Pause && lastTapped1 != Color.Green)
                    {
                        turn++;
                        UpdateGrid(2);
                        lastTapped1 = Color.Green;
                    }
                    if (State.Buttons.B == ButtonState.Pressed && Previous.Buttons.B == ButtonState.Released && gameState != GameState.Pause && lastTapped1 != Color.Red)
                    {
                        turn++;
                        UpdateGrid(4);
                        lastTapped1 = Color.Red;
                    }
                    if (State.Buttons.X == ButtonState.Pressed && Previous.Buttons.X == ButtonState.Released && gameState != GameState.Pause && lastTapped1 != Color.Blue)
                    {
                        turn++;
                        UpdateGrid(0);
                        lastTapped1 = Color.Blue;
                    }
                    if (State.Buttons.Y == ButtonState.Pressed && Previous.Buttons.Y == ButtonState.Released && gameState != GameState.Pause && lastTapped1 != Color.Yellow)
                    {
                        turn++;
                        UpdateGrid(3);
                        lastTapped1 = Color.Yellow;
                    }
                    if (State.Buttons.RightShoulder == ButtonState.Pressed && Previous.Buttons.RightShoulder == ButtonState.Released && gameState != GameState.Pause && lastTapped1 != Color.Pink)
                    {
                        turn++;
                        UpdateGrid(1);
                        lastTapped1 = Color.Pink;
                    }
                    // Both shoulders give Pink; after one of them sets lastTapped1, the other in
                    // the same frame sees Pink and is ignored.
                    if ((State.Buttons.LeftShoulder == ButtonState.Pressed && Previous.Buttons.LeftShoulder == ButtonState.Released && gameState != GameState.Pause && lastTapped1 != Color.Pink))
                    {
                        turn++;
                        UpdateGrid(1);
                        lastTapped1 = Color.Pink;
                    }
                }
            }

            // Have Up and Down navigate the menu
            if (gameState != GameState.Over && gameState != GameState.Title && gameState != GameState.Game)
            {
                // Navigation runs in every state except Over, Title and Game, including end
                // screens and GetP2, where the menu has one item. Thumbstick and D-pad presses
                // both count as edges.
                if ((State.IsButtonDown(Buttons.LeftThumbstickDown) && Previous.IsButtonUp(Buttons.LeftThumbstickDown)) ||
                    (State.DPad.Down == ButtonState.Pressed && Previous.DPad.Down == ButtonState.Released))
                {
                    menuNum++;
                }

                if ((State.IsButtonDown(Buttons.LeftThumbstickUp) && Previous.IsButtonUp(Buttons.LeftThumbstickUp)) ||
                    (State.DPad.Up == ButtonState.Pressed && Previous.DPad.Up == ButtonState.Released))
                {
                    menuNum--;
                }
                // Have menu selection loop from first to last
                if (menuNum > Menu.Length - 1)
                {
                    // Wraps around: with seven items, Down from index 6 gives 7, which becomes 0;
                    // Up from 0 gives -1, which becomes 6.
                    menuNum = 0;
                }
                if (menuNum < 0)
                {
                    menuNum = Menu.Length - 1;
                }

                //Menu Selection
                for (int i = 0; i < Menu.Length; i++)
                {
                    // Exactly one item ends up Selected, the flag Draw uses to color and pulse it.
                    if (i == menuNum)
                    {
                        Menu[i].Selected = true;
                    }
                    else
                    {
                        Menu[i].Selected = false;
                    }
                }
            }
            // Reset for next frame.
            Previous = State;
        }

        /// <summary>
        /// Second Player's Controls
        /// </summary>
        public void Controls2()
        {
            // Player two acts only on the race's result screens and during play; this pad has no
            // pause or menu input. Update calls it before Controls whenever gameType is Multi.
            p2State = GamePad.GetState(player2);
            if (gameState == GameState.P1Win || gameState == GameState.P2Win)
            {
                // Either player can leave the result screen; Reset clears assigned2, so the next
                // race asks for player two again.
                if (p2State.Buttons.Start == ButtonState.Pressed)
                {
                    if (p2Previous.Buttons.Start == ButtonState.Released)
                    {
                        Reset();
                        gameState = GameState.mainMenu;
                        CheckMenu();
                    }
                }
            }
            else if (gameState == GameState.Game)
            {
                // Same button-to-color map as player one, applied to grid2 through UpdateGrid2
                // with turn2 and lastTapped2.
                if (p2State.Buttons.A == ButtonState.Pressed && p2Previous.Buttons.A == ButtonState.Released && (gameState != GameState.Pause && lastTapped2 != Color.Green))
                {
                    turn2++;
                    UpdateGrid2(2);
                    lastTapped2 = Color.Green;
                }
                if (p2State.Buttons.B == ButtonState.Pressed && p2Previous.Buttons.B == ButtonState.Released && (gameState != GameState.Pause && lastTapped2 != Color.Red))
                {
                    turn2++;
                    UpdateGrid2(4);
                    lastTapped2 = Color.Red;
                }
                if (p2State.Buttons.X == ButtonState.Pressed && p2Previous.Buttons.X == ButtonState.Released && (gameState != GameState.Pause && lastTapped2 != Color.Blue))
                {
                    turn2++;
                    UpdateGrid2(0);
                    lastTapped2 = Color.Blue;
                }
                if (p2State.Buttons.Y == ButtonState.Pressed && p2Previous.Buttons.Y == ButtonState.Released && (gameState != GameState.Pause && lastTapped2 != Color.Yellow))
                {
                    turn2++;
                    UpdateGrid2(3);
                    lastTapped2 = Color.Yellow;
                }
                if (p2State.Buttons.RightShoulder == ButtonState.Pressed && p2Previous.Buttons.RightShoulder == ButtonState.Released && (gameState != GameState.Pause && lastTapped2 != Color.Pink))
                {
                    turn2++;
                    UpdateGrid2(1);
                    lastTapped2 = Color.Pink;
                }
                if ((p2State.Buttons.LeftShoulder == ButtonState.Pressed && p2Previous.Buttons.LeftShoulder == ButtonState.Released && (gameState != GameState.Pause && lastTapped2 != Color.Pink)))
                {
                    turn2++;
                    UpdateGrid2(1);
                    lastTapped2 = Color.Pink;
                }
            }
            // Saved last so each of player two's presses acts in only one frame.
            p2Previous = p2State;
        }

        /// <summary>
        /// Allows the game to run
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Compares the trial flag with last frame's value; when a purchase changes it, the
            // main menu is rebuilt with seven items instead of eight.
            check = Guide.IsTrialMode;
            if (check != previousCheck)
            {
                CheckMenu();
            }
            // Once the game is no longer a trial, the Trial screen gives way to the main menu.
            if (!Guide.IsTrialMode && gameState == GameState.Trial)
            {
                gameState = GameState.mainMenu;
                CheckMenu();
            }
            if (gameState == GameState.Title)
            {
                // While on the title, the Press Start item is rebuilt every frame.
                CheckMenu();
            }

            // Assign players

            if (!assigned)
            {
                // Binding runs before Controls in the same frame, so the Start press that binds a
                // pad is also read by Controls and can leave the title at once.
                assignCont1();
            }
            if (!assigned2 && gameState == GameState.GetP2)
            {
                // A bound second pad starts the race at once through StartGame(true).
                if (assignCont2())
                    StartGame(true);
                else
                {
                    assignCont2();
                }
            }

            // Control input from user
            if (gameType == GameType.Multi)
            {
                // gameType stays Multi after a race ends, so Controls2 keeps running on the result
                // screens and menus.
                Controls2();
            }

            Controls();

            // start the time
            if (!timed)
            {
                // The clock start is taken on the first Update in Game; Reset clears timed so each
                // new or restarted game gets its own.
                if (gameType == GameType.Timed || gameType == GameType.Multi)
                {
                    if (gameState == GameState.Game)
                    {
                        timeStart = gameTime.TotalGameTime;
                        timed = true;
                    }
                }
            }

            // update the time
            if (gameType == GameType.Timed || gameType == GameType.Multi)
            {
                if (gameState == GameState.Game)
                {
                    // Uses the Seconds component of the elapsed time, whole seconds from 0 to 59,
                    // against a 45-second limit: 12.7 s elapsed shows 33, and 45 s gives 0.
                    timeLeft = (gameTime.TotalGameTime - timeStart).Seconds;
                    timeLeft = 45 - timeLeft;

                    //check if times up
                    if (timeLeft <= 0 && gameType == GameType.Timed)
                    {
                        // Time-out in Timed mode loses; nothing resets here, since the Start press
                        // on the Lose screen calls Reset.
                        screamSound.Play();
                        gameState = GameState.Lose;
                        CheckMenu();
                    }

                    else if (timeLeft <= 0 && gameType == GameType.Multi)
                    {
                        screamSound.Play();
                        laughSound.Play();
                        // In the race, time-out ranks players by their flooded tile counts. These
                        // counts come from the last UpdateScore and UpdateScore2 calls. A tie has
                        // no winner and ends on the game-over screen.
                        if (flooded1 > flooded2)
                        {
                            gameState = GameState.P1Win;
                        }
                        else if (flooded2 > flooded1)
                        {
                            gameState = GameState.P2Win;
                        }
                        else
                        {
                            gameState = GameState.Lose;
                        }
                        CheckMenu();
                    }
                }
                // the clock stands still while paused: the paused time moves the start on
                else if (gameState == GameState.Pause)
                {
                    // A 16 ms paused frame moves timeStart 16 ms later, leaving the elapsed play
                    // time where it was.
                    timeStart += gameTime.ElapsedGameTime;
                }
            }

            #region Scrolling Images
            if (gameState == GameState.Instruct && !instructTimed)
            {
                // The slideshow's start time is taken when the instructions screen first shows,
                // and again after each full cycle.
                instructTime = gameTime.TotalGameTime;
                instructTimed = true;
            }

            // go to next image every second
            if (gameState == GameState.Instruct)
            {
                // Advances when the whole seconds since instructTime exceed the current slide
                // index by one: slide 0 to 1 at 1 s, 1 to 2 at 2 s, and so on, so each slide shows
                // for one second.
                if ((gameTime.TotalGameTime - instructTime).Seconds - instructTimeCount == 1)
                {
                    instructTimeCount++;
                }

                // if the final image is reached go back to first image
                if (instructTimeCount > 4)
                {
                    // Past the fifth slide the index goes back to 0 in the same Update, so Draw
                    // never indexes a sixth slide; clearing instructTimed restarts the timing on
                    // the next frame.
                    instructTimeCount = 0;
                    instructTimed = false;
                }
            }
            #endregion

            // Saved last, so the next frame's comparison sees a license change only once.
            previousCheck = check;
            // Lets registered components, including the GamerServicesComponent added in the
            // constructor, update.
            base.Update(gameTime);
        }


        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // One Deferred batch draws sprites in call order, so each later draw lands on top:
            // board over background, colored text over its black shadow, pause image over the
            // board.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Draw images and fonts for the game
            if (gameState == GameState.Game || gameState == GameState.Pause)
            {
                // Races use background2 behind two boards.
                if(gameType != GameType.Multi)
                {
                spriteBatch.Draw(background, viewportRect, Color.White);
                }
                else
                {
                    spriteBatch.Draw(background2, viewportRect, Color.White);
                }
                // draws grid
                if (gameType == GameType.Multi)
                {
                    // Tile (i, j) sits i tile widths right and j tile heights down from its
                    // board's corner; at 1280x720 player one's race board starts at x 259, y 226,
                    // and player two's at x 691.
                    for (int i = 0; i < grid.size; i++)
                    {
                        for (int j = 0; j < grid.size; j++)
                        {
                            // Each tile's sprite is tinted with its color, so one sprite serves
                            // every color.
                            spriteBatch.Draw(grid.grid[i, j].sprite, new Vector2(i * grid.grid[i, j].sprite.Width + (int)(safeRect.Width * 0.225), j * grid.grid[i, j].sprite.Height + (int)(safeRect.Height * 0.35)), grid.grid[i, j].color);
                        }
                    }

                    for (int i = 0; i < grid2.size; i++)
                    {
                        for (int j = 0; j < grid2.size; j++)
                        {
                            spriteBatch.Draw(grid2.grid[i, j].sprite, new Vector2(i * grid2.grid[i, j].sprite.Width + (int)(safeRect.Width * 0.6), j * grid2.grid[i, j].sprite.Height + (int)(safeRect.Height * 0.35)), grid2.grid[i, j].color);
                        }
                    }
                }
                else
                {
                for (int i = 0; i < grid.size; i++)
                {
                    for (int j = 0; j < grid.size; j++)
                    {
                        // The single board starts at x 432, y 162 on a 1280x720 screen.
                        spriteBatch.Draw(grid.grid[i, j].sprite, new Vector2(i * grid.grid[i, j].sprite.Width + (int)(safeRect.Width * 0.375), j * grid.grid[i, j].sprite.Height + (int)(safeRect.Height * 0.25)), grid.grid[i, j].color);
                    }
                }
                    }
                if (gameType != GameType.Multi)
                {
                    // Shadow first in black, then the same text in red at the same place.
                    spriteBatch.DrawString(smallMenuFont2, "Turn: " + turn + "/" + MAXTURN, new Vector2((int)(safeRect.Width * 0.35), (int)(safeRect.Height * 0.15)), Color.Black);
                    spriteBatch.DrawString(smallMenuFont, "Turn: " + turn + "/" + MAXTURN, new Vector2((int)(safeRect.Width * 0.35), (int)(safeRect.Height * 0.15)), Color.Red);
                }

                // draw player pic and name
                // draw turns
                else
                {
                    // Race layout: each player's turn count sits under their board at y 567, with
                    // gamer picture and name above.
                    spriteBatch.DrawString(menuFont2, "Turn: " + turn + "/" + MAXTURN, new Vector2((int)(safeRect.Width * 0.225), (int)(safeRect.Height * 0.875)), Color.Black);
                spriteBatch.DrawString(menuFont2, "Turn: " + turn2 + "/" + MAXTURN, new Vector2((int)(safeRect.Width * 0.6), (int)(safeRect.Height * 0.875)), Color.Black);
                    spriteBatch.DrawString(menuFont, "Turn: " + turn + "/" + MAXTURN, new Vector2((int)(safeRect.Width * 0.225), (int)(safeRect.Height * 0.875)), Color.Red);
                    spriteBatch.DrawString(menuFont, "Turn: " + turn2 + "/" + MAXTURN, new Vector2((int)(safeRect.Width * 0.6), (int)(safeRect.Height * 0.875)), Color.Red);
                    spriteBatch.Draw(gamerPic1, new Vector2((int)(safeRect.Width * 0.325), (int)(safeRect.Height * 0.1)), Color.White);
                    spriteBatch.Draw(gamerPic2, new Vector2((int)(safeRect.Width * 0.725), (int)(safeRect.Height * 0.1)), Color.White);
                    // The name sits directly below the picture by adding the picture's height.
                    spriteBatch.DrawString(font, p1name, new Vector2((int)(safeRect.Width * 0.325), (int)(safeRect.Height * 0.1) + gamerPic1.Height), Color.Red);
                    spriteBatch.DrawString(font, p2name, new Vector2((int)(safeRect.Width * 0.725), (int)(safeRect.Height * 0.1) + gamerPic2.Height), Color.Red);
                }

                // draw end color
                if (gameType == GameType.Color)
                {
                    // Centered on 0.70 of the safe width, x 806, using the width of the fixed
                    // sample "End on: Yellow", so the position does not shift with the goal
                    // color's name.
                    spriteBatch.DrawString(smallMenuFont2, "End On: " + fColor, new Vector2((int)(safeRect.Width * 0.70) - smallMenuFont.MeasureString("End on: Yellow").X / 2, (int)(safeRect.Height * 0.15)), Color.Black);
                    spriteBatch.DrawString(smallMenuFont, "End On: " + fColor, new Vector2((int)(safeRect.Width * 0.70) - smallMenuFont.MeasureString("End on: Yellow").X / 2, (int)(safeRect.Height * 0.15)), Color.Red);
                }
                // draw time left
                if (gameType == GameType.Timed || gameType == GameType.Multi)
                {
                    if (gameType == GameType.Timed)
                    {
                        // The fixed sample "Time Left: 00" keeps the text from shifting as the
                        // count changes.
                        spriteBatch.DrawString(smallMenuFont2, "Time Left: " + timeLeft, new Vector2((int)(safeRect.Width * 0.70) - smallMenuFont.MeasureString("Time Left: 00").X / 2, (int)(safeRect.Height * 0.15)), Color.Black);
                        spriteBatch.DrawString(smallMenuFont, "Time Left: " + timeLeft, new Vector2((int)(safeRect.Width * 0.70) - smallMenuFont.MeasureString("Time Left: 00").X / 2, (int)(safeRect.Height * 0.15)), Color.Red);
                    }
                    else
                    {
                        // In a race the shared clock sits higher, at 0.55 of the safe width
                        // between the two boards.
                        spriteBatch.DrawString(smallMenuFont2, "Time Left: " + timeLeft, new Vector2((int)(safeRect.Width * 0.55) - smallMenuFont.MeasureString("Time Left: 00").X / 2, (int)(safeRect.Height * 0.1)), Color.Black);
                        spriteBatch.DrawString(smallMenuFont, "Time Left: " + timeLeft, new Vector2((int)(safeRect.Width * 0.55) - smallMenuFont.MeasureString("Time Left: 00").X / 2, (int)(safeRect.Height * 0.1)), Color.Red);
                    }
                }

                // Draw Pause Menu
                if (gameState == GameState.Pause)
                {
                    // The pause image goes over the game screen from the top-left corner, with the
                    // pause menu drawn on top.
                    spriteBatch.Draw(pause, new Vector2(0, 0), Color.White);

                    //Animating
                    double time = gameTime.ElapsedGameTime.TotalSeconds * 4;
                    float delta = 0.00f;
                    double time2 = gameTime.TotalGameTime.TotalSeconds;
                    float pulsate = (float)Math.Sin(time2 * 6) + 1;

                    // Draw each menu item
                    for (int i = 0; i < Menu.Length; i++)
                    {
                        if (Menu[i].Selected)
                        {
                            delta = System.Math.Min(delta + (float)time, 1.0f);

                            Menu[i].Color = Color.Red;
                        }
                        else
                        {
                            // After the selected item, the next unselected one drops delta back to
                            // 0, so unselected items draw at scale 1.
                            delta = System.Math.Max(delta - (float)time, 0.0f);

                            Menu[i].Color = Color.Yellow;
                        }

                        // Add in scale of menu selection
                        float scale = 1.0f + (pulsate * 0.5f * delta);
                        // Black shadow with font2, then the item color with font, sharing origin
                        // and scale so the two stay aligned.
                        spriteBatch.DrawString(Menu[i].font2, Menu[i].Text, Menu[i].position, Color.Black, 0.0f, Menu[i].Origin, scale, SpriteEffects.None, 0);
                        spriteBatch.DrawString(Menu[i].font, Menu[i].Text, Menu[i].position, Menu[i].Color, 0.0f, Menu[i].Origin, scale, SpriteEffects.None, 0);
                    }
                }
            }
            // Draw Menu Screens
            if (gameState != GameState.Pause)
            {
                // Every state but Pause passes here; Game has no background branch, so the board
                // drawn above stays and only the menu loop runs.
                if (gameState == GameState.Title)
                {
                    spriteBatch.Draw(title, viewportRect, Color.White);
                }
                else if (gameState == GameState.Instruct)
                {
                    spriteBatch.Draw(instruct, viewportRect, Color.White);
                }
                else if (gameState == GameState.Trial)
                {
                    spriteBatch.Draw(trial, viewportRect, Color.White);
                }
                else if (gameState == GameState.mainMenu)
                {
                    spriteBatch.Draw(title, viewportRect, Color.White);
                }
                else if (gameState == GameState.Win)
                {
                    spriteBatch.Draw(win, viewportRect, Color.White);
                }
                else if (gameState == GameState.Lose)
                {
                    spriteBatch.Draw(lose, viewportRect, Color.White);
                }
                else if (gameState == GameState.GetP2)
                {
                    spriteBatch.Draw(get2, viewportRect, Color.White);
                }
                else if (gameState == GameState.P1Win)
                {
                    spriteBatch.Draw(p1Win, viewportRect, Color.White);
                }
                else if (gameState == GameState.P2Win)
                {
                    spriteBatch.Draw(p2Win, viewportRect, Color.White);
                }
                else if (gameState == GameState.Credits)
                {
                    spriteBatch.Draw(credits, viewportRect, Color.White);
                }

                // draw instructions
                if (gameState == GameState.Instruct)
                {
                    // Shadow and current slide share one position, x 480 and y 42 for a 1152 by
                    // 648 safe size, with the slide drawn on top.
                    spriteBatch.Draw(shadow, new Vector2((int)(safeRect.Width / 2.4), (int)(safeRect.Height / 15.26)), Color.White);
                    spriteBatch.Draw(trialImages[instructTimeCount], new Vector2((int)(safeRect.Width / 2.4), (int)(safeRect.Height / 15.26)), Color.White);
                }

                //Animate Text
                double time = gameTime.ElapsedGameTime.TotalSeconds * 4;
                float delta = 0.00f;
                double time2 = gameTime.TotalGameTime.TotalSeconds;
                // Same pulse as the pause menu at half the growth, so the selected item peaks near
                // 1.033 at 60 frames a second.
                float pulsate = (float)Math.Sin(time2 * 6) + 1;

                // Draw each menu item
                for (int i = 0; i < Menu.Length; i++)
                {
                    if (Menu[i].Selected)
                    {
                        delta = System.Math.Min(delta + (float)time, 1.0f);

                        Menu[i].Color = Color.Red;
                    }
                    else
                    {
                        delta = System.Math.Max(delta - (float)time, 0.0f);

                        Menu[i].Color = Color.Yellow;
                    }

                    // Draw the scaled menu with shadow
                    float scale = 1.0f + (pulsate * 0.25f * delta);
                    spriteBatch.DrawString(Menu[i].font2, Menu[i].Text, Menu[i].position, Color.Black, 0.0f, Menu[i].Origin, scale, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Menu[i].font, Menu[i].Text, Menu[i].position, Menu[i].Color, 0.0f, Menu[i].Origin, scale, SpriteEffects.None, 0);
                }
            }

            // End submits the batch; base.Draw then draws the registered components.
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
