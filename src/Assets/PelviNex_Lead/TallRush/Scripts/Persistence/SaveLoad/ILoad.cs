/*
 * Declares how a save is read back using a caller-supplied formatter.
 */
using System.Runtime.Serialization.Formatters.Binary;

namespace Ese.Persistence.SaveLoad
{
    public interface ILoad
    {
        AbstractSaveData Load(string key, BinaryFormatter binaryFormatter);
    }
}
