/*
 * Keeps one lazily loaded settings-and-progress record and persists it as a binary file in the
 * data folder. The first read of Instance calls LoadFromFile, which deserializes the file through
 * a binder that accepts only this class and its score entries, or, when the file is missing,
 * builds defaults and writes them at once. Callers change the public fields on Instance and then
 * call SaveToFile, which serializes that same static instance to the same path.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Marked serializable so BinaryFormatter can write all its fields, private ones included, to the
/// save file.
/// </summary>
[Serializable]
public class SaveData {

    /// <summary>
    /// Name given to every seeded high score entry after the first.
    /// </summary>
    public const string DefaultName = "Panda";

    // Values of Difficulty
    public static class DifficultyLevel {
        /// <summary>
        /// Stored in Difficulty and in each HighScoreEntry.difficulty as a plain int.
        /// </summary>
        public const int Casual = 0;
        public const int Hardcore = 1;
    }

    // Instance
	private static SaveData instance = null;
	/// <summary>
	/// Reading this can touch the disk, since the first access loads or creates the save file.
	/// </summary>
	public static SaveData Instance {
		get {
            // Load data if not already loaded
            if (instance == null) {
                // Sets instance as a side effect; if the file exists but cannot be opened,
                // instance keeps its prior value.
                LoadFromFile();
            }
			return instance;
		}
	}

    // Data
    public bool RewindEnabled;
    public int Difficulty;
    public bool PracticeMode;
    int practiceLevel;
    /// <summary>
    /// The setter clamps the value to levels that have been entered; it reads LevelsEntered, so
    /// that array must hold at least six entries.
    /// </summary>
    public int PracticeLevel { // wrapping property
        get {
            return practiceLevel;
        }
        set {
            practiceLevel = value;
            // Level 1 is always open; each entered level at index i (1 to 5) unlocks level i + 1.
            int unlockedLevel = 1;
            for (int i = 1; i < 6; ++i) {
                if (LevelsEntered[i]) {
                    unlockedLevel = i + 1;
                }
            }
            // Values below 1 wrap to the highest unlocked level, and values above it wrap to 1, so
            // stepping down from 1 or up past the top cycles. With indexes 0 to 2 entered,
            // unlocked is 3: setting 0 gives 3 and setting 4 gives 1.
            if (practiceLevel < 1) {
                practiceLevel = unlockedLevel;
            }
            if (practiceLevel > unlockedLevel) {
                practiceLevel = 1;
            }
        }
    }
    float musicVolume;
    public float MusicVolume {
        get {
            return musicVolume;
        }
        set {
            musicVolume = value;
        }
    }
    float sfxVolume;
    public float SFXVolume {
        get {
            return sfxVolume;
        }
        set {
            sfxVolume = value;
        }
    }
    public bool VibrateGamepad;
    public int LanguageIndex;
    /// <summary>
    /// Six entries, one per level; Reset marks only index 0 as entered.
    /// </summary>
    public bool[] LevelsEntered;
    /// <summary>
    /// Eighteen entries, all cleared to false by Reset.
    /// </summary>
    public bool[] DojoCoursesCleared;
    [Serializable]
    public struct HighScoreEntry {
        public string name;
        public int score;
        public bool rewind;
        public int difficulty;
    }
    /// <summary>
    /// Ten entries, seeded by Reset in descending score order.
    /// </summary>
    public HighScoreEntry[] HighScores;
    public int NextHintToShow;

    // Reset each variable to a default value
    public void Reset() {
        // Graphics / Gameplay
        RewindEnabled = true;
        Difficulty = DifficultyLevel.Casual;
        PracticeMode = false;
        practiceLevel = 1;

        // Audio
        musicVolume = 1.0f;
        sfxVolume = 1.0f;

        // Input
        VibrateGamepad = true;

        // Language
        LanguageIndex = 0;

        // Levels gone through
        LevelsEntered = new bool[6];
        // Only the first level starts as entered, which gives PracticeLevel an unlocked range of
        // just 1.
        for (int i = 0; i < 6; ++i) {
            LevelsEntered[i] = (i == 0);
        }
        DojoCoursesCleared = new bool[18];
        for (int i = 0; i < 18; ++i) {
            DojoCoursesCleared[i] = false;
        }

        // High scores
        HighScores = new HighScoreEntry[10];
        // Slot 0 holds the top seeded score of 1000000, played on Hardcore without rewind.
        HighScoreEntry entry = new HighScoreEntry();
        entry.name = "DorteDex";
        entry.score = 1000000;
        entry.rewind = false;
        entry.difficulty = DifficultyLevel.Hardcore;
        HighScores[0] = entry;
        for (int i = 1; i < 10; ++i) {
            entry = new HighScoreEntry();
            entry.name = DefaultName;
            // Slots 1 to 9 get 9000 down to 1000 in steps of 1000, e.g. slot 3 gets 10000 - 3000 =
            // 7000.
            entry.score = 10000 - i * 1000;
            entry.rewind = (i % 2 == 1);
            // Odd slots end up Casual with rewind and even slots Hardcore without, e.g. slot 1
            // gets (1 + 1) % 2 = 0, Casual.
            entry.difficulty = (i + 1) % 2;
            HighScores[i] = entry;
        }

        // Tips show on save data creation
        NextHintToShow = -1;
    }

    // Constructor
    SaveData() {
        // The constructor is private, so new records come only from LoadFromFile.
        Reset();
    }

    // Restricts deserialization to the save data types
    sealed class SaveDataBinder : SerializationBinder {
        /// <summary>
        /// Resolves each type name found in the stream; only the record, its entry struct and the
        /// entry array are allowed.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName) {
            if (typeName == typeof(SaveData).FullName) {
                return typeof(SaveData);
            }
            if (typeName == typeof(HighScoreEntry).FullName) {
                return typeof(HighScoreEntry);
            }
            if (typeName == typeof(HighScoreEntry[]).FullName) {
                return typeof(HighScoreEntry[]);
            }
            // Any other type aborts deserialization, and LoadFromFile catches and logs this as a
            // serialization failure.
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    // Load data
	public static void LoadFromFile() {
        Stream reader = null;

        // Try to read the file
        string path = StaticGameSettings.DataFolder() + StaticGameSettings.SaveDataFilename;
        try {
            reader = new FileStream(path, FileMode.Open);
        } catch (Exception except) {
            // Only a missing file creates and writes default data; any other open error is just
            // logged.
            if (except is System.IO.IsolatedStorage.IsolatedStorageException || except is System.IO.FileNotFoundException) {
                // If data file not found, create one and save on close
                instance = new SaveData();
                SaveToFile();
            } else {
                Debug.LogError("Exception when reading save data: " + except.ToString());
            }
            // Returns in both branches, because reader is null here and the parsing below would
            // fail.
            return;
        }

        // Parse the bytes and reconstitute
        BinaryFormatter formatter = new BinaryFormatter();
        // The binder must be set before Deserialize, since it checks every type as the stream is
        // read.
        formatter.Binder = new SaveDataBinder();
        try {
            instance = (SaveData)formatter.Deserialize(reader);
        } catch (System.Runtime.Serialization.SerializationException failedSerialize) {
            // A file written with a different field layout usually fails here; instance is not
            // assigned in this case.
            Debug.LogError("Failed to deserialize save data: " + failedSerialize.ToString());
            Debug.Log("This may be because the structure of save data has changed. In this case, please delete the file: " + path);
        } catch (Exception except) {
            Debug.LogError("Exception when deserializing save data: " + except.ToString());
        }

        // Close the file
        reader.Close();
	}

    // Save data
	public static void SaveToFile() {
        Stream writer = null;

        // Try to open the file
        string path = StaticGameSettings.DataFolder() + StaticGameSettings.SaveDataFilename;
        try {
            // OpenOrCreate keeps the old bytes in place until SetLength truncates them below.
            writer = new FileStream(path, FileMode.OpenOrCreate);
        } catch (Exception except) {
            Debug.LogError("Exception when writing save data: " + except.ToString());
            return;
        }

        // Serialize this instance and store in file
        BinaryFormatter formatter = new BinaryFormatter();
        try {
            // Serialized in memory first, so a failed serialize leaves the file as it was.
            MemoryStream buffer = new MemoryStream();
            formatter.Serialize(buffer, instance);
            // Truncating first stops the tail of a longer old file from staying after the new
            // data.
            writer.SetLength(0);
            buffer.WriteTo(writer);
        } catch (System.Runtime.Serialization.SerializationException failedSerialize) {
            Debug.LogError("Failed to serialize save data: " + failedSerialize.ToString());
        } catch (Exception except) {
            Debug.LogError("Exception when serializing save data: " + except.ToString());
        }

        // Close the file
        writer.Close();
	}
}
