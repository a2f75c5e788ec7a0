using System;
using System.Runtime.Serialization;

namespace Ese.Persistence
{
    /// <summary>
    /// Save data
    /// </summary>
    [Serializable]
    public abstract class AbstractSaveData : ISerializable 
    {
        //
        // Put your save data here...
        //
        // REMEMBER to make sure that you have both the 
        //
        // 1) field variable (e.g. public int MyInteger = 1;) <-- this is the default value.
        // 2) add the line to GetObjectData(SerializationInfo info, StreamingContext streamingContext)
        // 3) add the line to the constructor
        // 4) remember to add to the version number within the constructor!

        // Keeps track of my endgame KeyValueBundle

        #region Implementation of ISerializable

        public KeyValueBundle[] KeyValues;

        /// <summary>
        /// Derived classes must write KeyValues here and also provide a (SerializationInfo,
        /// StreamingContext) constructor, since BinaryFormatter needs it to rebuild ISerializable
        /// types.
        /// </summary>
        public abstract void GetObjectData(SerializationInfo info, StreamingContext streamingContext);
        #endregion
    }
}
