/// <summary>
/// A per-level record whose cash is the price Base charges to reach that level.
/// </summary>
[System.Serializable]
public abstract class BaseData
{
    public double cash;
}
