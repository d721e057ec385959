using UnityEngine;

/// <summary>
/// The base of every piece: where it stands, its side, and the squares it may move to.
/// </summary>
public class ChessPiece : MonoBehaviour
{
    public int CurrentX { set; get; }
    public int CurrentY { set; get; }
    public bool isWhite;                                // Set on each piece prefab.

    public void setPosition(int x, int y)
    {
        CurrentX = x;
        CurrentY = y;
    }

    /// <summary>
    /// Indexed [x, y]; each piece overrides it with its own rules.
    /// </summary>
    public virtual bool[,] possibleMove()
    {
        return new bool[8, 8];
    }

    /// <summary>
    /// Marks (x, y) when it is on the board and empty or an enemy's, and tells whether it was
    /// empty, so a line can go on past it.
    /// </summary>
    protected bool markSquare(bool[,] r, int x, int y)
    {
        if (x < 0 || x >= 8 || y < 0 || y >= 8)
            return false;

        ChessPiece c = BoardManager.Instance.chessPieces[x, y];
        if (c == null || isWhite != c.isWhite)
            r[x, y] = true;
        return c == null;
    }

    /// <summary>
    /// Walks one line from the piece, as Bishops does, until the board edge or the first piece.
    /// </summary>
    protected void markLine(bool[,] r, int stepX, int stepY)
    {
        int i = CurrentX + stepX;
        int j = CurrentY + stepY;
        while (markSquare(r, i, j))
        {
            i += stepX;
            j += stepY;
        }
    }
}
