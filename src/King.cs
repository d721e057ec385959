using UnityEngine;

public class King : ChessPiece
{
    /// <summary>
    /// One step each of the eight ways. There is no castling.
    /// </summary>
    public override bool[,] possibleMove()
    {
        bool[,] r = new bool[8, 8];

        for (int i = -1; i <= 1; i++)
            for (int j = -1; j <= 1; j++)
                if (i != 0 || j != 0)
                    markSquare(r, CurrentX + i, CurrentY + j);

        return r;
    }
}
