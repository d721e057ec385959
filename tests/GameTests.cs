/*
 * Plays the game through the scene that ChessScene.build makes. Square names and commands go to
 * ChessScene.command, raw clicks go through Input.Click, and ChessScene.play advances time.
 * Results are read from the board array, indexed [file, rank - 1], and from ChessScene.draw's text
 * board, which puts rank 8 first, black in lower case and '*' on the selected piece's targets.
 * Materials, transforms, audio sources and cameras are checked as well.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, played through the scene that the start builds.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Read on each use, so after a rebuild it names the new board.
    /// </summary>
    private static BoardManager board => BoardManager.Instance;

    /// <summary>
    /// Clearing the engine and deleting stored preferences before the build gives each test a new
    /// scene with default settings.
    /// </summary>
    public GameTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        ChessScene.build();
    }

    /// <summary>
    /// Clicks each square in turn, playing on after each as the start does.
    /// </summary>
    private static void click(string squares)
    {
        foreach (string square in squares.Split(' '))
            ChessScene.command(square);
    }

    /// <summary>
    /// Layout toggles are found by child index under camSettings; index 0 is the default layout.
    /// </summary>
    private static Toggle camToggle(int index) => ChessScene.cameras.camSettings.transform.GetChild(index).GetComponent<Toggle>();

    [Fact]
    public void startSpawnsPiecesAndShowsWhitesCamera()
    {
        Assert.StartsWith("rnbqkbnr\npppppppp\n........\n........\n........\n........\nPPPPPPPP\nRNBQKBNR\n", ChessScene.draw().Replace("\r", ""));
        Assert.Equal(32, board.chessPieces.Cast<ChessPiece>().Count(p => p != null));
        // Index [4,7] is e8, so this is Black's king.
        Assert.IsType<King>(board.chessPieces[4, 7]);
        Assert.Equal("", board.result.text);
        Assert.False(board.endGameButton.activeSelf);
        Assert.Single(ChessScene.audio.gameMusic, s => s.source.isPlaying);
        Assert.True(ChessScene.cameras.camWhite.gameObject.activeSelf);
        Assert.False(ChessScene.cameras.camBlack.gameObject.activeSelf);
        Assert.True(camToggle(0).isOn);
    }

    [Fact]
    public void clickOnOwnPieceWithAMoveSelectsIt()
    {
        // Black's e7 on White's turn, the off-board i9 and the blocked a1 rook all leave nothing
        // selected.
        click("e7 i9 a1");
        Assert.DoesNotContain("*", ChessScene.draw());
        click("e2");
        Assert.Same(board.selectedMat, board.chessPieces[4, 1].GetComponent<MeshRenderer>().material);
        // The marks on the 4th and 3rd ranks are e4 and e3.
        Assert.Contains("....*...\n....*...\nPPPPPPPP", ChessScene.draw().Replace("\r", ""));
    }

    [Fact]
    public void moveTweensPieceAndPassesTurnAfterOneSecond()
    {
        ChessPiece pawn = board.chessPieces[4, 1];
        click("e2");
        // The pawn later sits at world (4.5, 0, 3.5), the centre of [4,3] (e4). Half a second in,
        // the turn has not passed.
        Input.Click(new Vector3(4.5f, 3.5f, 0f));
        ChessScene.play(0.5f);
        Assert.True(board.isWhiteTurn);
        Input.Click(new Vector3(3.5f, 1.5f, 0f));
        ChessScene.play(0.1f);
        Assert.DoesNotContain("*", ChessScene.draw());
        // 0.6 seconds plus this 1 is past the one-second wait, so the turn, the camera and the
        // pawn's material have all changed.
        ChessScene.play(1f);
        Assert.False(board.isWhiteTurn);
        Assert.Same(pawn, board.chessPieces[4, 3]);
        Assert.Null(board.chessPieces[4, 1]);
        Assert.Equal(new Vector3(4.5f, 0f, 3.5f), pawn.transform.position);
        Assert.NotSame(board.selectedMat, pawn.GetComponent<MeshRenderer>().material);
        Assert.True(ChessScene.audio.chessMove.source.isPlaying);
        Assert.True(ChessScene.cameras.camBlack.gameObject.activeSelf);
        Assert.False(ChessScene.cameras.camWhite.gameObject.activeSelf);

        // e3 is no move for the e7 pawn, and the e5 click after it does not move the pawn either,
        // so it stays Black's turn.
        click("e7 e3 e5");
        Assert.NotNull(board.chessPieces[4, 6]);
        Assert.Null(board.chessPieces[4, 4]);
        Assert.False(board.isWhiteTurn);
    }

    [Fact]
    public void capturedPiecesGoToTheTakersGraveyard()
    {
        GameObject blackPawn = board.chessPieces[3, 6].gameObject;
        GameObject whitePawn = board.chessPieces[4, 1].gameObject;
        // After e4 takes d5, the black pawn lands in White's graveyard at x 10.5. After c6 takes
        // d5, the white pawn lands in Black's graveyard at x -3.5.
        click("e2 e4 d7 d5 e4 d5");
        Assert.Equal(new Vector3(10.5f, -0.4f, 0.5f), blackPawn.transform.position);
        Assert.True(ChessScene.audio.playerRemoval.source.isPlaying);
        click("c7 c6 a2 a3 c6 d5");
        Assert.Equal(new Vector3(-3.5f, -0.4f, 7.5f), whitePawn.transform.position);
    }

    [Fact]
    public void enPassantTakesThePawnOnlyInTheNextMove()
    {
        GameObject taken = board.chessPieces[5, 6].gameObject;
        // f7-f5 was the last move, so f6 is offered en passant but d6, behind the older d7-d5, is
        // not.
        click("e2 e4 a7 a6 e4 e5 d7 d5 h2 h3 f7 f5 e5");
        Assert.Contains("p...**..", ChessScene.draw());
        // d6 is refused, e5 is selected again, and f6 takes the f5 pawn while d5 stays.
        click("d6 e5 f6");
        Assert.IsType<Pawns>(board.chessPieces[5, 5]);
        Assert.True(board.chessPieces[5, 4] == null);
        Assert.NotNull(board.chessPieces[3, 4]);
        Assert.Equal(new Vector3(10.5f, -0.4f, 0.5f), taken.transform.position);
    }

    [Fact]
    public void pawnOnTheLastRowBecomesAQueen()
    {
        // The h pawn takes on g5 and h7, then takes the g8 knight and is promoted there.
        click("h2 h4 g7 g5 h4 g5 a7 a6 g5 g6 a6 a5 g6 h7 a5 a4 h7 g8");
        Assert.IsType<Queen>(board.chessPieces[6, 7]);
        Assert.True(board.chessPieces[6, 7].isWhite);
        Assert.True(board.chessPieces[7, 6] == null);
    }

    [Fact]
    public void takingTheKingEndsTheGame()
    {
        GameObject graveyardPawn = board.chessPieces[5, 6].gameObject;
        // The queen takes f7 and then the e8 king. A second later the end screen shows and the
        // board array is empty.
        click("e2 e4 e7 e5 d1 h5 a7 a6 h5 f7 a6 a5 f7 e8");
        ChessScene.play(1f);
        Assert.Equal("White Team Wins", board.result.text);
        Assert.True(board.endGameButton.activeSelf);
        Assert.True(ChessScene.audio.VictoryMusic.source.isPlaying);
        Assert.Equal(new Vector3(-75f, 0f, 0f), ChessScene.cameras.camWhite.transform.localEulerAngles);
        Assert.All(board.chessPieces.Cast<ChessPiece>(), p => Assert.True(p == null));
        Assert.True(graveyardPawn);
        Assert.True(ChessScene.audio.Fireworks[0].source.isPlaying);
        Assert.True(ChessScene.audio.Fireworks[1].source.isPlaying);
        Assert.DoesNotContain("*", ChessScene.draw());
    }

    [Fact]
    public void cameraLayoutIsStoredAndRestored()
    {
        ChessScene.command("cam 2");
        Assert.Equal(new Vector3(4f, 8.5f, 4f), ChessScene.cameras.camWhite.transform.position);
        Assert.False(camToggle(0).isOn);
        // Only the engine is cleared here, so the stored layout 2 is read back by the rebuild.
        Engine.Clear();
        ChessScene.build();
        Assert.True(camToggle(2).isOn);
        Assert.Equal(new Vector3(4f, 8.5f, 4f), ChessScene.cameras.camWhite.transform.position);
    }

    [Fact]
    public void audioSwitchStopsMusicAndIsRestored()
    {
        ChessScene.command("audio off");
        Assert.DoesNotContain(ChessScene.audio.gameMusic, s => s.source.isPlaying);
        Engine.Clear();
        ChessScene.build();
        Assert.False(ChessScene.audioToggle.isOn);
        Assert.DoesNotContain(ChessScene.audio.gameMusic, s => s.source.isPlaying);
        ChessScene.command("audio on");
        Assert.Single(ChessScene.audio.gameMusic, s => s.source.isPlaying);
    }
}
