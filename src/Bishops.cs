/*
 * Computes the squares a bishop may move to, as an 8x8 mask indexed [x, y]. It walks four diagonal
 * rays outward from the bishop's current square and reads BoardManager.Instance.chessPieces along
 * each ray.
 */
using UnityEngine;

public class Bishops : ChessPiece
{
    public override bool[,] possibleMove()
    {
        bool[,] r = new bool[8, 8];
        ChessPiece c;
        int i, j;


        //Top Left
        i = CurrentX;
        j = CurrentY;
        // Each ray steps one square at a time until it leaves the board. Empty squares are marked;
        // the first occupied square is marked only if it holds an opposing piece, and the ray
        // stops there. From (2, 0) this ray reaches (1, 1) and (0, 2), then i becomes -1 and the
        // ray ends.
        while (true)
        {
            i--;
            j++;
            // Bounds are checked before the array read, so index -1 or 8 is never used.
            if (i < 0 || j >= 8)
                break;

            c = BoardManager.Instance.chessPieces[i, j];
            if (c == null)
                r[i, j] = true;
            else
            {
                if (isWhite != c.isWhite)
                    r[i, j] = true;
                break;
            }
        }

        //Top Right
        i = CurrentX;
        j = CurrentY;
        while (true)
        {
            i++;
            j++;
            if (i >= 8 || j >= 8)
                break;

            c = BoardManager.Instance.chessPieces[i, j];
            if (c == null)
                r[i, j] = true;
            else
            {
                if (isWhite != c.isWhite)
                    r[i, j] = true;
                break;
            }
        }

        //Bottom Left
        i = CurrentX;
        j = CurrentY;
        while (true)
        {
            i--;
            j--;
            if (i < 0 || j < 0)
                break;

            c = BoardManager.Instance.chessPieces[i, j];
            if (c == null)
                r[i, j] = true;
            else
            {
                if (isWhite != c.isWhite)
                    r[i, j] = true;
                break;
            }
        }

        //Bottom Right
        i = CurrentX;
        j = CurrentY;
        while (true)
        {
            i++;
            j--;
            if (i >= 8 || j < 0)
                break;

            c = BoardManager.Instance.chessPieces[i, j];
            if (c == null)
                r[i, j] = true;
            else
            {
                if (isWhite != c.isWhite)
                    r[i, j] = true;
                break;
            }
        }

        return r;
    }
}
