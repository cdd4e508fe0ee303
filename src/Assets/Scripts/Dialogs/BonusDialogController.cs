/*
 * Closing the bonus message starts the bonus coin game, then animates the dialog shut.
 */
using UnityEngine;
using TMPro;

public class BonusDialogController : DialogController {

    public TextMeshProUGUI Text;

    public void ClosePressed() {
        this.GameController.ShowBonusCoinGame();
        this.Show(false);
    }
}
