/// <summary>
/// Turns a Side into grid offsets: right sides give x +1, left sides -1, top sides y +1, bottom
/// sides -1, and anything else 0; TopLeft gives (-1, 1).
/// </summary>
public class Utils {

	public static int SideOffsetX(Side s) {
		switch(s){
			case Side.Right: case Side.TopRight: case Side.BottomRight:
				return(1);
			case Side.Left: case Side.TopLeft: case Side.BottomLeft:
				return(-1);
		}
		return(0);
	}

	public static int SideOffsetY(Side s) {
		switch(s){
			case Side.Top: case Side.TopLeft: case Side.TopRight:
				return(1);
			case Side.Bottom: case Side.BottomLeft: case Side.BottomRight:
				return(-1);
		}
		return(0);
	}
}
