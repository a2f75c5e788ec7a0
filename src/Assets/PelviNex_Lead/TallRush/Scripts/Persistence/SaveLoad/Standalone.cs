/*
 * Keeps save data as binary-serialized files on disk, using the key directly as the file path.
 * Save creates or overwrites the file and turns any exception into false. Load returns null when
 * the file is missing or does not deserialize to AbstractSaveData. Delete removes the file only
 * when it exists.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Ese.Persistence.SaveLoad
{
    /// <summary>
    /// Implementation of the Save and Load api for the Standalone player
    ///  http://docs.unity3d.com/Documentation/ScriptReference/Application-platform.html
    /// </summary>
    public class Standalone : ISaveLoad
    {
        #region Implementation of ISave

        /// <summary>
        /// Save the current game data
        /// </summary>
        public bool Save(string key, AbstractSaveData saveData)
        {
            try
            {
                // FileMode.Create replaces any existing file at this path.
                using (Stream stream = File.Open(key, FileMode.Create))
                {
                    var binaryFormatter = new BinaryFormatter
                                              {
                                                  Binder = new VersionDeserializationBinder()
                                              };

                    binaryFormatter.Serialize(stream, saveData);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
        #region Implementation of ILoad

        public AbstractSaveData Load(string key, BinaryFormatter binaryFormatter)
        {
            if (File.Exists(key))
            {
                using (Stream stream = File.Open(key, FileMode.Open))
                {
                    try
                    {
                        // The 'as' cast yields null for a payload of another type, and any
                        // deserialization exception is swallowed, so callers get null either way.
                        return binaryFormatter.Deserialize(stream) as AbstractSaveData;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return null;
        }

        #endregion
        #region Implementation of IDelete

        public bool Delete(string key)
        {
            // A missing file returns false rather than throwing.
            if (File.Exists(key))
            {
                File.Delete(key);
                return true;
            }

            return false;
        }

        #endregion
    }
}
