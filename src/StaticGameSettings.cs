/*
 * Holds static settings and values that live for one run and are passed between scenes: replay
 * flags, scene build indexes, file names and the last clear state and score. DataFolder and
 * ReplayFolder build the per-user folders under the home directory and create them on every call,
 * so callers can write into the returned paths straight away.
 */
using System.IO;
using System;

// Static configuration for each play session
public static class StaticGameSettings {

    // Replay-related settings    
    public static bool AttractMode = false;
    public static bool SkipTitleScreen = false;
    public static bool IsReplaying = false;
    public static string ReplayToLoad = string.Empty;

    // Scene index
    public const int SceneNumber_MireRelLogo = 0;
    public const int SceneNumber_MainMenu = 1;
    public const int SceneNumber_Credits = 2;
    public const int SceneNumber_Game = 3;
    public const int SceneNumber_SaveReplay = 4;
    public const int SceneNumber_Dojo = 5;

    // Save data file name
    public const string SaveDataFilename = "pandaGO.data";
    public const string ReplayFileExtension = ".rep";

    // Data passed between game scenes
    public enum ClearStateEnum { DidNotClear, NormalEnding, TrueEnding };
    public static ClearStateEnum ClearState = ClearStateEnum.DidNotClear;
    public static int PlayerScore = 0;

    // Get file path
    public static string DataFolder() {
        string path;
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor
            || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer) {
            // On macOS, both in the editor and in builds, data goes under the Documents folder of
            // the home directory.
            path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Documents/";
        } else {
            path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/";
        }
        // The folder is named from Unity's company and product names, so each product keeps its
        // own save files.
        path += UnityEngine.Application.companyName + "/" + UnityEngine.Application.productName + "/";
        // Creates every missing folder on the path, and leaves it alone if it exists.
        Directory.CreateDirectory(path);
        return path;
    }
    public static string ReplayFolder() {
        // Builds on DataFolder, so both folders exist after this returns.
        string path = DataFolder() + "Replay/";
        Directory.CreateDirectory(path);
        return path;
    }

}
