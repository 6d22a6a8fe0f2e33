/// <summary>
/// Contract for any object carrying readable and writable hex coordinates.
/// </summary>
public interface IHexCell {
    public HexCoordinates Coordinates { get; set; }
}
