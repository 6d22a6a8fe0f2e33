/// <summary>
/// Generic contract to produce save data of type T and restore state from it.
/// </summary>
public interface ISaveable<T> {
    public void LoadFromData(T data);

    public T GetSaveData();
}
