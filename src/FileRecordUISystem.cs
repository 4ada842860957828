/*
 * Shows a summary window of collected server pieces and router access, read from PlaySystem when
 * it opens. Opening clears Player.OnActive, fills the two Text fields unless
 * EditSystem.EditAndSaveBit is set, and then resets the highlight to the basic option. Closing
 * sets Player.OnActive again and hides the window. The bool given to EventOperation picks between
 * opening and closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileRecordUISystem : ParticularUISystem
{
    public Text ServerPieceStateText;
    public Text RouterPointStateText;
    private GameObject FileRecordWindow;

    void Awake()
    {
        FileRecordWindow = transform.GetChild(0).gameObject;
        FileRecordWindow.SetActive(false);
    }

    public override void EventOperation()
    {

    }

    public override void EventOperation(dynamic arg)
    {
        bool SystemActiveCheck = arg;

        if (SystemActiveCheck)
        {
            SystemActive();
        }
        else
        {
            SystemUnActive();
        }
    }

    public override void EventOperation(object[] args)
    {

    }

    private void SystemActive()
    {
        Player.OnActive = false;

        FileRecordWindow.SetActive(true);

        // With EditAndSaveBit set, the texts are not rebuilt, so they keep whatever the last
        // opening wrote.
        if (!EditSystem.EditAndSaveBit)
        {
            int serverPieceAmount = 0;
            int iterationCount = 0;
            // A piece counts as collected when its collectCharacter is anything but Unoffered, and
            // the total is the number of entries. Example: 5 entries with 2 collected give a first
            // number of 2 and a second of 5.
            foreach (int serverNumber in PlaySystem.Component.ServerPiecesInfo.Keys)
            {
                Player.CharacterType collectedCharacter = PlaySystem.Component.ServerPiecesInfo[serverNumber].collectCharacter;

                if (collectedCharacter != Player.CharacterType.Unoffered)
                {
                    serverPieceAmount++;
                }

                iterationCount++;
            }

            ServerPieceStateText.text = "현재 " + serverPieceAmount.ToString() + "  /  " + "총 " + iterationCount.ToString();

            int routerPointCounter = 0;
            int searchingAmount = PlaySystem.Component.RouterPointsInfo.Count;

            RouterPointStateText.text = string.Empty;

            foreach (int routerNumber in PlaySystem.Component.RouterPointsInfo.Keys)
            {
                if (PlaySystem.Component.RouterPointsInfo[routerNumber].release)
                {
                    RouterPointStateText.text += ServerSystem.ServerName[PlaySystem.Component.RouterPointsInfo[routerNumber].sideServer] + " 접근 가능";
                }
                else
                {
                    RouterPointStateText.text += ServerSystem.ServerName[PlaySystem.Component.RouterPointsInfo[routerNumber].sideServer] + " 접근 불가";
                }
                routerPointCounter++;

                // A newline follows every line except the last. With 3 routers, breaks come after
                // the 1st and 2nd lines only, so the text has no trailing blank line.
                if (routerPointCounter < searchingAmount)
                {
                    RouterPointStateText.text += '\n';
                }
            }
        }

        SelectionInitialize();
    }

    private void SystemUnActive()
    {
        Player.OnActive = true;

        FileRecordWindow.SetActive(false);
    }
}
