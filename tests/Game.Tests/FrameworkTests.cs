using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using BrataRen.Framework.Services.Database;
using BrataRen.Six.Util;
using Host;
using MenuSystem;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FrameworkTests : IDisposable
{
    /// <summary>
    /// A Guid in "N" form gives 32 hex digits and no dashes, so each test instance gets a folder
    /// that no other test shares.
    /// </summary>
    private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "framework-tests-" + Guid.NewGuid().ToString("N"));

    public FrameworkTests()
    {
        // The reset comes first; as the restart test below shows, DataPath has to be set again
        // after every Reset.
        EngineLoop.Reset();
        Directory.CreateDirectory(_dataDir);
        EngineLoop.DataPath = _dataDir;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        // Only an IOException is swallowed, so a file still held open does not fail a test that
        // otherwise passed.
        try { Directory.Delete(_dataDir, true); } catch (IOException) { }
    }

    private static DataStore NewStore()
    {
        // A store with a single PlayerPrefs adapter; Awake is called here because the tests use
        // the store at once.
        DataStore db = new DataStore(new IDataStoreAdapter[] { new PlayerPrefsAdapter() });
        db.Awake();
        return db;
    }

    /// <summary>
    /// Starts the game on what this test saved, as a new launch does.
    /// </summary>
    private void StartGame()
    {
        // After the reset, only what was written to disk survives, as on a real launch. The assert
        // fails the test if the main menu does not come within the limit of 10.
        EngineLoop.Reset();
        Scenes.LoadGame(_dataDir);
        Assert.True(new CommandRunner(new StringWriter()).WaitForMenu(MenuType.Main, 10));
    }

    [Fact]
    public void SavedValuesComeBackWithTheirTypesAfterARestart()
    {
        IDataStore db = NewStore();
        db.SetInt(GameConfig.STAR_KEY, 12);
        db.SetLong("n_day1timestamp", 1234567890123L);
        db.SetFloat("volume", 0.25f);
        db.SetString("skindata", "{}");
        db.SetBool(SettingsType.ADS_ENABLED, false);
        // PersistData writes the values out; without it the reset below would lose them and every
        // read would give its default.
        db.PersistData();

        EngineLoop.Reset();
        EngineLoop.DataPath = _dataDir;
        IDataStore reloaded = NewStore();

        Assert.Equal(12, reloaded.GetInt(GameConfig.STAR_KEY));
        // 1234567890123 is well beyond the int range, so this fails if a long is cut to 32 bits on
        // the way.
        Assert.Equal(1234567890123L, reloaded.GetLong("n_day1timestamp", 0));
        Assert.Equal(0.25f, reloaded.GetFloat("volume", 0));
        Assert.Equal("{}", reloaded.GetString("skindata", null));
        Assert.False(reloaded.GetBool(SettingsType.ADS_ENABLED, true));
    }

    [Fact]
    public void ListenersHearEverySetOfTheirKeyUntilRemoved()
    {
        IDataStore db = NewStore();
        List<object> heard = new List<object>();
        Action<object, object> listener = (key, value) => heard.Add(key + "=" + value);
        db.AddListener(SettingsType.ADS_ENABLED, listener);

        db.SetBool(SettingsType.ADS_ENABLED, false);
        // The expected list shows the listener gets its key as "ads_enabled", so a set made with
        // the plain string reaches it too. The SFX set is not heard, and the set after
        // RemoveListener is not heard either.
        db.SetBool("ads_enabled", true);
        db.SetBool(SettingsType.SFX, false);
        db.RemoveListener(SettingsType.ADS_ENABLED, listener);
        db.SetBool(SettingsType.ADS_ENABLED, false);

        Assert.Equal(new object[] { "ads_enabled=False", "ads_enabled=True" }, heard);
    }

    [Fact]
    public void DelayedCallsRunWhileTheGameIsStoppedAndPauseReachesListeners()
    {
        List<string> calls = new List<string>();
        // With the time scale at 0, scaled time stands still, so both calls can only run because
        // they count frames and unscaled seconds.
        Time.timeScale = 0;
        Util.FrameDelayedCall(2, () => calls.Add("frames"));
        Util.DelayedCall(0.1f, () => calls.Add("seconds"));
        BrataRen.Framework.SceneAttach.SceneAttachment.AddPauseListener(paused => calls.Add("paused " + paused));

        // One frame is not yet enough for the two-frame call. Run(0.2f) then covers the second
        // frame and more than the 0.1 second delay, and the pause comes last, which gives the
        // expected order.
        EngineLoop.Frame();
        Assert.Empty(calls);
        EngineLoop.Run(0.2f);
        EngineLoop.SetApplicationPause(true);

        Assert.Equal(new[] { "frames", "seconds", "paused True" }, calls);
    }

    /// <summary>
    /// Writes the old backup layout: the flag that a backup is in use, the key list joined by "||",
    /// and every value as a string. Save flushes it so the next launch sees it.
    /// </summary>
    private static void SaveOldBackup(string keys, Dictionary<string, string> values)
    {
        PlayerPrefs.SetInt("usingBackup-Persistence", 1);
        PlayerPrefs.SetString("keys-Persistence", keys);
        foreach (KeyValuePair<string, string> entry in values)
        {
            PlayerPrefs.SetString(entry.Key, entry.Value);
        }
        PlayerPrefs.Save();
    }

    [Fact]
    public void MigrationCopiesTheOldBackupOnceAndMarksItselfDone()
    {
        // The old keys are copied as strings; the settings read them through their SettingsType.
        SaveOldBackup("highscore||ads_enabled||key_sndEnabled||notifications_enabled", new Dictionary<string, string>
        {
            { "highscore", "42" }, { "ads_enabled", "False" }, { "key_sndEnabled", "False" }, { "notifications_enabled", "false" }
        });
        // After the launch the flag is set and the strings are converted: "42" reads as the int
        // 42, and "False" and "false" both read as false.
        StartGame();
        IDataStore db = GameServices.GetDB();
        Assert.True(db.GetBool("beforeDALRARIODataMigrated", false));
        Assert.Equal(42, db.GetInt(GameConfig.HIGH_SCORE_KEY));
        // Migrated before the providers start, so the high score service reads the old best.
        Assert.Equal(42, GameServices.GetHighScoreManager().GetHighScore());
        Assert.False(db.GetBool(SettingsType.ADS_ENABLED, true));
        Assert.False(db.GetBool(SettingsType.SFX, true));
        Assert.False(db.GetBool(SettingsType.NOTIFICATIONS_ENABLED, true));

        // A second backup with star set to "7" is ignored because the done flag is already set, so
        // stars stay 0 and the high score stays 42.
        SaveOldBackup("star", new Dictionary<string, string> { { "star", "7" } });
        StartGame();
        Assert.Equal(0, GameServices.GetDB().GetInt(GameConfig.STAR_KEY));
        Assert.Equal(42, GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY));
    }

    private static T MigrationConstant<T>(string name)
    {
        // Reads a private static field by reflection; the cast throws if the field's type is not
        // T.
        return (T)typeof(BeforeDALRARIODataMigration).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    /// <summary>
    /// The paths are fixed when the migration class is first used, so in this test process they
    /// may point into an earlier test's folder: the file goes where the migration will read it.
    /// </summary>
    private static void WriteOldEncryptedFile(string path, string text)
    {
        using (Aes aes = Aes.Create())
        {
            // AES in CBC mode with PKCS7 padding. Aes only accepts a 16, 24 or 32 byte key, so the
            // constant's UTF-8 bytes must have one of those lengths.
            aes.Key = Encoding.UTF8.GetBytes(MigrationConstant<string>("encryptionKey"));
            byte[] iv = MigrationConstant<byte[]>("encryptionIV");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, aes.EncryptCbc(Encoding.UTF8.GetBytes(text + "\n"), iv, PaddingMode.PKCS7));
        }
    }

    [Fact]
    public void AnOldFileWithAValidSignatureIsLeftAsItIs()
    {
        // The migration copies only from the backup, and only when the old file fails its
        // signature; a file that reads back and matches its checksum is not migrated.
        SaveOldBackup("highscore", new Dictionary<string, string> { { "highscore", "42" } });
        string salt = MigrationConstant<string>("salt");
        string line = "{\"highscore\":\"7\"}";
        string filePath = MigrationConstant<string>("filePath");
        string signaturePath = MigrationConstant<string>("signaturePath");
        WriteOldEncryptedFile(filePath, line);
        // The signature is the upper-case hex MD5 of the line with the salt on both sides, and it
        // is encrypted the same way as the data file.
        WriteOldEncryptedFile(signaturePath, Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(salt + line + salt))));
        try
        {
            StartGame();

            // Neither value was copied: the done flag stays false and the high score is 0, not the
            // 42 from the backup or the 7 from the file.
            Assert.False(GameServices.GetDB().GetBool("beforeDALRARIODataMigrated", false));
            Assert.Equal(0, GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY));
        }
        finally
        {
            // The files are deleted even on failure, because their paths are fixed for the process
            // and a later test would otherwise read them.
            File.Delete(filePath);
            File.Delete(signaturePath);
        }
    }

    [Fact]
    public void JsonRoundTripsTheSaveTypes()
    {
        // The run save, the challenge stars and the daily window are read back in the job tests; these are not.
        SkinSaveData skins = new SkinSaveData();
        skins.savedData[4] = true;
        Assert.True(Json.Deserialize<SkinSaveData>(Json.Serialize(skins)).savedData[4]);

        DateTime activation = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        // Built with a 30 minute duration and a multiplier of 2; after the round trip the
        // expiration must be the activation time plus 30 minutes.
        RewardedVideoState reward = Json.Deserialize<RewardedVideoState>(Json.Serialize(new RewardedVideoState(activation, TimeSpan.FromMinutes(30), 2)));
        Assert.Equal(2, reward.multiplier);
        Assert.Equal(activation.AddMinutes(30), reward.expirationTime);

        // An empty string or null gives the type's default value instead of throwing.
        Assert.Null(Json.Deserialize<ChallengeGenerator>(string.Empty));
        Assert.Equal(default(DailyChallengeState), Json.Deserialize<DailyChallengeState>(null));
    }
}
