/// <summary>
/// One row of a data table: its public fields are filled by name from the table's header row, and
/// Key is the value the manager looks the row up by.
/// </summary>
public interface ITableItem
{
    int Key();
}
