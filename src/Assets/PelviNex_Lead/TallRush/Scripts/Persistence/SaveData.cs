using System;
using System.Runtime.Serialization;

namespace Ese.Persistence
{
    /// <summary>
    /// The game's save data: the landmarks' KeyValues
    /// </summary>
    [Serializable]
    public class SaveData : AbstractSaveData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveData"/> class.
        /// </summary>
        /// <param name="keyValues">The key values to save.</param>
        public SaveData(KeyValueBundle[] keyValues)
        {
            // This keeps the caller's array itself, so later changes to it show in this save data.
            KeyValues = keyValues;
        }

        /// <summary>
        /// DeSerialize constructor
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        public SaveData(SerializationInfo info, StreamingContext streamingContext)
        {
            // This key must match the one in GetObjectData; renaming either breaks loading of
            // existing saves.
            KeyValues = (KeyValueBundle[])info.GetValue("KeyValues", typeof(KeyValueBundle[]));
        }

        /// <summary>
        /// Gets the object data for persisting
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext streamingContext)
        {
            info.AddValue("KeyValues", KeyValues);
        }
    }
}
