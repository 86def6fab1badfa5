namespace BrameRo.RadarDecoding
{
    /// <summary>
    /// The message code of a NEXRAD Level III product.
    /// </summary>
    public enum ProductType
    {
        P19 = 19,
        P94 = 94
    }

    public enum OperationalMode
    {
        Maintenance = 0,
        ClearAir = 1,
        Precipitation = 2
    }

    public enum OutputType
    {
        None,
        ShapeFile,
        Csv
    }
}
