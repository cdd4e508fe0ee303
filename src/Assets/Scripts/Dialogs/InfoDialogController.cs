/*
 * General message dialog: callers fill its title and body with SetDetails, and its close button
 * plays the close animation.
 */
using UnityEngine;
using TMPro;

public class InfoDialogController : DialogController {

	public TextMeshProUGUI Title;
    public TextMeshProUGUI Text;

    public void SetDetails(string title, string text) {
		this.Title.text = title;
        this.Text.text = text;
    }

    public void ClosePressed() {
        this.Show(false);
    }
}
