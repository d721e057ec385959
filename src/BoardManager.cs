using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

/// <summary>
/// Owns the 8x8 piece grid and turns mouse clicks into selection, moves, captures, en passant,
/// promotion and the end of the game.
/// </summary>
public class BoardManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null until this object's Start has run.
    /// </summary>
    public static BoardManager Instance { set; get; }  // Make the BoardManager instructions easier to read.        

    private AudioManager audioManager;
    private CameraController camController;

    private ChessPiece selectedChessPiece;

    /// <summary>
    /// Filled by selectChessPiece and read by moveChessPiece; it only means something while a piece
    /// is selected.
    /// </summary>
    private bool[,] allowedMoves { set; get; }          // 2D array which hold all the types of moves.    //Rules of game

    /// <summary>
    /// -1 means the cursor is not over the board.
    /// </summary>
    private int selectionX = -1;                       // Specify the default position value of the pieces.
    private int selectionY = -1;

    [HideInInspector]
    public bool isWhiteTurn = true;                     // Specify which teams are going to be white. (Pieces).
    private bool isTurnChanging;                        // True while changeTurn waits, so no piece can be selected until the turn passes.

    public ChessPiece[,] chessPieces { set; get; }      // chessPieces game Object, 2D array to hold every position in Chess Board.
    private const float tileSize = 1f;                 // Update the tile size of the pieces. ("Scaling every Cube")

    private const float tileOffset = 0.5f;              // Make sure the chessBoard is well centered within it.

    public List<GameObject> chessPiecePrefab;           // Include all the types of pieces.
    private List<GameObject> activeChessPiece;          // All active pieces will be on this list.

    /// <summary>
    /// Next graveyard slot on each side. Each capture moves it by one tile, eight per column: the
    /// white side goes z 0.5, 1.5 … 7.5, then x 9.5 and z 0.5 again.
    /// </summary>
    private Vector3 OnWhiteSide = new Vector3(10.5f, -0.4f, 0.5f);
    private Vector3 OnBlackSide = new Vector3(-3.5f, -0.4f, 7.5f);

    /// <summary>
    /// The square a pawn skipped on the last two-step move, or {-1, -1} when there is none.
    /// </summary>
    public int[] enPassantMove { set; get; }            

    private Material previousMat;
    public Material selectedMat;

    public TextMeshProUGUI result;

    public GameObject endGameButton;

    private Vector3 previousPosition;
    public Vector3 currentPosition;

    public ParticleSystem MasterParticleSystem;

    // Start is called before the first frame update
    private void Start()
    {
        Instance = this;                             // Reference is called upon        
        spawnAllChessPieces();                       // Calling the method that all the chess pieces to spawn.
        result.text = "";
        //text for games result i.e. who won and the graphical coloring of the selected player 

        endGameButton = GameObject.Find("End Game Button");    
        endGameButton.SetActive(false);

        audioManager = GetComponentInChildren<AudioManager>();

        camController = FindObjectOfType<CameraController>();
    }

    // Update is called once per frame
    void Update()
    {
        updateSelection();      //Run  the update first

        // A click with a piece selected always goes to moveChessPiece, so clicking a square that
        // isn't allowed cancels the selection.
        if (Input.GetMouseButtonDown(0)) //When you click the mouse.
        {
            BoardHighlights.Instance.hidePostionHighlights();
            if (selectionX >= 0 && selectionY >= 0)
            {
                if (selectedChessPiece == null)   //If the player don't have a chess piece. 
                {
                    // Select the piece.
                    selectChessPiece(selectionX, selectionY);
                }
                else                              //If the player have a chess piece.
                {
                    // Move the Piece.
                    moveChessPiece(selectionX, selectionY);
                }
            }
        }
    }

    private void selectChessPiece(int x, int y)
    {
        if (chessPieces[x, y] == null)
            return;
        if (isTurnChanging || chessPieces[x, y].isWhite != isWhiteTurn)   // This is to make sure the player that is having the turn can only play the other wont be disconnected from the other.
            return;

        // A piece with no allowed square is never selected, so moveChessPiece always sees a filled
        // allowedMoves.
        bool hasAtLeastOneMove = false;
        allowedMoves = chessPieces[x, y].possibleMove();
        for (int i = 0; i < 8; i++)                     // Also to enable the highlight within the board.
            for (int j = 0; j < 8; j++)
                if (allowedMoves[i, j])
                    hasAtLeastOneMove = true;
        //Changing the vertice of the mesh renderer material of the trasnform position of the piece moved
        if (!hasAtLeastOneMove)
            return;

        selectedChessPiece = chessPieces[x, y];
        // The piece's own material is kept so it can be put back. The shared selectedMat takes on
        // the piece's texture so the highlight keeps the piece's look.
        previousMat = selectedChessPiece.GetComponent<MeshRenderer>().material;
        selectedMat.mainTexture = previousMat.mainTexture;
        selectedChessPiece.GetComponent<MeshRenderer>().material = selectedMat;
        previousPosition = selectedChessPiece.transform.position;
        currentPosition = selectedChessPiece.transform.position;

        BoardHighlights.Instance.highlightAllowedMoves(allowedMoves);    // Move the selected  piece to the presclribed Allowed moves.
    }
    /// <summary>
    /// Only called while a piece is selected. It clears the selection on every path except a king
    /// capture.
    /// </summary>
    public void moveChessPiece(int x, int y)
    {
        if (allowedMoves[x, y])       // When piece selected are selected then they can move to the allowed moves 
        {
            ChessPiece c = chessPieces[x, y];           // If fire to code if player move the selected piece.
            if (c != null && c.isWhite != isWhiteTurn)  //This is to eliminate the emeies.
            {
                // Taking the king ends the game at once; the return skips the move and the
                // deselect below.
                if (c.GetType() == typeof(King))        //If the enemies is a king, then the game ends.
                {
                    endGame();
                    return;
                }

                // Runs before the turn flips, because the graveyard side is chosen from
                // isWhiteTurn.
                moveRemovedPieces(c.gameObject);                 // Let the pieces move to a graveyard for emeies.

                activeChessPiece.Remove(c.gameObject);

                audioManager.playerRemoval.source.Play();
            }
            // enPassantMove holds the skipped square, so the pawn being taken stands one row past
            // it. For example, black moves 6 to 4 and sets (x,5); a white pawn moving to (x,5)
            // takes the piece on (x,4).
            if (selectedChessPiece.GetType() == typeof(Pawns) && x == enPassantMove[0] && y == enPassantMove[1])  // She select pawn can only move to two positions at top. 
            {
                if (isWhiteTurn)
                    c = chessPieces[x, y - 1];
                else
                    c = chessPieces[x, y + 1];

                if (c.GetType() == typeof(Pawns))               // When she choses pawn
                {
                    //Since pawn can move two spots at the top
                    Destroy(c.GetComponent<Pawns>());       //Destroy the soecific pawn when the choses pawn move to the selectecd pawn.            
                }

                moveRemovedPieces(c.gameObject);

                activeChessPiece.Remove(c.gameObject);          //Remove the pawn from the pieces spawned on the board.
                audioManager.playerRemoval.source.Play();
            }
            // Cleared on every move so the chance lasts one reply only; it is set again below if
            // this move is a double step.
            enPassantMove[0] = -1;                              //Change the array position.
            enPassantMove[1] = -1;

            if (selectedChessPiece.GetType() == typeof(Pawns))  // If the selected pieces move are greater that 0 or lesser than 7 
            {
                // Promotion is always to a queen: prefab 1 for white on row 7, prefab 7 for black
                // on row 0.
                if (y == 7)                                     //Then the selected pieces will set it on top of the board.
                {
                    activeChessPiece.Remove(selectedChessPiece.gameObject);
                    Destroy(selectedChessPiece.gameObject);
                    spawnChessPiece(1, x, y);
                    selectedChessPiece = chessPieces[x, y];

                }
                else if (y == 0)                                // Black have pawn at opposite side, they cannot move forwards
                {
                    activeChessPiece.Remove(selectedChessPiece.gameObject);
                    Destroy(selectedChessPiece.gameObject);
                    spawnChessPiece(7, x, y);
                    selectedChessPiece = chessPieces[x, y];
                }

                // CurrentY still holds the start row here, since setPosition runs further down.
                if (selectedChessPiece.CurrentY == 1 && y == 3)   //Enable pawns move two steps up at the top.
                {
                    enPassantMove[0] = x;                  //Change the value of the array position
                    enPassantMove[1] = y - 1;
                }
                else if (selectedChessPiece.CurrentY == 6 && y == 4)// Allow blacks to move pawns two steps up
                {
                    enPassantMove[0] = x;                   //Change the value of the array position
                    enPassantMove[1] = y + 1;
                }
            }
            audioManager.chessMoveSound();

            // Must run before setPosition, which overwrites CurrentX and CurrentY.
            chessPieces[selectedChessPiece.CurrentX, selectedChessPiece.CurrentY] = null;       // Clear the space that was once used by the selected pieces.
            // The one-second tween matches the one-second delay in changeTurn.
            selectedChessPiece.transform.DOMove(getTileCenter(x, y), 1).SetEase(Ease.InOutQuad);
            currentPosition = getTileCenter(x, y);
            selectedChessPiece.setPosition(x, y);     // Update the array to the new position that was recently selected by the players. 
            chessPieces[x, y] = selectedChessPiece;   // Put it on the dsired position.

            StartCoroutine(changeTurn());
            
        }

        // Reached on both allowed and refused clicks, restoring the piece's own material.
        selectedChessPiece.GetComponent<MeshRenderer>().material = previousMat;
        // When the click was not allowed, both positions are the same square.
        BoardHighlights.Instance.highlightPositions(previousPosition, currentPosition);
        BoardHighlights.Instance.hideHighlights();
        
        selectedChessPiece = null;
    }

    /// <summary>
    /// Delayed one second so the camera, which follows isWhiteTurn every frame, switches only after
    /// the piece has landed. Until then isTurnChanging keeps either side from selecting a piece.
    /// </summary>
    IEnumerator changeTurn() //Change the player turn once the move has played
    {
        isTurnChanging = true;
        yield return new WaitForSeconds(1f);
        isWhiteTurn = !isWhiteTurn;
        isTurnChanging = false;
    }

    //moves the pieces which are select outside the board on a graveyard and make it the next position available. 
    private void moveRemovedPieces(GameObject go)
    {
        // isWhiteTurn here means white has taken a black piece.
        if (isWhiteTurn)                  // Move the black to the selected space on the board.
        {
            go.transform.DOMove(OnWhiteSide, 0.5f).SetEase(Ease.InCirc);
            OnWhiteSide.z += 1;
            if (OnWhiteSide.z > 7.5f)
            {
                OnWhiteSide.x -= 1;
                OnWhiteSide.z = 0.5f;
                
            }
            
        }
        else if (!isWhiteTurn)            // Move the white to the selected space on the board
        {
            go.transform.DOMove(OnBlackSide, 0.5f).SetEase(Ease.InCirc);
            OnBlackSide.z -= 1;
            if (OnBlackSide.z < 0.5f)
            {
                OnBlackSide.x += 1;
                OnBlackSide.z = 7.5f;
              
            }   
        }
    }


    private void updateSelection()
    {
        if (!Camera.main)
            return;

        RaycastHit hit;
        // Only the ChessPlane layer within 20 units is tested.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit,20.0f, LayerMask.GetMask("ChessPlane")))
        {
            // Truncation maps a hit point to its tile, since tiles are 1 unit wide starting at 0:
            // x = 3.7 gives column 3.
            selectionX = (int)hit.point.x;
            selectionY = (int)hit.point.z;
        }
        else
        {
            selectionX = -1;
            selectionY = -1;
        }
    }
    /// <summary>
    /// Index picks the prefab: 0 to 5 are white King, Queen, Rook, Knight, Bishop, Pawn, and 6 to
    /// 11 are the same for black. Bishops (4 and 10) get an extra turn about y.
    /// </summary>
    private void spawnChessPiece(int index, int x, int y)             // Spawn all the chess pieces in the board by sending the indexes of the pieces.
    {
        GameObject go = Instantiate(chessPiecePrefab[index], getTileCenter(x, y), Quaternion.identity);           // Instantiate the pieces.
        go.transform.SetParent(transform);                            // Spawn a particular chess piece in X and Y coordinates of ChessBoard.
        if (index == 4)
            go.transform.Rotate(-90f, 90f, 0f);
        else if (index == 10)
            go.transform.Rotate(-90f, -90f, 0f);
        else
            go.transform.Rotate(-90f, 0, 0);
        chessPieces[x, y] = go.GetComponent<ChessPiece>();          // Set the position for the pieces.
        chessPieces[x, y].setPosition(x, y);
        activeChessPiece.Add(go);                                   // Increment the pieces as it iterates within the board. 
    }

    private void spawnAllChessPieces()                              // Upon receving the spawnChessPiece method send to spawnAllChessPieces.
    {
        activeChessPiece = new List<GameObject>();                  // Active Pieces. 
        chessPieces = new ChessPiece[8, 8];                         // The maximum len it can be on X or Y( Within the board )
        enPassantMove = new int[2] { -1, -1 };
        //White

        //SpawnPiece according to the 2D array which is supplied or sored in the prefab. 
        spawnChessPiece(0, 4, 0);       //King
        spawnChessPiece(1, 3, 0);       //Queen
        spawnChessPiece(2, 0, 0);       //Rook
        spawnChessPiece(2, 7, 0);       //Rook
        spawnChessPiece(3, 1, 0);       //Knight
        spawnChessPiece(3, 6, 0);       //Knight
        spawnChessPiece(4, 2, 0);       //Bishop
        spawnChessPiece(4, 5, 0);       //Bishop

        for (int i = 0; i < 8; i++)     //Pawns
        {
            spawnChessPiece(5, i, 1);
        }
        //Black
        spawnChessPiece(6, 4, 7);       //KingB
        spawnChessPiece(7, 3, 7);       //QueenB
        spawnChessPiece(8, 0, 7);       //RookB
        spawnChessPiece(8, 7, 7);       //RookB
        spawnChessPiece(9, 1, 7);       //KnightB
        spawnChessPiece(9, 6, 7);       //KnightB
        spawnChessPiece(10, 2, 7);      //BishopB
        spawnChessPiece(10, 5, 7);      //BishopB

        for (int i = 0; i < 8; i++)     //PawnsB
        {
            spawnChessPiece(11, i, 6);
        }
    }
    /// <summary>
    /// Example: (2,5) gives (2.5, 0, 5.5).
    /// </summary>
    private Vector3 getTileCenter(int x, int y)           //Coordinate are the number which the pieces can move in X and Y axis.
    {
        Vector3 origin = Vector3.zero;
        origin.x += ((tileSize * x) + tileOffset);
        origin.z += ((tileSize * y) + tileOffset);
        return origin;
    }

    /// <summary>
    /// Runs while isWhiteTurn still names the side that took the king, so that side is shown as the
    /// winner.
    /// </summary>
    private void endGame()
    {
        audioManager.VictoryMusic.source.Play();

        MasterParticleSystem.gameObject.SetActive(true);

        //Stop the game first
        //Then display the text above the camera
        //sent the camera to see the selected side of the teams

        if(isWhiteTurn)
        {
            result.text = "White Team Wins";
            endGameButton.SetActive(true);

            camController.camWhite.transform.DOMove(new Vector3(4f, 7.2f, -1f), 1).SetEase(Ease.InOutSine);
            camController.camWhite.transform.DORotate(new Vector3(-75f, 0f, 0f), 1).SetEase(Ease.InCirc);
        }
        else
        {
            result.text = "Black Team Wins";
            endGameButton.SetActive(true);

            camController.camBlack.transform.DOMove(new Vector3(4f, 7.2f, 9f), 1).SetEase(Ease.InOutSine);
            camController.camBlack.transform.DORotate(new Vector3(-75f, 180f, 0f), 1).SetEase(Ease.InCirc);
        }

        BoardHighlights.Instance.destroyHighlights();

        // Captured pieces were taken out of activeChessPiece, so pieces in the graveyards stay.
        foreach (GameObject GO in activeChessPiece)
            Destroy(GO);      //Destiny the chesspiece 
    }

}
