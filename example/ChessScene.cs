/*
 * Sets up a chess scene from plain objects and components, then runs a console loop in which each
 * input line becomes a toggle change or a click, followed by a text picture of the board. build
 * must run first: it fills the static audio, cameras and audioToggle fields that command and draw
 * read, and its closing Engine.Frame runs the Start methods, such as the one that sets
 * BoardHighlights.Instance. After a square command clicks through Input.Click, play runs frames so
 * the movement the click begins can play out before draw reads the piece and highlight transforms.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene that the scripts expect, plays its frames, takes typed
/// clicks and draws the board as text.
/// </summary>
public static class ChessScene
{
    /// <summary>
    /// Length of every frame in seconds, used both by the first frame in build and by play.
    /// </summary>
    private const float frameTime = 0.05f;

    /// <summary>
    /// These stay null until build sets them.
    /// </summary>
    public static AudioManager audio;
    public static CameraController cameras;
    public static Toggle audioToggle;

    public static void Main()
    {
        build();
        Console.WriteLine(draw());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Only malformed input is caught. An empty line or "audio" alone indexes past the
            // words (IndexOutOfRangeException), "x" parses an empty rank (FormatException), and
            // "cam 7" asks GetChild for a missing child, whose ArgumentOutOfRangeException is an
            // ArgumentException. Any other exception ends the loop.
            try
            {
                command(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("Type a square such as e2, audio on, audio off, or cam 0 to cam 3.");
            }
            Console.WriteLine(draw());
        }
    }

    /// <summary>
    /// Builds and wires the scene, then plays its first frame.
    /// </summary>
    public static void build()
    {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(4f, 10f, 4f);

        GameObject plane = new GameObject("Chess Plane");
        plane.layer = LayerMask.NameToLayer("ChessPlane");
        BoxCollider collider = plane.AddComponent<BoxCollider>();
        // Centre 4 and size 8 make the box cover x and z from 0 to 8, one unit per square, under a
        // camera ten units up.
        collider.center = new Vector3(4f, 0f, 4f);
        collider.size = new Vector3(8f, 0.1f, 8f);

        GameObject board = new GameObject("Board");
        BoardManager boardManager = board.AddComponent<BoardManager>();
        boardManager.chessPiecePrefab = new List<GameObject>();
        // The six white prefabs sit at indexes 0 to 5, and the black ones, in the same order, at 6
        // to 11.
        foreach (bool white in new[] { true, false })
            boardManager.chessPiecePrefab.AddRange(new[] { piece<King>(white), piece<Queen>(white), piece<Rooks>(white), piece<Knights>(white), piece<Bishops>(white), piece<Pawns>(white) });
        boardManager.selectedMat = new Material();
        boardManager.result = new GameObject("Result").AddComponent<TextMeshProUGUI>();
        boardManager.MasterParticleSystem = new GameObject("Fireworks").AddComponent<ParticleSystem>();
        // While inactive, the fireworks emit nothing, since a frame steps only active particle
        // systems.
        boardManager.MasterParticleSystem.gameObject.SetActive(false);

        audio = board.AddComponent<AudioManager>();
        audio.gameMusic = new[] { sound("Music 1", true), sound("Music 2", true) };
        audio.Fireworks = new[] { sound("Firework Launch", false), sound("Firework Burst", false) };
        audio.chessMove = sound("Chess Move", false);
        audio.playerRemoval = sound("Player Removal", false);
        audio.VictoryMusic = sound("Victory Music", false);
        audio.mainParticleSystem = boardManager.MasterParticleSystem;
        audioToggle = new GameObject("Audio Toggle").AddComponent<Toggle>();
        // isOn is set before the listener is added, so this first value reaches no listener; later
        // "audio" commands go to audio.disableAudioManager.
        audioToggle.isOn = true;
        audioToggle.onValueChanged.AddListener(audio.disableAudioManager);
        audio.audioToggle = audioToggle;

        cameras = new GameObject("Cameras").AddComponent<CameraController>();
        cameras.camWhite = new GameObject("Cam White").AddComponent<CinemachineVirtualCamera>();
        cameras.camBlack = new GameObject("Cam Black").AddComponent<CinemachineVirtualCamera>();
        cameras.camSettings = new GameObject("Cam Settings").AddComponent<ToggleGroup>();
        for (int i = 0; i < 4; i++)
        {
            // A copy for each pass: without it every lambda would capture the one loop variable i,
            // see 4 after the loop and call camPosition(4).
            int index = i;
            Toggle toggle = new GameObject("Cam Setup " + i).AddComponent<Toggle>();
            toggle.transform.SetParent(cameras.camSettings.transform);
            // Only the toggle being turned on calls camPosition; its index is its place among
            // camSettings' children, which "cam n" looks up.
            toggle.onValueChanged.AddListener(on => { if (on) cameras.camPosition(index); });
        }

        new GameObject("End Game Button");

        BoardHighlights highlights = new GameObject("Board Highlights").AddComponent<BoardHighlights>();
        // Clones of these get "(Clone)" added to the name, which is how draw tells allowed-move
        // marks from last-move marks.
        highlights.highlightPrefab = new GameObject("Highlight");
        highlights.positionPrefab = new GameObject("Position Highlight");

        Engine.Frame(frameTime);
    }

    /// <summary>
    /// A piece prefab with its class, side and a blank material.
    /// </summary>
    private static GameObject piece<T>(bool isWhite) where T : ChessPiece, new()
    {
        GameObject go = new GameObject(typeof(T).Name);
        // The side is set on the prefab's component, so clones made from it copy it.
        go.AddComponent<T>().isWhite = isWhite;
        go.AddComponent<MeshRenderer>().material = new Material();
        return go;
    }

    private static Sound sound(string clip, bool loop)
    {
        return new Sound { clip = new AudioClip(clip), loop = loop };
    }

    public static void play(float seconds)
    {
        // The float steps decide the count: 1.5 seconds at 0.05 gives about 30 frames.
        for (float t = 0f; t < seconds; t += frameTime)
            Engine.Frame(frameTime);
    }

    /// <summary>
    /// A square such as e2 is clicked, and the game plays on past the tweens and the turn change;
    /// "audio on" or "audio off" sets audioToggle, and "cam 0" to "cam 3" turns on that layout's
    /// toggle.
    /// </summary>
    public static void command(string line)
    {
        // Splitting on single spaces means "audio  on" gives an empty second word and turns audio
        // off, as any word other than "on" does.
        string[] words = line.Trim().Split(' ');
        if (words[0] == "audio")
            audioToggle.isOn = words[1] == "on";
        else if (words[0] == "cam")
            cameras.camSettings.transform.GetChild(int.Parse(words[1])).GetComponent<Toggle>().isOn = true;
        else
        {
            // "e2" gives x = 'e' - 'a' + 0.5 = 4.5 and y = 2 - 0.5 = 1.5, which the camera turns
            // into a downward ray at world x 4.5, z 1.5, the centre of square (4, 1). A file past
            // h or a rank past 8 points off the board.
            Input.Click(new Vector3(words[0][0] - 'a' + 0.5f, int.Parse(words[0].Substring(1)) - 0.5f, 0f));
            play(1.5f);
        }
    }

    /// <summary>
    /// Ranks 8 down to 1 as the piece objects stand (K Q R N B P white, lower case black, * an
    /// allowed square), then the side to move, the camera shown, the result and the End Game Button.
    /// </summary>
    public static string draw()
    {
        char[,] squares = new char[8, 8];
        // Pieces are read from the children of the BoardManager's object; children without a
        // ChessPiece are skipped.
        Transform pieces = BoardManager.Instance.transform;
        for (int i = 0; i < pieces.childCount; i++)
        {
            ChessPiece piece = pieces.GetChild(i).GetComponent<ChessPiece>();
            if (!piece)
                continue;
            // The first letter of the class name would give K for both King and Knights, so
            // Knights gets N.
            char letter = piece is Knights ? 'N' : piece.GetType().Name[0];
            mark(squares, piece.transform, piece.isWhite ? letter : char.ToLower(letter));
        }
        Transform highlights = BoardHighlights.Instance.transform;
        // Marks go on after the pieces, so '*' replaces the letter of a piece that can be taken.
        // Only active "Highlight(Clone)" objects count: hidden ones are kept for reuse, and
        // last-move marks are named "Position Highlight(Clone)".
        for (int i = 0; i < highlights.childCount; i++)
            if (highlights.GetChild(i).gameObject.activeSelf && highlights.GetChild(i).gameObject.name == "Highlight(Clone)")
                mark(squares, highlights.GetChild(i), '*');

        StringBuilder text = new StringBuilder();
        // y runs from 7 down, so rank 8 is printed first, with files a to h from left to right.
        for (int y = 7; y >= 0; y--)
        {
            for (int x = 0; x < 8; x++)
                text.Append(squares[x, y] == '\0' ? '.' : squares[x, y]);
            text.AppendLine();
        }
        text.AppendLine((BoardManager.Instance.isWhiteTurn ? "White" : "Black") + " to move; camera shown: " + (cameras.camWhite.gameObject.activeSelf ? "white at " + cameras.camWhite.transform.position : "black at " + cameras.camBlack.transform.position));
        text.AppendLine("Result: " + BoardManager.Instance.result.text);
        text.Append("End Game Button: " + (BoardManager.Instance.endGameButton.activeSelf ? "shown" : "hidden"));
        return text.ToString();
    }

    private static void mark(char[,] squares, Transform t, char letter)
    {
        // Flooring x and z maps any point inside a tile to that tile, e.g. 4.5 to 4, and puts a
        // piece that is partway through a move on the tile under it. Points off the board are left
        // out.
        int x = (int)Math.Floor(t.position.x);
        int y = (int)Math.Floor(t.position.z);
        if (x >= 0 && x < 8 && y >= 0 && y < 8)
            squares[x, y] = letter;
    }
}
