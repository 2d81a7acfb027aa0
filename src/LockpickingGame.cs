/*
 * Runs a five-stage lockpicking minigame in which each press resolves the flap for the current
 * stage. A hit advances to the next stage, while a miss returns every flap to motion at stage one.
 * Stage values double as indexes into Flaps, so the list needs at least five flaps in order. Flap
 * limits come from the local y of the three line objects. Reaching Victory shows a success popup
 * and re-randomizes all flaps back to stage one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockpickingGame : MonoBehaviour 
{
    public static LockpickingGame Instance;
    public GameObject TopLine;
    public GameObject MiddleLine;
    public GameObject BottomLine;
    public GameObject Lockpick;
    public List<Flap> Flaps = new List<Flap>();
    private GameState currentState;
    /// <summary>
    /// Cleared while a flap is being resolved, so presses made during the fail delay are ignored.
    /// </summary>
    private bool inputEnable;
    private int failCount;

    public enum GameState
    {
        Stage1, Stage2, Stage3, Stage4, Stage5, Victory
    }

	void Awake () 
    {
        Instance = this;
        SetState(GameState.Stage1);
        failCount = 0;
	}

    void Start()
    {
        RestartGame();
        inputEnable = true;
    }

    public void OnButtonPressed()
    {
        if (inputEnable)
        {
            if (currentState == GameState.Victory)
            {
                RestartGame();
            }else
            {
                inputEnable = false;
                Flaps[(int)currentState].Resolve((bool victory) =>
                {
                    if (victory)
                    {
                        // A hit is reported before Resolve returns, so the state advances at once;
                        // after Stage5 the state reaches Victory.
                        SetState(++currentState);
                    }
                    else
                    {
                        failCount++;
                        // Misses are counted across resets; once they reach GameMaxFail a fail
                        // popup is shown and the count starts over.
                        if (failCount >= BalanceController.Instance.GameMaxFail)
                        {
                            PopupController.Instance.ShowPopup("Lockpick_Fail", 70);
                            failCount = 0;
                        }
                        // Flaps keep their sizes and speeds here; only RestartGame re-randomizes
                        // them.
                        ResetGame();
                    }
                    inputEnable = true;
                });
            }
        }
    }

    private void SetState(GameState state)
    {
        currentState = state;
        SetLockpickPosition();
        if (state == GameState.Victory)
        {
            PopupController.Instance.ShowPopup("Lockpick_Success", 70);
            RestartGame();
        }
    }

    private void SetLockpickPosition()
    {
        // Moves the pick horizontally to the flap for the current stage; Stage5 and Victory share
        // the last position.
        switch(currentState)
        {
            case GameState.Stage1:
                Lockpick.GetComponent<RectTransform>().localPosition = Lockpick.GetComponent<RectTransform>().localPosition.GetWithX(-630);
                break;
            case GameState.Stage2:
                Lockpick.GetComponent<RectTransform>().localPosition = Lockpick.GetComponent<RectTransform>().localPosition.GetWithX(-558);
                break;
            case GameState.Stage3:
                Lockpick.GetComponent<RectTransform>().localPosition = Lockpick.GetComponent<RectTransform>().localPosition.GetWithX(-488);
                break;
            case GameState.Stage4:
                Lockpick.GetComponent<RectTransform>().localPosition = Lockpick.GetComponent<RectTransform>().localPosition.GetWithX(-415);
                break;
            case GameState.Stage5:
            case GameState.Victory:
                Lockpick.GetComponent<RectTransform>().localPosition = Lockpick.GetComponent<RectTransform>().localPosition.GetWithX(-344);
                break;
        }
    }

    private void RestartGame()
    {
        float topY = TopLine.GetComponent<RectTransform>().localPosition.y;
        float middleY = MiddleLine.GetComponent<RectTransform>().localPosition.y;
        float bottomY = BottomLine.GetComponent<RectTransform>().localPosition.y;
        for (int i = 0; i < Flaps.Count; i++)
        {
            // Init takes (min, max, mid), so the bottom line is the lower limit and the top line
            // is the upper limit.
            Flaps[i].Init(bottomY, topY, middleY);
        }
        SetState(GameState.Stage1);
        failCount = 0;
    }

    private void ResetGame()
    {
        for (int i = 0; i < Flaps.Count; i++)
        {
            Flaps[i].Lost();
        }
        SetState(GameState.Stage1);
    }
}
