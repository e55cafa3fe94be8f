/*
 * Each frame, shows the current game ID with its expiry status and tints the background with a
 * colour derived from the ID, so different IDs are easy to tell apart.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameIDDebuggingWidget : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected Image _backgroundImage;
    [SerializeField]
    protected TextMeshProUGUI _gameIDText;

    private string _lastGameID;

    private void Update()
    {
        if(GameIDManager.Singleton() != null)
        {
            UpdateGameIDText(GameIDManager.Singleton().GetGameID(false));
        }
    }

    public void UpdateGameIDText(string gameID)
    {
        if(_lastGameID != gameID)
        {
            _lastGameID = gameID;
            // Seeding from the ID's hash repeats the same colour for the same ID within a run; it
            // also resets UnityEngine.Random's shared state.
            Random.InitState(gameID.GetHashCode());
            _backgroundImage.color = Random.ColorHSV();
        }

        if (GameIDManager.Singleton().GameIDHasExpired())
        {
            _gameIDText.text = string.Format("{0} (EXPIRED)", gameID);
        }
        else
        {
            _gameIDText.text = string.Format("{0} ({1} SECONDS LEFT)", gameID, GameIDManager.Singleton().GetSecondsTillExpiration());
        }
    }
}
