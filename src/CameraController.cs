/*
 * Drives two Cinemachine virtual cameras, one for each side. Every frame switchCams enables the
 * camera of the side whose turn BoardManager reports, so the view flips when isWhiteTurn changes.
 * camPosition moves both cameras to one of four layouts and stores the choice under CamSetup.
 * Start reads that value back and turns on the toggle at that child index in camSettings.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.UI;


public class CameraController : MonoBehaviour
{
    public CinemachineVirtualCamera camWhite;
    public CinemachineVirtualCamera camBlack;

    public int camSetup;

    public ToggleGroup camSettings;
    void Start()
    {
        camWhite.gameObject.SetActive(true);
        camBlack.gameObject.SetActive(false);

        camSetup = PlayerPrefs.GetInt("CamSetup", 0);
        // The order of the toggle group's children must match the camPosition case numbers,
        // because the saved index picks the child directly.
        camSettings.transform.GetChild(camSetup).GetComponent<Toggle>().isOn = true;
    }

    void Update()
    {
        switchCams();
    }

    public void switchCams()
    {
        if (BoardManager.Instance.isWhiteTurn == true)
        {
            camWhite.gameObject.SetActive(true);
            camBlack.gameObject.SetActive(false);
        }
        else if (BoardManager.Instance.isWhiteTurn == false)
        {
            camBlack.gameObject.SetActive(true);
            camWhite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Cases 0 and 1 differ only in the black camera's roll. Cases 2 and 3 look straight down from
    /// above the board centre (4, 4), and case 3 turns the black view 180 degrees about the
    /// vertical axis. Any other index falls back to layout 0.
    /// </summary>
    public void camPosition(int index)
    {
        switch (index)
        {
            case 0:
                camWhite.transform.position = new Vector3(4f, 7.2f, -1f);
                camBlack.transform.position = new Vector3(4f, 7.2f, 9f);

                camWhite.transform.localEulerAngles = new Vector3(60, 0, 0);
                camBlack.transform.localEulerAngles = new Vector3(60, 180, 180);

                break;

            case 1:

                camWhite.transform.position = new Vector3(4f, 7.2f, -1f);
                camBlack.transform.position = new Vector3(4f, 7.2f, 9f);

                camWhite.transform.localEulerAngles = new Vector3(60, 0, 0);
                camBlack.transform.localEulerAngles = new Vector3(60, 180, 0);

                break;

            case 2:

                camWhite.transform.position = new Vector3(4f, 8.5f, 4f);
                camBlack.transform.position = new Vector3(4f, 8.5f, 4f);

                camWhite.transform.localEulerAngles = new Vector3(90, 0, 0);
                camBlack.transform.localEulerAngles = new Vector3(90, 0, 0);

                break;

            case 3:

                camWhite.transform.position = new Vector3(4f, 8.5f, 4f);
                camWhite.transform.localEulerAngles = new Vector3(90, 0, 0);

                camBlack.transform.position = new Vector3(4f, 8.5f, 4f);
                camBlack.transform.localEulerAngles = new Vector3(90, 180, 0);
                break;

            default:
                camPosition(0);
                break;
        }

        PlayerPrefs.SetInt("CamSetup", index);
    }
}
//End of File
