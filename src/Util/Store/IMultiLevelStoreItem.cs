namespace Dorlezo.Util.Store
{
    /// <summary>
    /// Something bought level by level, whose levels are worth a value of type T.
    /// </summary>
    public interface IMultiLevelStoreItem<T>
    {
        T Cost { get; }
        int Level { get; }
        T CurrentLevelValue { get; }
        T NextLevelValue { get; }
        T LevelValueDifference { get; }
        bool IsUnlocked { get; }
    }
}
