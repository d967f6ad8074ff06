// Stand-in for the device and the engine's event system: typed commands become the touches, keys, pauses and frames a
// player's device would give the engine, and `screen` reads back what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MenuSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class CommandRunner
    {
        /// <summary>
        /// Frames run after each command, so what it started gets going (0.1 s).
        /// </summary>
        public const int FramesAfterCommand = 5;

        private readonly TextWriter output;
        private Vector3 mouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        private bool mouseHeld;
        private GameObject pressed;

        public CommandRunner(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>
        /// Runs one typed command; false on quit. A failure is written out, as the engine logs an exception and goes on.
        /// </summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            string argument = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : null;
            try
            {
                switch (words[0])
                {
                    case "click": Click(argument); break;
                    case "tap": Tap(Number(words, 1), Number(words, 2)); break;
                    case "key": Key(KeyName(argument)); break;
                    case "back": Key(KeyCode.Escape); break;
                    case "wait": Wait(Number(words, 1)); break;
                    case "pause": Pause(true); break;
                    case "resume": Pause(false); break;
                    case "screen": output.Write(ReadScreen()); break;
                    case "down":
                        if (words.Length == 3)
                        {
                            Down(Number(words, 1), Number(words, 2));
                        }
                        else
                        {
                            Down(argument);
                        }
                        break;
                    case "move": Move(Number(words, 1), Number(words, 2)); break;
                    case "up": Up(); break;
                    case "quit": EngineLoop.Quit(); return false;
                    default: output.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (CommandException exception)
            {
                output.WriteLine("error: " + exception.Message);
            }
            catch (Exception exception)
            {
                output.WriteLine("error: " + exception);
            }
            return true;
        }

        public void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame();
            }
        }

        /// <summary>
        /// Runs frames until the MenuManager has finished presenting the menu of that type.
        /// </summary>
        public bool WaitForMenu(MenuType type, float maxSeconds)
        {
            for (float time = 0; time < maxSeconds; time += EngineLoop.FrameTime)
            {
                MenuManager menuManager = Active<MenuManager>().FirstOrDefault();
                if (menuManager != null && menuManager.activeMenu != null && menuManager.activeMenu.type == type && !menuManager.isPresenting)
                {
                    return true;
                }
                EngineLoop.Frame();
            }
            return false;
        }

        /// <summary>
        /// Invokes the active, interactable Button of that GameObject name in the top menu (a popup covers the menus under it)
        /// or outside the menus.
        /// </summary>
        public void Click(string name)
        {
            Menu top = TopMenu();
            Button button = (top != null ? top.GetComponentsInChildren<Button>() : new Button[0])
                .Concat(Active<Button>().Where(b => b.gameObject.GetComponentInParent<Menu>() == null))
                .FirstOrDefault(b => b.gameObject.name == name);
            if (button == null)
            {
                throw new CommandException("no active button " + name);
            }
            if (!button.interactable)
            {
                throw new CommandException("button " + name + " is not interactable");
            }
            button.onClick.Invoke();
            RunFrames(FramesAfterCommand);
        }

        /// <summary>
        /// A touch at a world point: down for one frame, up the next.
        /// </summary>
        public void Tap(float x, float y)
        {
            mouse = WorldToScreen(x, y);
            Input.SetMouse(mouse, true);
            EngineLoop.Frame();
            Input.SetMouse(mouse, false);
            mouseHeld = false;
            RunFrames(1 + FramesAfterCommand);
        }

        public void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineLoop.Frame();
            Input.SetKey(key, false);
            RunFrames(1 + FramesAfterCommand);
        }

        public void Wait(float seconds)
        {
            EngineLoop.Run(seconds);
        }

        public void Pause(bool paused)
        {
            EngineLoop.SetApplicationPause(paused);
            RunFrames(FramesAfterCommand);
        }

        /// <summary>
        /// Pointer down on a palette button, named by the prefab it makes, or on another pointer-down target by GameObject
        /// name (the mode selector); held until `up`.
        /// </summary>
        public void Down(string name)
        {
            IPointerDownHandler handler = Active<IPointerDownHandler>().FirstOrDefault(h =>
                ((Component)h).gameObject.name == name || (h is PieceButton && ((PieceButton)h).prefab != null && ((PieceButton)h).prefab.name == name));
            if (handler == null)
            {
                throw new CommandException("no active pointer-down target " + name);
            }
            pressed = ((Component)handler).gameObject;
            mouseHeld = true;
            Input.SetMouse(mouse, true);
            handler.OnPointerDown(new PointerEventData(null));
            RunFrames(FramesAfterCommand);
        }

        /// <summary>
        /// Pointer down at a world point, held until `up`.
        /// </summary>
        public void Down(float x, float y)
        {
            mouse = WorldToScreen(x, y);
            mouseHeld = true;
            Input.SetMouse(mouse, true);
            RunFrames(FramesAfterCommand);
        }

        public void Move(float x, float y)
        {
            mouse = WorldToScreen(x, y);
            Input.SetMouse(mouse, mouseHeld);
            RunFrames(FramesAfterCommand);
        }

        /// <summary>
        /// Releases the pointer; what `down <name>` pressed gets its pointer-up, as the event system sends it.
        /// </summary>
        public void Up()
        {
            mouseHeld = false;
            Input.SetMouse(mouse, false);
            IPointerUpHandler handler = pressed != null && pressed.activeInHierarchy ? pressed.GetComponent<IPointerUpHandler>() : null;
            pressed = null;
            if (handler != null)
            {
                handler.OnPointerUp(new PointerEventData(null));
            }
            RunFrames(FramesAfterCommand);
        }

        /// <summary>
        /// The top menu with its visible texts and buttons, the menus showing under it, the editor's palette, the camera and
        /// the world's objects (pooled objects and bodies outside the menus).
        /// </summary>
        public string ReadScreen()
        {
            StringBuilder text = new StringBuilder();
            Menu top = TopMenu();
            text.AppendLine("menu: " + (top != null ? top.type + " (" + top.GetType().Name + ")" : "none"));
            if (top != null)
            {
                foreach (Text label in top.GetComponentsInChildren<Text>())
                {
                    text.AppendLine("  text " + label.gameObject.name + ": \"" + label.text + "\"");
                }
                foreach (Button button in top.GetComponentsInChildren<Button>())
                {
                    text.AppendLine("  button " + button.gameObject.name + (button.interactable ? "" : " (not interactable)"));
                }
            }
            foreach (Menu menu in Active<Menu>().Where(m => m != top))
            {
                text.AppendLine("under it: " + menu.type + " (" + menu.GetType().Name + ")");
            }
            foreach (PieceButton button in Active<PieceButton>())
            {
                text.AppendLine("  palette " + (button.prefab != null ? button.prefab.name : button.gameObject.name));
            }
            if (Camera.main != null)
            {
                text.AppendLine("camera " + Pair(Camera.main.transform.position.x, Camera.main.transform.position.y));
            }
            text.AppendLine("world:");
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (root.GetComponent(typeof(MenuManager)) == null)
                {
                    AppendWorld(text, root.transform);
                }
            }
            return text.ToString();
        }

        private static void AppendWorld(StringBuilder text, Transform transform)
        {
            if (!transform.gameObject.activeInHierarchy)
            {
                return;
            }
            // GetComponent(Type) does not complete placeholders, as GetComponent<T> does.
            if (transform.gameObject.GetComponent(typeof(PooledObject)) != null || transform.gameObject.GetComponent(typeof(Rigidbody2D)) != null)
            {
                text.AppendLine("  " + transform.gameObject.name + " " + Pair(transform.position.x, transform.position.y) + " scale "
                    + Pair(transform.localScale.x, transform.localScale.y) + " rot " + transform.localEulerAngles.z.ToString("0.##", CultureInfo.InvariantCulture));
                return;
            }
            foreach (Transform child in transform)
            {
                AppendWorld(text, child);
            }
        }

        private static string Pair(float x, float y)
        {
            return "(" + x.ToString("0.##", CultureInfo.InvariantCulture) + ", " + y.ToString("0.##", CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>
        /// The inverse of Camera.main.ScreenToWorldPoint, which is linear for the orthographic camera.
        /// </summary>
        private static Vector3 WorldToScreen(float x, float y)
        {
            Vector3 origin = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
            Vector3 corner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
            return new Vector3((x - origin.x) / (corner.x - origin.x) * Screen.width, (y - origin.y) / (corner.y - origin.y) * Screen.height, 0);
        }

        private static float Number(string[] words, int index)
        {
            float number;
            if (index >= words.Length || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new CommandException("a number is missing");
            }
            return number;
        }

        private static KeyCode KeyName(string name)
        {
            KeyCode key;
            if (name == null || !Enum.TryParse(name, true, out key))
            {
                throw new CommandException("no KeyCode " + name);
            }
            return key;
        }

        private static Menu TopMenu()
        {
            MenuManager menuManager = Active<MenuManager>().FirstOrDefault();
            return menuManager != null ? menuManager.activeMenu : null;
        }

        /// <summary>
        /// The components of type T on active objects, in scene order.
        /// </summary>
        private static IEnumerable<T> Active<T>()
        {
            return EngineLoop.Roots.SelectMany(root => root.GetComponentsInChildren<T>());
        }
    }

    /// <summary>
    /// A command that cannot be carried out (no such button, a bad number).
    /// </summary>
    public class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
