using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using Ese.Persistence.SaveLoad;
using UnityEngine;

namespace Ese.Persistence
{

    ///<summary>
    /// Static class for handling the saving and loading of game data
    ///</summary>
    public static class Persistence
    {
        /// <summary>
        /// A method for handling the loading of the game
        /// </summary>
        public delegate void LoadDelegate(AbstractSaveData message);

        #region Public

        /// <summary>
        /// Set when a load finds nothing or fails. It stays set, so later loads skip reading, until
        /// Save or DeleteSave clears it.
        /// </summary>
        public static bool IsError;
        #endregion
        #region Private constants

        /// <summary>
        /// Adds 0.1 to loadWait on each retry and stops at 1, so about ten retries.
        /// </summary>
        private const float LoadRetryWait = 0.1f;

        #endregion

        #region Private fields

        /// <summary>
        /// Cached result. Once set, LoadSave returns it without rereading until Save or DeleteSave
        /// clears it.
        /// </summary>
        private static AbstractSaveData data = null;
        // busy to avoid multiple saves at once
        private static bool isBusy = false;
        private static float loadWait = 0;
        #endregion

        #region Persistence api

        /// <summary>
        /// Load the game asynchronously
        /// </summary>
        public static IEnumerator Load(
            MonoBehaviour behaviour, LoadDelegate myDelegate, string filePath = "savegame.esed")
        {

            // The platform is chosen on the first Load. Save and DeleteSave reuse it.
            if (current == null)
            {
                if (IsWebPlayer())
                {
                    current = new WebPlayer();
                }
                else
                {
                    current = new Standalone();
                }
            }
            data = LoadSave(filePath);
            // If data was found!

            if (data != null)
            {

                // Runs in the same frame when data is already available.
                myDelegate(data);
                loadWait = 0;

            }
            // no data found yet
            // wait a little and try again
            // Retry every 0.1 seconds up to 1 seconds..
            else if (IsError)
            {
                // Logs only. The callback is not called.
                Debug.Log(
                    "No or outdated savegame found at path: '" + filePath + "' for "
                    + behaviour.GetType().Name + " on " + behaviour.name);
            }
            else if(loadWait < 1 && !IsError)
            {
                // wait while keeping this function
                yield return new WaitForSeconds(LoadRetryWait);
                loadWait += LoadRetryWait;
                // Nested coroutine, so the caller keeps waiting until the whole retry chain ends.
                yield return
                    behaviour.StartCoroutine(Load(behaviour, myDelegate, filePath));

            }
            else
            {
                // Reset so the next Load gets the full retry window.
                loadWait = 0;

            }

        }



        /// <summary>
        /// This method loads the save from the device
        /// </summary>
        /// <param name="filePath"></param>
        static AbstractSaveData LoadSave(string filePath)
        {
            // Reads only when nothing is cached, no save is running and no earlier failure is
            // recorded. Otherwise it returns the cached value, which may be null.
            if (data == null && !isBusy && !IsError)
            {
                isBusy = true;
                data = LoadSaveFromCurrent(filePath);
                if (data == null)
                {
                    IsError = true; 
                }
                isBusy = false;
            }
            return data;
        }

        /// <summary>
        /// Loads the save from the current platform.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        static AbstractSaveData LoadSaveFromCurrent(string filePath)
        {
            try
            {
                var binaryFormatter = new BinaryFormatter
                                          {
                                              Binder = new VersionDeserializationBinder()
                                          };

                // The binder maps saved type names onto this assembly, so saves from other builds
                // resolve.
                return current.Load(filePath, binaryFormatter);
            }
            catch (System.Exception)
            {
                // Exceptions thrown by the platform Load, such as a file open error or bad Base64,
                // end up here.
                IsError = true;
            }

            return null;
        }

        /// <summary>
        /// Saves the game.
        /// </summary>
        /// <param name="myAbstractSaveData">My abstract save data.</param>
        /// <param name="filePath">The file path.</param>
        public static void Save(AbstractSaveData myAbstractSaveData, string filePath = "savegame.esed")
        {
            isBusy = true;
            if(current.Save(filePath, myAbstractSaveData))
            {
                Debug.Log("Successfully saved: " + filePath);
            }
            // Cleared even when the save failed, so the next Load reads the stored copy again,
            // with errors and retry count reset.
            data = null;
            IsError = false;
            loadWait = 0;
            isBusy = false;
        }

        /// <summary>
        /// Deletes the save file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public static void DeleteSave(string filePath = "savegame.esed")
        {
            isBusy = true;
            try
            {
                if (current.Delete(filePath))
                {
                    Debug.Log("Successfully deleted: " + filePath);
                }
                else
                {
                    Debug.LogWarning("Could not delete save game:" + filePath);
                }
            }
            catch (System.Exception)
            {
                Debug.LogWarning("Could not delete save game:" + filePath);
            }
            // Cleared whether or not the delete succeeded, so the next Load reads storage again.
            data = null;
            isBusy = false;
            IsError = false;
        }

        #endregion

        static ISaveLoad current;

        static bool IsWebPlayer()
        {
            return Application.isWebPlayer;
        }
    }
}
