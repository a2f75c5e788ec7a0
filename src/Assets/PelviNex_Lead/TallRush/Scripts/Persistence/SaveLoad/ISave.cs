namespace Ese.Persistence.SaveLoad
{
    /// <summary>
    /// Save returns false instead of throwing when writing fails.
    /// </summary>
    public interface ISave
    {
        // Save the current game data
        bool Save(string key, AbstractSaveData saveData);
    }
}
