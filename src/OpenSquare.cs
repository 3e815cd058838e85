/// <summary>
/// Data row holding one integer x, y grid coordinate pair.
/// </summary>
public class OpenSquare : DataRow {
	public int x;
	public int y;
}
