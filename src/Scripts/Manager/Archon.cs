using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

// Root object
public class Archon : MonoBehaviour
{
    public static bool WebOnly;
    public static bool Premium;

    static Archon _Instance;
    /// <summary>
    /// PhysicsScale measures screen height against this, so a 1080-pixel screen gives a ratio of 1.
    /// </summary>
    static float _ReferenceScreenHeight = 1080;
    float _PhysicsScale;
    GameData _GameData = new GameData();
    FacebookManager _FacebookManager = new FacebookManager();
    RoundData _RoundData = new RoundData();
    bool _Paused;
    bool _Loaded;

    #region Save to the DB

    /// <summary>
    /// Save game to the dummy DB plugin.
    /// </summary>
    static void SaveToDB(string data)
    {
    }

    /// <summary>
    /// Load from the dummy DB plugin
    /// </summary>
    static string LoadFromDB()
    {
        return string.Empty;
    }

    #endregion


    // External access to the root object.
    public static Archon Instance
    {
        // Searches the scene only while no instance is cached, and returns null if no Archon
        // exists there. The found object is kept across scene loads, so it survives BootManager's
        // switch to the Game scene.
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<Archon>();

                // Don't destroy this instance on load if instance was found.
                if (_Instance != null)
                {
                    DontDestroyOnLoad(_Instance.gameObject);
                }
            }
            return _Instance;
        }
    }

    public GameData GameData
    {
        get { return _GameData; }
    }

    public FacebookManager FacebookManager
    {
        get { return _FacebookManager; }
    }

    public RoundData RoundData //!! This shouldn't really be in the top level
    {
        get { return _RoundData; }
    }

    // Used for physics time-step, calculate scaler for size-differences
    public float PhysicsScale
    {
        get
        {
            // The ratio is computed on first read and cached, so later changes to Screen.height
            // are not picked up. Zero means not yet computed.
            if (_PhysicsScale == 0)
            {
                _PhysicsScale = ((float)Screen.height / _ReferenceScreenHeight);
            }

            // Scaled so a 60 Hz fixed step gives the bare ratio. E.g. a 720-pixel screen with
            // fixedDeltaTime 0.02 gives 0.667 * 0.02 * 60 = 0.8.
            return _PhysicsScale * Time.fixedDeltaTime * 60;
        }
    }

    public bool Paused
    {
        get { return _Paused; }
        set
        {
            _Paused = value;
        }
    }

    public bool Loaded
    {
        get { return _Loaded; }
    }

    public Purchasing Purchasing
    {
        get { return _Purchasing; }
    }

    #region Various Life Time Functions

    void Awake()
    {
        // Set before any BinaryFormatter use so Mono's serializer works through reflection rather
        // than generated code.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        // Create the root object.
        Archon dummy = Instance;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        AdsController.Instance.Init();

        // Fills the default lists before any load. LoadGame replaces this object only when a save
        // deserializes.
        GameData.New();
        // _Purchasing is created by its field initializer, so it already exists here.
        Purchasing.Init();

    }

    void Start()
    {
    }

    #endregion

    // Save game data
    public void SaveGame(GameData game_data = null)
    {
        // Skipped until LoadGame has run, so the freshly built defaults never overwrite a stored
        // save at startup.
        if (!_Loaded)
        {
            return;
        }

        if (game_data == null)
        {
            game_data = _GameData; // Save local game-data object by default
        }

        // Stamps the object being saved, which may not be the live game data.
        game_data.SaveTime = DateTime.Now;
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();

        bf.Serialize(ms, game_data);

        byte[] bytes = ms.ToArray();
        // Base64 because both stores take a string. LoadGame decodes it the same way and reads the
        // same "save" key.
        string data = Convert.ToBase64String(bytes);

        // Platform specific functions to deal with saving.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // WebGL specific message.
            SaveToDB(data);
        }
        else
        {
            // Set save value in Playerprefs
            PlayerPrefs.SetString("save", data);
        }
    }

    public void LoadGame()
    {
        // Set before reading, so saving is enabled even when nothing loads. The next SaveGame then
        // overwrites the stored data with the current object.
        _Loaded = true;

        Debug.Log(">>>> Attempting to load game");

        // Platform specific functions to deal with loading.
        string data = null;
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // WebGL specific message.
            data = LoadFromDB();
        }
        else
        {
            // Load and check for save-data
            data = PlayerPrefs.GetString("save");
        }

        if (!string.IsNullOrEmpty(data))
        {
            Debug.Log(">>>> Loading game");
            BinaryFormatter bf = new BinaryFormatter();
            byte[] bytes = Convert.FromBase64String(data);
            MemoryStream ms = new MemoryStream();
            ms.Write(bytes, 0, bytes.Length);
            // Rewound so Deserialize starts from the first byte.
            ms.Seek(0, SeekOrigin.Begin);

            try
            {
                _GameData = bf.Deserialize(ms) as GameData;
            }
            catch(Exception)
            {
                Debug.Log(">>>> Save file did not fully load, trying old format");
                try
                {
                    // The failed attempt left the position inside the stream, so it is rewound
                    // before the older layout is tried.
                    ms.Seek(0, SeekOrigin.Begin);
                    // If this also fails, _GameData keeps the defaults built in Awake.
                    GameDataOld1 gd = bf.Deserialize(ms) as GameDataOld1;
                    _GameData = new GameData();
                    _GameData.FromOld(gd);
                    Debug.Log(">>>> Old save file loaded"); 
                }
                catch(Exception)
                {
                    Debug.Log(">>>> Could not load old format"); 
                }
            }
        }
        else
        {
            Debug.Log(">>>> Save File Not Found");
        }

        // Runs on every path, including when no save exists, so the lists match the current counts
        // before anything indexes them.
        Instance.GameData.FixLists();

        // Must follow FixLists, because the backpay loop indexes AchievementUnlocks up to the
        // achievements count.
        Instance.GameData.CheckAndApplyUpgrade1Dot1();
    }

    /// <summary>
    /// Reads a GameData from data starting at index, skipping the bytes before it. Only types in
    /// _SaveTypes are accepted; any other type throws SerializationException out of this method.
    /// Returns null if the root object is not a GameData.
    /// </summary>
    public static GameData CreateGameData(byte[] data, int index)
    {
        GameData game_data = null;

        BinaryFormatter bf = new BinaryFormatter();       
        MemoryStream ms    = new MemoryStream();
        bf.Binder = new SaveBinder();
        
        ms.Write(data, index, data.Length - index);
        ms.Seek(0, SeekOrigin.Begin);
        game_data = bf.Deserialize(ms) as GameData;

        return game_data;
    }

    // The types a save holds: the backup's bytes come from the server, so they are read as these alone
    static readonly Type[] _SaveTypes = new Type[] { typeof(GameData), typeof(RandomEventsManager.RandomEventProgress),
        typeof(List<float>), typeof(List<bool>), typeof(List<int>), typeof(List<double>), typeof(List<RandomEventsManager.RandomEventProgress>),
        typeof(Dictionary<string, int>), typeof(KeyValuePair<string, int>), Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[System.String]") };

    /// <summary>
    /// Every type a GameData field uses must be listed in _SaveTypes, or restoring a backup that
    /// contains it throws.
    /// </summary>
    class SaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Joining the two names gives an assembly-qualified name. One that does not resolve
            // yields null and is rejected.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || Array.IndexOf(_SaveTypes, type) < 0)
            {
                throw new SerializationException("Not a save: " + typeName);
            }
            return type;
        }
    }



    #region Settings

    void SetBackgroundColour(Color32 colour)
    {
        Camera.main.backgroundColor = colour;
    }

    public void SetMusic(bool enabled)
    {
        GameData.MusicOn = enabled;

        if (!GameData.MusicOn)
        {
            AudioManager.Instance.StopMusic();
        }
        else
        {
            AudioManager.Instance.PlayMusic(-1, 0.5f);
        }
    }

    /// <summary>
    /// Returns the value just stored.
    /// </summary>
    public bool SetAudio(bool enabled)
    {
        GameData.AudioOn = enabled;
        if (!GameData.AudioOn)
        {
            AudioManager.Instance.StopAllSound();
        }

        return GameData.AudioOn;
    }

    public bool IsMusicOn()
    {
        return GameData.MusicOn;
    }

    public bool IsAudioOn()
    {
        return GameData.AudioOn;
    }
    #endregion

    // Purchasing
    Purchasing _Purchasing = new Purchasing();

    /// <summary>
    /// Sends the raw serialized bytes, not the Base64 form SaveGame stores, and does not update
    /// SaveTime. The call with the flag false is tried first. On failure the same buffer is resent
    /// with the flag true.
    /// </summary>
    public void BackupGameData(GameController controller)
    {

        FacebookManager fmanager = FacebookManager;
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, Archon.Instance.GameData);
        byte[] buffer = ms.ToArray();

        DataServer.SetGameData(this, fmanager.GetUseriD(), buffer, false,
            (bool success) =>
            {
                if (success)
                {
                    controller.BackupDialog.SetState(BackupDialogController.eState.BackedUp);
                    return;
                }
                else
                {
                    DataServer.SetGameData(this, fmanager.GetUseriD(), buffer, true,
                        (bool success2) =>
                        {
                            if (success2)
                            {
                                controller.BackupDialog.SetState(BackupDialogController.eState.BackedUp);
                            }
                            else
                            {
                                // FB failed. Google failed.
                                controller.BackupDialog.SetState(BackupDialogController.eState.BackupFailed);
                            }
                            return;
                        });
                }
            });
    }

    /// <summary>
    /// Null or empty data from the first source counts as failure and triggers the second.
    /// done_callback is optional. It gets (null, 0) when both fail, otherwise the bytes with their
    /// index unchanged, in the form CreateGameData takes.
    /// </summary>
    public void RestoreGameData(GameController controller, Action<byte[], int> done_callback)
    {
        FacebookManager fmanager = FacebookManager;
        DataServer.GetGameData(this, fmanager.GetUseriD(), false, (byte[] data, int index) =>
        {
            if (data == null || data.Length <= 0)
            {
                DataServer.GetGameData(this, fmanager.GetUseriD(), true, (byte[] data2, int index2) =>
                {
                    if (data2 == null || data2.Length <= 0)
                    {
                        // FB and Google both failed.
                        controller.BackupDialog.SetState(BackupDialogController.eState.RestoreFailed);
                        if (done_callback != null)
                        {
                            done_callback.Invoke(null, 0);
                        }
                    }
                    else
                    {
                        controller.BackupDialog.SetState(BackupDialogController.eState.Restored);
                        if (done_callback != null)
                        {
                            done_callback.Invoke(data2, index2);
                        }
                    }
                    return;
                });
            }
            else
            {
                controller.BackupDialog.SetState(BackupDialogController.eState.Restored);
                if (done_callback != null)
                {
                    done_callback.Invoke(data, index);
                }
            }
            return;
        });
    }
}
