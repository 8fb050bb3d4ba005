/*
 * A row of a data table. Init turns the row's string cells into the values the game reads, and
 * GetKey gives the key that the row is filed under in its TemplateDict.
 */
public interface ITemplate<K>
{
    void Init();
    K GetKey();
}
