/*
 * Copies saved values from an older encrypted store into the persistence service once, and the
 * beforeDALRARIODataMigrated flag keeps it from running again. The constructor reads every line of
 * the encrypted data file, rebuilds a salted hash over those lines and compares it with the first
 * line of the signature file. A matching hash ends the work there. A mismatch or any read error
 * rebuilds the values from the PlayerPrefs backup through checkAndRecoverFromBackup and, when
 * neither the bestScore nor the saved.game PlayerPrefs key exists, hands them to MigrateData,
 * which writes each known key with its type and sets the flag last. A single-count semaphore is
 * held around each step that touches the shared dictionary or PlayerPrefs, so every holder must
 * release it before calling checkAndRecoverFromBackup, which takes it again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using BrataRen.Framework.Core;
using BrataRen.Framework.Services;
using Newtonsoft.Json;
using UnityEngine;
using System.Security;
using System.Security.Cryptography;
using BrataRen.Framework.Services.Database;

/*
    This class will deal with migrating data that was using the previous database into the new Persistency system
*/

public class BeforeDALRARIODataMigration{
    
    /// <summary>
    /// Key/value pairs read from the old file or the PlayerPrefs backup, all held as strings;
    /// MigrateData parses them into typed values. It stays null if reading fails before the first
    /// line is deserialized, and checkAndRecoverFromBackup then skips merging.
    /// </summary>
    private Dictionary<string, string> _dataDict;

    /// <summary>
    /// The encrypted data file and its signature file both live under Unity's per-application
    /// persistent data folder, and both are opened with the same key and IV.
    /// </summary>
    private static readonly string filePath = Application.persistentDataPath + "/persist";
    private static readonly string signaturePath = Application.persistentDataPath + "/persign";
    /// <summary>
    /// Added before and after the joined data lines when the checksum is rebuilt, so the hash input
    /// is salt + lines + salt.
    /// </summary>
    private static readonly string salt = "YOUR_SIGNATURE_SALT_HERE";
    private static readonly string encryptionKey = "YOUR_ENCRYPTION_KEY_HERE";
    /// <summary>
    /// A fixed 16-byte IV passed to both readers together with encryptionKey.
    /// </summary>
    private static readonly byte[] encryptionIV = new byte[]{0x03, 0x04, 0x01, 0x02, 0x02, 0x00, 0x04, 0x03, 0x0C, 0x21, 0x11, 0x0D, 0x2A, 0x17, 0x0B, 0x05};

    /// <summary>
    /// PlayerPrefs names for the backup's key list, whose entries are joined by "||", and for the
    /// int flag that marks the backup active when it equals 1.
    /// </summary>
    private static readonly string BACKUP_KEYSTORAGE = "keys-Persistence";
	private static readonly string USING_BACKUP_KEY = "usingBackup-Persistence";
    /// <summary>
    /// Created with a count of one, so it acts as a non-reentrant lock: a second WaitOne before
    /// Release blocks, even on the same thread.
    /// </summary>
    private Semaphore semaphore;
    /// <summary>
    /// Starts true; checkAndRecoverFromBackup sets it when the PlayerPrefs backup flag is found.
    /// </summary>
    private bool usingBackup=true;

    public BeforeDALRARIODataMigration(){
         // If old data already migrated do not migrate again
        if(GameServices.GetDB().GetBool("beforeDALRARIODataMigrated",false)){ return;}

        // Taken for the file read and released in the finally block, before
        // checkAndRecoverFromBackup waits on it again.
        semaphore = new Semaphore(initialCount: 1, maximumCount: 1);
        semaphore.WaitOne();
        
        //To deal with corrupted file and data rollback feature.
        //When migrating old data, backup component will not have any effect, load all data regardless of the validity
        StringBuilder sb = new StringBuilder();
        // Set by a checksum mismatch or by any exception thrown while opening or reading either
        // file.
        bool isCorrupted = false;
        EncryptedLocalReader reader = null;
        EncryptedLocalReader signatureReader = null;
        try {
            reader = new EncryptedLocalReader (filePath, encryptionKey, encryptionIV);
            signatureReader = new EncryptedLocalReader (signaturePath, encryptionKey, encryptionIV);
            // The first line of the signature file holds the expected hash; no further line is
            // read from it.
            string checkSum = signatureReader.ReadLine ();
            string jsonData = reader.ReadLine ();
            sb.Append (salt);
            while (jsonData != null) {
                // Each line is deserialized into _dataDict, replacing its earlier contents, and
                // also appended to the hash input. For example, lines L1 and L2 give the input
                // salt+L1+L2+salt.
                _dataDict = JsonConvert.DeserializeObject<Dictionary<string, string>> (jsonData);
                sb.Append (jsonData);
                jsonData = reader.ReadLine ();
            }
            sb.Append (salt);
            // A differing hash marks the data corrupted. An empty signature file gives a null
            // checkSum, and Equals(null) returns false, so that also counts as a mismatch.
            string hashKeyToCheck = MD5Tool.CalculateMD5Hash (sb.ToString ());
            isCorrupted = ! hashKeyToCheck.Equals (checkSum);
        } catch {
            isCorrupted = true;
        } finally {
            // Close errors are swallowed so that both readers get closed and the semaphore is
            // still released.
            if (reader != null) {
                try {
                    reader.Close ();
                } catch {
                }
            }
            if (signatureReader != null) {
                try {
                    signatureReader.Close ();
                } catch {
                }
            }
            // Release must come before checkAndRecoverFromBackup, which waits on the same
            // single-count semaphore and would otherwise block forever.
            semaphore.Release();

            // Runs on both outcomes; on a mismatch its merge is discarded when _dataDict is reset
            // below.
            checkAndRecoverFromBackup();

        }

        // Valid signature, do not migrate
        if(!isCorrupted){return;}

        semaphore.WaitOne();

        // Drops whatever was read from the file, so only backup entries and the flag added below
        // reach MigrateData.
        _dataDict = new Dictionary<string, string>();

        if(usingBackup){
            // Migration goes ahead only when neither the bestScore nor the saved.game PlayerPrefs
            // key exists. Otherwise the constructor returns before MigrateData and leaves
            // beforeDALRARIODataMigrated unset.
            if(!PlayerPrefs.HasKey("bestScore") && !PlayerPrefs.HasKey("saved.game")){
                // MigrateData later stores this as a bool through bool.Parse.
                _dataDict.Add("is_old_data_migrated","true");
            }else{
                _dataDict.Add("is_old_data_migrated","false");
                semaphore.Release();
                return;
            }
            semaphore.Release();
            // Released first for the same reason as in the finally block; this second call fills
            // the fresh dictionary from the backup.
            checkAndRecoverFromBackup();
        }else{
            semaphore.Release();
        }

        // Debug state after loading the backup data.
        string savedData = string.Empty;
        // Builds one "KEY: ... VALUE: ..." line per entry for the log.
        foreach (var entry in _dataDict){ savedData += "KEY: "+entry.Key+" VALUE: "+entry.Value+"\n";}        
        Debug.Log("[BeforeDALRARIODataMigration] Saved Data: \n"+savedData);

        MigrateData();
    }

    /// <summary>
    /// Copies each known key under the same name and picks the setter by type: strings as they are,
    /// ints with Int32.Parse, bools with bool.Parse, longs with Int64.Parse. Absent keys are
    /// skipped and leave the stored value unchanged. Every call passes true as the third argument.
    /// </summary>
    private void MigrateData(){
        IPersistencyService db = GameServices.GetDB();

        // Game Play Data
        if(_dataDict.ContainsKey("challengedata")){ db.SetString("challengedata",_dataDict["challengedata"],true);}
        if(_dataDict.ContainsKey("hardchallengedata")){ db.SetString("hardchallengedata",_dataDict["hardchallengedata"],true);}
        if(_dataDict.ContainsKey("dailystate")){ db.SetString("dailystate",_dataDict["dailystate"],true);}
        if(_dataDict.ContainsKey("dailychallenge")){ db.SetString("dailychallenge",_dataDict["dailychallenge"],true);}
        if(_dataDict.ContainsKey("dailychallengedata")){ db.SetString("dailychallengedata",_dataDict["dailychallengedata"],true);}
        if(_dataDict.ContainsKey("ab_active_test_key")){ db.SetString("ab_active_test_key",_dataDict["ab_active_test_key"],true);}
        if(_dataDict.ContainsKey("interstitialstate")){ db.SetString("interstitialstate",_dataDict["interstitialstate"],true);}
        if(_dataDict.ContainsKey("install_date_key")){ db.SetString("install_date_key",_dataDict["install_date_key"],true);}
        if(_dataDict.ContainsKey("pause_date_key")){ db.SetString("pause_date_key",_dataDict["pause_date_key"],true);}
        if(_dataDict.ContainsKey("reward_key")){ db.SetString("reward_key",_dataDict["reward_key"],true);}
        if(_dataDict.ContainsKey("savegame")){ db.SetString("savegame",_dataDict["savegame"],true); }
        if(_dataDict.ContainsKey("hardsavegame")){ db.SetString("hardsavegame",_dataDict["hardsavegame"],true); }
        if(_dataDict.ContainsKey("speedsavegame")){ db.SetString("speedsavegame",_dataDict["speedsavegame"],true); }

        if(_dataDict.ContainsKey("skindata")){ db.SetString("skindata",_dataDict["skindata"],true); }

        //DATABASE
        if(_dataDict.ContainsKey("userService_UserId")){ db.SetString("userService_UserId",_dataDict["userService_UserId"],true);}
        if(_dataDict.ContainsKey("keys-Persistence")){ db.SetString("keys-Persistence",_dataDict["keys-Persistence"],true);}
        if(_dataDict.ContainsKey("database_float_Keys")){ db.SetString("database_float_Keys",_dataDict["database_float_Keys"],true);}
        if(_dataDict.ContainsKey("database_int_Keys")){ db.SetString("database_int_Keys",_dataDict["database_int_Keys"],true);}
        if(_dataDict.ContainsKey("database_string_Keys")){ db.SetString("database_string_Keys",_dataDict["database_string_Keys"],true);}
        if(_dataDict.ContainsKey("database_bool_Keys")){ db.SetString("database_bool_Keys",_dataDict["database_bool_Keys"],true);}
        if(_dataDict.ContainsKey("database_long_Keys")){ db.SetString("database_long_Keys",_dataDict["database_long_Keys"],true);}

        // Int32.Parse throws on text that is not a whole number in Int32 range, such as "12.5" or
        // "3000000000". The exception escapes the constructor before the final flag is written.
        if(_dataDict.ContainsKey("gameindex")){ db.SetInt("gameindex",Int32.Parse(_dataDict["gameindex"]),true);}
        if(_dataDict.ContainsKey("currentskin")){ db.SetInt("currentskin",Int32.Parse(_dataDict["currentskin"]),true);}
        if(_dataDict.ContainsKey("highscore")){ db.SetInt("highscore",Int32.Parse(_dataDict["highscore"]),true);}
        if(_dataDict.ContainsKey("tempscore")){ db.SetInt("tempscore",Int32.Parse(_dataDict["tempscore"]),true);}
        if(_dataDict.ContainsKey("lastendlessmodekey")){ db.SetInt("lastendlessmodekey",Int32.Parse(_dataDict["lastendlessmodekey"]),true);}
        if(_dataDict.ContainsKey("hardhighscore")){ db.SetInt("hardhighscore",Int32.Parse(_dataDict["hardhighscore"]),true);}
        if(_dataDict.ContainsKey("hardtempscore")){ db.SetInt("hardtempscore",Int32.Parse(_dataDict["hardtempscore"]),true);}
        if(_dataDict.ContainsKey("speedhighscore")){ db.SetInt("speedhighscore",Int32.Parse(_dataDict["speedhighscore"]),true);}
        if(_dataDict.ContainsKey("speedtempscore")){ db.SetInt("speedtempscore",Int32.Parse(_dataDict["speedtempscore"]),true);}
        if(_dataDict.ContainsKey("star")){ db.SetInt("star",Int32.Parse(_dataDict["star"]),true);}
        if(_dataDict.ContainsKey("lasthandselectedskin")){ db.SetInt("lasthandselectedskin",Int32.Parse(_dataDict["lasthandselectedskin"]),true);}
        if(_dataDict.ContainsKey("usingBackup-Persistence")){ db.SetInt("usingBackup-Persistence",Int32.Parse(_dataDict["usingBackup-Persistence"]),true);}

        // bool.Parse accepts only "true" or "false", in any case and with surrounding spaces
        // allowed; "1" or "" throws.
        if(_dataDict.ContainsKey("ab_new_user_key")){ db.SetBool("ab_new_user_key",bool.Parse(_dataDict["ab_new_user_key"]),true);}
        if(_dataDict.ContainsKey("ads_enabled")){ db.SetBool("ads_enabled",bool.Parse(_dataDict["ads_enabled"]),true);}
        if(_dataDict.ContainsKey("key_sndEnabled")){ db.SetBool("key_sndEnabled",bool.Parse(_dataDict["key_sndEnabled"]),true);}
        if(_dataDict.ContainsKey("purchase_is_first_purchase")){ db.SetBool("purchase_is_first_purchase",bool.Parse(_dataDict["purchase_is_first_purchase"]),true);}
        if(_dataDict.ContainsKey("tutorial")){ db.SetBool("tutorial",bool.Parse(_dataDict["tutorial"]),true);}
        if(_dataDict.ContainsKey("is_first_purchase")){ db.SetBool("is_first_purchase",bool.Parse(_dataDict["is_first_purchase"]),true);}
        if(_dataDict.ContainsKey("AttributionSent")){ db.SetBool("AttributionSent",bool.Parse(_dataDict["AttributionSent"]),true);}
        if(_dataDict.ContainsKey("newdailychallenge")){ db.SetBool("newdailychallenge",bool.Parse(_dataDict["newdailychallenge"]),true);}
        if(_dataDict.ContainsKey("retention_day_1_key")){ db.SetBool("retention_day_1_key",bool.Parse(_dataDict["retention_day_1_key"]),true);}
        if(_dataDict.ContainsKey("retention_day_7_key")){ db.SetBool("retention_day_7_key",bool.Parse(_dataDict["retention_day_7_key"]),true);}
        if(_dataDict.ContainsKey("retention_day_30_key")){ db.SetBool("retention_day_30_key",bool.Parse(_dataDict["retention_day_30_key"]),true);}
        if(_dataDict.ContainsKey("has_remove_ads")){ db.SetBool("has_remove_ads",bool.Parse(_dataDict["has_remove_ads"]),true);}
        if(_dataDict.ContainsKey("first_open")){ db.SetBool("first_open",bool.Parse(_dataDict["first_open"]),true);}
        if(_dataDict.ContainsKey("has_coin_doubler")){ db.SetBool("has_coin_doubler",bool.Parse(_dataDict["has_coin_doubler"]),true);}
        if(_dataDict.ContainsKey("GPGSInitialAuth")){ db.SetBool("GPGSInitialAuth",bool.Parse(_dataDict["GPGSInitialAuth"]),true);}
        if(_dataDict.ContainsKey("GPGSIsSignedIn")){ db.SetBool("GPGSIsSignedIn",bool.Parse(_dataDict["GPGSIsSignedIn"]),true);}
        if(_dataDict.ContainsKey("is_old_data_migrated")){ db.SetBool("is_old_data_migrated",bool.Parse(_dataDict["is_old_data_migrated"]),true);}
        if(_dataDict.ContainsKey("notifications_enabled")){ db.SetBool("notifications_enabled",bool.Parse(_dataDict["notifications_enabled"]),true);}
        if(_dataDict.ContainsKey("has_starter_pack")){ db.SetBool("has_starter_pack",bool.Parse(_dataDict["has_starter_pack"]),true);}

        //AUTOSKIN PREFS
        foreach (var entry in _dataDict){
            if(entry.Key.Contains("isSkinAutoEnabledBefore_") && _dataDict.ContainsKey(entry.Key)) {db.SetBool(entry.Key,bool.Parse(_dataDict[entry.Key]),true);}
            if(entry.Key.Contains("isSkinAutoDisabledBefore_") && _dataDict.ContainsKey(entry.Key)) {db.SetBool(entry.Key,bool.Parse(_dataDict[entry.Key]),true);}
        }
        
        //NOTIFICATION TIMERS
        if(_dataDict.ContainsKey("n_day1timestamp")){ db.SetLong("n_day1timestamp",Int64.Parse(_dataDict["n_day1timestamp"]),true);}
        if(_dataDict.ContainsKey("n_day3timestamp")){ db.SetLong("n_day3timestamp",Int64.Parse(_dataDict["n_day3timestamp"]),true);}
        if(_dataDict.ContainsKey("n_day7timestamp")){ db.SetLong("n_day7timestamp",Int64.Parse(_dataDict["n_day7timestamp"]),true);}
        if(_dataDict.ContainsKey("last_session_time_key")){ db.SetLong("last_session_time_key",Int64.Parse(_dataDict["last_session_time_key"]),true);}

        // Written last, so a parse exception above leaves the flag false and the whole check runs
        // again next time.
        db.SetBool("beforeDALRARIODataMigrated",true,true);

    }

    // Try to get the old (working) data from our backup system.
	private void checkAndRecoverFromBackup(){
		// Takes the semaphore itself, so callers must have released it. When PlayerPrefs marks the
		// backup active with int 1, it reads the "||"-separated key list and copies each listed
		// key that exists in PlayerPrefs into _dataDict as a string, overwriting any entry with
		// the same key.
		semaphore.WaitOne();

		// Check if backup
		if(PlayerPrefs.HasKey(USING_BACKUP_KEY) && PlayerPrefs.GetInt(USING_BACKUP_KEY)==1){
            usingBackup=true;
			Debug.Log("[PERSISTENCE] Previous backup detected for Persistence DB, loading...");
			// RemoveEmptyEntries drops blanks, so "a||||b" yields a and b. A missing list gives an
			// empty string from GetString and so no keys.
			string[] savedKeys = PlayerPrefs.GetString(BACKUP_KEYSTORAGE).Split(new string[]{"||"}, StringSplitOptions.RemoveEmptyEntries);
			// With a null dictionary nothing is merged, though usingBackup is still set.
			if(_dataDict!=null){
				foreach(string key in savedKeys) {
					if(PlayerPrefs.HasKey(key)){
						// Remove then Add acts as an overwrite; Add alone would throw on a key
						// that is already present.
						if(_dataDict.ContainsKey(key)){ _dataDict.Remove(key);}
						_dataDict.Add(key,PlayerPrefs.GetString(key));
					}
				}
			}
		}

		semaphore.Release();
	}

	/// <summary>
	/// Deletes every PlayerPrefs entry named by a key in _dataDict, then clears the backup flag and
	/// removes the key list; _dataDict must be non-null here.
	/// </summary>
	private void clearBackup(){
		foreach(string key in _dataDict.Keys){ PlayerPrefs.DeleteKey(key);}

		PlayerPrefs.SetInt(USING_BACKUP_KEY,0);
		if(PlayerPrefs.HasKey(BACKUP_KEYSTORAGE)){PlayerPrefs.DeleteKey(BACKUP_KEYSTORAGE);}
	}

}
