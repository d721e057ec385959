/*
 * Checks each piece type's possibleMove on a hand-built board. The constructor sets
 * BoardManager.Instance to an empty 8x8 array with no en passant square, place puts pieces on it,
 * and moves turns the returned grid into square names. The tests run one at a time because they
 * all share the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each piece's possibleMove on a few pieces laid out in BoardManager.Instance.chessPieces.
/// </summary>
public class PieceRuleTests
{
    public PieceRuleTests()
    {
        Engine.Clear();
        BoardManager.Instance = new GameObject("Board").AddComponent<BoardManager>();
        BoardManager.Instance.chessPieces = new ChessPiece[8, 8];
        // -1, -1 means no en passant square; the pawn test sets it to [3,5], d6.
        BoardManager.Instance.enPassantMove = new int[] { -1, -1 };
    }

    private static T place<T>(string square, bool isWhite = true) where T : ChessPiece, new()
    {
        T piece = new GameObject(square).AddComponent<T>();
        piece.isWhite = isWhite;
        // "c5" gives x 2 and y 4, and the piece is stored at its own coordinates.
        piece.setPosition(square[0] - 'a', square[1] - '1');
        BoardManager.Instance.chessPieces[piece.CurrentX, piece.CurrentY] = piece;
        return piece;
    }

    /// <summary>
    /// The allowed squares, rank by rank from rank 1, such as "b1 a2".
    /// </summary>
    private static string moves(ChessPiece piece)
    {
        // The grid is indexed [x, y], like chessPieces.
        bool[,] r = piece.possibleMove();
        List<string> squares = new List<string>();
        for (int y = 0; y < 8; y++)
            for (int x = 0; x < 8; x++)
                if (r[x, y])
                    squares.Add("" + (char)('a' + x) + (y + 1));
        return string.Join(" ", squares);
    }

    [Fact]
    public void kingStepsOneSquareOntoEmptyOrEnemySquares()
    {
        King king = place<King>("a1");
        place<Pawns>("b2");
        place<Pawns>("a2", false);
        // b2 is own and blocked, while the enemy on a2 can be taken.
        Assert.Equal("b1 a2", moves(king));
    }

    [Fact]
    public void queenMovesAlongLinesAndDiagonalsUpToTheFirstPiece()
    {
        Queen queen = place<Queen>("d1");
        place<Pawns>("d3");
        place<Pawns>("f3", false);
        // The own pawn on d3 stops the file at d2, and the enemy on f3 ends the right diagonal and
        // is included.
        Assert.Equal("a1 b1 c1 e1 f1 g1 h1 c2 d2 e2 b3 f3 a4", moves(queen));
    }

    [Fact]
    public void rookMovesAlongLinesUpToTheFirstPiece()
    {
        Rooks rook = place<Rooks>("a1");
        place<Knights>("c1");
        place<Knights>("a4", false);
        Assert.Equal("b1 a2 a3 a4", moves(rook));
    }

    [Fact]
    public void bishopMovesAlongDiagonalsUpToTheFirstPiece()
    {
        Bishops bishop = place<Bishops>("c1");
        place<Pawns>("b2");
        place<Pawns>("e3", false);
        // b2 blocks the left diagonal, and the enemy on e3 ends the right one.
        Assert.Equal("d2 e3", moves(bishop));
    }

    [Fact]
    public void knightJumpsOntoEmptyOrEnemySquaresOnTheBoard()
    {
        Knights knight = place<Knights>("b1");
        place<Pawns>("d2");
        place<Pawns>("c2");
        place<Pawns>("c3", false);
        // d2 is own, and c2 beside the knight does not stop the jumps to a3 or c3.
        Assert.Equal("a3 c3", moves(knight));
    }

    [Fact]
    public void pawnStepsForwardAndTakesDiagonallyOrEnPassant()
    {
        Pawns blocked = place<Pawns>("b2");
        place<Pawns>("b3", false);
        place<Pawns>("a3", false);
        Pawns moved = place<Pawns>("e3");
        place<Pawns>("f4");
        Pawns twoSteps = place<Pawns>("g2");
        place<Pawns>("g4", false);
        Pawns passing = place<Pawns>("c5");
        BoardManager.Instance.enPassantMove = new int[] { 3, 5 };
        Pawns black = place<Pawns>("h7", false);

        // b3 blocks the step and a3 is taken. The e3 pawn is off rank 2, so it has no double step,
        // and f4 is own. g4 blocks g2's second step, c5 reaches the en passant square d6, and
        // black's h7 pawn moves down the board.
        Assert.Equal("a3", moves(blocked));
        Assert.Equal("e4", moves(moved));
        Assert.Equal("g3", moves(twoSteps));
        Assert.Equal("c6 d6", moves(passing));
        Assert.Equal("h5 h6", moves(black));
    }
}
