using System;

namespace Ese.Persistence
{
    /// <summary>
    /// The serializable support class for saving and loading data. Using CustomClassInt does not work on iOS.
    /// </summary>
    [Serializable]
    public class Landmark
    {
        public string Name;
        public int Value;

        /// <summary>
        /// Defaults give an empty name and zero value.
        /// </summary>
        public Landmark(string name = "", int value = 0)
        {
            Name = name;
            Value = value;   
        }
    }
}
