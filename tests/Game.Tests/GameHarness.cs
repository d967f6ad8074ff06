using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BrataRen.Framework.Bridge;
using Host;
using MenuSystem;
using UnityEngine;

/// <summary>
/// Starts the game the way the host does (Scenes.LoadGame) in a fresh data folder and drives it with the host's commands.
/// Tests that use it belong to [Collection("Engine")].
/// </summary>
public sealed class GameHarness : IDisposable
{
    public readonly string DataDir;
    public readonly CommandRunner Commands;
    public readonly StringWriter Output = new StringWriter();

    private GameHarness()
    {
        ResetApp();
        DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Commands = new CommandRunner(Output);
    }

    /// <summary>
    /// Resets the engine and runs the game until the main menu is up.
    /// </summary>
    public static GameHarness StartGame()
    {
        GameHarness harness = new GameHarness();
        harness.Load();
        return harness;
    }

    /// <summary>
    /// Closes the game and starts it again on the same save data, as a player reopening the app.
    /// </summary>
    public void Restart()
    {
        EngineLoop.Quit();
        ResetApp();
        Load();
    }

    /// <summary>
    /// What a new process starts without: the engine's state and the game's static event handlers (a menu destroyed while
    /// showing, such as the end screen, keeps its EventBridge handlers, and the next game's publish would reach them first;
    /// the last game's ad adapter stays hooked to the ad SDK's static events).
    /// </summary>
    private static void ResetApp()
    {
        if (GameServices.GetAdvertising() != null)
        {
            GameServices.GetAdvertising().Destroy();
        }
        EngineLoop.Reset();
        object handlers = typeof(EventBridge<GameEvent>).GetField("_handlers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        ((System.Collections.IDictionary)handlers).Clear();
    }

    private void Load()
    {
        Scenes.LoadGame(DataDir);
        if (!Commands.WaitForMenu(MenuType.Main, 10))
        {
            throw new InvalidOperationException("the main menu did not come up:\n" + string.Join("\n", EngineLoop.LogLines));
        }
    }

    public static GameHarness StartEditor()
    {
        GameHarness harness = new GameHarness();
        Scenes.LoadEditor(harness.DataDir);
        harness.Commands.RunFrames(CommandRunner.FramesAfterCommand);
        return harness;
    }

    public void Click(string button) { Commands.Click(button); }
    public void Tap(float x, float y) { Commands.Tap(x, y); }
    public void Key(KeyCode key) { Commands.Key(key); }
    public void Wait(float seconds) { Commands.Wait(seconds); }
    public string Screen() { return Commands.ReadScreen(); }

    public void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }

    public static string Point(float x, float y)
    {
        return Math.Round(x, 2).ToString("0.00") + "," + Math.Round(y, 2).ToString("0.00");
    }

    /// <summary>
    /// The active Piece children of an object, by pool key and local position (two decimals), in child order.
    /// </summary>
    public static List<string> PiecesOf(GameObject parent)
    {
        List<string> pieces = new List<string>();
        foreach (Transform child in parent.transform)
        {
            Piece piece = child.GetComponent<Piece>();
            if (piece != null && child.gameObject.activeSelf)
            {
                pieces.Add((piece.PieceType == PieceType.PIECE ? "piece" : "target") + piece.PieceId + " " + Point(child.localPosition.x, child.localPosition.y));
            }
        }
        return pieces;
    }
}
