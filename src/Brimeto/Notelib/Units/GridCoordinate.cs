namespace Brimeto.Notelib.Units
{
    /// <summary>
    /// The directions in which the grid coordinates increase.
    /// </summary>
    public enum GridCoordinate
    {
        NorthEast,
        SouthWest,
        NorthWest,
        SouthEast
    }
}
