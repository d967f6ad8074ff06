// Stand-in for the device and the engine's event system: typed commands become the touches, keys, pauses and frames a
// player's device would give the engine, and `screen` reads back what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
        private Vector3 mouse;
        private bool mouseHeld;

        public CommandRunner(TextWriter output)
        {
            this.output = output;
            mouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }

        /// <summary>
        /// Runs one typed command. Returns false on quit. A failing command or a throw from the game is written out, as the
        /// engine logs an exception and goes on.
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
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), argument, true)); break;
                    case "back": Key(KeyCode.Escape); break;
                    case "wait": Wait(Number(words, 1)); break;
                    case "pause": Pause(true); break;
                    case "resume": Pause(false); break;
                    case "screen": output.Write(ReadScreen()); break;
                    case "down":
                        if (words.Length == 3) { Down(Number(words, 1), Number(words, 2)); } else { Down(argument); }
                        break;
                    case "move": Move(Number(words, 1), Number(words, 2)); break;
                    case "up": Up(); break;
                    case "quit": EngineLoop.Quit(); return false;
                    default: output.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception exception)
            {
                output.WriteLine("error: " + exception);
            }
            return !EngineLoop.QuitRequested;
        }

        public void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame();
            }
        }

        /// <summary>
        /// Runs frames until the MenuManager shows the menu of that type and has finished presenting it.
        /// </summary>
        public bool WaitForMenu(MenuType type, float maxSeconds)
        {
            for (float time = 0; time < maxSeconds; time += EngineLoop.FrameTime)
            {
                MenuManager menuManager = FindActive<MenuManager>();
                if (menuManager != null && menuManager.activeMenu != null && menuManager.activeMenu.type == type && !menuManager.isPresenting)
                {
                    return true;
                }
                EngineLoop.Frame();
            }
            return false;
        }

        /// <summary>
        /// Invokes the onClick of the active, interactable Button of that GameObject name; the top menu is searched first.
        /// </summary>
        public void Click(string name)
        {
            Button button = FindByName<Button>(name);
            if (button == null)
            {
                throw new InvalidOperationException("no active button " + name);
            }
            if (!button.interactable)
            {
                throw new InvalidOperationException("button " + name + " is not interactable");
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
            EngineLoop.Frame();
            mouseHeld = false;
            RunFrames(FramesAfterCommand);
        }

        public void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineLoop.Frame();
            Input.SetKey(key, false);
            EngineLoop.Frame();
            RunFrames(FramesAfterCommand);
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
        /// Pointer down on a palette button, found by its GameObject name or by the name of the prefab it spawns; the pointer
        /// stays held until `up`.
        /// </summary>
        public void Down(string name)
        {
            IPointerDownHandler handler = null;
            foreach (GameObject gameObject in ActiveObjects())
            {
                PieceButton pieceButton = gameObject.GetComponent<PieceButton>();
                if (gameObject.name == name || (pieceButton != null && pieceButton.prefab != null && pieceButton.prefab.name == name))
                {
                    handler = gameObject.GetComponent<IPointerDownHandler>();
                    if (handler != null)
                    {
                        break;
                    }
                }
            }
            if (handler == null)
            {
                throw new InvalidOperationException("no active pointer-down target " + name);
            }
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

        public void Up()
        {
            mouseHeld = false;
            Input.SetMouse(mouse, false);
            RunFrames(FramesAfterCommand);
        }

        /// <summary>
        /// The top menu with its visible texts and buttons, the other menus still showing, and the world's objects with positions.
        /// </summary>
        public string ReadScreen()
        {
            StringBuilder text = new StringBuilder();
            MenuManager menuManager = FindActive<MenuManager>();
            if (menuManager != null && menuManager.activeMenu != null)
            {
                Menu top = menuManager.activeMenu;
                text.AppendLine("menu: " + top.type + " (" + top.GetType().Name + ")");
                AppendControls(text, top.gameObject);
                foreach (Menu menu in menuManager.GetComponentsInChildren<Menu>())
                {
                    if (menu != top)
                    {
                        text.AppendLine("under it: " + menu.type + " (" + menu.GetType().Name + ")");
                    }
                }
            }
            else
            {
                text.AppendLine("menu: none");
            }
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (root.activeInHierarchy)
                {
                    AppendPalette(text, root);
                }
            }
            if (Camera.main != null)
            {
                text.AppendLine("camera " + Position(Camera.main.transform));
            }
            text.AppendLine("world:");
            foreach (GameObject root in EngineLoop.Roots)
            {
                AppendWorld(text, root.transform);
            }
            return text.ToString();
        }

        private void AppendControls(StringBuilder text, GameObject menu)
        {
            foreach (Text label in menu.GetComponentsInChildren<Text>())
            {
                text.AppendLine("  text " + label.gameObject.name + ": \"" + label.text + "\"");
            }
            foreach (Button button in menu.GetComponentsInChildren<Button>())
            {
                text.AppendLine("  button " + button.gameObject.name + (button.interactable ? "" : " (not interactable)"));
            }
        }

        /// <summary>
        /// The editor's palette buttons, by the prefab each one spawns.
        /// </summary>
        private void AppendPalette(StringBuilder text, GameObject root)
        {
            foreach (PieceButton button in root.GetComponentsInChildren<PieceButton>())
            {
                text.AppendLine("  palette " + (button.prefab != null ? button.prefab.name : button.gameObject.name));
            }
        }

        /// <summary>
        /// Pooled objects and bodies (pieces, targets, stars, rulers, ground) with their world position, scale and rotation.
        /// </summary>
        private void AppendWorld(StringBuilder text, Transform transform)
        {
            if (!transform.gameObject.activeInHierarchy)
            {
                return;
            }
            if (transform.GetComponent<PooledObject>() != null || transform.GetComponent<Rigidbody2D>() != null)
            {
                text.AppendLine("  " + transform.gameObject.name + " " + Position(transform) + " scale " + Pair(transform.localScale.x, transform.localScale.y)
                    + " rot " + transform.localEulerAngles.z.ToString("0.##", CultureInfo.InvariantCulture));
                return;
            }
            foreach (Transform child in transform)
            {
                AppendWorld(text, child);
            }
        }

        private static string Position(Transform transform)
        {
            return Pair(transform.position.x, transform.position.y);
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
            Camera camera = Camera.main;
            Vector3 origin = camera.ScreenToWorldPoint(new Vector3(0, 0, 0));
            Vector3 corner = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
            return new Vector3((x - origin.x) / (corner.x - origin.x) * Screen.width, (y - origin.y) / (corner.y - origin.y) * Screen.height, 0);
        }

        private static float Number(string[] words, int index)
        {
            if (index >= words.Length)
            {
                throw new ArgumentException("missing number");
            }
            return float.Parse(words[index], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The named component on an active object: under the top menu first, then anywhere in the scene.
        /// </summary>
        private static T FindByName<T>(string name) where T : Component
        {
            MenuManager menuManager = FindActive<MenuManager>();
            if (menuManager != null && menuManager.activeMenu != null)
            {
                foreach (T component in menuManager.activeMenu.GetComponentsInChildren<T>())
                {
                    if (component.gameObject.name == name)
                    {
                        return component;
                    }
                }
            }
            foreach (GameObject gameObject in ActiveObjects())
            {
                T component = gameObject.GetComponent<T>();
                if (gameObject.name == name && component != null)
                {
                    return component;
                }
            }
            return null;
        }

        private static T FindActive<T>() where T : Component
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (root.activeInHierarchy)
                {
                    T component = root.GetComponentInChildren<T>();
                    if (component != null)
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        private static IEnumerable<GameObject> ActiveObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in EngineLoop.Roots)
            {
                Collect(root.transform, found);
            }
            return found;
        }

        private static void Collect(Transform transform, List<GameObject> found)
        {
            if (!transform.gameObject.activeInHierarchy)
            {
                return;
            }
            found.Add(transform.gameObject);
            foreach (Transform child in transform)
            {
                Collect(child, found);
            }
        }
    }
}
