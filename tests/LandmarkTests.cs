/*
 * Drives LandmarkManager and the Standalone and WebPlayer platforms against a temporary folder for
 * each test. The constructor clears any save at that folder's path through Persistence before a
 * test starts. Start fills the manager's path and KeyValues before calling Start, so a second
 * Start in the same test acts as the next play session reading the earlier Save.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Ese.Persistence;
using Ese.Persistence.SaveLoad;
using UnityEngine;
using Xunit;

// Persistence and LandmarkManager keep static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Save data of a type from another assembly than the scripts'
    /// </summary>
    [Serializable]
    public class ForeignSaveData : AbstractSaveData
    {
        /// <summary>
        /// Writes and reads no fields; only its type differs from SaveData, which lets a test check
        /// that loading turns it away.
        /// </summary>
        public ForeignSaveData()
        {
        }

        public ForeignSaveData(SerializationInfo info, StreamingContext streamingContext)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext streamingContext)
        {
        }
    }

    public class LandmarkTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own subdirectory, and
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("tallrush").FullName;

        private string SavePath
        {
            get { return Path.Combine(folder, "savegame.esed"); }
        }

        public LandmarkTests()
        {
            // Forgets what an earlier test loaded
            Persistence.DeleteSave(SavePath);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The scene's manager with the inspector's fields filled, started as the engine does
        /// </summary>
        private LandmarkManager Start(params KeyValueBundle[] keyValues)
        {
            LandmarkManager manager = LandmarkManager.Instance;
            manager.SaveFilePath = SavePath;
            manager.KeyValues = keyValues;
            manager.Start();
            return manager;
        }

        private static KeyValueBundle[] TowerAndBridge()
        {
            return new[] { new KeyValueBundle("Tower", 0), new KeyValueBundle("Bridge", 0) };
        }

        private static string[] Values(KeyValueBundle[] keyValues)
        {
            // Turns the bundles into ordered Key=Value strings so Assert.Equal checks both order
            // and values, e.g. {"Tower=3", "Bridge=0"}.
            return keyValues.Select(element => element.Key + "=" + element.Value).ToArray();
        }

        private static BinaryFormatter Formatter()
        {
            // Uses the same binder whose mapping of a different assembly version to SaveData is
            // checked at the end of OnlyTheScriptsOwnSaveDataLoads.
            return new BinaryFormatter { Binder = new VersionDeserializationBinder() };
        }

        [Fact]
        public void SavedLandmarksLoadAtTheNextStart()
        {
            LandmarkManager manager = Start(TowerAndBridge());
            Assert.Equal(new[] { "Tower=0", "Bridge=0" }, Values(manager.KeyValues));

            Assert.True(manager.ChangeValue(new Landmark("Tower", 3)));
            manager.Save();

            // A fresh start with the same two names reads back the saved Tower=3 and keeps
            // Bridge=0.
            Assert.Equal(new[] { "Tower=3", "Bridge=0" }, Values(Start(TowerAndBridge()).KeyValues));
        }

        [Fact]
        public void ChangeAndCheckFindOnlyKnownLandmarks()
        {
            LandmarkManager manager = Start(TowerAndBridge());

            Assert.True(manager.ChangeValue(new Landmark("Bridge", 2)));
            Assert.True(manager.CheckValue(new Landmark("Bridge", 2)));
            // Bridge now holds 2, so a check against 1 fails; Castle is not among the KeyValues,
            // so both calls on it return false.
            Assert.False(manager.CheckValue(new Landmark("Bridge", 1)));
            Assert.False(manager.ChangeValue(new Landmark("Castle", 1)));
            Assert.False(manager.CheckValue(new Landmark("Castle", 0)));
        }

        [Fact]
        public void SaveWithAnotherCountIsTakenOnlyByAnEmptyManager()
        {
            Start(new KeyValueBundle("Tower", 3)).Save();

            // The save holds one entry. A manager started with two bundles keeps its own zeros,
            // while one started with none takes Tower=3.
            Assert.Equal(new[] { "Tower=0", "Bridge=0" }, Values(Start(TowerAndBridge()).KeyValues));
            Assert.Equal(new[] { "Tower=3" }, Values(Start().KeyValues));
        }

        [Fact]
        public void DeletedSaveIsNotLoaded()
        {
            Start(new KeyValueBundle("Tower", 3)).Save();

            Persistence.DeleteSave(SavePath);

            Assert.Equal(new[] { "Tower=0", "Bridge=0" }, Values(Start(TowerAndBridge()).KeyValues));
            var platform = new Standalone();
            // Deleting a missing file reports false, and deleting after a successful save reports
            // true.
            Assert.False(platform.Delete(SavePath));
            Assert.True(platform.Save(SavePath, new SaveData(TowerAndBridge())));
            Assert.True(platform.Delete(SavePath));
        }

        [Fact]
        public void WebPlayerKeepsTheSaveInPlayerPrefs()
        {
            var platform = new WebPlayer();

            Assert.True(platform.Save(SavePath, new SaveData(new[] { new KeyValueBundle("Tower", 3) })));
            Assert.Equal(new[] { "Tower=3" }, Values(platform.Load(SavePath, Formatter()).KeyValues));
            Assert.True(platform.Delete(SavePath));

            // Once the PlayerPrefs entry is deleted, Load returns null and a second Delete returns
            // false.
            Assert.Null(platform.Load(SavePath, Formatter()));
            Assert.False(platform.Delete(SavePath));
        }

        [Fact]
        public void OnlyTheScriptsOwnSaveDataLoads()
        {
            var platform = new Standalone();
            Assert.True(platform.Save(SavePath, new ForeignSaveData()));
            // The foreign type is written without error but is not handed back by Load.
            Assert.Null(platform.Load(SavePath, Formatter()));

            File.WriteAllText(SavePath, "not a save");
            Assert.Null(platform.Load(SavePath, Formatter()));
            // Gives the WebPlayer the same unreadable bytes, Base64-encoded under the save path's
            // key, so both platforms are checked on bad input.
            PlayerPrefs.SetString(SavePath, Convert.ToBase64String(File.ReadAllBytes(SavePath)));
            Assert.Null(new WebPlayer().Load(SavePath, Formatter()));

            Type bound = new VersionDeserializationBinder().BindToType(
                "Assembly-CSharp, Version=9.9.9.9, Culture=neutral, PublicKeyToken=null", typeof(SaveData).FullName);
            Assert.Equal(typeof(SaveData), bound);
        }
    }
}
