using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Ese.Persistence
{
    /// <summary>
    /// Class to ensure that the load function succeeds even when the data that
    /// is being loaded are different versions from the data that was stored.
    /// </summary>
    public sealed class VersionDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// Attempts to match a type based on the assembly and type name.
        /// </summary>
        /// <param name="assemblyName">the name of the assembly</param>
        /// <param name="typeName">the full name of the type</param>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Returning null when either name is empty leaves type resolution to the formatter.
            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
            {
                Type typeToDeserialize = null;

                // Get the curent assembly name
                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                // Replaces the saved assembly name, so types written by another build of this
                // assembly still resolve.
                assemblyName = currentAssembly.FullName;

                // Get the type using the typeName and assemblyName
                typeToDeserialize = Type.GetType(string.Format("{0}, {1}",
                    typeName, assemblyName));

                // Only the game's own serializable types and plain values may be loaded
                if (typeToDeserialize == null || !IsPermitted(typeToDeserialize, currentAssembly))
                {
                    // An unknown or disallowed type aborts the whole load, and Persistence treats
                    // that as no save.
                    throw new SerializationException("Type not permitted in save data: " + typeName);
                }

                return typeToDeserialize;
            }

            // return null if the assembly or type name is missing
            return null;
        }

        private static bool IsPermitted(Type type, Assembly currentAssembly)
        {
            // Arrays are checked by element type, so KeyValueBundle[][] is judged as
            // KeyValueBundle.
            while (type.IsArray)
            {
                type = type.GetElementType();
            }

            if (type.IsPrimitive || type == typeof(string))
            {
                return true;
            }

            // Besides primitives and string, only [Serializable] types from this assembly pass.
            return type.Assembly == currentAssembly && type.IsSerializable;
        }
    }
}
