using UnityEngine;

public class Rooks : ChessPiece
{
    /// <summary>
    /// The four lines, each up to the first piece.
    /// </summary>
    public override bool[,] possibleMove()
    {
        bool[,] r = new bool[8, 8];

        //Up, Down, Left, Right
        markLine(r, 0, 1);
        markLine(r, 0, -1);
        markLine(r, -1, 0);
        markLine(r, 1, 0);

        return r;
    }
}
