// Stand-in for Xbox 360 controllers, which this machine lacks: SDL virtual game controllers,
// attached inside the game's process, so that MonoGame's own GamePad reads them as it reads real
// pads. Its Main starts the real Game1 with two of them and presses their buttons from typed lines,
// one press a line: the controller's number, then a button, such as "1 start" or "2 x".
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;

namespace Flood
{
    public class VirtualControllers
    {
        /// <summary>
        /// SDL's virtual game controller button numbers, by the names a player types.
        /// </summary>
        public static readonly Dictionary<string, int> Buttons = new Dictionary<string, int>
        {
            { "a", 0 }, { "b", 1 }, { "x", 2 }, { "y", 3 }, { "back", 4 }, { "start", 6 },
            { "lb", 9 }, { "rb", 10 }, { "up", 11 }, { "down", 12 }
        };

        readonly IntPtr[] joysticks;

        static VirtualControllers()
        {
            // The same SDL instance that MonoGame loaded from its runtimes folder.
            NativeLibrary.SetDllImportResolver(typeof(VirtualControllers).Assembly,
                (name, assembly, path) => NativeLibrary.Load("libSDL2-2.0.so.0", typeof(Game).Assembly, null));
        }

        /// <summary>
        /// Attaches count controllers; SDL is up once the Game is constructed.
        /// </summary>
        public VirtualControllers(int count)
        {
            joysticks = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                joysticks[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            }
        }

        /// <summary>
        /// Holds down or lets go one button of controller number pad, counted from 1.
        /// </summary>
        public void Set(int pad, string button, bool down)
        {
            SDL_JoystickSetVirtualButton(joysticks[pad - 1], Buttons[button], (byte)(down ? 1 : 0));
        }

        /// <summary>
        /// Holds the button a typed line names long enough for a frame to see it down, then lets
        /// it go, so that one line is one fresh press.
        /// </summary>
        public void Type(string line)
        {
            string[] words = line.ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int pad;
            if (words.Length != 2 || !int.TryParse(words[0], out pad) || pad < 1 || pad > joysticks.Length || !Buttons.ContainsKey(words[1]))
            {
                Console.WriteLine("Type a controller, 1 to " + joysticks.Length + ", then one of: " + string.Join(", ", Buttons.Keys));
                return;
            }
            Set(pad, words[1], true);
            Thread.Sleep(200);
            Set(pad, words[1], false);
            Thread.Sleep(200);
        }

        static void Main()
        {
            using (Game1 game = new Game1())
            {
                VirtualControllers pads = new VirtualControllers(2);
                Thread typing = new Thread(() =>
                {
                    string line;
                    while ((line = Console.ReadLine()) != null)
                    {
                        pads.Type(line);
                    }
                });
                typing.IsBackground = true;
                typing.Start();
                game.Run();
            }
        }

        [DllImport("SDL2")]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport("SDL2")]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport("SDL2")]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    }
}
