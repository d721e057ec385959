using UnityEngine;

public class Pawns : ChessPiece
{
    /// <summary>
    /// White moves up (+y) and black down: one step onto an empty square, two from the start row
    /// through empty squares, and one diagonal step forward onto an enemy or onto
    /// BoardManager.Instance.enPassantMove.
    /// </summary>
    public override bool[,] possibleMove()
    {
        bool[,] r = new bool[8, 8];
        ChessPiece c;
        int[] e = BoardManager.Instance.enPassantMove;
        int forward = isWhite ? 1 : -1;
        int startRow = isWhite ? 1 : 6;
        int j = CurrentY + forward;

        if (j < 0 || j >= 8)
            return r;

        //Diagonal left and right
        for (int i = CurrentX - 1; i <= CurrentX + 1; i += 2)
        {
            if (i < 0 || i >= 8)
                continue;

            c = BoardManager.Instance.chessPieces[i, j];
            if ((c != null && isWhite != c.isWhite) || (e[0] == i && e[1] == j))
                r[i, j] = true;
        }

        //Forward, and two steps from the start row
        if (BoardManager.Instance.chessPieces[CurrentX, j] == null)
        {
            r[CurrentX, j] = true;
            if (CurrentY == startRow && BoardManager.Instance.chessPieces[CurrentX, j + forward] == null)
                r[CurrentX, j + forward] = true;
        }

        return r;
    }
}
