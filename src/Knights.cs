using UnityEngine;

public class Knights : ChessPiece
{
    /// <summary>
    /// The eight L jumps, over any piece in between.
    /// </summary>
    public override bool[,] possibleMove()
    {
        bool[,] r = new bool[8, 8];

        //Two up or down, one to the side
        markSquare(r, CurrentX - 1, CurrentY + 2);
        markSquare(r, CurrentX + 1, CurrentY + 2);
        markSquare(r, CurrentX - 1, CurrentY - 2);
        markSquare(r, CurrentX + 1, CurrentY - 2);

        //Two to the side, one up or down
        markSquare(r, CurrentX - 2, CurrentY + 1);
        markSquare(r, CurrentX + 2, CurrentY + 1);
        markSquare(r, CurrentX - 2, CurrentY - 1);
        markSquare(r, CurrentX + 2, CurrentY - 1);

        return r;
    }
}
