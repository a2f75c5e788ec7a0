namespace Ese.Persistence.SaveLoad
{
    /// <summary>
    /// Interface for implementing whatever platforms is needed
    /// </summary>
    public interface ISaveLoad : ISave, ILoad
    {
        /// <summary>
        /// Delete the save
        /// </summary>
        bool Delete(string key);
    }
}
