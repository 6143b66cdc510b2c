/// <summary>
/// Eight neighbour directions; Utils turns each into x and y offsets of -1, 0 or 1.
/// </summary>
public enum Side {
	Top, Bottom, Right, Left, TopRight, TopLeft, BottomRight, BottomLeft
}
