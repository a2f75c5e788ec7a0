using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace Ese.Persistence
{
    /// <summary>
    /// The serializable support class for saving and loading data. Using CustomClassInt does not work on iOS.
    /// </summary>
    [Serializable]
    public class KeyValueBundle : ISerializable 
    {

        /// <summary>
        /// Stored under the entry name "name", so renaming this field does not change the saved
        /// data.
        /// </summary>
        public string Key;
        public int Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyValueBundle"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public KeyValueBundle(string key, int value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// DeSerialize constructor
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        public KeyValueBundle(SerializationInfo info, StreamingContext streamingContext)
        {
            // These entry names must match GetObjectData exactly, or loading throws for a missing
            // member.
            Key = (string)info.GetValue("name", typeof(string));
            Value = (int)info.GetValue("value", typeof(int));
        }

        /// <summary>
        /// Gets the object data for persisting
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext streamingContext)
        {
            // Changing "name" or "value" here stops older saves from loading.
            info.AddValue("name", Key);
            info.AddValue("value", Value);
        }
    }
}
