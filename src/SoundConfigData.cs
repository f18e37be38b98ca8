using UnityEngine;

public class SoundConfigData : ITableItem{
    public int id;
    public string resource;
	public float volume;
	public int loop;
    #region ITableItem implementation
    /// <summary>
    /// Keyed by id; volume is a float, loop an integer.
    /// </summary>
    public int Key()
    {
        return id;
    }
    #endregion
}
