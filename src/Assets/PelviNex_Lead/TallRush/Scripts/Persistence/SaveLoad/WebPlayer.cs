/*
 * Keeps save data in PlayerPrefs as a Base64 string of the binary-serialized object. Save
 * serializes to memory, encodes the bytes and writes them under the key. Load reverses those steps
 * and returns null for an empty entry or a failed or mistyped deserialization. Delete reports
 * whether the key existed.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Ese.Persistence.SaveLoad
{
    /// <summary>
    /// <p>
    /// Implementation of the Save and Load api for the WebPlayer
    /// 
    /// http://docs.unity3d.com/Documentation/ScriptReference/Application-platform.html
    ///  
    /// </p>
    /// </summary>
    public class WebPlayer : ISaveLoad
    {
        #region Implementation of ISave

        /// <summary>
        /// Save the current game data
        /// </summary>
        public bool Save(string key, AbstractSaveData saveData)
        {
            var stream = new MemoryStream();

            var binaryFormatter = new BinaryFormatter
                                      {
                                          Binder = new VersionDeserializationBinder()
                                      };

            binaryFormatter.Serialize(stream, saveData);


            var raw = stream.ToArray();
            // Base64 turns the raw bytes into text that SetString can hold; for example, three
            // bytes become four characters.
            string data = Convert.ToBase64String(raw);


            // Only store the save data when it actually has a length
            if (!string.IsNullOrEmpty(data))
            {
                PlayerPrefs.SetString(key, data);
                return true;
            }
            return false;
        }

        #endregion
        #region Implementation of ILoad

        public AbstractSaveData Load(string key, BinaryFormatter binaryFormatter)
        {
            // GetString returns an empty string for a missing key, which the next check treats as
            // no save.
            string data = PlayerPrefs.GetString(key);
            if (!string.IsNullOrEmpty(data))
            {
                // FromBase64String sits outside the try, so malformed text throws to the caller
                // instead of returning null.
                byte[] raw = Convert.FromBase64String(data);

                using (var stream = new MemoryStream(raw))
                {
                    try
                    {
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
            // HasKey lets the method report false when nothing was stored.
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
                return true;
            }

            return false;
        }

        #endregion
    }
}
