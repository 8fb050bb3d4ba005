// A row of a data table.
public interface ITemplate<K>
{
    void Init();
    K GetKey();
}
