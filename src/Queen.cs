using UnityEngine;

public class Queen : ChessPiece
{
    /// <summary>
    /// The four lines and the four diagonals, each up to the first piece.
    /// </summary>
    public override bool[,] possibleMove()
    {
        bool[,] r = new bool[8, 8];

        //Lines
        markLine(r, 0, 1);
        markLine(r, 0, -1);
        markLine(r, -1, 0);
        markLine(r, 1, 0);

        //Diagonals
        markLine(r, -1, 1);
        markLine(r, 1, 1);
        markLine(r, -1, -1);
        markLine(r, 1, -1);

        return r;
    }
}
