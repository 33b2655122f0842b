/// <summary>
/// None, or one of ISortable's three properties to sort by.
/// </summary>
public enum SortType
{
    None,
    DisplayName,
    ObjectName,
    Weight
}
